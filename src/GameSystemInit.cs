/*
 * Starts a game scene as a coroutine. It initializes tables, waits until the action table is
 * ready, and configures the stage, player count and extensions on GameSystem. It then waits for
 * the player and the screen manager before disabling itself and activating gameInitObj. The yields
 * fix the order, so later steps can rely on GamePlayer.Instatns and the loaded tables.
 */
using UnityEngine;
using System.Collections;

public class GameSystemInit : MonoBehaviour {

	public GameObject	gameInitObj;
	public GameObject	itemBarObj;
	void Awake() {
		SpritePosition.Init();
	}

	IEnumerator Start() {

		int stageId = 0;
		bool flgStageShuffle = true;

		Shader.WarmupAllShaders();

		SinCosTbl.Init();

		yield return new WaitWhile( () => !GMActTable.check() );

		flgStageShuffle = false;
		if( UserData.StartupMode == (int)UserData.SM.STAGE) {
			stageId = UserData.StageId;
			flgStageShuffle = false;
		}

		UserData.TotalPlaytime = 0;
		UserData.MaxCombo = 0;

		CStageData.instance.InitDef(flgStageShuffle);

		GameSystem.instance.SetStageId(stageId);
		GameSystem.instance.Init();

		int playerId = 0;

		yield return new WaitWhile( () => GamePlayer.Instatns == null );
		GameSystem.instance.SetPlayer(GamePlayer.Instatns.gameObject);

		GameSystem.instance.SetItemBar(playerId, itemBarObj);

		int playerRemainNum =  ConfigTable.GetPlayerNum();
		GameSystem.instance.SetPlayerNum(playerId, playerRemainNum);

		// 拡張の取得
		{
			var extList = ConfigTable.GetExtendListFromConfigData();

			// Each extension is flattened into three ints (type, val0, val1), so two extensions
			// give a six-element array for CExtend.Init.
			int[]	extData = new int[extList.Count * 3];
			int		intIdx = 0;
			for(int i = 0; i < extList.Count; i++) {
				var data = extList[i];

				extData[intIdx + 0] = data.type;
				extData[intIdx + 1] = data.val0;
				extData[intIdx + 2] = data.val1;

				intIdx += 3;
			}

			CExtend cext = GameSystem.instance.GetExtend(playerId);
			cext.Init(extData);
		}

		while(ScreenManager.check() == false) {
			yield return 0;
		}

		this.gameObject.SetActive(false);
		gameInitObj.SetActive(true);

		yield break;
	}
}
