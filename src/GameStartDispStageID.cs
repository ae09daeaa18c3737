/*
 * Shows the stage as one-based world-area text and hides it after dispSec, unless the caller chose
 * to end it. Example: stage id 4, with worlds starting at 0 and 3, shows 2-2.
 */
using UnityEngine;
using UnityEngine.UI;

// ステージ開始時の "w-a" 表示
public class GameStartDispStageID : MonoBehaviour {

	[SerializeField] Text txtStage = null;
	[SerializeField] float dispSec = 2.0f;

	float beginTime;
	bool flgAutoEnd;

	// flgWaitEnd: true なら呼び出し側が IsEnd を見て End する
	public void Begin(int stageId, bool flgWaitEnd = false) {
		int worldId = 0;
		int areaId = 0;
		CStageData.instance.CalcStageID2WorldArea(stageId, ref worldId, ref areaId);
		txtStage.text = (worldId + 1) + "-" + (areaId + 1);
		gameObject.SetActive(true);
		beginTime = Time.time;
		flgAutoEnd = !flgWaitEnd;
	}

	public bool IsEnd() { return Time.time - beginTime >= dispSec; }

	public void End() { gameObject.SetActive(false); }

	void Update() {
		if( flgAutoEnd && IsEnd() ) { End(); }
	}
}
