/*
 * Drives the player. It moves this object sideways from the touch drag and the on-screen move
 * buttons, clamped to plus or minus moveRangeX. A flipper tap opens the flipper, and the first tap
 * also launches the main ball. Input counts only after setup has finished and while the state is
 * PLAY; otherwise pending flipper taps are consumed and dropped. Setup is a three-step state
 * machine that the static setup method advances once per call until it returns true. The static
 * wrappers forward to the instance registered in Awake.
 */
using UnityEngine;

// プレイヤー(キャラ・フリッパー・メインボール)。Main Camera 直下の "Player" に付ける
public class GamePlayer : MonoBehaviour {

	public static GamePlayer Instatns = null;

	[SerializeField] Flipper flipper = null;
	[SerializeField] PlayerCharacter playerCharacter = null;
	[SerializeField] Ball mainBall = null;
	[SerializeField] Ball ballPrefab = null;
	[SerializeField] float moveRangeX = 1.5f;	// 横移動の範囲(ローカルX)

	/// <summary>
	/// Saved in Awake so that setup can create a new ball at the starting spot once the main ball
	/// is gone.
	/// </summary>
	Vector3 mainBallPos;
	bool isGameStart = false;
	bool isReady = false;	// setup 完了後に操作を受け付ける
	bool isLeftPush = false;
	bool isRightPush = false;
	int setupStep = 0;
	float setupTimer = 0.0f;

	public bool IsGameStart { get { return isGameStart; } }

	void Awake() {
		Instatns = this;
		mainBallPos = mainBall.transform.position;
	}

	bool isPlay() {
		return isReady && GameSystem.instance.GetGameStatus() == GameSystem.GameState.PLAY;
	}

	void Update() {
		if (!isPlay()) {
			GameTouchPanel.UseFlipper();	// プレイ外のタップは捨てる
			return;
		}

		float move = GameTouchPanel.getDistance().x;
		// The drag distance and both buttons add together, so holding both buttons cancels their
		// effect.
		if (isLeftPush) { move -= Operation.GetSpeedtype() * 0.1f * Time.deltaTime; }	// 速度10.0で毎秒1.0
		if (isRightPush) { move += Operation.GetSpeedtype() * 0.1f * Time.deltaTime; }
		// Slow halves the combined move, including the touch drag.
		if (playerCharacter.getState() == PlayerCharacter.PlayerState.Slow) { move *= 0.5f; }
		if (!playerCharacter.chackMove()) { move = 0.0f; }

		Vector3 pos = transform.localPosition;
		// Example: x 1.4 with move 0.3 and range 1.5 clamps to 1.5.
		pos.x = Mathf.Clamp(pos.x + move, -moveRangeX, moveRangeX);
		// The direction is the clamped change, so pushing against an edge passes a zero vector.
		playerCharacter.getCursorDirection(pos - transform.localPosition);
		transform.localPosition = pos;

		// The tap is consumed before the flipper opens, so one tap opens it only once.
		if (GameTouchPanel.IsFlipper()) {
			GameTouchPanel.UseFlipper();
			pushFlipper();
		}
	}

	void pushFlipper() {
		flipper.openFlipper();
		if (!isGameStart) {
			isGameStart = true;
			// The ball launches from the player's world x position, not its local position.
			mainBall.gameStart(transform.position.x);
			Debug.Log("[player] game start");
		}
	}

	// 毎フレーム呼ばれ、登場演出が終わったら true
	bool setupSub(bool flgStartDispChara) {
		// setupStep persists between calls and returns to 0 on completion, so the next setup call
		// starts over.
		switch (setupStep) {
		case 0:
			isReady = false;
			isGameStart = false;
			playerCharacter.setup();
			flipper.FlipperInit1st();
			// Unity's null check also catches a destroyed ball, which is then recreated at the
			// position saved in Awake.
			if (mainBall == null) {
				mainBall = Instantiate<Ball>(ballPrefab, mainBallPos, Quaternion.identity);
			}
			setupTimer = 0.0f;
			setupStep = 1;
			break;
		case 1:
			setupTimer += Time.deltaTime;
			// Without the character display, this step receives a constant 1.0 instead of the
			// elapsed time; FlipperInit2nd decides when that counts as done.
			if (flipper.FlipperInit2nd(flgStartDispChara ? setupTimer : 1.0f)) {
				setupTimer = 0.0f;
				setupStep = 2;
			}
			break;
		case 2:
			setupTimer += Time.deltaTime;
			if (flipper.FlipperInit3rd(setupTimer)) {
				// This is the only place isReady becomes true, which lets Update start taking
				// input.
				setupStep = 0;
				isReady = true;
				return true;
			}
			break;
		}
		return false;
	}

	/// <summary>
	/// Poll once per frame until it returns true; the instance must already exist.
	/// </summary>
	public static bool setup(bool flgStartDispChara) { return Instatns.setupSub(flgStartDispChara); }

	public static bool check() {
		// Returns false when no instance is registered yet; otherwise it requires both the flipper
		// and the character to report init.
		return Instatns != null && Instatns.flipper.IsInit && Instatns.playerCharacter.IsInit;
	}

	public static bool getIsGameStart() { return Instatns != null && Instatns.isGameStart; }

	public static void setFlipperState(Flipper.FlipperState state, float sec) { Instatns.flipper.setFlipperState(state, sec); }
	public static Flipper.FlipperState getFlipperState() { return Instatns.flipper.getFlipperState(); }
	public static bool getFlipperMoveState() { return Instatns.flipper.getFlipperMoveState(); }
	public static void setFilpperLock(bool flg) { Instatns.flipper.setFlipperLock(flg); }
	public static PENETRATION_TYPE.Type GetFlipperPenetationType() { return Instatns.flipper.GetPenetationType(); }
	public static void setPlayerState(PlayerCharacter.PlayerState state) { Instatns.playerCharacter.setState(state); }
	public static void leftMoveButton(bool flgPush) { Instatns.isLeftPush = flgPush; }
	public static void rightMoveButton(bool flgPush) { Instatns.isRightPush = flgPush; }

	public GameObject GetFlipperObj() { return flipper.gameObject; }
	public Ball GetMainBall() { return mainBall; }
	public Ball GetBallPrefab() { return ballPrefab; }
}
