using UnityEngine;

public class StageResultManager : MonoBehaviour {

	public void StartResult(float remainTime, int playerNum) {} // TODO fill
	public bool isEnd() { return false; } // TODO fill
	public void EndResult() {} // TODO fill
}
