using UnityEngine;
using UnityEngine.Events;

public class AudioManager : MonoBehaviour {

	public static bool check() { return false; } // TODO fill

	public static void playBgm(string name, bool isLoop) {} // TODO fill
	public static void stopBgm(bool flg, float fadeSec, UnityAction cb) {} // TODO fill
	public static void playSe(string name) {} // TODO fill

	public static float getBgmVolume() { return 0.0f; } // TODO fill
	public static float getSeVolume() { return 0.0f; } // TODO fill
	public static void setBgmVolume(float volume) {} // TODO fill
	public static void setSeVolume(float volume) {} // TODO fill

	public static bool GetBGMState() { return false; } // TODO fill
	public static bool GetSEState() { return false; } // TODO fill
	public static void SetBGMState(bool flgOn) {} // TODO fill
	public static void SetSEState(bool flgOn) {} // TODO fill
}
