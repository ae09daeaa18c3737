using UnityEngine;

public class GMBurn : MonoBehaviour {

	public bool isEnd { get { return false; } } // TODO fill

	public void Begin() {} // TODO fill
}
