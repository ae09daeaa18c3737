/*
 * Drives a bumper gimmick. A hit from an object on the ball, underground-ball or warp-area layer
 * adds score, plays a sound and shakes the animator. Begin and Term both show a pop effect and set
 * isPopWait. Update then waits until the effect's sprite renderer is switched off, and either
 * hides the effect after Begin or destroys the bumper after Term.
 */
using UnityEngine;
using System.Collections;

public class Bumper : GMBase {
	[SerializeField, Header("--- プログラム制御値 ---")]
	[Header("--- 調整値(なし) ---"), Space(10f)]
	[Header("=== バンパー ===")]
	private Animator anim;
	[SerializeField]
	private SpriteRenderer popEffect;

	/// <summary>
	/// Update checks popEffect.enabled only while this is true, so the effect is handled once per
	/// Begin or Term.
	/// </summary>
	bool	isPopWait = false;
	/// <summary>
	/// Only Term sets this, so a finished pop effect destroys the object instead of just hiding it.
	/// </summary>
	bool	isDead = false;

	// Use this for initialization
	void Awake () {
		// The animator stays off until Begin, so no animation plays before setup.
		anim.enabled = false;
	}

	IEnumerator Start() {
		if(IsUseEditor() == false) {
			yield break;
		}
		// In editor use, waits one frame before Setup and Begin; otherwise both are left to other
		// callers.
		yield return null;
		Setup();
		Begin();
	}

	// Update is called once per frame
	void Update () {

		if (pause() == true)
		{
			return;
		}

		if(isPopWait == true) {
			if(popEffect.enabled == false) {
				if(isDead == false) {
					isPopWait = false;
					popEffect.gameObject.SetActive(false);
				} else {
					Destroy(this.gameObject);
				}
			}
		}
	}

	// 衝突開始・当たり判定（now)
	void OnCollisionEnter2D(Collision2D col) {

		// GameObjBall
		if(col.gameObject.layer
			== (int)SortingLayerName.BALL) {

		} else
		// MapUndergroundTop
		if(col.gameObject.layer
			== (int)SortingLayerName.UNDERBALL) {

		} else
		// MapwarpArea
		if(col.gameObject.layer
			== (int)SortingLayerName.WARP_AREA) {

		} else {

			return;
		}
		// 共通処理
		// スコア加算
		this.gimmickAddScore(false);

		// 音鳴らす
		AudioManager.playSe("Effect50");

		// アクション
		anim.Play("Shake");
	}

	public override void Setup(float v0 = 0, float v1 = 0, float v2 = 0, float v3 = 0, float v4 = 0, float v5=0, float v6=0, float v7=0)
	{
		base.Setup(0, 0, 0, 0, 0, 0, 0, 0);

	}

	public override void Begin()
	{
		base.Setup(0, 0, 0, 0, 0, 0, 0, 0);

		this.gameObject.SetActive(true);
		anim.enabled = true;

		popEffect.gameObject.SetActive(true);
		isPopWait = true;

	}	

	public override void Term()
	{
		base.Term();

		anim.Play("End");

		popEffect.gameObject.SetActive(true);
		isPopWait = true;
		isDead = true;
	}
}
