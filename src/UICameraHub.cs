using UnityEngine;

public class UICameraHub : MonoBehaviour {

	public static Transform getUiParent() { return null; } // TODO fill
}
