/*
 * Runs a list of timed commands against its GameObject. Setup loads the list for an id, Begin
 * starts it, and each unpaused Update advances an elapsed timer, drives the shared GMActMove and
 * executes commands. WAIT and MOVE share beginTime, which is reset when a step completes so the
 * next wait measures from its own start.
 */
using UnityEngine;
using System.Collections.Generic;


public class GMScrValType {
	public enum Type {
		ABSOLUTE = 0,
		RELATIVE,
	}
}

public class GMActScr : MonoBehaviour {

	[SerializeField]
	private int dataId;
	private int dataIdx;

	// 経過時間
	private float beginTime = 0;

	private float elapsedTime;

	[SerializeField]
	List<GMActData>	dataList = new List<GMActData>();

	GMActMove actMove = new GMActMove();

	public GMActScr() {

	}
	public void Setup(int dataId) {
		this.dataId = dataId;
		if(this.dataId == 0) {
			return;
		}
		// 初期化処理
		dataList.Clear();
		dataList = GMActTable.Get(this.dataId);

	}

	public void Begin() {
		state = PState.PROC;
		beginTime = 0;
	}

	public void Term() {
		state = PState.NONE;
	}

	enum PState {

		NONE,
		PROC,
	}

	// 処理用ステート
	PState 	state;

	// Use this for initialization
	void Awake () {

		state 	= PState.NONE;

	}
	
	// Update is called once per frame
	void Update () {

		if (pause() == true)
		{
			return;
		}

		elapsedTime += Time.deltaTime;

		// Movement keeps updating after the script state becomes NONE, so a MOVE issued just
		// before the list ends still completes.
		actMove.Update(elapsedTime);

		if(state == PState.NONE) {
			return;
		}

		if(dataIdx >= dataList.Count) {
			state = PState.NONE;
			return;
		}

		bool isExit = false;
		// Several instant commands can run in one frame; the loop stops only at an unfinished
		// WAIT, at END or past the end of the list.
		do {
			var	data = dataList[dataIdx];


			switch(data.cmd) {
			case GMScrCmd.Type.LOOP_START:
				dataIdx++;
				break;
			case GMScrCmd.Type.WAIT:
				{
					isExit = true;

					if(UpdateWait(ref data) == true) {
						isExit = false;
						dataIdx++;
						beginTime = 0;
					}
				}

				break;
			case GMScrCmd.Type.MOVE:
				{
					actMove.Setup(ref data, gameObject, elapsedTime);
					beginTime = 0;
					dataIdx++;
				}
				break;
			case GMScrCmd.Type.END:
				{
					var gmBase = this.GetComponent<GMBase>();
					if(gmBase != null) {
						gmBase.Term();
					}else{
						Destroy(gameObject);
					}
				}
				Term();
				isExit = true;
				break;

			case GMScrCmd.Type.LOOP_END:
				// cmdVal is used as the list index to continue from.
				dataIdx = (int)data.cmdVal;
				beginTime = 0;
				break;

			default:
				dataIdx++;
				break;
			}

			if(dataIdx >= dataList.Count) {
				isExit = true;
			}

		} while(isExit == false);
		
	}

	// 待ち処理
	bool	UpdateWait(ref GMActData data) {

		bool ret = false;

		// Zero marks a wait that has not started, so the first call records the start time.
		if(beginTime == 0.0f) {
			beginTime = elapsedTime;
		}

		float	waitTime = elapsedTime - beginTime;
		if(waitTime >= data.cmdVal) {
			ret = true;
		}

		return(ret);
	}

	GameSystem.GameState oldState;

	protected bool	pause() {
		var ret = false;

		GameSystem.GameState	state = GameSystem.instance.GetGameStatus();
		if(state == GameSystem.GameState.PAUSE) {
			ret = true;
		}
		oldState = state;
		return ret;
	}

}
