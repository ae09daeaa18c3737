/*
 * Shows stage-clear results. StartResult shows the lives at once and enables this object. Update
 * then counts the time up, isEnd turns true waitSec after the count ends, and EndResult hides the
 * object again.
 */
using UnityEngine;
using UnityEngine.UI;

// ステージクリアの集計表示 (残り時間・残機)。表示中だけ自分のオブジェクトを有効にする
public class StageResultManager : MonoBehaviour {

	[SerializeField] Text txtTime = null;
	[SerializeField] Text txtPlayerNum = null;
	[SerializeField] float countSec = 1.0f;	// 残り時間を数え上げる秒
	[SerializeField] float waitSec = 1.0f;	// 数え終わってから終了までの秒

	float remainTime;
	float timer;

	void Update() {
		timer += Time.deltaTime;
		// The ratio caps at 1. With remainTime 90 and countSec 1, the text shows 45 at 0.5 s and
		// stays at 90 from 1 s on.
		txtTime.text = ((int)(remainTime * Mathf.Min(timer / countSec, 1.0f))).ToString();
	}

	public void StartResult(float remainTime, int playerNum) {
		this.remainTime = remainTime;
		timer = 0.0f;
		txtTime.text = "0";
		txtPlayerNum.text = playerNum.ToString();
		gameObject.SetActive(true);
		Debug.Log("[result] time " + (int)remainTime + " lives " + playerNum);
	}

	public bool isEnd() {
		return timer >= countSec + waitSec;
	}

	public void EndResult() {
		gameObject.SetActive(false);
	}
}
