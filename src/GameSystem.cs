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

	public int stageClearType;
	public bool flgNextEnding;
	public float fadeOutBeginTime;

	GameState state = GameState.NORMAL;
	int stageId;
	int worldId;
	int areaId;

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

	public void Init() {} // TODO fill
	public void SetPlayer(GameObject playerObj) {} // TODO fill
	public void SetItemBar(int playerId, GameObject itemBarObj) {} // TODO fill
	public ItemBar GetItemBar(int playerId) { return null; } // TODO fill
	public void SetPlayerNum(int playerId, int num) {} // TODO fill
	public int GetPlayerNum(int playerId) { return 0; } // TODO fill
	public PotBonus GetPotBonus(int playerId) { return null; } // TODO fill
	public CExtend GetExtend(int playerId) { return null; } // TODO fill
	public int GetScore(int playerId) { return 0; } // TODO fill
	public void AddScore(int playerId, int score) {} // TODO fill
	public void SetPreScore(int score) {} // TODO fill
	public Combo GetCombo(int playerId) { return null; } // TODO fill
	public void ResetPlayerDeadCount() {} // TODO fill
	public void SetCanPause(bool flg) {} // TODO fill
}
