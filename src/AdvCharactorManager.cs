/*
 * Keeps a fixed, serialized pool of AdvCharactor slots and assigns them to character ids as script
 * commands arrive. Showing a character takes the lowest free slot, records the id-to-slot pair and
 * starts an entry slide or fade. Hiding starts an exit effect and frees the slot. Moving, talking
 * and draw-order changes work only on ids that are currently registered. Timing and positions come
 * from the command's text arguments via AdvClass parsers.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using DG.Tweening;

public class AdvCharactorManager : MonoBehaviour
{
	// キャラクターひょうじ出すタイプ
	public enum InOutType
	{
		Slied	= 0,	// のろのろ
		Fade	= 1,	// ふぇいど
	};

	[SerializeField]
	private AdvCharactor[]	charaBuffer	= null;

	/// <summary>
	/// Character id to index in charaBuffer; a slot counts as free when no value in this map equals
	/// its index.
	/// </summary>
	private Dictionary<int,int>	userCharaBunfferDic	= new Dictionary<int, int>();


	// 登場
	public void showCharactor( AdvClass.AdvCharactorInfo charaInfo, AdvClass.AdvCommand cmd, bool isCmdUnlock )
	{
		if( charaInfo == null ) {
			return;
		}

		// 既に表示している
		if( userCharaBunfferDic.ContainsKey( charaInfo.id ) ) {
			return;
		}

		// Finds the lowest unused index; it stays -1 when every slot is taken, and the character
		// is then not shown.
		int	useIndex	= -1;
		for( int i=0; i<charaBuffer.Length; ++i ) {
			if( !userCharaBunfferDic.ContainsValue( i ) ) {
				useIndex	= i;
				break;
			}
		}

		if( useIndex >= 0 ) {
			// いれかえタイプによって変更
			charaBuffer[useIndex].setCharactor( charaInfo );
			setInEffect( cmd, charaBuffer[useIndex], isCmdUnlock );
			// Registering the id makes a repeated show for the same id return early above.
			userCharaBunfferDic.Add( charaInfo.id, useIndex );
		}
	}

	// 退場
	public void hideCharactor( AdvClass.AdvCharactorInfo charaInfo, AdvClass.AdvCommand cmd, bool isCmdUnlock )
	{
		if( charaInfo == null ) {
			return;
		}

		// とうろく消除
		if( userCharaBunfferDic.ContainsKey( charaInfo.id ) ) {
			// いれかえタイプによって変更
			setOutEffect( cmd, charaBuffer[userCharaBunfferDic[charaInfo.id]], isCmdUnlock );
			// The slot is freed at once, even if the exit effect is still playing, so a later show
			// can reuse it.
			userCharaBunfferDic.Remove( charaInfo.id );
		}
	}

	// キャラ移動
	public void moveCharactor( AdvClass.AdvCharactorInfo charaInfo, AdvClass.AdvCommand cmd, bool isCmdUnlock )
	{
		if( charaInfo == null ) {
			return;
		}

		// 登録があるか
		if( userCharaBunfferDic.ContainsKey( charaInfo.id ) ) {
			// arg_3 is the target position and arg_2 the duration; the slide starts from the
			// current position.
			Vector2	targetPos	= AdvClass.convTextToVec2( cmd.arg_3 );
			float	time	= AdvClass.convTextToFloat( cmd.arg_2 );
			charaBuffer[userCharaBunfferDic[charaInfo.id]].setSlideFromNowPos( targetPos, time, true, isCmdUnlock );
		}
	}

	// しゃべるよ
	public void talkCharactor( AdvClass.AdvCommand cmd )
	{
		// int.Parse throws if arg_1 is not an integer.
		int	charaId	= int.Parse( cmd.arg_1 );
		// 登録があるか
		if( userCharaBunfferDic.ContainsKey( charaId ) ) {
			charaBuffer[userCharaBunfferDic[charaId]].setMouthAnimation( true );
		}
	}

	// しゃべるのやめるよ
	public void stopTalkCharactor()
	{
		// 全キャラのしゃべりを止める
		for( int i=0; i<charaBuffer.Length; ++i ) {
			// Resets every slot, including ones not currently assigned.
			charaBuffer[i].setMouthAnimation( false );
		}
	}


	// ソート変更
	public void setDrawOrder( AdvClass.AdvCharactorInfo charaInfo, AdvClass.AdvCommand cmd )
	{
		if( charaInfo == null ) {
			return;
		}

		// 登録があるか
		if( userCharaBunfferDic.ContainsKey( charaInfo.id ) ) {
			// キャラが呼び出し順にオーダーが違うので逆順にしたい
			float	order	= ( charaBuffer.Length - 1 ) - AdvClass.concTextToInt( cmd.arg_2 );
			float	oldOrder = charaBuffer[userCharaBunfferDic[charaInfo.id]].transform.localPosition.z;
			// 前進
			Debug.Log( "order:" + order );
			for( int i=0; i<charaBuffer.Length; ++i ) {
				// Moving to a higher z shifts each slot whose rounded z is at or below the new
				// order down by 1; otherwise each slot at or above it shifts up by 1.
				if( order > oldOrder ) {
					if( (int)( charaBuffer[i].transform.localPosition.z + 0.5f ) <= (int)order ) {
						Vector3	pos	= charaBuffer[i].transform.localPosition;
						pos.z	-= 1.0f;
						charaBuffer[i].transform.localPosition	= pos;

						Debug.Log( "index: " + i + "/ order: " + pos.z );
					}
				}
				// 後退
				else {
					if( (int)( charaBuffer[i].transform.localPosition.z + 0.5f ) >= (int)order ) {
						Vector3	pos	= charaBuffer[i].transform.localPosition;
						pos.z	+= 1.0f;
						charaBuffer[i].transform.localPosition	= pos;

						Debug.Log( "index: " + i + "/ order: " + pos.z );
					}
				}
			}
			// 最後に自分のを再設定
			Vector3	thisPos	= charaBuffer[userCharaBunfferDic[charaInfo.id]].transform.localPosition;
			// Set last so the loop's shift of this same character is overwritten.
			thisPos.z	= order;
			charaBuffer[userCharaBunfferDic[charaInfo.id]].transform.localPosition	= thisPos;
		}
	}


	// 入れかえエフェクトをセットする
	private void setInEffect( AdvClass.AdvCommand cmd, AdvCharactor chara, bool isCmdUnlock )
	{
		// arg_2 selects the effect, arg_3 is the duration, and arg_4 is the start position for a
		// slide or the position for a fade.
		InOutType	inOutType	= convStringToInOutType( cmd.arg_2 );
		switch( inOutType )
		{
		// ズレてくる
		case InOutType.Slied:
		{
			Vector2	start	= AdvClass.convTextToVec2( cmd.arg_4 );
			Vector2	target	= AdvClass.convTextToVec2( cmd.arg_5 );
			float	time	= AdvClass.convTextToFloat( cmd.arg_3 );
			chara.setSlide( start, target, time, true, isCmdUnlock );
		}
		break;

		// フェイドがかかる
		case InOutType.Fade:
		{
			Vector2	target	= AdvClass.convTextToVec2( cmd.arg_4 );
			float	time	= AdvClass.convTextToFloat( cmd.arg_3 );
			chara.setFade( target, time, true, isCmdUnlock );
		}
		break;
		}
	}

	// 入れかえエフェクトをセットする
	private void setOutEffect( AdvClass.AdvCommand cmd, AdvCharactor chara, bool isCmdUnlock )
	{
		InOutType	inOutType	= convStringToInOutType( cmd.arg_2 );
		switch( inOutType )
		{
		// ズレてくる
		case InOutType.Slied:
		{
			Vector2	end	= AdvClass.convTextToVec2( cmd.arg_4 );
			float	time	= AdvClass.convTextToFloat( cmd.arg_3 );
			// Slides out from the current position to the arg_4 position.
			chara.setSlideFromNowPos( end, time, false, isCmdUnlock );
		}
		break;

		// フェイドがかかる
		case InOutType.Fade:
		{
			float	time	= AdvClass.convTextToFloat( cmd.arg_3 );
			// Fades out at the current position, so no position is read.
			chara.setFadeNowPos( time, false, isCmdUnlock );
		}
		break;
		}
	}

	// 文字列を変換する
	private InOutType convStringToInOutType( string inOutTypeText )
	{
		// Any text other than "1" gives Slied.
		InOutType	inOutType	= InOutType.Slied;
		switch( inOutTypeText )
		{
		case "0":
			inOutType	= InOutType.Slied;
			break;

		case "1":
			inOutType	= InOutType.Fade;
			break;
		}

		return inOutType;
	}
}
