/*
 * Each frame copies the touch panel's horizontal drag into static distance.
 */
using UnityEngine;

public class InputEx : MonoBehaviour {

	public static float distance;	// 横ドラッグ量 (右が正, 0 = 中央)

	void Update() {
		distance = GameTouchPanel.getDistance().x;
	}
}
