/*
 * Holds the run state shared by the game scene. This covers the game state, the stage, world and
 * area ids, and per-player score, lives, death count, item bar, pot bonus, extend and combo. The
 * arrays are sized for one player, so only player id 0 is in range; GetCombo ignores its id. Other
 * components reach this object through the instance set in Awake. Init resets score, death count,
 * pre-score, pause permission and the combo at the start of a run, but leaves lives, which are set
 * through SetPlayerNum.
 */
using UnityEngine;

public class GameSystem : MonoBehaviour {

	// プレイ中は NORMAL (PLAY/PLAYING/NONE は同じ状態の別名)
	public enum GameState {
		NORMAL,
		PLAY = NORMAL,
		PLAYING = NORMAL,
		NONE = NORMAL,
		PAUSE,
		DEAD,
		STAGE_CLEAR,
	}

	public static GameSystem instance = null;

	/// <summary>
	/// Sizes every per-player array.
	/// </summary>
	const int PLAYER_MAX = 1;

	public int stageClearType;
	public bool flgNextEnding;
	public float fadeOutBeginTime;

	/// <summary>
	/// The default NORMAL shares its value with PLAY, so a fresh instance counts as playing.
	/// </summary>
	GameState state = GameState.NORMAL;
	int stageId;
	int worldId;
	int areaId;

	int[] score = new int[PLAYER_MAX];
	int preScore;					// ステージ開始時のスコア
	int[] playerNum = new int[PLAYER_MAX];	// 残機
	int[] deadCount = new int[PLAYER_MAX];
	/// <summary>
	/// Entries stay null until SetItemBar fills them.
	/// </summary>
	ItemBar[] itemBar = new ItemBar[PLAYER_MAX];
	PotBonus[] potBonus = { new PotBonus() };
	CExtend[] extend = { new CExtend() };
	Combo combo;
	bool canPause;

	void Awake() {
		instance = this;
	}

	public void SetGameStatus(GameState st) { state = st; }
	public GameState GetGameStatus() { return state; }

	public void SetStageId(int id) { stageId = id; }
	public int GetStageId() { return stageId; }
	public void SetWorldId(int id) { worldId = id; }
	public int GetWorldId() { return worldId; }
	public void SetAreaId(int id) { areaId = id; }
	public int GetAreaId() { return areaId; }

	// ラン開始時の初期化
	public void Init() {
		score = new int[PLAYER_MAX];
		deadCount = new int[PLAYER_MAX];
		preScore = 0;
		canPause = false;
		// The combo is null until SetPlayer runs, so an Init call before that skips the combo
		// reset.
		if( combo != null ) { combo.Init(); }
	}

	// コンボはプレイヤーオブジェクトの Combo
	public void SetPlayer(GameObject playerObj) { combo = playerObj.GetComponent<Combo>(); }
	/// <summary>
	/// playerId is ignored; the one Combo found by SetPlayer is returned.
	/// </summary>
	public Combo GetCombo(int playerId) { return combo; }

	public void SetItemBar(int playerId, GameObject itemBarObj) { itemBar[playerId] = itemBarObj.GetComponent<ItemBar>(); }
	public ItemBar GetItemBar(int playerId) { return itemBar[playerId]; }
	public void SetPlayerNum(int playerId, int num) { playerNum[playerId] = num; }
	public int GetPlayerNum(int playerId) { return playerNum[playerId]; }
	public PotBonus GetPotBonus(int playerId) { return potBonus[playerId]; }
	public CExtend GetExtend(int playerId) { return extend[playerId]; }
	public int GetScore(int playerId) { return score[playerId]; }
	public void AddScore(int playerId, int add) { score[playerId] += add; }
	public void SetPreScore(int score) { preScore = score; }
	public void ResetPlayerDeadCount() { deadCount = new int[PLAYER_MAX]; }
	public void SetCanPause(bool flg) { canPause = flg; }
}
