/*
 * Drives one adventure-scene character made of a body sprite plus optional eye and mouth sprites.
 * setCharactor applies sprites, offsets and scale from an AdvCharactorInfo. The slide and fade
 * setters then start a timed enter or exit transition, whose step function Update calls each frame
 * until it finishes. Finishing an enter starts random blinking, finishing an exit deactivates the
 * object, and either can tell AdvManager to move on. setMouthAnimation builds a random mouth
 * pattern sized from AdvManager.getTalkTime and plays it alongside.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class AdvCharactor : MonoBehaviour
{
	/// <summary>
	/// Upper bound of the blink draw in eyeAimationRun; a blink starts when the draw lands within
	/// 0.1 of it.
	/// </summary>
	private const float EYE_ANIM_RUNRATE_MAX = 20;

	[SerializeField, Header( "Sprite" )]
	private SpriteRenderer	body	= null;
	[SerializeField]
	private SpriteRenderer	eye		= null;
	[SerializeField]
	private SpriteRenderer	mouth	= null;
	[SerializeField, Header( "Transfrom" )]
	private Transform		bodyTransform	= null;
	[SerializeField]
	private Transform		eyeTransform	= null;
	[SerializeField]
	private Transform		mouthTransform	= null;

	private AdvClass.AdvCharactorInfo	charaInfo	= null;

	/// <summary>
	/// Slide and fade share this timer and end time, so only one transition runs at a time, and
	/// starting another restarts the clock.
	/// </summary>
	private float		inOutTimer		= 0.0f;
	private float		inOutEndTime	= 0.0f;
	private bool		isInOut			= false;
	private bool		isIn			= false;
	/// <summary>
	/// Assigned to updateSlide or updateFade before isInOut turns true, so Update never calls it
	/// unassigned.
	/// </summary>
	private UnityAction	inOutUpdateAct	= null;

	private Vector3	slideStartPos	= Vector3.zero;
	private Vector3	slideTargetPos	= Vector3.zero;

	private Color	fadeStartColor	= Color.clear;
	private Color	fadeTargetColor	= Color.white;


	private AnimationClass.PatternAnimation	eyeAnimation		= null;
	private bool							isEyeAnim			= false;
	/// <summary>
	/// True while waiting for a random blink trigger, false while the blink pattern plays.
	/// </summary>
	private bool							isEyeAnimWait		= true;
	/// <summary>
	/// Seconds waited since the last blink; it raises the lower bound of the draw, so longer waits
	/// blink more readily.
	/// </summary>
	private float							eyeAnimRunRateKey	= 0.0f;

	private AnimationClass.PatternAnimation	mouthAnimation		= null;
	private bool							isMouthAnim			= false;
	/// <summary>
	/// Seconds per mouth frame; talk time divided by this gives the pattern length.
	/// </summary>
	private float							mouthAnimFrameTime	= 0.1f;

	private bool							isCmdUnlock			= false;


	void Update()
	{
		// いれかえ更新
		if( isInOut ) {
			inOutUpdateAct();
		}

		// 目更新
		if( isEyeAnim ) {
			updateEyeAnimation();
		}

		// 口更新
		if( isMouthAnim ) {
			updateMouthAnimation();
		}
	}

	// キャラクター設定
	public void setCharactor( AdvClass.AdvCharactorInfo charaInfo )
	{
		this.charaInfo	= charaInfo;

		// 各スプライト設定
		body.sprite		= this.charaInfo.bodySprite[0];
		// The body always uses its first sprite, so charaInfo needs at least one; eye and mouth
		// layers are hidden when their arrays are empty.
		if( this.charaInfo.eyeSprites.Length >= 1 ) {
			eye.sprite		= this.charaInfo.eyeSprites[0];
			eye.gameObject.SetActive( true );
		}
		else {
			eye.gameObject.SetActive( false );
		}
		if( this.charaInfo.mouthSprites.Length >= 1 ) {
			mouth.sprite	= this.charaInfo.mouthSprites[0];
			mouth.gameObject.SetActive( true );
		}
		else {
			mouth.gameObject.SetActive( false );
		}


		// 位置設定
		Vector3	pos	= Vector3.zero;
		pos.x	= this.charaInfo.bodyPos.x;
		pos.y	= this.charaInfo.bodyPos.y;
		bodyTransform.localPosition	= pos;
		pos.x	= this.charaInfo.eyePos.x;
		pos.y	= this.charaInfo.eyePos.y;
		// Eye and mouth get fixed local z values of 0.1 and 0.2 while the body keeps 0, separating
		// the three layers in depth.
		pos.z	= 0.1f;
		eyeTransform.localPosition	= pos;
		pos.x	= this.charaInfo.mouthPos.x;
		pos.y	= this.charaInfo.mouthPos.y;
		pos.z	= 0.2f;
		mouthTransform.localPosition	= pos;

		// サイズ設定
		Vector3	scale	= new Vector3( this.charaInfo.scale, this.charaInfo.scale, 1.0f );
		transform.localScale	= scale;


		// アニメーション設定
		isEyeAnim		= false;
		// Running animations stop here; blinking resumes when a slide or fade-in completes and
		// calls setEyeAnimation( true ).
		isMouthAnim		= false;
	}

	// スライド更新
	private void updateSlide()
	{
		Vector3	pos	= transform.localPosition;

		inOutTimer	+= Time.deltaTime;
		// Progress is timer over end time: with effectTime 0.5, after 0.25 s the character is
		// halfway. An effectTime of 0 or less jumps to the final branch on the first frame.
		if( inOutTimer < inOutEndTime ) {
			// 線形補完
			pos	= Vector3.Lerp( slideStartPos, slideTargetPos, inOutTimer / inOutEndTime );
		}
		else {
			// ジャストセット
			pos	= slideTargetPos;

			// アクティブの切り替え
			if( !isIn ) {
				// An exit leaves the object inactive, which also stops Update until a later
				// transition reactivates it.
				gameObject.SetActive( false );
			}
			else {
				setEyeAnimation( true );
			}

			// いれかえ終了
			isInOut		= false;
			// 入れ終わったら再生開始
			if( isCmdUnlock ) {
				AdvManager.setCmdNextAndLock( true, false );
			}
		}
		transform.localPosition	= pos;
	}

	// スライドセット
	public void setSlide( Vector2 startPos, Vector2 targetPos, float effectTime, bool isIn, bool isCmdUnlock )
	{
		this.isIn			= isIn;
		this.isCmdUnlock	= isCmdUnlock;

		// 開始終了位置セット
		float	posZ			= transform.localPosition.z;
		// Only x and y come from the arguments; both ends keep the current z, so depth does not
		// change during the slide.
		slideStartPos			= new Vector3( startPos.x, startPos.y, posZ );
		slideTargetPos			= new Vector3( targetPos.x, targetPos.y, posZ );
		// 開始位置セット
		transform.localPosition	= slideStartPos;
		setEffectSleide( effectTime );

		// アクティブ
		gameObject.SetActive( true );
	}
	// 現在位置からスライドセット
	public void setSlideFromNowPos( Vector2 targetPos, float effectTime, bool isIn, bool isCmdUnlock )
	{
		this.isIn			= isIn;
		this.isCmdUnlock	= isCmdUnlock;

		// 開始終了位置セット
		float	posZ			= transform.localPosition.z;
		slideStartPos			= transform.localPosition;
		slideTargetPos			= new Vector3( targetPos.x, targetPos.y, posZ );
		// 開始位置セット
		transform.localPosition	= slideStartPos;
		setEffectSleide( effectTime );

		// アクティブ
		gameObject.SetActive( true );
	}

	// スライド初期化
	private void setEffectSleide( float effectTime )
	{
		// 色初期化
		Color	color	= Color.white;
		// Colours return to opaque white, so a character left transparent by an earlier fade-out
		// is visible for the slide.
		body.color	= color;
		eye.color	= color;
		mouth.color	= color;

		// イーズ設定
		inOutTimer		= 0.0f;
		inOutEndTime	= effectTime;
		inOutUpdateAct	= updateSlide;
		isInOut			= true;
	}


	// フェイド更新
	private void updateFade()
	{
		inOutTimer	+= Time.deltaTime;
		if( inOutTimer < inOutEndTime ) {
			// 線形補完
			body.color	= Color.Lerp( fadeStartColor, fadeTargetColor, inOutTimer / inOutEndTime );
		}
		else {
			// ジャストセット
			body.color	= fadeTargetColor;

			// アクティブの切り替え
			if( !isIn ) {
				gameObject.SetActive( false );
			}
			else {
				// The fade hid eye and mouth; they reappear only after a fade-in, and only if
				// their sprites exist.
				eye.gameObject.SetActive( charaInfo.eyeSprites.Length >= 1 );
				mouth.gameObject.SetActive( charaInfo.mouthSprites.Length >= 1 );
				setEyeAnimation( true );
			}

			// いれかえ終了
			isInOut		= false;
			// 入れ終わったら再生開始
			if( isCmdUnlock ) {
				AdvManager.setCmdNextAndLock( true, false );
			}
		}
	}

	// フェイド初期化
	private void setEffectFade( float effectTime )
	{
		Color	col	= Color.white;
		col.a	= 0.0f;
		Color	outCol	= col;
		// col ends as opaque white and outCol as the same colour with alpha 0; a fade-in goes from
		// outCol to col, a fade-out the reverse.
		col.a	= 1.0f;

		// ボディのみ先出無し
		eye.color	= col;
		mouth.color	= col;
		body.gameObject.SetActive( true );
		// Only the body fades: eye and mouth stay hidden for the whole transition and are made
		// opaque for when they return.
		eye.gameObject.SetActive( false );
		mouth.gameObject.SetActive( false );

		// 開始終了色セット
		if( !isIn ) {
			// 出
			fadeStartColor	= col;
			fadeTargetColor	= outCol;
		}
		else {
			// 入
			fadeStartColor	= outCol;
			fadeTargetColor	= col;
		}
		body.color	= fadeStartColor;

		// イーズ設定
		inOutTimer		= 0.0f;
		inOutEndTime	= effectTime;
		inOutUpdateAct	= updateFade;
		isInOut			= true;
	}

	// フェイドセット
	public void setFade( Vector2 pos, float effectTime, bool isIn, bool isCmdUnlock )
	{
		this.isIn			= isIn;
		this.isCmdUnlock	= isCmdUnlock;

		// いつの位置へセット
		float	posZ		= transform.localPosition.z;
		transform.localPosition		= new Vector3( pos.x, pos.y, posZ );
		setEffectFade( effectTime );

		// アクティブ
		gameObject.SetActive( true );
	}

	// 現在位置からフェイドセット
	public void setFadeNowPos( float effectTime, bool isIn, bool isCmdUnlock )
	{
		this.isIn			= isIn;
		this.isCmdUnlock	= isCmdUnlock;

		// Unlike setFade, the position and active state are left as they are.
		setEffectFade( effectTime );
	}

	// 目アニメーション更新
	private void updateEyeAnimation()
	{
		// 待機中か
		if( !isEyeAnimWait ) {
			// 更新
			eyeAnimation.updatePattern();
			// 終了していたら
			if( eyeAnimation.IsEnd ) {
				// Once the pattern ends the blink goes back to waiting; the sprite change of this
				// final update is still applied below.
				isEyeAnimWait	= true;
			}
			// 切り替わっていたら
			if( eyeAnimation.IsChange ) {
				// 更新
				eye.sprite	= charaInfo.eyeSprites[eyeAnimation.getNowPattern()];
			}
		}
		// 待機中
		else {
			// 確率算出
			eyeAnimRunRateKey	+= Time.deltaTime;
			if( eyeAimationRun() ) {
				// 再生
				eyeAnimRunRateKey	= 0.0f;
				isEyeAnimWait	= false;
			}
		}
	}

	public void setEyeAnimation( bool isPlay )
	{
		if( charaInfo == null || charaInfo.eyeSprites == null ) {
			return;
		}

		// 目が無ければ再生しない
		if( charaInfo.eyeSprites.Length < 3 ) {
			// The blink pattern uses indices 0 to 2, so fewer than three eye sprites turns
			// blinking off.
			isEyeAnim	= false;
			return;
		}

		// アニメーション値初期化
		if( isPlay ) {
			// The pattern 0,1,2,1,0 is built once and reused; later calls only rewind it.
			if( eyeAnimation == null ) {
				// エレメント登録
				int   []patternElements	= new int[]{
					0, 1, 2, 1, 0
				};
				float []elementTimes	= new float[]{
					0.0f, 0.1f, 0.3f, 0.1f, 0.0f,
				};
				eyeAnimation	= new AnimationClass.PatternAnimation( patternElements, elementTimes );
			}
			else {
				// 時間初期化
				eyeAnimation.resetStartTime( 0.0f );
			}
			// Play always begins in the waiting state, so the first blink comes after a random
			// delay; eyeAnimRunRateKey keeps any time already waited.
			isEyeAnimWait	= true;
		}
		// アニメーション切替
		isEyeAnim	= isPlay;
	}

	// 目アニメーション再生するかどうか
	private bool eyeAimationRun()
	{
		bool	result	= false;
		// The float draw lies between eyeAnimRunRateKey and 20 and must reach 19.9: about 0.1/20 =
		// 0.5% per frame at key 0, 0.1/10 = 1% at key 10, and certain at key 19.9.
		float	rate	= Random.Range( eyeAnimRunRateKey, EYE_ANIM_RUNRATE_MAX );
		if( rate >= (EYE_ANIM_RUNRATE_MAX - 0.1f) ) {
			result		= true;
		}
		return result;
	}


	// 口アニメーション更新
	private void updateMouthAnimation()
	{
		// 更新
		mouthAnimation.updatePattern();
		// 終了していたら
		if( mouthAnimation.IsEnd ) {
			// On the last update the else skips the sprite change, so the mouth stays on whatever
			// sprite was showing.
			isMouthAnim	= false;
		}
		// 切り替わっていたら
		else if( mouthAnimation.IsChange ) {
			// 更新
			mouth.sprite	= charaInfo.mouthSprites[mouthAnimation.getNowPattern()];
		}
	}

	public void setMouthAnimation( bool isPlay )
	{
		if( charaInfo == null || charaInfo.mouthSprites == null ) {
			return;
		}

		// 口が無ければ再生しない
		if( charaInfo.mouthSprites.Length < 3 ) {
			isMouthAnim	= false;
			return;
		}

		// アニメーション値初期化
		if( isPlay ) {
			// エレメント時間算出
			int   []patternElements	= null;
			getMouthPattern( out patternElements, AdvManager.getTalkTime() );
			float []elementTimes	= new float[patternElements.Length];
			{
				for( int i=0; i<elementTimes.Length; ++i ) {
					elementTimes[i]	= mouthAnimFrameTime;
				}
			}

			if( mouthAnimation == null ) {
				mouthAnimation	= new AnimationClass.PatternAnimation( patternElements, elementTimes );
			}
			else {
				mouthAnimation.resetAll( patternElements, elementTimes, 0 );
			}
		}
		// 閉じた状態に戻しておく
		else {
			mouth.sprite	= charaInfo.mouthSprites[0];
		}
		// アニメーション切替
		isMouthAnim	= isPlay;
	}

	private void getMouthPattern( out int []patten, float talkTime )
	{
		// Length is talk time over 0.1 s, floored, at least 1, so a talk time of 0.55 gives 5
		// frames. Frame 0 is 1 and the last frame is 0; with length 1 the final assignment
		// overwrites frame 0, leaving a single 0.
		patten	= new int[Mathf.Max( 1, Mathf.FloorToInt( talkTime / mouthAnimFrameTime ) )];
		patten[0]	= 1;

		// Middle frames are drawn at random, but the frame before the last and any frame after a 0
		// are redrawn until nonzero, so no two 0 frames are ever adjacent.
		for( int i=1; i<patten.Length-1; ++i ) {
			// 半開き以外にはしない
			if( i == patten.Length-1-1 ) {
				// 出力確定
				do {
					patten[i]	= getMouthPatternSingle();
				} while ( patten[i] == 0 );
			}
			// 1つ前が閉じて開出は再生させない
			else if( patten[i-1] == 0 ) {
				// 出力確定
				do {
					patten[i]	= getMouthPatternSingle();
				} while ( patten[i] == 0 );
			}
			// 1つ前が半開きなら! 半開き!
			else if( patten[i-1] == 1 ) {
				patten[i]	= getMouthPatternSingle();
			}
			// 1つ前が開けているなら再抽選
			else {
				patten[i]	= getMouthPatternSingle();
			}
		}

		// 出力
		patten[patten.Length-1]	= 0;
	}

	// 1つの口状態抽選
	private int getMouthPatternSingle()
	{
		int		patten	= 0;
		int		rnd		= Random.Range( 0, 100 );
		// Random.Range( 0, 100 ) on ints excludes 100, giving 0 with 9% chance, 1 with 45% and 2
		// with 46%.
		if( rnd < 9 ) {
			patten	= 0;
		}
		else if( rnd < 54 ) {
			patten	= 1;
		}
		else {
			patten	= 2;
		}

		return patten;
	}
}
