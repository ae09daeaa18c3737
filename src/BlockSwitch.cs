/*
 * Shows or hides a switch-driven block to match GimmicMgr.IsSwitch(switchId), playing
 * sprAppearList forward when the switch turns on and backward when it turns off. The collider
 * stays off during either animation, and SetDirect sets renderer and collider together at its end.
 * Setup supplies the id and start state and cancels DbgInitIE; otherwise Start waits one frame
 * before reading the switch, and Update does nothing until that read is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(SpriteRenderer))]
public class BlockSwitch : MonoBehaviour {

	[SerializeField]
	private Sprite[] sprAppearList;

	[SerializeField]
	private int switchId; // BlockId

	[SerializeField]
	private float anmTime = 0.016f * 1.0f;

	/// <summary>
	/// A negative value means no animation is running; UpdateAnim checks for it.
	/// </summary>
	private float anmBeginTime = -1.0f;
	private int anmIdx;
	private int anmIdxDif;
	private SpriteRenderer sr;
	private BoxCollider2D boxCol;

	private bool flgInit = true;

	private bool flgBackOn;

	private bool dbgFlgStart = true;

	private float elapsedTime = 0.0f; // コンストラクタからの経過時間[Sec]
	private GameSystem.GameState oldState = GameSystem.GameState.PLAY;

	private void Awake()
	{
		sr = GetComponent<SpriteRenderer>();
		boxCol = GetComponent<BoxCollider2D>();
	}

	// Use this for initialization
	void Start () {
		if( dbgFlgStart ) {
			StartCoroutine(DbgInitIE());
		}
	}

	IEnumerator DbgInitIE()
	{
		flgInit = false;
		yield return null;

		flgBackOn = GimmicMgr.instance.IsSwitch(switchId);
		SetDirect(flgBackOn);

		flgInit = true;
	}
	
	// Update is called once per frame
	void Update()
	{
		if( flgInit == false ) { return; }

		if( pause() ) { return; }

		//
		bool flgOn = GimmicMgr.instance.IsSwitch(switchId);
		if( flgOn != flgBackOn ) {
			// BlockIdのトグルが通常状態から ON|OFF に切り替わった時
			anmBeginTime = elapsedTime;

			anmIdx = 0;
			// Turning off starts at the last sprite and counts down to 0.
			if( !flgOn ) {
				// 表示逆に切り替えるので、最終サイズの絵を表示する
				anmIdx = sprAppearList.Length - 1;
			}
			sr.sprite = sprAppearList[anmIdx];
			sr.enabled = true;
			boxCol.enabled = false;
		}
		flgBackOn = flgOn;

		//

		UpdateAnim(flgOn);
		elapsedTime += Time.deltaTime;
	}

	void UpdateAnim(bool flgOn)
	{
		if( anmBeginTime < 0.0f ) { return; }

		if( flgOn ) { UpdateAppear(); }
		else { UpdateDisappear(); }
	}

	void UpdateAppear()
	{
		float dif = elapsedTime - anmBeginTime;
		if( dif >= anmTime ) {
			// Adding exactly anmTime advances at most one frame per Update; after a long frame,
			// the next updates keep stepping until the clock catches up.
			anmBeginTime += anmTime;
			anmIdx++;
			if( anmIdx >= sprAppearList.Length ) {
				anmIdx = sprAppearList.Length - 1;
				// After the final frame the last sprite stays shown, and SetDirect(true) turns the
				// collider back on.
				SetDirect(true);
				anmBeginTime = -1.0f; // 終了
			}
			sr.sprite = sprAppearList[anmIdx];
		}
	}
	void UpdateDisappear()
	{
		float dif = elapsedTime - anmBeginTime;
		if( dif >= anmTime ) {
			anmBeginTime += anmTime;
			anmIdx--;
			if( anmIdx < 0 ) {
				anmIdx = 0;
				SetDirect(false);
				anmBeginTime = -1.0f; // 終了
			}
			sr.sprite = sprAppearList[anmIdx];
		}
	}
	// 即時表示変更
	void SetDirect(bool flgOn)
	{
		sr.enabled = flgOn;
		boxCol.enabled = flgOn;
	}

	public void Setup( int switchId, bool flgStartOn)
	{
		this.switchId = switchId;
		flgBackOn = flgStartOn;
		SetDirect(flgStartOn);
		dbgFlgStart = false;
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
