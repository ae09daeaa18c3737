/*
 * Drives one character button. setup loads the button's sprite sheet by zero-padded id (id 3 →
 * "chara_bt_03"). setSelect decides whether this button is the chosen one: a chosen button starts
 * a six-frame animation and can't be pressed, while the others show the sheet's last sprite and
 * stay clickable. onClick passes the id to the callback given in setup.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CharacterSelectButton : MonoBehaviour
{
	[SerializeField] Image					btImage				= null;
	Sprite[]								buttonSprites		= null;
	AnimationClass.PatternAnimation			patternAnimation	= null;
	[SerializeField] ScaleAnimationButton	button				= null;
	int										charaId;
	UnityAction<int>						selectAct			= null;
	bool									isSelect;
	bool									isInit				= false;
	int										nResultStep			= 0;

	void init()
	{
		// Frames 0–5 at 0.1 s each, looping; the pattern indexes buttonSprites, so the sheet needs
		// at least six sprites.
		int[] numbList						= { 0, 1, 2, 3, 4, 5 };
		float[] timeList					= { 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f};
		patternAnimation					= new AnimationClass.PatternAnimation( numbList, timeList, true );
		isInit = true;
	}

	// 更新処理
	void Update()
	{
		// Unselected buttons skip the animation and keep the static last sprite set by setSelect.
		if( isSelect == false ){
			return;
		}

		patternAnimation.updatePattern();
		if( patternAnimation.IsChange == true ){
			btImage.sprite					= buttonSprites[patternAnimation.getNowPattern()];
		}
	}

	// セレクトできるかどうか
	public void setSelect( int selectId )
	{
		// The animation is built on the first setSelect call, which createCharaButton and
		// updateButtonState make after setup.
		if( isInit == false ){
			init();
		}

		if( charaId == selectId ){
			isSelect = true;
		} else {
			isSelect = false;
		}

		if( isSelect == false ){
			btImage.sprite						= buttonSprites[buttonSprites.Length-1];
		} else {
			btImage.sprite						= buttonSprites[0];
			// Restarts from frame 0 so the animation matches the sprite just set.
			patternAnimation.restart(true);
		}

		if( isSelect == false ){
			button.Intaractale = true;
		} else {
			button.Intaractale = false;
		}
	}

	// セットアップ
	public void setup( int id, UnityAction<int> selectAct )
	{
		charaId								= id;
		this.selectAct						= selectAct;

		string path							= "Texture/Charactor/Button/";
		string idstr						= id.ToString( "D02" );
		buttonSprites						= Resources.LoadAll<Sprite>( path + "chara_bt_" + idstr );
		btImage.sprite						= buttonSprites[0];
	}

	public void onClick()
	{
		// A selected button is already shown, so clicking it again does nothing.
		if( isSelect == true ){
			return;
		}
		if( selectAct != null ){
			selectAct( charaId );
		}
	}

	// コールバック取得
	public void cbCloseAds()
	{
		nResultStep = 3;
	}

}
