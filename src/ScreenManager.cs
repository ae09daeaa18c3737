/*
 * Scene-wide singleton for screen fades, scene changes, the loading image and screen scaling. Each
 * fade waits the given seconds in a coroutine, then clears the busy flag and runs its callback.
 * Starting a fade stops any fade already running, and that fade's callback never runs. Callers
 * poll check until the fade ends. changeScene loads the new scene only after the cover fade
 * completes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System.Collections;

public class ScreenManager : GlobalSingleton<ScreenManager> {

	static readonly Vector2 designSize = new Vector2(720.0f, 1280.0f);

	bool isFade = false;
	Loading loading = null;

	// フェード中でなければtrue
	public static bool check() { return Instance != null && !Instance.isFade; }

	// fadeIn: 画面を覆う / fadeOut: 画面を出す
	public static void fadeIn(UnityAction cb = null, bool flg = false, float sec = 0.25f) {
		Instance.startFade("cover", sec, cb);
	}
	public static void fadeOut(UnityAction cb = null, bool flg = false, float sec = 0.25f) {
		Instance.startFade("reveal", sec, cb);
	}

	void startFade(string name, float sec, UnityAction cb) {
		// StopAllCoroutines stops every coroutine on this object, not only the previous fade.
		StopAllCoroutines();
		isFade = true;
		Debug.Log("[screen] " + name);
		StartCoroutine(IEFade(sec, cb));
	}

	IEnumerator IEFade(float sec, UnityAction cb) {
		// With sec 0 the loop body never runs, so the flag clears and the callback fires inside
		// StartCoroutine.
		for (float t = 0.0f; t < sec; t += Time.deltaTime) {
			yield return null;
		}
		isFade = false;
		if (cb != null) {
			cb();
		}
	}

	// 画面を覆ってからシーン切り替え
	public static void changeScene(string sceneName, bool flg = true) {
		fadeIn(() => SceneManager.LoadScene(sceneName));
	}

	public static void ShowLoaingImage(bool flgShow) {
		ScreenManager sm = Instance;
		if (sm.loading == null) {
			// The prefab is loaded only when showing, so hiding before the first show does
			// nothing.
			GameObject prefab = flgShow ? Resources.Load<GameObject>("Prefabs/Loading") : null;
			if (prefab == null) {
				return;
			}
			sm.loading = Instantiate(prefab, sm.transform).GetComponent<Loading>();
		}
		if (flgShow) {
			sm.loading.Init();
		}
		sm.loading.gameObject.SetActive(flgShow);
	}

	public static Vector2 getScreenRate() {
		// Scale factors against a 720x1280 design size. Example: a 1080x1920 screen gives (1.5,
		// 1.5).
		return new Vector2(Screen.width / designSize.x, Screen.height / designSize.y);
	}
}
