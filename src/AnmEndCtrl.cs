using UnityEngine;

public class AnmEndCtrl : MonoBehaviour {

	public bool isEnd { get { return false; } } // TODO fill
}
