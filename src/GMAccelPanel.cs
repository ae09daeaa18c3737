/*
 * Runs a timed accelerator panel that cycles through waiting, appearing, staying and disappearing,
 * and pushes any rigidbody inside its trigger along the panel's facing. Begin arms the cycle with
 * startAppearSec. Update measures time in the current state from beginTime, advances through the
 * state functions, and resets beginTime and procCnt on each change. The box collider is on only
 * from the end of the wait until staySec has passed, so OnTriggerStay2D and OnTriggerEnter2D act
 * only during that window. After the sprite is hidden, the wait restarts with reAppearSec.
 */
using UnityEngine;

public class GMAccelPanel : GMBase {

	[SerializeField, Header("--- 調整値 ---")]
	[Header("=== アクセルパネル ===")]
	private Dir4Type.Type _type;
	[SerializeField]
	private float _startAppearSec;
	[SerializeField]
	private float _reAppearSec = 3;
	[SerializeField]
	private float _staySec = 3;
	[SerializeField]
	[Tooltip("加える力")]
	private float addForce = 0.05f;

	[SerializeField,Header("--- プログラム制御値 ---")]
	private SpriteRenderer sprites;
	[SerializeField]
	private BoxCollider2D boxCol;
	[SerializeField]
	private Animator anim;

	private Vector2 v2AddForce = Vector2.zero;

	enum PState {
		NONE,
		APPEAR_WAIT,
		APPEAR,
		STAY,
		DISAPPEAR,
	}

	PState state;
	float beginTime;

	/// <summary>
	/// This is the wait length for the current APPEAR_WAIT: startAppearSec for the first cycle and
	/// reAppearSec for every later one.
	/// </summary>
	float appearSec;

	/// <summary>
	/// Counts frames spent in the current state. A value of 0 marks the first frame, which is when
	/// APPEAR and DISAPPEAR play their sound.
	/// </summary>
	int procCnt;

	public Dir4Type.Type type {
		get{ return _type; }
		set{ _type = value; }
	}

	public float startAppearSec {
		get{ return _startAppearSec; }
		set{ _startAppearSec = value; }
	}

	public float reAppearSec {
		get{ return _reAppearSec; }
		set{ _reAppearSec = value; }
	}

	public float staySec {
		get{ return _staySec; }
		set{ _staySec = value; }
	}

	// Use this for initialization
	void Awake () {
		state = PState.NONE;
		procCnt = 0;
		sprites.enabled = false;
		anim.enabled = false;
		boxCol.enabled = false;
	}

	void Start () {
		if (IsUseEditor() == true) {
			base.Setup(0, 0, 0, 0, 0, 0, 0, 0);
			Begin();
		}
	}
	
	// Update is called once per frame
	void Update () {

		if (pause() == true)
		{
			return;
		}

		elapsedTime += Time.deltaTime;

		if(state == PState.NONE) {
			return;
		}

		float	dTime = elapsedTime - beginTime;
		PState beforeState = state;

		// The wait is handled in its own switch so that, once it ends, APPEAR runs in the same
		// frame with procCnt already reset to 0, and its sound plays at once.
		switch(state) {

		case PState.APPEAR_WAIT:
			state = UpdateAppearWait(dTime);
			if(beforeState != state) {
				procCnt = 0;
				beginTime = elapsedTime;
			}
			// The state is re-based so that the check at the end only sees changes made by the
			// second switch.
			beforeState = state;
			break;
		}

		switch(state) {

		case PState.NONE:
			break;
		case PState.APPEAR_WAIT:
			break;

		case PState.APPEAR:
			state = UpdateAppear(dTime);
			break;

		case PState.STAY:
			state = UpdateStay(dTime);
			break;

		case PState.DISAPPEAR:
			state = UpdateDisappear(dTime);
			break;
		}

		procCnt++;

		// Example with startAppearSec 2 and staySec 3: the wait ends on the first frame where
		// dTime reaches 2, APPEAR hands over to STAY in that same frame, and the collider turns
		// off on the first frame where dTime in STAY reaches 3.
		if(beforeState != state) {
			procCnt = 0;
			beginTime = elapsedTime;
		}
	}

	PState UpdateAppearWait(float dTime) {

		if(dTime >= appearSec) {
			anim.enabled = true;
			anim.Play("Start");
			boxCol.enabled = true;
			return PState.APPEAR;
		}

		return PState.APPEAR_WAIT;
	}

	PState UpdateAppear(float dTime) {

		if(procCnt == 0){
			AudioManager.playSe("Effect49");
		}

		return PState.STAY;
	}

	PState UpdateStay(float dTime) {

		if(dTime >= staySec) {
			boxCol.enabled = false;
			anim.Play("End");
			return PState.DISAPPEAR;
		}

		return PState.STAY;
	}

	PState UpdateDisappear(float dTime) {

		if(procCnt == 0){
			AudioManager.playSe("Effect49");
		}

		// Waits until the sprite renderer has been switched off, which this class itself does only
		// in Awake.
		if(sprites.enabled == false) {
			anim.enabled = false;

			appearSec = reAppearSec;

			return PState.APPEAR_WAIT;
		}

		return PState.DISAPPEAR;
	}

	void OnValidate()
	{
		SetDir4();
	}

	void SetDir4() {

		// NUM is not a direction, so it falls back to DIR_N.
		if(type == Dir4Type.Type.NUM) {
			type = Dir4Type.Type.DIR_N;
		}

		var	worldZ = Dir4.GetDegZ(type);

		var	mtx = Quaternion.Euler(0, 0, worldZ);
		transform.rotation = mtx;

		// The force points up along local Y and is turned by the panel's own rotation. For
		// example, a 90-degree Z rotation turns (0, 0.05) into about (-0.05, 0).
		v2AddForce = new Vector2(0, addForce);

		v2AddForce = mtx * v2AddForce;

	}

	public override void Setup(float v0, float v1, float v2, float v3, float v4 = 0, float v5 = 0, float v6 = 0, float v7 = 0)
	{
		// 初期化
		base.Setup(0, 0, 0, 0, 0, 0, 0, 0);
		// v0 carries the direction as a number cast to the enum, matching the int cast in the
		// typed Begin overload.
		type = (Dir4Type.Type)v0;
		startAppearSec = v1;
		reAppearSec = v2;
		staySec = v3;
	}

	public void Begin(Dir4Type.Type type, float startAppearSec, float reAppearSec, float staySec)
	{
		Setup((int)(type), startAppearSec, reAppearSec, staySec, 0, 0, 0, 0);
		Begin();
	}

	public override void Begin()
	{
		SetDir4();

		state = PState.APPEAR_WAIT;

		beginTime = elapsedTime;
		appearSec = startAppearSec;
	}

	public override void Term()
	{
		Destroy(this.gameObject);
	}

	void OnTriggerStay2D (Collider2D other) {

		other.attachedRigidbody.AddForce(v2AddForce);
	}


	void OnTriggerEnter2D (Collider2D other)
	{
		var ball = other.gameObject.GetComponent<Ball>();
		if(null != ball) {
			ball.HitGmaccelPanel();
		}
	}


}
