using UnityEngine;

public class GamePlayer : MonoBehaviour {

	public static GamePlayer Instatns = null;

	public bool IsGameStart { get { return false; } } // TODO fill

	void Awake() {
		Instatns = this;
	}

	public static bool setup(bool flgStartDispChara) { return false; } // TODO fill
	public static bool check() { return false; } // TODO fill
	public static bool getIsGameStart() { return false; } // TODO fill

	public static void setFlipperState(Flipper.FlipperState state, float sec) {} // TODO fill
	public static Flipper.FlipperState getFlipperState() { return Flipper.FlipperState.None; } // TODO fill
	public static bool getFlipperMoveState() { return false; } // TODO fill
	public static void setFilpperLock(bool flg) {} // TODO fill
	public static PENETRATION_TYPE.Type GetFlipperPenetationType() { return PENETRATION_TYPE.Type.NONE; } // TODO fill
	public static void setPlayerState(PlayerCharacter.PlayerState state) {} // TODO fill
	public static void leftMoveButton(bool flgPush) {} // TODO fill
	public static void rightMoveButton(bool flgPush) {} // TODO fill

	public GameObject GetFlipperObj() { return null; } // TODO fill
	public Ball GetMainBall() { return null; } // TODO fill
	public Ball GetBallPrefab() { return null; } // TODO fill
}
