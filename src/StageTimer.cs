/*
 * Counts a stage's remaining seconds as one scene-wide instance, running only after StartTimer and
 * halting while the game is paused. timer counts up, and the remaining time is stageTime minus
 * timer cut to whole seconds. That value is pushed to TimeUI only when the whole number changes,
 * and added time is spread over ten unpaused updates.
 */
using UnityEngine;

public class StageTimer : MonoBehaviour {
	[SerializeField]
	private TimeUI timeUICmp;			// 時間更新用インスタンス

	private static StageTimer _instance;

	public static StageTimer instance
	{
		get { return _instance; }
		set { _instance = value; }
	}

	int addcount = 0;
	float setaddtime = 0;
	

	float stageTime = 60.0f;	// ステージ時間
	float timer = 0.0f;			// タイマー

	float elapsedTime = 0.0f;

	enum STATE {
		STAY,
		START,
	};


	STATE state = STATE.STAY;

	public bool	IsStartStageTimer {
		get {
			return ( state == STATE.START );
		}
	}


	
	void Awake()
	{
		if( instance == null )
		{
			instance = this;
		}else
		if( instance != this )
		{                       
			// A second StageTimer removes its whole GameObject, so only the first one stays
			// active.
			Destroy(gameObject);
			return;
		}
	}

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		if(state == STATE.STAY) {
			return;
		}

		if(GameSystem.instance.GetGameStatus() == GameSystem.GameState.PAUSE) {
			return;
		}

		int before = (int)(stageTime - timer);
		int after = before;

		timer += Time.deltaTime;	                                    // タイマー更新
		elapsedTime += Time.deltaTime;

		after = (int)(stageTime - timer);
		// Example with stageTime 60: when timer moves from 0.98 to 1.01, the shown value drops
		// from 59 to 58, so the UI refreshes only on that frame.
		if (after < before) {
			timeUICmp.SetTimer ((int)(stageTime - timer));
		}

		// 時間追加処理
		if(0 < addcount) {
			addcount--;
			// Each of the ten steps subtracts a tenth of the amount, so AddTimer(5) gives back 0.5
			// seconds per frame. A new call restarts the count and replaces the amount rather than
			// adding to it.
			timer -= setaddtime / 10;
			timeUICmp.SetTimer((int)(stageTime - timer));	// インスタンス更新
		}

	}

	public void Init(int stageSec, bool isResetElapsedTime = true)
	{
		state 		= STATE.STAY;
		stageTime 	= stageSec;
		timer 		= 0.0f;
		addcount	= 0;

		if(isResetElapsedTime == true) {
			// Keeping elapsedTime lets GetCumulativeTime go on counting through a later Init.
			elapsedTime	= 0.0f;
		}
		timeUICmp.SetTimer((int)stageTime);
	}

	public void StartTimer() {
		state = STATE.START;
	}
		
	// 残時間取得
	public float GetRemainTime() {
		// The value is truncated toward zero to whole seconds, even though the return type is
		// float.
		return (int)(stageTime - timer);
	}

	// 時間追加
	public void AddTimer(float addtime)
	{
		addcount = 10;
		setaddtime = addtime;
	}

	public float GetCumulativeTime() {
		return elapsedTime;
	}

	void OnDisable() {
		if (timeUICmp != null) {
			timeUICmp.StageUpdateDisable ();
		}
	}

}
