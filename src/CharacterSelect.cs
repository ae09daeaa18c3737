/*
 * Runs the character select screen. IESetup waits for the character info table to load, creates
 * two overlapping info panels and one button per table entry, scales the background to the screen,
 * and then calls ScreenManager.fadeOut. After that, a button click switches between the two
 * panels, so the shown one plays "Default" while the other plays an entrance animation for the new
 * character. Back (button or Escape) returns to the main menu through a fade callback. Game start
 * stores the chosen character in UserData and loads the Main scene.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class CharacterSelect : MonoBehaviour
{
	#region def
	/// <summary>
	/// Background whose x and y scale is multiplied by the screen rate in IESetup.
	/// </summary>
	[SerializeField] GameObject		characterSelectBg				= null;
	/// <summary>
	/// Template panel; its two copies are placed under the template's own parent.
	/// </summary>
	[SerializeField] SelectCharacterInfo	characterInfoPrefab				= null;
	/// <summary>
	/// Holds exactly two panels, used alternately; nowShowCharaListIndex points at the visible one.
	/// </summary>
	SelectCharacterInfo[]					selectCharaInfoList				= null;
	int										nowShowCharaListIndex;
	/// <summary>
	/// Id of the chosen character, compared with each button's id and used for lookup at game
	/// start; starts at 0.
	/// </summary>
	int										selectCharaId;
	/// <summary>
	/// Template button; its parent is shifted so that the row of copies is centred.
	/// </summary>
	[SerializeField] CharacterSelectButton	charaButtonPrefab				= null;
	CharacterSelectButton[]					charaButtonList					= null;
	List<CharacterInfo>						charaInfoList					= null;
	int										nResultStep						= 0;		// ごそうじ終了のコールバック確認用
	#endregion def

	// 初期化処理
	void Start()
	{
		// Started by name, so the string must match the coroutine method's name.
		StartCoroutine("IESetup");
	}

	// 更新処理
	void Update()
	{
		// Escape does the same as the back button.
		if( Input.GetKeyDown( KeyCode.Escape ) == true ){
			clikcBack();
			return;
		}
	}

	#region IE
	IEnumerator IESetup()
	{
		nResultStep = 0;
		// If the info table isn't ready, requests a load and yields once per frame until it is,
		// because everything below reads the table.
		if( CharacterTable.checkCharaTable( CharacterTable.CharaTableType.Info ) == false ){
			CharacterTable.loadCharaInfoTable();
			while( CharacterTable.checkCharaTable( CharacterTable.CharaTableType.Info ) == false ){
				yield return 0;
			}
		}

		createCharaInfoBuffer();
		nowShowCharaListIndex					= 0;
		selectCharaId							= 0;
		// Panels must exist first; isMove false makes the first panel play the "_Wait" variant
		// with no slide-in.
		selectCharaInfoList[nowShowCharaListIndex].show( CharacterTable.getCharaInfoCharaId( nowShowCharaListIndex ), false );
		createCharaButton();
		updateButtonState();

		// 画面サイズによって背景の大きさを変更
		Vector2  screenRate						= ScreenManager.getScreenRate();
		// Takes the larger of the two axis rates for both axes; e.g. rates (1.2, 1.5) multiply x
		// and y scale by 1.5 and leave z unchanged.
		float rate								= screenRate.x;
		if( rate < screenRate.y ){
			rate								= screenRate.y;
		}
		Vector3 scl = characterSelectBg.transform.localScale;
		scl.x									= scl.x * rate;
		scl.y									= scl.y * rate;
		characterSelectBg.transform.localScale	= scl;

		ScreenManager.fadeOut( null );
	}
	#endregion IE

	void createCharaButton()
	{
		int count								= CharacterTable.getCharaInfoCount();
		charaButtonList							= new CharacterSelectButton[count];
		Transform parent						= charaButtonPrefab.gameObject.transform.parent;
		Vector3 pos								= parent.localPosition;
		float interval							= 160.0f;
		// Centres the row: with 3 buttons the parent moves to x = -160, so buttons at prefab x,
		// +160 and +320 land at -160, 0 and +160 around the original centre.
		pos.x									= -( interval / 2.0f * ( count - 1));
		parent.localPosition					= pos;
		Vector3 scl								= Vector3.one;
		Vector3 buttonPos						= charaButtonPrefab.gameObject.transform.localPosition;
		for( int i = 0; i < charaButtonList.Length; ++i ){
			// The step comes before the null check, so a skipped entry still leaves an empty gap
			// in the row.
			if( i > 0 ){
				buttonPos.x						+= interval;
			}
			CharacterInfo info					= CharacterTable.getCharaInfoIndex( i );
			// A null table entry leaves its array slot null and creates no button.
			if( info == null ){
				continue;
			}
			createCharaButtonSingle( i, info.CharaId, buttonPos );
		}
	}

	void createCharaButtonSingle( int index, int charaId, Vector3 pos )
	{
		// The copy is reparented to the prefab's parent; local position and scale are then set
		// explicitly, and it is activated only after setup has given it its id and click callback.
		charaButtonList[index]					= Instantiate( charaButtonPrefab );
		charaButtonList[index].gameObject.transform.SetParent( charaButtonPrefab.gameObject.transform.parent );
		charaButtonList[index].gameObject.transform.localPosition = pos;
		charaButtonList[index].gameObject.transform.localScale = Vector3.one;
		charaButtonList[index].setup( charaId, clickSelectCharacter );
		charaButtonList[index].gameObject.SetActive( true );
	}

	/// <summary>
	/// Both panels sit at the parent's origin, so they overlap, and their animations decide which
	/// one is seen.
	/// </summary>
	void createCharaInfoBuffer()
	{
		int count								= 2;
		selectCharaInfoList						= new SelectCharacterInfo[count];
		Vector3 zero							= Vector3.zero;
		Vector3 scl								= Vector3.one;
		for( int i = 0; i < selectCharaInfoList.Length; ++i ){
			selectCharaInfoList[i]				= Instantiate( characterInfoPrefab );
			selectCharaInfoList[i].gameObject.transform.SetParent( characterInfoPrefab.gameObject.transform.parent );
			selectCharaInfoList[i].gameObject.transform.localPosition = zero;
			selectCharaInfoList[i].gameObject.transform.localScale = scl;
			selectCharaInfoList[i].gameObject.SetActive( true );
		}
	}

	/// <summary>
	/// Each button compares selectCharaId with its own id, so exactly the matching button turns
	/// into the selected state.
	/// </summary>
	void updateButtonState()
	{
		for( int i = 0; i < charaButtonList.Length; ++i ){
			charaButtonList[i].setSelect( selectCharaId );
		}
	}

	/// <summary>
	/// Null checks cover teardown before IESetup has created the arrays and slots left null by
	/// skipped entries.
	/// </summary>
	void OnDestroy()
	{
		if( charaButtonList != null ){
			for( int i = 0; i < charaButtonList.Length; ++i ){
				if( charaButtonList[i] != null ){
					Destroy( charaButtonList[i].gameObject );
				}
			}
			charaButtonList							= null;
		}
		if( selectCharaInfoList != null ){
			for( int i = 0; i < selectCharaInfoList.Length; ++i ){
				if( selectCharaInfoList[i] != null ){
					Destroy( selectCharaInfoList[i].gameObject );
				}
			}
			selectCharaInfoList						= null;
		}
	}

	// コールバック取得
	void clickSelectCharacter( int id )
	{
		AudioManager.playSe( "Effect0" );
		// The sound still plays when the current character is clicked again, but nothing else
		// changes.
		if( selectCharaId == id ){
			return;
		}
		selectCharaId							= id;
		int next								= 0;
		// Picks the first index that isn't showing; with two panels this alternates 0→1→0.
		for( int i = 0; i < selectCharaInfoList.Length; ++i ){
			if( nowShowCharaListIndex != i ){
				next							= i;
				break;
			}
		}
		selectCharaInfoList[nowShowCharaListIndex].hide();
		selectCharaInfoList[next].show( CharacterTable.getCharaInfoCharaId( selectCharaId ), true );
		nowShowCharaListIndex					= next;
		updateButtonState();
	}

	public void clikcBack()
	{
		// The return to the main menu runs as the fade callback, not immediately.
		UnityAction action = delegate () {
			MenuManager.returnMenuMain();
		};
		ScreenManager.fadeIn( action );
	}

	// ゲーム開始
	public void clickGameStart()
	{
		// Looked up by selectCharaId, the same value passed on each click.
		UserData.PlayCharaInfo = CharacterTable.getCharaInfoCharaId( selectCharaId );
		ScreenManager.changeScene( "Main", false );
	}

}
