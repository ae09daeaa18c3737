using UnityEngine;

public class GimmicMgr : MonoBehaviour {

	public static GimmicMgr instance = null;

	void Awake() {
		instance = this;
	}

	public void Init() {} // TODO fill
	public void InitAmeba(int num) {} // TODO fill
	public void InitSwitch(int num) {} // TODO fill
	public void SetSwitch(int switchId, bool flgOn) {} // TODO fill
	public bool IsSwitch(int switchId) { return false; } // TODO fill
	public GameObject GetPrefab(int gimmickId) { return null; } // TODO fill
	public GameObject GetPotBonusPrefab(int type) { return null; } // TODO fill
	public void Set(GMBase gm) {} // TODO fill
	public void BeginAll() {} // TODO fill
}
