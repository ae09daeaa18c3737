using UnityEngine;

public class SoundTable : MonoBehaviour {

	public enum SoundType {
		E_SE = 1,
		E_BGM = 2,
		E_VOICE = 4,	// 3: JINGLE
	}

	public static bool check() { return false; } // TODO fill
	public static int DbgGetNum(SoundType type) { return 0; } // TODO fill
	public static string DbgGetTagName(SoundType type, int idx) { return string.Empty; } // TODO fill
}
