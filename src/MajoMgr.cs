using UnityEngine;

public class MajoMgr : MonoBehaviour {

	public static MajoMgr instance = null;

	void Awake() {
		instance = this;
	}

	public void StartStage(bool flgEndArea, int stageSec) {} // TODO fill
	public void MajoStartStageExtend() {} // TODO fill
	public void UpdateMajo(int remainSec) {} // TODO fill
}
