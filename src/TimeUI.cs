using UnityEngine;

public class TimeUI : MonoBehaviour {

	public void SetTimer(int sec) {} // TODO fill
	public void StageUpdateDisable() {} // TODO fill
}
