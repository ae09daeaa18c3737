/*
 * Shows the character icon and remaining lives. The icon sprite is loaded by character id padded
 * to two digits, so id 3 loads PlayerNum03.
 */
using UnityEngine;
using UnityEngine.UI;

// キャラアイコンと残機
public class PlayerNum : MonoBehaviour {

	[SerializeField] Image imgChara = null;
	[SerializeField] Text txtNum = null;

	public void SetPlayerID(int charaId) {
		imgChara.sprite = Resources.Load<Sprite>("Texture/PlayerNum/PlayerNum" + charaId.ToString("D02"));
	}

	public void SetPlayerNum(int num) { txtNum.text = num.ToString(); }
}
