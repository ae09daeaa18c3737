/*
 * Each time this object is enabled, terminates the block list. It then either switches to the
 * Title scene and clears the flag when SetExitGame(true) was called, or disables itself and
 * enables gameInitObj.
 */
using UnityEngine;
using System.Collections;

public class GameTerm : MonoBehaviour {
	public GameObject	gameInitObj;

	bool	flgExitGame = false;

	// Use this for initialization
	void OnEnable () {
		StartCoroutine(StartInit());
	}

	IEnumerator StartInit () {
		BlockList.instance.Term();

		if(flgExitGame == true) {
			ScreenManager.changeScene("Title");
			flgExitGame = false;
		} else {
			this.gameObject.SetActive(false);
			gameInitObj.SetActive(true);
		}
		yield break;
	}

	public void	SetExitGame(bool isExit) {

		flgExitGame = isExit;
	}
}
