using UnityEngine;

public class GameStartDispStageID : MonoBehaviour {

	public void Begin(int stageId, bool flg = false) {} // TODO fill
	public bool IsEnd() { return false; } // TODO fill
	public void End() {} // TODO fill
}
