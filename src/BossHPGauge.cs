using UnityEngine;
using UnityEngine.UI;

public class BossHPGauge : MonoBehaviour {

	[SerializeField] Image imgGauge = null;

	public void showGauge() { gameObject.SetActive(true); }
	public void hideGauge() { gameObject.SetActive(false); }

	// rate = hp / hpMax
	public void updateGauge(float rate) { imgGauge.fillAmount = rate; }
}
