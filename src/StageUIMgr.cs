using UnityEngine;

public class StageUIMgr : MonoBehaviour {

	public static StageUIMgr instance = null;

	void Awake() {
		instance = this;
	}

	public PlayerNum GetPLayerNum() { return null; } // TODO fill
}
