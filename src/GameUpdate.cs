/*
 * Drives a running stage each frame. Once enabled, it waits for the player to start the game and
 * starts the stage timer. Each frame it then pushes score and combo to the UI, checks the clear
 * and loss conditions, feeds the remaining time to the witch manager and handles the Escape key.
 * Clearing or losing activates the result or dead object and deactivates this one, and OnDisable
 * resets isInit so that re-enabling repeats the wait.
 */
using UnityEngine;
using System.Collections;

public class GameUpdate : MonoBehaviour {

	public GameObject	gameTermObj;
	public GameObject	gameResultObj;
	public GameObject	gameDeadObj;
	public GameObject	ballPrefab;
	public GameObject 	stageTimerObj;
	public GameObject 	scoreUIObj;
	public GameObject 	comboUIObj;
	public GameObject 	gameEnemyMgrObj;

	private Score		scoreUI;
	private ComboUI		comboUI;
	private StageResultManager resultMgr;
	private StageTimer	stageTimer;

	bool				isInit = false;

	// Use this for initialization
	void OnEnable () {
		StartCoroutine(StartInit());
	}

	void Start() {
		scoreUI		= scoreUIObj.GetComponent<Score>();
		comboUI	= comboUIObj.GetComponent<ComboUI>();
		stageTimer	= GetComponent<StageTimer>();

		m_PauseMenu = PauseMenuObj.GetComponent<PauseMenu>();

		// UI初期化用
		PauseMenuObj.SetActive(false);
	}

	void OnDisable() {
		isInit = false;
	}

	IEnumerator StartInit () {

		// Waiting one frame lets Start fetch stageTimer before it is used below.
		yield return null;

		// ゲーム開始まで待つ
		yield return new WaitWhile( () => GamePlayer.Instatns.IsGameStart == false );

		stageTimer.StartTimer();

		isInit = true;
		yield break;
	}

	[SerializeField] FlipperButton	flipperButton;
	[SerializeField] GameObject		PauseMenuObj;

	PauseMenu		m_PauseMenu			= null;

	void Update () {

		if(isInit == false) {
			return;
		}

		UpdateScore();
		UpdateCombo();

		UpdateStageClear();
		UpdateLose();
		UpdateMajo();

		// Escape toggles the pause menu only during play or after death, and is ignored while
		// AdvManager.check is true or an ad is showing.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if(AdvManager.check() == true) {
				return;
			}

			if (GlobalSingleton<AdsManager>.Instance.GetOnAd ()) {
				return;
			}

			if (GameSystem.instance.GetGameStatus() == GameSystem.GameState.PLAY || GameSystem.instance.GetGameStatus() == GameSystem.GameState.DEAD) {
				if (PauseMenuObj.activeSelf == true) {
					m_PauseMenu.clickContinue ();
				} else {
					m_PauseMenu.clickPause();
				}
			}
		}
	}

	private void UpdateScore() {

		int score= GameSystem.instance.GetScore(0);
		scoreUI.SetScore(score);
	}

	private void UpdateCombo() {
		Combo combo =  GameSystem.instance.GetCombo(0);

		int comboNum = combo.Get();
		int score = combo.GetScore();

		comboUI.Set(comboNum, score);
	}

	private void UpdateStageClear() {
		bool isClear = false;

		switch((StageDataTable.ClearType)(GameSystem.instance.stageClearType))
		{
			// 全プロック破壊
			case StageDataTable.ClearType.BrokenBlock:
				isClear = UpdateStageClearBlock();
				break;

			// ボス破壊
			case StageDataTable.ClearType.DestroyBoss:
				isClear = UpdateStageClearBoss();
				break;
		}

		if(isClear == true) {
			ProcStageClear();
		}
	}

	private void ProcStageClear() {

		// ステージクリア時は魔女からのアイテムドロップを停止する
		Majo.instance.SetDropItem(false);

		// Balls, cannon bullets and enemy bullets are cleared before the result screen appears,
		// and deactivating this object last stops further clear and loss checks.
		PCBulletAndBallMgr.Instance.AllBallListDestory ();
		PCBulletAndBallMgr.Instance.AllCannonBulletDestory ();

		GameEnemyMgr.Instance.AllBulletDestory (true);

		comboUI.HiddenUI();
		GameSystem.instance.ResetPlayerDeadCount();

		// リザルト表示
		gameResultObj.SetActive(true);
		
		gameEnemyMgrObj.SetActive(false);
		this.gameObject.SetActive(false);

	}

	private bool UpdateStageClearBlock() {
		int liveBlockNum =  BlockList.instance.GetLiveBlokeNum();

		GameSystem.GameState state = GameSystem.instance.GetGameStatus();
		// A STAGE_CLEAR state also counts, so a clear set elsewhere is honoured even while blocks
		// remain.
		if(state == GameSystem.GameState.STAGE_CLEAR) {
			return true;
		}
		bool bRet = (liveBlockNum == 0);
		return bRet;
	}

	private bool UpdateStageClearBoss() {

		bool bRet = false;

		GameSystem.GameState state = GameSystem.instance.GetGameStatus();
		if(state == GameSystem.GameState.STAGE_CLEAR) {
			bRet = true;
		}

		return bRet;
	}

	private void	UpdateLose() {
		bool	isMiss = false;

		// 残時間
		float remainTime = stageTimer.GetRemainTime();
		// Time at or below zero counts as a miss, as does the DEAD state.
		if(remainTime <= 0) {
			isMiss = true;
		}

		GameSystem.GameState state = GameSystem.instance.GetGameStatus();
		if(state == GameSystem.GameState.DEAD) {
			isMiss = true;
		}

		// ゲームオーバー
		if(isMiss == true) {
			gameDeadObj.SetActive(true);
			this.gameObject.SetActive(false);
		}
	}

	void UpdateMajo() {

		// The remaining time is truncated to whole seconds, so 12.9 becomes 12.
		int sec = (int)(stageTimer.GetRemainTime());
		MajoMgr.instance.UpdateMajo(sec);

	}
}
