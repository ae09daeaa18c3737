/*
 * Main menu page. On first enable it builds the arcade button animation and starts IESetup, which
 * waits for AudioManager and ScreenManager before playing BGM12 and scaling the background. Each
 * frame advances the animation, treats Escape as a return to the title, and makes the Google
 * login/logout and sound toggle objects match the current state. Button handlers pass work on to
 * MenuManager, ScreenManager, SocialManager and AudioManager.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MenuMain : MonoBehaviour
{
	[SerializeField] GameObject			menuMainBg					= null;
	[SerializeField] GameObject			header						= null;
	[SerializeField] GameObject			footer						= null;
	[SerializeField] Image				arcadeButtonImage			= null;
	[SerializeField] Sprite[]			arcadeButtonSprites			= null;
	AnimationClass.PatternAnimation		arcadeAnimation				= null;
	/// <summary>
	/// Set true only at the end of IESetup, after both managers are ready and the background is
	/// scaled.
	/// </summary>
	bool			isInit				= false;

	// メニュー項目オブジェクト
	[SerializeField] GameObject			googleLoginButton			= null;
	[SerializeField] GameObject			googleLogoutButton			= null;

	// サウンド設定オブジェクト
	[SerializeField] GameObject			SEOn						= null;
	[SerializeField] GameObject			SEOff						= null;
	[SerializeField] GameObject			BGMOn						= null;
	[SerializeField] GameObject			BGMOff						= null;

	void init()
	{
		// Six frames at 0.1 s each, looping; arcadeButtonSprites must hold at least six sprites.
		int[] numbList						= { 0, 1, 2, 3, 4, 5 };
		float[] timeList						= { 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f};
		arcadeAnimation						= new AnimationClass.PatternAnimation( numbList, timeList, true );
		// Sets the Google buttons once right away, so they are correct before the first Update.
		UpdateGoogleButton();
		StartCoroutine( "IESetup" );
	}

	IEnumerator IESetup()
	{
		while ( AudioManager.check() == false ){
			yield return 0;
		}
		// ここで背景音楽は最初から流れるので無理やり鳴らしておく
		AudioManager.playBgm( "BGM12", true );

		// 画面切り替え情報ができてないと地味にエラー出るので
		while ( ScreenManager.check() == false ){
			yield return 0;
		}
		// 画面サイズによって背景の大きさを変更
		Vector2  screenRate						= ScreenManager.getScreenRate();
		// Same cover rule as the character select: the larger rate scales both x and y; e.g. (1.0,
		// 1.3) gives 1.3.
		float rate								= screenRate.x;
		if( rate < screenRate.y ){
			rate								= screenRate.y;
		}
		Vector3 scl = menuMainBg.transform.localScale;
		scl.x									= scl.x * rate;
		scl.y									= scl.y * rate;
		menuMainBg.transform.localScale	= scl;
		isInit = true;
	}

	void OnEnable()
	{
		if( isInit == false ){
			init();
		}
		// Each enable restarts the arcade animation; on the first enable, init has just created
		// it.
		arcadeAnimation.restart( false );
	}

	void Update()
	{
		arcadeAnimation.updatePattern();
		if( arcadeAnimation.IsChange == true ){
			arcadeButtonImage.sprite			= arcadeButtonSprites[arcadeAnimation.getNowPattern()];
		}

		if( Input.GetKeyDown( KeyCode.Escape ) == true ){
			// Returns right away, so the button sync below is skipped for that frame.
			OnClickToTitle();
			return;
		}
		UpdateGoogleButton();
		UpdateSoundButton();
	}

	// googleボタン関係
	void UpdateGoogleButton()
	{
		// Each object changes only when its activeSelf differs from the wanted state, so the
		// per-frame check makes no redundant SetActive calls.
		bool isLogin				= SocialManager.Instance.IsGoogleLogin();
		if( isLogin == true ){
			if( googleLoginButton.activeSelf == true ){
				googleLoginButton.SetActive( false );
			}
			if( googleLogoutButton.activeSelf == false ){
				googleLogoutButton.SetActive( true );
			}
		}
		else{
			if( googleLoginButton.activeSelf == false ){
				googleLoginButton.SetActive( true );
			}
			if( googleLogoutButton.activeSelf == true ){
				googleLogoutButton.SetActive( false );
			}
		}
	}

	// サウンドボタン関係
	void UpdateSoundButton()
	{
		// A true SE state shows the SEOff object and hides SEOn, so the visible object is the one
		// that flips the current state; the BGM pair below works the same way.
		if( AudioManager.GetSEState() == true ){
			if( SEOn.activeSelf == true ){
				SEOn.SetActive( false );
			}
			if( SEOff.activeSelf == false ){
				SEOff.SetActive( true );
			}
		}
		else{
			if( SEOn.activeSelf == false ){
				SEOn.SetActive( true );
			}
			if( SEOff.activeSelf == true ){
				SEOff.SetActive( false );
			}
		}

		if( AudioManager.GetBGMState() == true ){
			if( BGMOn.activeSelf == true ){
				BGMOn.SetActive( false );
			}
			if( BGMOff.activeSelf == false ){
				BGMOff.SetActive( true );
			}
		}
		else{
			if( BGMOn.activeSelf == false ){
				BGMOn.SetActive( true );
			}
			if( BGMOff.activeSelf == true ){
				BGMOff.SetActive( false );
			}
		}
	}
	/***************************************************/
	public void clickArcade()
	{
		MenuManager.moveMenuScene( MenuManager.MenuScene.Arcade );
	}

	public void clickStageSelect()
	{
		// Only logs; stage selection does nothing else here.
		Debug.Log( "ステージ選択" );
	}

	/// <summary>
	/// タイトル画面へ戻る
	/// </summary>
	public void OnClickToTitle()
	{

		ScreenManager.changeScene( "Title" );
	}

	/*********************  ソーシャル  *********************/
	/// <summary>
	/// google +ログインボタン
	/// </summary>
	public void OnClickGoogleLogin()
	{
		// Toggles: logs in when logged out, otherwise logs out.
		if( SocialManager.Instance.IsGoogleLogin() == false ) {
			SocialManager.Instance.GoogleLogin();
		} else {
			SocialManager.Instance.GoogleLogout();
		}
	}

	/// <summary>
	/// google +ログアウトボタン
	/// </summary>
	public void OnClickGoogleLogout()
	{
		if( SocialManager.Instance.IsGoogleLogin() == true ) {
			SocialManager.Instance.GoogleLogout();
		}
	}

	/// <summary>
	/// google +リーダーボードボタン
	/// </summary>
	public void OnClickLeaderboard()
	{
		// If logged in, the UI opens at once; otherwise this same method is registered as the
		// login callback and runs again.
		if( SocialManager.Instance.IsGoogleLogin() == true ) {
			SocialManager.Instance.ShowLeaderboardUI();
		} else {
			// ログインのコールバックでここの関数を呼び出してもらう
			SocialManager.Instance.SetCb( OnClickLeaderboard );
			SocialManager.Instance.GoogleLogin();
		}
	}

	/// <summary>
	/// google +実績ボタン
	/// </summary>
	public void OnClickAchievement()
	{
		if( SocialManager.Instance.IsGoogleLogin() == true ) {
			SocialManager.Instance.ShowAchievementUI();
		} else {
			// ログインのコールバックでここの関数を呼び出してもらう
			SocialManager.Instance.SetCb( OnClickAchievement );
			SocialManager.Instance.GoogleLogin();
		}
	}

	/*********************  サウンド  *********************/
	public void OnClickSEOn()
	{
		AudioManager.SetSEState( true );
	}

	public void OnClickSEOff()
	{
		AudioManager.SetSEState( false );
	}

	public void OnClickBGMOn()
	{
		AudioManager.SetBGMState( true );
		// Turning BGM on also restarts BGM12, since the state change alone doesn't start it.
		AudioManager.playBgm( "BGM12", true );
	}

	public void OnClickBGMOff()
	{
		AudioManager.SetBGMState( false );
	}

}
