/*
 * Static flag written through setOffTouch; being static, it outlives scene loads.
 */
using UnityEngine;

public class PunipuniController : MonoBehaviour {

	static bool flgOffTouch = false;	// フリッパーボタン押下中はタッチ移動を止める

	public static void setOffTouch(bool flg) { flgOffTouch = flg; }
}
