/*
 * Runs a treasure object through a wait, an appear effect, a live phase and a burn-out effect, and
 * then destroys its own GameObject. Setup reads the caller's values (wait seconds, stay seconds,
 * action id, generic value), passes them to the GMTreBase on mainObj and to the GMActScr, and may
 * destroy the object at once on a random roll. Begin then starts the sequence. Update advances the
 * current state once per frame. procCnt counts the frames spent in that state, so each state does
 * its one-time work when the count is zero.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GMTreasure : GMBase
{
	/// <summary> 状態 </summary>
	private enum PState
	{
		NONE = 0,
		APPEAR_WAIT,	// 出現ウェイト
		APPEAR,			// 出現演出
		MAIN,			// 存在
		DISAPPEAR,		// 消失
	};

	[SerializeField]
	[Header("--- 設定値 ---")]
	[Header("=== 宝箱 ===")]
	[Tooltip("開始ウェイト秒数")]
	private float startWaitSec = 0.0f;				// 開始ウェイト秒数
	[SerializeField]
	[Tooltip("表示秒数(-1で永続)")]
	private float staySec = -1;	// 表示秒数(-1で永続)
	[Tooltip("汎用値(宝箱により異なる)")]
	[SerializeField]
	private float val = 0;	// 汎用値(宝箱により異なる)

	private PState state;					// 状態
	[SerializeField]
	[Header("--- プログラム制御値 ---")]
	private AnmEndCtrl appearSCR;	// 出現制御スクリプト
	[SerializeField]
	private GameObject mainObj;
	[SerializeField]
	private GMBurn disappearSCR;	// 消失演出スクリプト
	[SerializeField]
	private GMActScr actSCR;		// アクションスクリプト

	private int procCnt;			// 処理回数
	private float beginTime;

	//==============================================
	// 初期化(Monobehaviorルール)
	//==============================================
	void Awake()
	{
		// In NONE, Update only advances elapsedTime until Begin or Term sets a state.
		state = PState.NONE;
		// 非表示
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		sr.enabled = false;

		// 自身のGMActScrを取得
		actSCR = gameObject.GetComponent<GMActScr>();
	}

	IEnumerator Start()
	{
		// Runs by itself only when IsUseEditor is true. It waits one frame, then sets up with the
		// inspector val and begins.
		if( !IsUseEditor() )
		{
			yield break;
		}
		yield return null;
		Setup( 0,0,0,val, 0,0,0,0 );
		Begin();
	}

	//==============================================
	// 更新(Monobehaviorルール)
	//==============================================
	void Update()
	{
		if( pause() ){
			return ;
		}

		elapsedTime += Time.deltaTime;
        if( state == PState.NONE ){
			return ;
		}

		// The wait state is handled before the switch. The frame on which the wait ends therefore
		// also runs UpdateAppear with procCnt at zero, so the effect starts with no one-frame gap.
		PState beforeState = state;
		if( state == PState.APPEAR_WAIT )
		{
				// 出現ウェイト
			state = UpdateAppearWait();
			if( beforeState != state ){
				procCnt = 0;
				beginTime = elapsedTime;
			}
			beforeState = state;
		}

		switch( state )
		{
			case PState.APPEAR:			state = UpdateAppear();		break;	// 出現演出
			case PState.MAIN:			state = UpdateMain();		break;	// メイン
			case PState.DISAPPEAR:		state = UpdateDisappear();	break;	// 消失
		}

		// 処理回数加算
		procCnt++;
		// The counter was just incremented. Resetting it on a change means the next state sees
		// procCnt 0 on its first frame.
		if( beforeState != state )
		{
			// 処理が切り替わったらカウンターをリセット
			procCnt = 0;
		}

	}

	//==============================================
	// 出現ウェイト
	//==============================================
	PState UpdateAppearWait()
	{
		// The start time is taken on the first frame in this state. With startWaitSec 1.5, APPEAR
		// is returned on the first frame at least 1.5 seconds of elapsedTime later.
		if( procCnt == 0 )
		{
			beginTime = elapsedTime;
		}

		float playIntrval = elapsedTime - beginTime;
		if( playIntrval >= startWaitSec )
		{
			return PState.APPEAR;
		}

		return PState.APPEAR_WAIT;
	}

	//==============================================
	// 出現演出
	//==============================================
	PState UpdateAppear()
	{
		if( procCnt == 0 ){
			appearSCR.gameObject.SetActive(true);
			AudioManager.playSe("Effect40");
		}
		if( appearSCR.isEnd )
		{
			return PState.MAIN;
		}

		return PState.APPEAR;
	}

	//==============================================
	// メイン
	//==============================================
	PState UpdateMain()
	{
		if( procCnt == 0 )
		{
			appearSCR.gameObject.SetActive(false);
			mainObj.SetActive(true);
			beginTime = elapsedTime;
			if( actSCR != null)
			{
				actSCR.Begin();
			}
		}

		// staySec=-1 なら処理しない。
		if( staySec <= -1){
            return PState.MAIN;
		}

		float playIntrval = elapsedTime - beginTime;
		bool timeOver = false;
		if( playIntrval >= staySec )
		{
			timeOver = true;
		}

		if( timeOver )
		{
			return PState.DISAPPEAR;
		}
		return PState.MAIN;
	}

	//==============================================
	// 消失
	//==============================================
	PState UpdateDisappear()
	{
		if( procCnt == 0 )
		{
			AudioManager.playSe("Effect41");
			mainObj.SetActive(false);
			disappearSCR.Begin();
		}

		if( disappearSCR.isEnd ){
			Destroy(gameObject);
		}
		// Keeps returning DISAPPEAR, so the object stays in this state until Destroy takes effect.
		return PState.DISAPPEAR;
	}

	//==============================================
	// 削除判
	//==============================================
	bool ProcDelete()
	{
		// A roll is made only when GetType() returns 8. Next(0, 100) yields 0 to 99, and the
		// object is destroyed when val is below the roll. For example, val 30 keeps the object for
		// rolls 0 to 30, which is 31 of 100.
		if( GetType() != 8 )
		{
			return false;
		}

		System.Random rnd = new System.Random();
		int random = rnd.Next( 0, 100);
		if( val < random )
		{
			Destroy(gameObject);
			return true;
		}
		return false;
	}

	//==============================================
	// 起動(呼出側メソッド)
	//==============================================
	public override void Setup( float v0=0, float v1=0, float v2=0, float v3=0, float v4=0, float v5=0, float v6=0, float v7=0 )
	{
		base.Setup(0,0,0,0, 0,0,0,0 );
        // base.Setup receives zeros and the values are used here instead. A v1 of 0 becomes -1, so
        // an unset stay time means permanent. startWaitSec and staySec are always overwritten,
        // including on the editor path.
        startWaitSec = v0;
        if( v1 == 0 )
		{
			v1 = -1;
		}
		staySec = v1;

		GMTreBase tb = mainObj.GetComponent<GMTreBase>();
		tb.Setup(v0,v1,v3);

		val = v3;
		// This must come after val is set from v3, because the roll compares against it.
		ProcDelete();
		if( actSCR != null)
		{
			actSCR.Setup((int)v2);
		}
	}

	//==============================================
	// 開始(呼出側メソッド)
	//==============================================
	public override void Begin()
	{
		state = PState.APPEAR_WAIT;
		procCnt = 0;
	}

	//==============================================
	// 終了(呼出側メソッド)
	//==============================================
	public override void Term()
	{
		// Jumps straight to the burn-out from any state. procCnt 0 makes the next UpdateDisappear
		// play the sound and start the burn.
		state = PState.DISAPPEAR;
		procCnt = 0;
	}

}
