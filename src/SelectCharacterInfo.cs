/*
 * One character info panel. show loads the portrait, name and status sprites by zero-padded id and
 * plays an entrance animation: odd ids use Left_In, even ids Right_In, and "_Wait" is added when
 * isMove is false. hide plays Default, and sprites are cleared on each show and on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectCharacterInfo : MonoBehaviour
{
	#region def
	[SerializeField] Animator		anim			= null;
	[SerializeField] Image			character		= null;
	[SerializeField] Image			charaName		= null;
	[SerializeField] Image			status			= null;
	CharacterInfo					charaInfo		= null;
	#endregion def

	void OnDestroy()
	{
		reset();
	}

	void reset()
	{
		character.sprite = null;
		charaName.sprite = null;
		status.sprite = null;
	}

	public void show( CharacterInfo	info, bool isMove )
	{
		// A null info leaves the previous sprites, stored info and animation as they were.
		if( info == null ){
			return;
		}
		charaInfo							= info;
		reset();

		string path							= "Texture/Charactor/";
		string idStr						= info.CharaId.ToString( "D02" );
		character.sprite					= Resources.Load<Sprite>( path + "Select/chara_select_" + idStr );
		charaName.sprite					= Resources.Load<Sprite>( path + "Name/chara_name_" + idStr );
		status.sprite						= Resources.Load<Sprite>( path + "Status/chara_status_" + idStr );

		bool isLeft							= false;
		// E.g. id 1 → "Left_In"; id 2 with isMove false → "Right_In_Wait".
		if( info.CharaId % 2 != 0 ){
			isLeft							= true;
		}
		string animName						= "Left_In";
		if( isLeft == false ){
			animName						= "Right_In";
		}
		if( isMove == false ){
			animName						+= "_Wait";
		}

		anim.Play( animName );
	}

	public void hide()
	{
		anim.Play( "Default" );
	}

}
