using UnityEngine;

public class DebugScreen : MonoBehaviour {

	public static void setText(int row, string text) {} // TODO fill
}
