/*
 * Hands out the PlayerNum set in the Inspector through the static instance that Awake assigns.
 */
using UnityEngine;

public class StageUIMgr : MonoBehaviour {

	public static StageUIMgr instance = null;

	[SerializeField] PlayerNum playerNum = null;

	void Awake() {
		instance = this;
	}

	public PlayerNum GetPLayerNum() { return playerNum; }
}
