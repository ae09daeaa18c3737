using UnityEngine;
using UnityEngine.Events;

public class ScreenManager : MonoBehaviour {

	public static bool check() { return false; } // TODO fill

	// fadeIn: 画面を覆う / fadeOut: 画面を出す
	public static void fadeIn(UnityAction cb = null, bool flg = false, float sec = 0.25f) {} // TODO fill
	public static void fadeOut(UnityAction cb = null, bool flg = false, float sec = 0.25f) {} // TODO fill

	public static void changeScene(string sceneName, bool flg = true) {} // TODO fill
	public static void ShowLoaingImage(bool flgShow) {} // TODO fill
	public static Vector2 getScreenRate() { return Vector2.zero; } // TODO fill
}
