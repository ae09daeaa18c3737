using UnityEngine;

public class InputEx : MonoBehaviour {

	public static float distance;	// TODO fill (横ドラッグ量)
}
