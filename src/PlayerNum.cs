using UnityEngine;

public class PlayerNum : MonoBehaviour {

	public void SetPlayerID(int charaId) {} // TODO fill
	public void SetPlayerNum(int num) {} // TODO fill
}
