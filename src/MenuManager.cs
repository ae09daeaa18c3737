/*
 * Singleton that moves the menu between the main page and the CharacterSelect sub-scene. Leaving
 * Main fades first; the fade callback hides the main objects and EventSystem and loads the
 * sub-scene additively. Any other transition starts IEUnloadMenuScene, which unloads the
 * sub-scene, shows the main objects again and calls ScreenManager.fadeOut. The static entry points
 * do nothing until an instance exists.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{

	#region def
	static MenuManager						instance					= null;
	[SerializeField] GameObject				menuMainObj					= null;
	[SerializeField] GameObject				menuMainHeaderObj			= null;
	[SerializeField] GameObject				menuMainFooterObj			= null;
	EventSystem								eventSystem					= null;
	public enum MenuScene : int{
		Main,
		Arcade,
	}
	MenuScene								menuScene					= MenuScene.Main;
	string									menuSceneName				= string.Empty;
	#endregion def

	void Awake()
	{
		// A second instance destroys its own GameObject, so the first one stays the target of the
		// static calls.
		if( instance != null )	{
			Destroy( gameObject );
		} else {
			instance = this;
		}
	}

	// 初期化処理
	void Start()
	{
		menuScene							= MenuScene.Main;
		menuSceneName						= getMenuSceneName( menuScene );

		eventSystem							= EventSystem.current;

		ScreenManager.fadeOut();
	}

	public static bool check()
	{
		bool bReturn							= false;
		if( instance != null ){
			bReturn								= true;
		}
		return bReturn;
	}

	void setMenuMainObjectActive( bool isActive )
	{
		menuMainObj.SetActive( isActive );
		menuMainHeaderObj.SetActive( isActive );
		menuMainFooterObj.SetActive( isActive );
		eventSystem.gameObject.SetActive( isActive );
		// The EventSystem is turned off with its GameObject while a sub-scene is loaded and turned
		// back on when it closes.
		eventSystem.enabled					= isActive;
	}

	string getMenuSceneName( MenuScene menuScene )
	{
		// Main maps to an empty string, so IEUnloadMenuScene skips unloading for it.
		string ret							= string.Empty;
		switch( menuScene ){
			case MenuScene.Main:
				break;
			case MenuScene.Arcade:
				ret							= "CharacterSelect";
				break;
			default:
				break;
		}
		return ret;
	}

	void changeMenuScene( MenuScene nextMenuScene )
	{
		if( nextMenuScene != menuScene ){
			switch( menuScene ){
				case MenuScene.Main:
					// メインページから遷移は少し特殊
					ScreenManager.fadeIn( leaveMenuMain );
					break;
				default:
					StartCoroutine( "IEUnloadMenuScene" );
					break;
			}
			// Runs after the coroutine has already started and reached UnloadSceneAsync with the
			// old name, but before the fade callback runs. So Arcade→Main unloads
			// "CharacterSelect", while Main→Arcade lets leaveMenuMain load it.
			menuSceneName					= getMenuSceneName( nextMenuScene );
			menuScene						= nextMenuScene;
		}
	}

	IEnumerator IEUnloadMenuScene()
	{
		if( string.IsNullOrEmpty( menuSceneName ) == false ){
			yield return SceneManager.UnloadSceneAsync( menuSceneName );
		}
		// Cleared after the unload finishes, so the name no longer points at a loaded scene.
		menuSceneName						= string.Empty;
		setMenuMainObjectActive( true );

		ScreenManager.fadeOut();
	}

	static public void moveMenuScene( MenuScene nextMenuScene )
	{
		if( check() == false ) {
			return;
		}
		// Moving to the current scene is ignored, so no fade or unload starts.
		if( nextMenuScene == instance.menuScene ) {
			return;
		} else {
			instance.changeMenuScene( nextMenuScene );
		}
	}

	static public void returnMenuMain()
	{
		if( check() == false ) {
			return;
		}
		instance.changeMenuScene( MenuScene.Main );
	}

	void leaveMenuMain()
	{
		setMenuMainObjectActive( false );

		SceneManager.LoadScene( menuSceneName, LoadSceneMode.Additive );
	}
}
