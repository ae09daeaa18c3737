/*
 * Writes the given score as plain decimal text into its UI Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour {

	[SerializeField] Text txtScore = null;

	public void SetScore(int score) { txtScore.text = score.ToString(); }
}
