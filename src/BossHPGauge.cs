using UnityEngine;

public class BossHPGauge : MonoBehaviour {

	public void showGauge() {} // TODO fill
	public void hideGauge() {} // TODO fill
	public void updateGauge(float rate) {} // TODO fill
}
