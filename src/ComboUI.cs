/*
 * Shows the combo hit count and combo score as digit sprites and hides them after dispTimeSec
 * seconds of unpaused time. Start caches each digit Image's GameObject and clears the display. Set
 * takes new values, clears the display for combos of 2 or fewer, and restarts the timer only when
 * a value changes. A beginTime of 0 means nothing is being timed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ComboUI : MonoBehaviour
{
	[SerializeField]
	private GameObject comboUIObj;
	[SerializeField]
	private Sprite[] hitTexList;
	[SerializeField]
	private Sprite[] scoreTexList;
	[SerializeField]
	private Image[] hitFigureSRList;
	private GameObject[] hitFigureObjList;
	[SerializeField]
	private Image[] scoreFigureSRList;
	private GameObject[] scoreFigureObjList;
	public float dispTimeSec;


	private float beginTime;

	private int comboHitNum;
	private int comboScore;

	private float elapsedTime = 0.0f; // コンストラクタからの経過時間[Sec]
	private GameSystem.GameState oldState = GameSystem.GameState.PLAY;

	// Use this for initialization
	IEnumerator Start ()
	{
		hitFigureObjList = new GameObject[hitFigureSRList.Length];
		for( int i = 0; i < hitFigureSRList.Length; i++ ) {
			hitFigureObjList[i] = hitFigureSRList[i].gameObject;
		}
		scoreFigureObjList = new GameObject[scoreFigureSRList.Length];
		for( int i = 0; i < scoreFigureSRList.Length; i++ ) {
			scoreFigureObjList[i] = scoreFigureSRList[i].gameObject;
		}

		Clear();

		yield break;
	}

	void Clear()
	{
		beginTime = 0.0f;
		comboHitNum = 0;
		comboScore = 0;

		comboUIObj.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( pause() ) { return; }

		elapsedTime += Time.deltaTime;
		if( beginTime == 0.0f ) { return; }

		float dif = elapsedTime - beginTime;
		if( dif >= dispTimeSec ) {
			HiddenUI();
		}
	}

	public void Set( int comboNum, int comboScore )
	{
		if( comboNum <= 2 ) {
			Clear();
			return;
		}

		// パラメータの更新がなければ帰る
		if( comboHitNum == comboNum && this.comboScore == comboScore ) {
			return;
		}

		beginTime = elapsedTime;

		Set(comboNum, hitFigureObjList, hitFigureSRList, hitTexList);
		Set(comboScore, scoreFigureObjList, scoreFigureSRList, scoreTexList);
		comboUIObj.SetActive(true);

		comboHitNum = comboNum;
		this.comboScore = comboScore;
	}

	/// <summary>
	/// Fills digits from the least significant one at slot 0 and stops after the highest nonzero
	/// digit, then hides the remaining slots. With 305 and 5 slots, slots 0 to 2 show 5, 0 and 3,
	/// and slots 3 and 4 are hidden. A value of 0 shows a single 0, and digits beyond the slot
	/// count are dropped. texList is indexed by digit, so it needs 10 sprites.
	/// </summary>
	private void Set( int val, GameObject[] figureObjList, Image[] figureSRList, Sprite[] texList )
	{
		int len = figureSRList.Length;
		int oton = 1;
		int idx = 0;
		for( idx = 0; idx < len; idx++ ) {
			int rslt = val % 10;
			figureSRList[idx].sprite = texList[rslt];
			val = val / 10;

			figureObjList[idx].SetActive(true);
			if( val == 0 ) { break; }
		}

		// After a break, idx still points at the last shown slot, so it must step past it; when
		// the loop ran to the end, idx is already len and nothing more is hidden.
		idx++;
		for( ; idx < len; idx++ ) {
			figureObjList[idx].SetActive(false);
		}
	}

	public void HiddenUI()
	{
		beginTime = 0.0f;

		comboUIObj.SetActive(false);
	}

	private bool pause()
	{
		bool flg = false;
		var state = GameSystem.instance.GetGameStatus();
		if( state == GameSystem.GameState.PAUSE ) {
			flg = true;
		}

		oldState = state;

		return flg;
	}
}
