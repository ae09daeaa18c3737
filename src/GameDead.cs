using UnityEngine;

public class GameDead : MonoBehaviour {
	// TODO fill
}
