/*
 * A pickup gimmick hit by objects on certain layers. A hit adds score, plays a sound, adds ten
 * seconds to the stage timer and starts the end animation and burn effect. The object destroys
 * itself once the burn finishes. Awake keeps the collider and animator off until Begin enables
 * them.
 */
using System.Collections;
using UnityEngine;

public class StopWatch : GMBase
{
	[SerializeField]
	[Header("=== ストップウォッチ ===")]
	[Header("--- 調整値 ---")]
	[Header("--- 調整値(なし) ---")]
	[Space(10)]
	[Header("--- プログラム側制御値 ---")]
	GMBurn burnSCR;
	[SerializeField]
	BoxCollider2D boxCol;
	[SerializeField]
	Animator anim; 
	bool isDead;

    //==============================================
    // 初期化(Monobehaviorルール)
    //==============================================
    void Awake()
	{
		Vector3 pos;

		anim.enabled	= false;
		boxCol.enabled	= false;

		isDead = false;

		pos = transform.position;
		// Raised by a fixed offset on spawn.
		pos.y = pos.y + 0.26208f;
		transform.position = pos;
	}

	IEnumerator Start()
	{
		if( !IsUseEditor() )
		{
			yield break;
		}
		// On the editor path it waits a frame, sets up, begins and then marks flgUseEditor.
		yield return null;
		Setup( 0,0,0,0, 0,0,0,0 );
		Begin();
		flgUseEditor = true;
	}

    //==============================================
    // 更新(Monobehaviorルール)
    //==============================================
    void Update()
	{
		if( pause() ){
			return ;
		}

		if( isDead )
		{
            // Destruction waits until the burn effect reports isEnd.
            if( burnSCR.isEnd )
            {
				Destroy(gameObject);
			}
		}
    }

	// 何かに当たったとき
	void OnCollisionEnter2D(Collision2D col)
	{
		// 衝突したのが、プレイヤーかプレイヤー連鎖でなかったらreturn
		if( col.gameObject.layer != SceneLayer.DEFAULT_BALL && col.gameObject.layer != 19 && col.gameObject.layer != SceneLayer.REFLECTABLEBULLET )
		{
			return;
		}

        gimmickAddScore(true);
		// 破壊音再生
		AudioManager.playSe("Effect52");
		Term();
	}

	//==============================================
	// 起動(呼出側メソッド)
	//==============================================
	public override void Setup( float v0=0, float v1=0, float v2=0, float v3=0, float v4=0, float v5=0, float v6=0, float v7=0 )
	{
		base.Setup(0,0,0,0, 0,0,0,0 );
	}

	//==============================================
	// 開始(呼出側メソッド)
	//==============================================
	public override void Begin()
	{
		base.Begin();
		boxCol.enabled	= true;
		anim.enabled	= true;
		burnSCR.gameObject.SetActive(false);
	}

	//==============================================
	// 終了(呼出側メソッド)
	//==============================================
	public override void Term()
	{
		base.Term();
		StageTimer.instance.AddTimer( 10f );
		anim.Play("End");
		burnSCR.gameObject.SetActive(true);
		isDead = true;
		// Turning the collider off after Term stops further hits from adding time again.
		boxCol.enabled	= false;
	}
}
