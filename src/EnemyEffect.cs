using UnityEngine;

public class EnemyEffect : MonoBehaviour {
	// TODO fill
}
