/*
 * Counts a cooldown down on each unpaused frame, starting from remainSec after SetRemainTime.
 * isRemainTime reports whether it is still running, and the three-value Setup does nothing at this
 * level.
 */
using UnityEngine;

// 宝箱の中身: 当たった後 remainSec の間は再ヒットしない
public class GMTreBase : MonoBehaviour {

	[SerializeField] float remainSec = 1.0f;

	float remainTime;

	protected void Start() {
		remainTime = 0.0f;
	}

	protected void Update() {
		if( GameSystem.instance.GetGameStatus() == GameSystem.GameState.PAUSE ) { return; }
		// The timer can drop slightly below zero; isRemainTime treats that as expired.
		if( remainTime > 0.0f ) { remainTime -= Time.deltaTime; }
	}

	protected bool isRemainTime() { return remainTime > 0.0f; }
	protected void SetRemainTime() { remainTime = remainSec; }

	// v0: 開始ウェイト秒, v1: 表示秒, v2: 汎用値
	public virtual void Setup(float v0, float v1, float v2) {}
}
