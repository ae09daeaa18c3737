using UnityEngine;

public class Score : MonoBehaviour {

	public void SetScore(int score) {} // TODO fill
}
