/*
 * Whole-degree sine lookup filled by Init; cosine reads the sine 90 degrees ahead. Until Init
 * runs, every entry reads 0.
 */
using UnityEngine;

public static class SinCosTbl {

	static float[] sinTbl = new float[360];

	public static void Init() {
		for( int i = 0; i < 360; ++i ) { sinTbl[i] = Mathf.Sin(i * Mathf.Deg2Rad); }
	}
	/// <summary>
	/// Wraps any whole degree into the range 0..359. Example: -90 gives (-90 + 360) % 360 = 270.
	/// </summary>
	public static float GetSin(int deg) { return sinTbl[(deg % 360 + 360) % 360]; }
	public static float GetCos(int deg) { return GetSin(deg + 90); }
}
