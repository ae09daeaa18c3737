using UnityEngine;

public class StartFallList : MonoBehaviour {

	public static StartFallList instance = null;

	void Awake() {
		instance = this;
	}

	public void Init() {} // TODO fill
	public void Set(GameObject obj, int screenX, int screenY) {} // TODO fill
	public void Begin(bool flgFall) {} // TODO fill
	public bool isEnd() { return false; } // TODO fill
}
