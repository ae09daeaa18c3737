/*
 * Debug harness that, on an OnGUI button press, waits for ScreenManager and AudioManager, loads
 * the ADV scene additively, retries AdvManager.setup with this stage and area until it succeeds,
 * then waits on AdvManager.check. The end callback unloads the scene and clears isAdvPlay so the
 * button works again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class AdvDebug : MonoBehaviour
{
	private bool	isAdvPlay	= false;
	[SerializeField]
	private int		stageId		= 1;
	[SerializeField]
	private int		areaId		= 1;

	private IEnumerator IEPlayAdv()
	{
		isAdvPlay	= true;

		// 画面管理待ち
		while( !ScreenManager.check() ) {
			yield return 0;
		}
		// 音管理待ち
		while( !AudioManager.check() ) {
			yield return 0;
		}

		// ADVだけロード
		SceneManager.LoadScene( "ADV", LoadSceneMode.Additive );

		// セットアップ
		while( !AdvManager.setup( endAdv, stageId, areaId ) ) {
			yield return 0;
		}

		// 待機
		while( !AdvManager.check() ) {
			yield return 0;
		}
	}

	// アドベンチャー終了時
	private void endAdv()
	{
		// Coroutines are started by name here, so the string must match the method name exactly.
		StartCoroutine( "IEUnloadAdv" );
	}

	// ADVだけアンロード
	private IEnumerator IEUnloadAdv()
	{
		yield return SceneManager.UnloadSceneAsync( "ADV" );

		isAdvPlay	= false;
	}

	void OnGUI()
	{
		// ボタンを表示して、押されたら
		if( GUI.Button (new Rect (0,0,100,100), "ADV Debug")) {
			if( !isAdvPlay ) {
				StartCoroutine( "IEPlayAdv" );
			}
		}
	}
}
