/*
 * Runs the miss sequence as a coroutine each time the object is enabled. It sets the game state to
 * DEAD, plays the character's death and the flipper's exit steps, and clears the stage's moving
 * objects. It then either spends a life or, when no lives remain, asks the player through the
 * continue effect. Continuing refills lives from ConfigTable, and declining hides the banner ad.
 * After the cover fade, it tells GameTerm whether to leave the game, then deactivates itself and
 * activates that object.
 */
using UnityEngine;
using System.Collections;

// ミス: やられ演出 → 残機を減らして再スタート / 残機なしならコンティニュー確認
public class GameDead : MonoBehaviour {
	public GameObject gameTermObj = null;
	[SerializeField] private GameContinueEffect continueEffect = null;

	void OnEnable() {
		StartCoroutine(StartInit());
	}

	IEnumerator StartInit() {
		// Setting DEAD first means GamePlayer stops taking input, because it acts only while the
		// state is PLAY.
		GameSystem.instance.SetGameStatus(GameSystem.GameState.DEAD);

		Flipper flipper = GamePlayer.Instatns.GetFlipperObj().GetComponent<Flipper>();
		GamePlayer.Instatns.GetComponentInChildren<PlayerCharacter>().playerCharacterDead();
		flipper.FlipperEnd1st();
		float timer = 0.0f;
		// The timer is 0 on the first check and grows by the frame time after each yield;
		// FlipperEnd2nd decides when this step is done.
		while (!flipper.FlipperEnd2nd(timer)) {
			yield return null;
			timer += Time.deltaTime;
		}

		DeleteObjects();

		bool flgContinue = true;
		int playerNum = GameSystem.instance.GetPlayerNum(0);
		// Example: 2 lives become 1 and the stage restarts; at 0 lives the continue prompt appears
		// instead, so the count never goes below zero.
		if (playerNum > 0) {
			GameSystem.instance.SetPlayerNum(0, playerNum - 1);
		} else {
			continueEffect.StartEffect();
			// Waits with no timeout until one of the two buttons reports a push.
			while (!continueEffect.getYesPush() && !continueEffect.getNoPush()) {
				yield return null;
			}
			flgContinue = continueEffect.getYesPush();
			continueEffect.EndEffect();
			if (flgContinue) {
				GameSystem.instance.SetPlayerNum(0, ConfigTable.GetPlayerNum());
			} else {
				GlobalSingleton<AdsManager>.Instance.HideAdmobBanner();
			}
		}
		Debug.Log("[dead] " + (flgContinue ? "restart, lives " + GameSystem.instance.GetPlayerNum(0) : "to title"));

		flipper.FlipperEnd3rd();
		ScreenManager.fadeIn(null, false, 0.25f);
		while (!ScreenManager.check()) {
			yield return 0;
		}
		GameSystem.instance.fadeOutBeginTime = Time.time;

		gameTermObj.GetComponent<GameTerm>().SetExitGame(!flgContinue);
		// Because the coroutine starts in OnEnable, re-enabling this object later runs the whole
		// sequence again.
		gameObject.SetActive(false);
		gameTermObj.SetActive(true);
	}

	// ステージの動くものを片付ける (ブロックは GameTerm)
	void DeleteObjects() {
		// Every object tagged Gimmic that has a GMBase gets Term; tagged objects without one are
		// left alone.
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Gimmic")) {
			GMBase gm = go.GetComponent<GMBase>();
			if (gm != null) {
				gm.Term();
			}
		}
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Item")) {
			Destroy(go);
		}
		PCBulletAndBallMgr.Instance.AllBallListDestory();
		PCBulletAndBallMgr.Instance.AllCannonBulletDestory();
		// Stops a witch that is still flying from dropping an item; MajoMgr.StartStage turns drops
		// back on.
		Majo.instance.SetDropItem(false);

		GameEnemyMgr enemyMgr = GameEnemyMgr.Instance;
		enemyMgr.AllEnemyDestory();
		enemyMgr.AllBulletDestory(true);
		Destroy(enemyMgr.GetBoss());
		enemyMgr.ClearBossList();
		// Disabling the manager runs its OnDisable, which clears IsInit. Enabling it again runs
		// OnEnable, which rebuilds the spawn queue.
		enemyMgr.gameObject.SetActive(false);
	}
}
