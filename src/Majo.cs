using UnityEngine;

public class Majo : MonoBehaviour {

	public static Majo instance = null;

	void Awake() {
		instance = this;
	}

	public void Begin(int itemNo) {} // TODO fill
	public void SetDropItem(bool flgDrop) {} // TODO fill
}
