/*
 * Shows whole seconds as text. SetTimer also sets the flag that StageUpdateDisable clears.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeUI : MonoBehaviour {

	[SerializeField] Text txtTime = null;

	bool flgStageUpdate;	// ステージ中の更新

	public void SetTimer(int sec) {
		txtTime.text = sec.ToString();
		flgStageUpdate = true;
	}

	public void StageUpdateDisable() { flgStageUpdate = false; }
}
