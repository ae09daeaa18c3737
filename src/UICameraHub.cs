/*
 * getUiParent returns the transform of the hub whose Awake ran last.
 */
using UnityEngine;

// UI キャンバスのルートに置く
public class UICameraHub : MonoBehaviour {

	static UICameraHub instance = null;

	void Awake() {
		instance = this;
	}

	public static Transform getUiParent() { return instance.transform; }
}
