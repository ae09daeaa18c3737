/*
 * Keeps two sliders in step with AudioManager's BGM and SE volumes, and mirrors two objects
 * horizontally to switch control layouts. The sliders are read from AudioManager on Start and on
 * each enable, and the change handlers write their values back.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseOptionMenu : MonoBehaviour {

	[Header("タイプ変更で使用")]
	[SerializeField] private GameObject fripper_obj;
	[SerializeField] private GameObject arrow_obj;

	[Header("スライダー")]
	[SerializeField] private Slider volumeBgm;
	[SerializeField] private Slider volumeSe;

	public void Start() {
		volumeBgm.value = AudioManager.getBgmVolume();
		volumeSe.value = AudioManager.getSeVolume();
	}

	void OnEnable() {
		volumeBgm.value = AudioManager.getBgmVolume();
		volumeSe.value = AudioManager.getSeVolume();
	}

	public void changeBgmSlider() {
		AudioManager.setBgmVolume(volumeBgm.value);
	}

	public void changeSeSlider() {
		AudioManager.setSeVolume(volumeSe.value);
	}

	/// <summary>
	/// Flips the sign of x only when the object is on the wrong side, so fripper_obj ends at x ≥ 0
	/// and arrow_obj at x ≤ 0; for example, x = -2 becomes 2 and x = 2 stays.
	/// </summary>
	public void pushTypeA() {
		if (null != fripper_obj) {
			Vector3 tra = fripper_obj.transform.localPosition;
			if (tra.x < 0.0f) {
				tra.x *= -1.0f;
				fripper_obj.transform.localPosition = tra;
			}
		}

		if (null != arrow_obj) {
			Vector3 tra = arrow_obj.transform.localPosition;
			if (tra.x > 0.0f) {
				tra.x *= -1.0f;
				arrow_obj.transform.localPosition = tra;
			}
		}
	}

	/// <summary>
	/// Opposite placement: fripper_obj ends at x ≤ 0 and arrow_obj at x ≥ 0.
	/// </summary>
	public void pushTypeB() {

		if (null != fripper_obj) {
			Vector3 tra = fripper_obj.transform.localPosition;
			if (tra.x > 0.0f) {
				tra.x *= -1.0f;
				fripper_obj.transform.localPosition = tra;
			}
		}
		
		if (null != arrow_obj) {
			Vector3 tra = arrow_obj.transform.localPosition;
			if (tra.x < 0.0f) {
				tra.x *= -1.0f;
				arrow_obj.transform.localPosition = tra;
			}
		}
	}
}
