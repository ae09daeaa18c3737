/*
 * Data types the adventure scene builds from parsed JSON table rows: commands with a type and five
 * string arguments, messages, character sprite sets and layout, and mirror prefabs.
 * convStringToCommandType maps command names to AdvCommandType, and the static helpers turn
 * argument text into numbers or vectors, falling back to zero. The default constructors give
 * harmless empty values, such as a Wait command with empty arguments.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class AdvClass
{
	// JSONで文字列から変換して使うタイプ
	public enum AdvCommandType
	{
		// 待つよ	(wait, 1, 2, 3, 4, 5)
		Wait				= 0,
		// 真ん中に表示
		ShowChara,
		// 真ん中に表示して待たないよ
		ShowCharaNoWait,
		// 真ん中から吹き飛ばす
		HideChara,
		// 真ん中から吹き飛ばして待たないよ
		HideCharaNoWait,
		// 移動
		MoveChara,
		// 移動して待たないよ
		MoveCharaNoWait,
		// 重なり順を変える
		CharaOrder,
		// 表示
		ShowMirror,
		// 鏡アニメ
		MirrorAnim,
		// メッセージ
		Messge,
		// メッセージ非表示
		MessgeHide,
		// 画面白くなるフェイドイン
		FadeIn,
		// 画面黒くなるフェイドアウト
		FadeOut,
		/// <summary>
		/// Bgm, BgmStop and Se are produced from "bgm", "bgm_stop" and "se".
		/// </summary>
		Bgm,
		BgmStop,
		Se,
		// 背景入れ替え
		Bg,
		// 背景入れ替え
		SubBg,
		// タイトルへ
		Title,
	};


	// JSONを変換して生成するタイプ
	public class AdvCommand
	{
		// エクセル上でのID
		public int		id;
		// エクセル上でのコマンドタイプ
		public AdvCommandType	type;
		/// <summary>
		/// Arguments stay raw text; the helpers below turn them into numbers or vectors and turn
		/// unparsable text into zero.
		/// </summary>
		public string	arg_1;
		public string	arg_2;
		public string	arg_3;
		public string	arg_4;
		public string	arg_5;

		// 無効コマンドで初期化(データがバグっていた場合を想定して)
		public AdvCommand()
		{
			id		= 0;
			type	= AdvCommandType.Wait;
			arg_1	= string.Empty;
			arg_2	= string.Empty;
			arg_3	= string.Empty;
			arg_4	= string.Empty;
			arg_5	= string.Empty;
		}

		// コンストラクタでコマンド設定
		public AdvCommand( int id, JsonParseClass.AdvCommandTableParams param )
		{
			this.id		= id;
			// Unknown command names become Wait.
			type		= convStringToCommandType( param.name );
			arg_1		= param.arg_1;
			arg_2		= param.arg_2;
			arg_3		= param.arg_3;
			arg_4		= param.arg_4;
			arg_5		= param.arg_5;
		}
	}

	// かくやつだよ
	public class AdvMessage
	{
		public int		id;
		public string	msg;

		// 無効コマンドで初期化(データがバグっていた場合を想定して)
		public AdvMessage()
		{
			id		= 0;
			msg		= string.Empty;
		}
		public AdvMessage( int id, JsonParseClass.AdvMessageTableParams param )
		{
			this.id		= id;
			msg			= param.msg;
		}
	}

	// キャラの画像だけもったやつだよ
	public class AdvCharacterSprite
	{
		public string				fileName;

		/// <summary>
		/// Lists, so they can be sorted by compare before AdvCharactorInfo copies them to arrays.
		/// </summary>
		public List<Sprite>	bodySprite;
		public List<Sprite>	eyeSprites;
		public List<Sprite>	mouthSprites;

		public AdvCharacterSprite()
		{
			bodySprite		= new List<Sprite>();
			eyeSprites		= new List<Sprite>();
			mouthSprites	= new List<Sprite>();
			fileName		= string.Empty;
		}
		public AdvCharacterSprite( JsonParseClass.AdvCahraInfoTableParams param )
		{
			fileName	= param.file_name;

			bodySprite		= new List<Sprite>();
			eyeSprites		= new List<Sprite>();
			mouthSprites	= new List<Sprite>();

			// 体は無条件で見る
			Sprite	tmp	= Resources.Load<Sprite>( "Texture/ADV/" + fileName );
			bodySprite.Add( tmp );
			// 体は2以上の時だけソート
			if( bodySprite.Count >= 2 ) {
				// Sorting by compare orders sprites by the number after the last underscore.
				bodySprite.Sort( compare );
			}
			// 目だけ2以上の時だけソート
			if( eyeSprites.Count >= 2 ) {
				eyeSprites.Sort( compare );
			}
			// 口だけ2以上の時だけソート
			if( mouthSprites.Count >= 2 ) {
				mouthSprites.Sort( compare );
			}
		}
	}

	// キャラ情報
	public class AdvCharactorInfo
	{
		public int		id;
		public int		charaId;

		public Sprite[]	bodySprite;
		public Sprite[]	eyeSprites;
		public Sprite[]	mouthSprites;

		public float	scale;

		public Vector2	bodyPos;
		public Vector2	eyePos;
		public Vector2	mouthPos;

		// 無効キャラで初期化(データがバグっていた場合を想定して)
		public AdvCharactorInfo()
		{
			id			= 0;
			charaId		= 0;
			scale		= 1.0f;
			bodyPos		= Vector2.zero;
			eyePos		= Vector2.zero;
			mouthPos	= Vector2.zero;

			// Empty arrays rather than null, so the Length checks in AdvCharactor see zero
			// sprites.
			bodySprite	= new Sprite[0];
			eyeSprites	= new Sprite[0];
			mouthSprites	= new Sprite[0];
		}
		public AdvCharactorInfo( int id, JsonParseClass.AdvCahraInfoTableParams param, AdvCharacterSprite sprites )
		{
			this.id			= id;
			charaId			= param.chara_id;
			scale			= param.scale;

			bodyPos			= new Vector2( param.x, param.y );
			eyePos			= new Vector2( param.eye_x, param.eye_y );
			mouthPos		= new Vector2( param.mouth_x, param.mouth_y );

			// ToArray makes new arrays, so later changes to the AdvCharacterSprite lists do not
			// reach this info.
			bodySprite		= sprites.bodySprite.ToArray();
			eyeSprites		= sprites.eyeSprites.ToArray();
			mouthSprites	= sprites.mouthSprites.ToArray();
		}
	}

	// 鏡のオブジェ化
	public class AdvMirrorInAniamation
	{
		public string	id;
		public GameObject	prefab;

		// 無効キャラで初期化(データがバグっていた場合を想定して)
		public AdvMirrorInAniamation()
		{
			id		= string.Empty;
			prefab	= null;
		}
		public AdvMirrorInAniamation( string id )
		{
			this.id		= id;
			// The prefab path is MirrorInObj_ followed by the id; a missing asset leaves prefab
			// null.
			prefab		= Resources.Load<GameObject>( "Texture/ADV/Mirror/MirrorInObj_" + this.id );
		}
	}

	// 文字列をコンバート
	public static AdvCommandType convStringToCommandType( string cmdStr )
	{
		// Starts as Wait, so any name not listed, including null, returns Wait.
		AdvCommandType	type	= AdvCommandType.Wait;
		switch( cmdStr )
		{
		case "wait":
			type	= AdvCommandType.Wait;
			break;

		case "show_charactor":
			type	= AdvCommandType.ShowChara;
			break;
		case "show_charactor_no_wait":
			type	= AdvCommandType.ShowCharaNoWait;
			break;

		case "hide_charactor":
			type	= AdvCommandType.HideChara;
			break;
		case "hide_charactor_no_wait":
			type	= AdvCommandType.HideCharaNoWait;
			break;

		case "move_charactor":
			type	= AdvCommandType.MoveChara;
			break;
		case "move_charactor_no_wait":
			type	= AdvCommandType.MoveCharaNoWait;
			break;

		case "charactor_order":
			type	= AdvCommandType.CharaOrder;
			break;

		// 鏡
		case "show_mirror":
			type	= AdvCommandType.ShowMirror;
			break;

		case "mirror_animation":
			type	= AdvCommandType.MirrorAnim;
			break;

		// メッセージ
		case "talk":
			type	= AdvCommandType.Messge;
			break;

		case "message_hide":
			type	= AdvCommandType.MessgeHide;
			break;

		// 背景系
		case "fade_in":
			type	= AdvCommandType.FadeIn;
			break;

		case "fade_out":
			type	= AdvCommandType.FadeOut;
			break;

		// サウンド
		case "bgm":
			type	= AdvCommandType.Bgm;
			break;
		case "bgm_stop":
			type	= AdvCommandType.BgmStop;
			break;

		case "se":
			type	= AdvCommandType.Se;
			break;

		// 背景
		case "bg":
			type	= AdvCommandType.Bg;
			break;

		case "bg_sub":
			type	= AdvCommandType.SubBg;
			break;

		case "title":
			type	= AdvCommandType.Title;
			break;
		}

		return type;
	}

	public static float convTextToFloat( string str )
	{
		float	retVal	= 0.0f;
		// With the invariant culture, "1.5" parses the same under every system locale; failure
		// yields 0.
		bool	result	= float.TryParse( str, NumberStyles.Float, CultureInfo.InvariantCulture, out retVal );
		if( !result ) {
			retVal	= 0.0f;
		}
		return retVal;
	}

	public static int concTextToInt( string str )
	{
		int	retVal	= 0;
		// No culture or style is given, so the current culture's integer rules apply; text such as
		// "1.5" or an empty string fails and returns 0.
		bool	result	= int.TryParse( str, out retVal );
		if( !result ) {
			retVal	= 0;
		}
		return retVal;
	}

	public static Vector2 convTextToVec2( string str )
	{
		Vector2	val	= Vector2.zero;
		// Expects "x,y": "1.5,-2" gives (1.5, -2), parts after the second are ignored, and text
		// without a comma gives (0, 0). Decimal commas cannot be used, because the comma separates
		// the parts.
		string[]	strArr	= str.Split( ',' );
		if( strArr.Length >= 2 ) {
			val.x	= convTextToFloat( strArr[0] );
			val.y	= convTextToFloat( strArr[1] );
		}
		return val;
	}

	public static int compare( Sprite sprite_1, Sprite sprite_2 )
	{
		string []	arr_1	= sprite_1.name.Split( '_' );
		string []	arr_2	= sprite_2.name.Split( '_' );

		// 交換
		int	num_1	= int.Parse( arr_1[arr_1.Length-1] );
		int	num_2	= int.Parse( arr_2[arr_2.Length-1] );

		return ( num_1 - num_2 );
	}
}
