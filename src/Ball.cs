/*
 * Drives a ball built on BallBase. Each frame after game start it watches the vertical direction,
 * accel-panel hits and the flipper penetration type to choose one of three super-magic modes,
 * which SuperBall turns into speed limits, sprites and animators. Collisions with boss enemies may
 * be taken over by multi-hit, which slows the ball to MHSpd and later relaunches it at MHEndSpd.
 * All other hits go to CollisionEnter, which bounces the ball per layer, rewinds it through
 * penetrated objects and updates the landing marker. Multi-hit state is shared by Update,
 * FixedUpdate and the collision handler through multiHitStartFrameCnt and endState.
 */
using UnityEngine;
using System.Collections;

public class Ball : BallBase 
{
	/// <summary>
	/// End stage read by UpdateMultiHitEndProc. END relaunches on the next Update along the start
	/// direction. WAIT_REFLECTION holds until ColEnter2DMH sees the next boss hit and sets
	/// REFLECTION, which relaunches along the ball's movement since the last FixedUpdate.
	/// </summary>
	public enum EState {
		NONE,
		END,					//!<	普通に終了する
		WAIT_REFLECTION,		//!<	ヒット時の弾道計算を終了する事を待つ
		REFLECTION,				//!<	反射して終了する
	};
///////////////////////////////////////////////////////////

	[Header("--- マルチヒット用 ---")]
	[SerializeField, Tooltip("マルチヒット間隔")]
	private float _multiHitInterval = 0.5f;
	private int _multiHitNum = 3;
	[SerializeField, Tooltip("ヒットしていない時間で復帰する")]
	private float _noHitTime = 1.0f;
	[SerializeField, Tooltip("マルチヒット中のパック速度")]
	private float _MHSpd = 0.3f;
	[SerializeField, Tooltip("マルチヒット終了時のパック最低速度")]
	private float _MHEndSpd = 3.0f;

	public float multiHitInterval{get{return _multiHitInterval;}set{_multiHitInterval = value;}}
	public int multiHitNum{get{return _multiHitNum;}set{_multiHitNum = value;}}
	public float noHitTime{get{return _noHitTime;}set{_noHitTime = value;}}
	public float MHSpd{get{return _MHSpd;}set{_MHSpd = value;}}
	public float MHEndSpd{get{return _MHEndSpd;}set{_MHEndSpd = value;}}

	public int multiHitStartFrameCnt{get{return _multiHitStartFrameCnt;}set{_multiHitStartFrameCnt=value;}}
	public int multiHitProcCnt{get{return _multiHitProcCnt;}set{_multiHitProcCnt=value;}}
	public float multiHitNoHitProcTime{get{return _multiHitNoHitProcTime;}set{_multiHitNoHitProcTime=value;}}

	public int multiHitCnt{get{return _multiHitCnt;}set{_multiHitCnt = value;}}
	public bool isMultiHitProc{get{return _isMultiHitProc;}set{_isMultiHitProc = value;}}

	private int 	_multiHitStartFrameCnt;			//!<	マルチヒット計算開始のフレーム数
	public int MHProcCnt;
	private int 	_multiHitProcCnt;				//!<	マルチヒット計算数
	private float 	_multiHitNoHitProcTime;			//!<	マルチヒット中にヒットしなかった時間
	private int 	_multiHitCnt;					//!<	今何回目のマルチヒットか
	private bool 	_isMultiHitProc;

	/// <summary>
	/// Snapshot taken at the end of each Update after game start; CollisionEnter rewinds to it when
	/// the hit object is being penetrated.
	/// </summary>
	private Vector3 old_position_update = new Vector3(0f,0f);
	private Vector2 old_velocity_update = new Vector2(0f,0f);

	private float	_multiHitIntervalTime;
	public float multiHitIntervalTime{get{return _multiHitIntervalTime;}set{_multiHitIntervalTime = value;}}

	private Ball.EState endState = EState.NONE;
	/// <summary>
	/// Refreshed every FixedUpdate while multi-hit counts, so a REFLECTION end relaunches along
	/// position minus this point.
	/// </summary>
	private Vector3 endPos = Vector3.zero;
	private Vector3 mhStartVel = Vector3.zero;
///////////////////////////////////////////////////////////
	//メイン関係

	public bool isMain { get; set; }
	private BallLanding landing;
	[SerializeField]
	private Sprite[] ballImage;
	[SerializeField]
	private Sprite[] ballFlipperImage;
	[SerializeField]
	private Sprite ballImageAfterNormal;
	[SerializeField]
	private Sprite ballImageAfterMulti;
	private Combo cmb;
	private bool isLanding = false;

	public ColHitControl hitCtl;

	private Animator ball_Animator;
	private BallPenetration ballPenetration;
	/// <summary>
	/// Values of flgSuperMagic: Not is the normal ball, Air and Cookie are the two super modes.
	/// </summary>
	public const int eFlgSuperMagic_Not = 0, eFlgSuperMagic_Air = 1, eFlgSuperMagic_Cookie = 2;
	private int flgSuperMagic = 0;
	public int FlgSuperMagic {
		get { return flgSuperMagic; }
	}
	private bool new_isFlipper_flag = false;
	public bool NewIsFlipper {
		get { return new_isFlipper_flag; }
		set { new_isFlipper_flag = value; }
	}
	private bool old_isFlipper_flag = false;
	/// <summary>
	/// Mode whose visuals were last applied; SuperBall reloads animators and sprites only when
	/// flgSuperMagic differs from it.
	/// </summary>
	private int animatorSuperMagic = 0;
	private int old_velocityy = 0;
	private PENETRATION_TYPE.Type old_flipperPenType = PENETRATION_TYPE.Type.NONE;

	/// <summary>
	/// Set by HitGmaccelPanel and consumed by the next SuperAndNormalSet; new_gmaccelpanel stays
	/// true while hits keep arriving every frame, so a run of hits counts once.
	/// </summary>
	private bool gmaccelpanel_flag = false;
	private bool new_gmaccelpanel = false;
	private bool old_PlayerSpeed = false;

	BoxCollider2D boxCol;
	/// <summary>
	/// Arms multi-hit for the next boss hit; Update sets it only in a super mode outside multi-hit,
	/// and EndMultiHit clears it.
	/// </summary>
	private bool isPenetEnable;
	void Awake(){
		base.Awake ();
		isMain = true;

		hitCtl = GetComponent<ColHitControl>();

		ballPenetration = GetComponent < BallPenetration >();
		ball_Animator = GetComponent < Animator >();
		ball_Animator.enabled= false;
		boxCol = GetComponent<BoxCollider2D> ();
	}

	// Use this for initialization
	void Start () {

		// Captured before base.Start and written back for sub balls below, so a sub ball keeps the
		// velocity it had when Start ran.
		Vector2 tmpVelocity = Velocity;
		base.Start ();

		spriteRendere.color = Color.clear;

		int stage_id = (GameSystem.instance ).GetStageId ();
		int world_no = 0;
		int area_no = 0;
		CStageData.instance.CalcStageID2WorldArea (stage_id, ref world_no, ref area_no);

		if (world_no == 0) {
			isLanding = true;
		} else {
			isLanding = false;
		}

		// Both helpers are found by child name under the main camera.
		if (isMain && landing == null) {
			landing = Camera.main.gameObject.transform.Find ("BallLanding").GetComponent< BallLanding > ();
		}

		if (cmb == null) {
			cmb = Camera.main.gameObject.transform.Find ("Player").GetComponent< Combo > ();
		}
		Random.InitState( (int)(Time.timeSinceLevelLoad) ) ;
		if (isMain == false) {
			
			spriteRendere.color = Color.white;
			int sortingOrder = spriteRendere.sortingOrder;
			// A sub ball draws one order behind, but never below 0: 3 becomes 2, 0 stays 0.
			if (sortingOrder >= 1) {
				sortingOrder = sortingOrder - 1;
			}
			spriteRendere.sortingOrder = sortingOrder;
			Velocity = tmpVelocity;
			gameObject.layer = (int)LAYER_TAG.BALL;
			isAlive = true;
		}
		new_isFlipper_flag = false;
		old_isFlipper_flag = false;
		flgSuperMagic = eFlgSuperMagic_Not;
		animatorSuperMagic = eFlgSuperMagic_Not;
		old_position_update = new Vector3 (0f, 0f);
		old_velocity_update = new Vector2 (0f, 0f);
		old_velocityy = 0;
		old_flipperPenType = PENETRATION_TYPE.Type.NONE;
		gmaccelpanel_flag = false;
		new_gmaccelpanel = false;
		old_PlayerSpeed = false;
		InitMultiHit();
		PCBulletAndBallMgr.Instance.AddBallList( this.gameObject );
	}

	/// <summary>
	/// Places the main ball at pos_x and launches it straight down at velocityMax.
	/// </summary>
	public void gameStart(float pos_x){
		Vector3 strart_pos = this.transform.position;
		strart_pos.x = pos_x;
		this.transform.position = strart_pos;
		Velocity = new Vector2 (0.0f, -velocityMax);
		oldVelocity = Velocity;

		isMain = true;

		spriteRendere.sprite = ballImage[0];
		spriteRendere.color = Color.white;

		StartCoroutine (startAfterImageMain ());
		isAlive = true;
	}

	/// <summary>
	/// Polls each frame until the after-image component exists, then sets the normal trail sprite
	/// in slot 0 and stops.
	/// </summary>
	private IEnumerator startAfterImageMain(){
		while (true) {
			afterImageSprite = ballImageAfterNormal;
			if (null != afterImage) {
				afterImage.setSprite (0, afterImageSprite);
				break;
			}
			yield return 0;
		}
	}


	public void gameStartMulti (Vector3 vel){
		Velocity = new Vector2 (vel.x, vel.y);

		isMain = false;

		spriteRendere.sprite = ballImage[1];
		spriteRendere.color = Color.white;

		StartCoroutine (startAfterImageSub ());
		isAlive = true;
	}

	private IEnumerator startAfterImageSub(){
		while (true) {
			afterImageSprite = ballImageAfterMulti;
			if (null != afterImage) {
				afterImage.setSprite (1, afterImageSprite);
				break;
			}
			yield return 0;
		}
	}

	void OnDestroy() {
		base.OnDestroy();
		PCBulletAndBallMgr.Instance.RemoveBallList( this.gameObject );
	}

	// Update is called once per frame
	void Update () {
		// Multi-hit counting and any pending relaunch run before base.Update, so base.Update sees
		// the relaunch velocity.
		UpdateMultiHit();
		UpdateMultiHitEndProc();

		base.Update ();

		if (GamePlayer.getIsGameStart ()) {
			SuperAndNormalSet();
			PlayerSpeedSet();
			old_position_update = this.transform.position;
			old_velocity_update = Velocity;
		}

		// A super mode arms multi-hit only when none is running or pending. The end velocity code
		// resets the mode to Not, so after a multi-hit this stays false until a new super mode
		// begins.
		switch(FlgSuperMagic ){
		case eFlgSuperMagic_Air:
			if( !isMultiHit() ){
				isPenetEnable = true;
			}
			break;
		case eFlgSuperMagic_Cookie:
			if( !isMultiHit() ){
				isPenetEnable = true;
			}
			break;
		case eFlgSuperMagic_Not:
			isPenetEnable = false;
			break;
		}
	}

	private void FixedUpdate()
	{
		// The counter advances here as well as in Update; only whether it is above 0 is checked.
		UpdateMultiHit();
		base.FixedUpdate();

		if( isMultiHitStart() )
		{
			endPos = this.transform.position;
		}
	}

	/* 普通or線香花火ボール */
	private void SuperAndNormalSet(){
		// Reacts to three edges: a reversal of vertical direction, the first frame of an
		// accel-panel hit and a change of flipper penetration type; any edge reapplies SuperBall
		// with the max clamp. Example: rising (1) then falling (-1) turns on downward penetration,
		// drops NORMAL to the normal mode, and with type NONE clears isFlipper and the trail.
		bool velocity_set_flag = false;
		//ボールを最初に打つと発生
		PENETRATION_TYPE.Type current_penetration_type = GamePlayer.GetFlipperPenetationType ();
		int new_velocityy = 0;

		if (Velocity.y < 0) {
			new_velocityy = -1;
		}
		if (Velocity.y > 0) {
			new_velocityy = 1;
		}
		if (old_velocityy != new_velocityy) {
			if (new_velocityy == -1) {
				ballPenetration.setDownflgPenetProc (true);
				if(current_penetration_type == PENETRATION_TYPE.Type.NORMAL){
					flgSuperMagic = eFlgSuperMagic_Not;
				}
				if(current_penetration_type == PENETRATION_TYPE.Type.NONE){
					isFlipper = false;
					afterImage.setCreate (false);
				}
			}

			if (new_velocityy == 1) {
				ballPenetration.setDownflgPenetProc (false);
			}

			velocity_set_flag = true;
			old_velocityy = new_velocityy;
		}

		if (gmaccelpanel_flag) {
			if (new_gmaccelpanel == false) {
				if(current_penetration_type == PENETRATION_TYPE.Type.NORMAL){
					flgSuperMagic = eFlgSuperMagic_Not;
				}
				new_gmaccelpanel = true;
				velocity_set_flag = true;
			}
			gmaccelpanel_flag = false;
		} else {
			new_gmaccelpanel = false;
		}

		// SUPER selects Cookie; NONE or NORMAL select the normal mode, and NORMAL also clears the
		// penetration flipper flag.
		if (old_flipperPenType != current_penetration_type) {	// 強化瞬間に切り替え
			if (current_penetration_type == PENETRATION_TYPE.Type.SUPER) {
				flgSuperMagic = eFlgSuperMagic_Cookie;
			} else if (current_penetration_type == PENETRATION_TYPE.Type.NONE || current_penetration_type == PENETRATION_TYPE.Type.NORMAL) {
				if (current_penetration_type == PENETRATION_TYPE.Type.NORMAL) {
					ballPenetration.setFlipperflg(false);
				}
				flgSuperMagic = eFlgSuperMagic_Not;
			}
			velocity_set_flag = true;
			old_flipperPenType = current_penetration_type;
		}

		if (velocity_set_flag) {	/* 速度上限の設定 */
			Velocity = SuperBall(true, true, Velocity);
		}
	}
	/// <summary>
	/// Main ball only: Operation is told when the ball switches between falling (y &lt; 0) and not
	/// falling; y of 0 counts as not falling.
	/// </summary>
	private void PlayerSpeedSet(){
		if (isMain == true) {
			bool new_velocityy;
			if (Velocity.y < 0) {
				new_velocityy = true;
			} else {
				new_velocityy = false;
			}
			if (old_PlayerSpeed != new_velocityy) {
				Operation.SetSpeed2ndtype(new_velocityy);
				old_PlayerSpeed = new_velocityy;
			}
		}
	}

	public void HitGmaccelPanel(){
		gmaccelpanel_flag = true;
	}

	/// <summary>
	/// With correct true the velocity is clamped, using the Max variant when max_flag is true;
	/// Cookie uses the deceleration limits, Air and Not the default ones. Visuals change only when
	/// the mode differs from animatorSuperMagic, or in normal mode when the flipper flag changed.
	/// </summary>
	Vector2 SuperBall(bool correct, bool max_flag, Vector2 tmpVelocity){//スーパー
		if (flgSuperMagic == eFlgSuperMagic_Cookie) {
			if (correct == true) {
				if (max_flag == true) {
					tmpVelocity = adjustVelocityDecelerationMax(tmpVelocity);
				} else {
					tmpVelocity = adjustVelocityDeceleration(tmpVelocity);
				}
			}
			afterImage.setCreate (true);
			if (animatorSuperMagic != flgSuperMagic) {
				ball_Animator.enabled = true;
				if (isMain == true) {
					ball_Animator.runtimeAnimatorController = (RuntimeAnimatorController)Instantiate (Resources.Load ("Texture/Ball_magic/ball1_m"));//超反射マウスアニメーションをセット
					afterImage.setAnimator ((RuntimeAnimatorController)Instantiate (Resources.Load ("Texture/Ball_magic/ball1_ma")));//超反射残像アニメーションをセット
				} else if (isMain == false) {
					ball_Animator.runtimeAnimatorController = (RuntimeAnimatorController)Instantiate (Resources.Load ("Texture/Ball_magic/ball2_m"));//超反射マウスアニメーションをセット
					afterImage.setAnimator ((RuntimeAnimatorController)Instantiate (Resources.Load ("Texture/Ball_magic/ball2_ma")));//超反射残像アニメーションをセット
				}
				animatorSuperMagic = flgSuperMagic;
			}
		}else if (flgSuperMagic == eFlgSuperMagic_Air) {//泡反射
			if (correct == true) {
				if (max_flag == true) {
					tmpVelocity = adjustVelocityDefaultMax(tmpVelocity);
				} else {
					tmpVelocity = adjustVelocityDefault(tmpVelocity);
				}
			}
			afterImage.setCreate (true);
			if (animatorSuperMagic != flgSuperMagic) {
				ball_Animator.enabled = true;
				if (isMain == true) {
					ball_Animator.runtimeAnimatorController = (RuntimeAnimatorController)Instantiate (Resources.Load ("Texture/Ball_magic/ball1_h"));//泡反射マウスアニメーションをセット
					afterImage.setAnimator ((RuntimeAnimatorController)Instantiate (Resources.Load ("Texture/Ball_magic/ball1_ha")));//泡反射残像アニメーションをセット
				} else if (isMain == false) {
					ball_Animator.runtimeAnimatorController = (RuntimeAnimatorController)Instantiate (Resources.Load ("Texture/Ball_magic/ball2_h"));//泡反射マウスアニメーションをセット
					afterImage.setAnimator ((RuntimeAnimatorController)Instantiate (Resources.Load ("Texture/Ball_magic/ball2_ha")));//泡反射残像アニメーションをセット
				}
				animatorSuperMagic = flgSuperMagic;
			}
		}else if (flgSuperMagic == eFlgSuperMagic_Not) {//通常はここに来る
			if (correct == true) {
				if (max_flag == true) {
					tmpVelocity = adjustVelocityDefaultMax(tmpVelocity);
				} else {
					tmpVelocity = adjustVelocityDefault(tmpVelocity);
				}
			}
			// Normal mode turns the animator off and picks the sprite by flipper flag, index 0 for
			// the main ball and 1 for a sub ball.
			if (animatorSuperMagic != flgSuperMagic || old_isFlipper_flag != new_isFlipper_flag) {
				ball_Animator.enabled = false;
				if (new_isFlipper_flag == false) {
					if (isMain == true) {
						spriteRendere.sprite = ballImage [0];
					} else if (isMain == false) {
						spriteRendere.sprite = ballImage [1];
					}
				} else if (new_isFlipper_flag == true) {
					if (isMain == true) {
						spriteRendere.sprite = ballFlipperImage [0];
					} else if (isMain == false) {
						spriteRendere.sprite = ballFlipperImage [1];
					}
				}
				old_isFlipper_flag = new_isFlipper_flag;
				afterImage.setAnimatorOff();
				int setImageNo = 0;
				if (isMain == true) {
					setImageNo = 0;
				}
				if (isMain == false) {
					setImageNo = 1;
				}
				afterImage.setSprite (setImageNo, afterImageSprite);
				animatorSuperMagic = flgSuperMagic;
			}
		}
		return tmpVelocity;
	}

	/// <summary>
	/// Shows the marker at the predicted point only while falling; does nothing when no marker was
	/// found.
	/// </summary>
	private void ballLanding(Vector2 velocity) {

		if (landing == null) {
			return;
		}

		if (velocity.y < 0) {
			landing.setActive (true);
			landing.setLandingPos (getLandingPos (velocity, this.transform.position));
		} else {
			landing.setActive (false);
		}
	}

	/// <summary>
	/// Casts up to 10 units along velocity against Block, Wall, BallLanding and Enemy. On layer 11
	/// or 12, a face with any vertical normal hides the marker, while a side face places the point
	/// beside it, mirrors velocity.x and casts again. Other hits take only the hit x. No hit hides
	/// the marker but still returns pos.
	/// </summary>
	private Vector3 getLandingPos(Vector2 velocity, Vector3 pos) {
		int layerMask = (1 << LayerMask.NameToLayer("Block")) + (1 << LayerMask.NameToLayer("Wall")) + (1 << LayerMask.NameToLayer("BallLanding")) + (1 << LayerMask.NameToLayer("Enemy"));

		float len = 10;
		Vector2 pos2 = new Vector2 (pos.x, pos.y);
		RaycastHit2D hit = Physics2D.Raycast (pos2, velocity, len, layerMask );

		if (hit.collider != null) {

			Debug.DrawRay(pos2, (hit.point - pos2), Color.red, 3.0f, false);

			if (hit.collider.gameObject.layer == 11 || hit.collider.gameObject.layer == 12) {

				if (hit.normal.y != 0) {
					landing.setActive (false);

				} else {

					if( velocity.x < 0) {
						// Example: moving left into a face whose right edge is at x = 2, with a
						// collider 0.5 wide, gives x = 2.25.
						pos.x = hit.collider.bounds.max.x + col2d.size.x / 2;
					}else if( velocity.x > 0) {
						pos.x = hit.collider.bounds.min.x - col2d.size.x / 2;
					}
					pos.y = hit.point.y;

					velocity.x = velocity.x * -1 ;
					pos = getLandingPos (velocity, pos);
				}

			} else {
				pos.x = hit.point.x;
			}

		} else {
			landing.setActive (false);
		}

		return pos;
	}

	/// <summary>
	/// When ColEnter2DMH handles a boss hit, the normal bounce is skipped.
	/// </summary>
	void OnCollisionEnter2D( Collision2D other ) {
		if(isTargetForMultiHit(other.gameObject))
		{
			if(ColEnter2DMH())
			{
				return;
			}
		}
		CollisionEnter( other );
	}
	//マルチヒット計算を行う対象か
	bool isTargetForMultiHit(GameObject obj)
	{
		if(obj.layer == 13)
		{
			BossStageEnemyBase damageObject = obj.GetComponent<BossStageEnemyBase>();
			if(damageObject != null)
				return true;
		}
		return false;
	}
	//通常のOnCollisionEnter2D内で行っていた処理
	void CollisionEnter( Collision2D other ) {
		// These flags gate CalcVecChange, the penetration check and the deferred flipper direction
		// fix.
		bool velocity_max_set_flag = true;
		bool penetration_recovery_flag = false;
		bool hit_flipper_flag = false;
		bool reset_velocity_flag = false;

		int colLayer = other.gameObject.layer;

		Vector2 current_velocity = Velocity;
		// Layer 11 bounces via colliedBlock, clears flipper state and trail, and is checked for
		// penetration.
		if (colLayer == 11) {//ブロック接触
			current_velocity = colliedBlock (current_velocity);
			isFlipper = false;
			afterImage.setCreate (false);
			penetration_recovery_flag = true;
		} else if (colLayer == 12) {//枠接触
			// Layer 12 clears flipper state when the object's name contains Up or the ball is
			// falling.
			if (other.gameObject.name.Contains ("Up")) {
				isFlipper = false;
				afterImage.setCreate (false);
			}
			if (current_velocity.y < 0) {
				isFlipper = false;
				afterImage.setCreate (false);
			}
		} else if (other.gameObject.name.Contains ("Flipper")) {//フリッパー接触
			isFlipper = false;
			afterImage.setCreate (false);
			// Cleared before colliedFlipper so only a value set during this hit enables a super
			// mode: NORMAL gives Air with fresh penetration, SUPER gives Cookie.
			flipperOnOff = false;
			current_velocity = colliedFlipper (current_velocity, other);

			cmb.Clear();
			AudioManager.playSe ("Effect1");
			if (flipperOnOff == true) {
				PENETRATION_TYPE.Type penetration_type = GamePlayer.GetFlipperPenetationType ();
				if (penetration_type == PENETRATION_TYPE.Type.NORMAL) {
					flgSuperMagic = eFlgSuperMagic_Air;
					ballPenetration.InitPenetration ();
					ballPenetration.setFlipperflg(true);
				}
				if (penetration_type == PENETRATION_TYPE.Type.SUPER) {
					flgSuperMagic = eFlgSuperMagic_Cookie;
				}
			}
			hit_flipper_flag = true;
			velocity_max_set_flag = false;
		} else if (colLayer == 20 || colLayer == 19) {
			// Layers 19 and 20 keep the pre-collision velocity and skip CalcVecChange.
			current_velocity = oldVelocity;
			AudioManager.playSe ("Effect107");
			velocity_max_set_flag = false;
		} else if (colLayer == 13) {
			BossStageEnemyBase damageObject = other.gameObject.GetComponent<BossStageEnemyBase>();
			if(damageObject != null)
			{
				// Normal keeps the velocity, Fast sets the speed to velocityMax times
				// velocityMaxFlipRate, Bumper reflects off the contact.
				switch( damageObject.ColState )
				{
				case BossStageEnemyBase.CollisionState.Normal:	//通常の反射
					break;
				case BossStageEnemyBase.CollisionState.Fast:	//速く跳ねる
					current_velocity = chgVelocitySpeed (current_velocity, velocityMax * velocityMaxFlipRate);
					break;
				case BossStageEnemyBase.CollisionState.Bumper:	//跳ね返り式
					{
					// Inside the no-hit window the whole handler returns, leaving Velocity and
					// oldVelocity unchanged.
					if(hitCtl.IsNoHitFrame())
						return;
					hitCtl.Setup();
					current_velocity = reflectVelocity( current_velocity, other );
					}
					break;
				}
			}
			else
			{
				penetration_recovery_flag = true;
			}
		} else if (colLayer == 23) {
			// Layer 23 clears flipper state when falling, and a Bumper reflects the ball under the
			// same no-hit window.
			if (current_velocity.y < 0) {
				isFlipper = false;
				afterImage.setCreate (false);
			}

			Bumper bumper = other.gameObject.GetComponent<Bumper>();
			if(bumper != null)
			{
				if(hitCtl.IsNoHitFrame())
					return;
				hitCtl.Setup();
				current_velocity = reflectVelocity( current_velocity, other );
			}
			penetration_recovery_flag = true;
		}

		// A ball on PLAYERINSIDE returns to the BALL layer on its first player contact.
		if (this.gameObject.layer == (int)LAYER_TAG.PLAYERINSIDE) {
			if (colLayer == (int)LAYER_TAG.PLAYER) {
				this.gameObject.layer = (int)LAYER_TAG.BALL;
			}
		}

		bool new_velocity_max_set_flag = true;
		// A penetrated object rewinds the ball to the last Update snapshot and skips both speed
		// corrections, so it keeps its old path. When NumberRelease returns false the mode drops
		// to normal.
		if (penetration_recovery_flag == true) {
			bool ret = ballPenetration.isPenetration (other.gameObject);
			if (ret == true) {
				this.transform.position = old_position_update;
				oldVelocity = old_velocity_update;
				current_velocity = old_velocity_update;
				velocity_max_set_flag = false;
				new_velocity_max_set_flag = false;
			}
			bool ballCreateFlag = ballPenetration.NumberRelease ();
			if (ballCreateFlag == false) {
				flgSuperMagic = eFlgSuperMagic_Not;
			}
		}

		if (velocity_max_set_flag)
		{
			current_velocity = CalcVecChange(current_velocity);
		}

		// Visuals are refreshed on every hit; the non-Max clamp applies unless penetration rewound
		// the ball.
		current_velocity = SuperBall( new_velocity_max_set_flag, false, current_velocity);

		if( hit_flipper_flag )//フリッパーに接触していた場合速度と方向
		{
			bool current_flipperstate = GamePlayer.getFlipperMoveState();
			// Flipper hits set flipCnt to 5, then adjustVelocityHitFlipper shapes the velocity
			// from old and new velocities and the flipper's movement state.
			flipCnt = 5;
			current_velocity = adjustVelocityHitFlipper (current_velocity, oldVelocity, other, current_flipperstate);
		}

		if (reset_velocity_flag) {
			current_velocity = Vector2.zero;
		}

		Velocity = current_velocity;

		oldVelocity = Velocity;

		if (isLanding == true) {
			ballLanding(Velocity);
		}
	}
	///////////////////////////////////////////////////////////

	/// <summary>
	/// マルチヒットしているか
	/// </summary>
	public bool isMultiHit()
	{
		bool isMHStart = isMultiHitStart();
		bool isMHStarting = false;
		if( endState != Ball.EState.NONE )
			isMHStarting = true;
		bool flgMultiHit = false;
		if( isMHStart || isMHStarting )
			flgMultiHit = true;
		return flgMultiHit;
	}
	/// <summary>
	/// マルチヒット計算を開始しているか
	/// </summary>
	public bool isMultiHitStart()
	{
		bool isMultiHitStart = false;
		if( multiHitStartFrameCnt > 0 )
			isMultiHitStart = true;
		return isMultiHitStart;
	}
	/// <summary>
	/// マルチヒット計算用変数を初期化する
	/// </summary>
	public void InitMultiHit()
	{
		multiHitStartFrameCnt = 0;
		multiHitProcCnt = 0;
		multiHitCnt = 0;
		multiHitIntervalTime = 0.0f;
		isMultiHitProc = false;
	}

	/// <summary>
	/// マルチヒットを開始させる
	/// </summary>
	public void StartMultiHit()
	{
		// Starting at 1 makes isMultiHitStart true at once; the ball stays on layer 25 until
		// EndMultiHit.
		multiHitStartFrameCnt = 1;
		multiHitProcCnt = 0;
		endState = Ball.EState.NONE;
		gameObject.layer = 25;

		// Character 0 gives 8, or 13 in Cookie mode; others give 11 or 21. One is subtracted, so a
		// non-0 character in Cookie mode stores 20.
		int charaId = UserData.PlayCharaInfo.CharaId;
		int mhNum = 8;
		if (charaId == 0) {//ペンダントの効果受けない
			mhNum = 8;
			if (FlgSuperMagic == eFlgSuperMagic_Cookie) {
				mhNum = 13;
			}
		} else {
			mhNum = 11;
			if (FlgSuperMagic == eFlgSuperMagic_Cookie) {
				mhNum = 21;
			}
		}
		mhNum = mhNum - 1;
		multiHitNum = mhNum;
	}

	/// <summary>
	/// マルチヒットを終了させる
	/// </summary>
	/// <param name="flgChkColExit">ヒット計算が全て終了するまで待つかどうか</param>
	public void EndMultiHit(bool flgChkColExit)
	{
		// With flgChkColExit the relaunch waits for the next boss hit; otherwise it happens on the
		// next Update.
		multiHitStartFrameCnt = 0;
		multiHitProcCnt = 0;
		multiHitNoHitProcTime = 0.0f;
		gameObject.layer = (int)LAYER_TAG.BALL;
		if( flgChkColExit )
			endState = Ball.EState.WAIT_REFLECTION;
		else
			endState = Ball.EState.END;

		isPenetEnable = false;
	}

	/// <summary>
	/// マルチヒット開始から何フレームかを更新する
	/// </summary>
	private void UpdateMultiHit()
	{
		if( isMultiHitStart() ){
			multiHitStartFrameCnt += 1;
		}
	}
	/// <summary>
	/// マルチヒットを終了する時の速度の更新
	/// </summary>
	private void UpdateMultiHitEndProc()
	{
		// Only REFLECTION reaches the end of this method.
		if( endState == Ball.EState.NONE){
			return;
		}
		if( endState == Ball.EState.END )
		{
			endState = Ball.EState.NONE;
			isMultiHitVel = false;
			Velocity = CalcEndVelocityDirect(Velocity);
			return;
		}
		if( endState == Ball.EState.WAIT_REFLECTION ){
			return;
		}
		endState = Ball.EState.NONE;
		isMultiHitVel = false;
		// If the ball has not moved since that step, normalizing gives a zero vector and the ball
		// is left at rest.
		Velocity = CalcEndVelocity (this.transform.position - endPos);
	}

	private Vector3 CalcEndVelocityDirect(Vector3 vel)
	{	//マルチヒット中の速度の方向に飛ばす
		// The mode is forced to normal before SuperBall so the super visuals drop. The speed is
		// MHEndSpd along the start direction: mhStartVel (0.3, 0) gives (3, 0) at the default 3.
		flgSuperMagic = eFlgSuperMagic_Not;
		SuperBall(true, true, vel);
		Vector3 v = mhStartVel.normalized;
		v = v * MHEndSpd;
		return v;
	}

	/// <summary>
	/// マルチヒットを終了する時の速度の計算
	/// </summary>
	private Vector3 CalcEndVelocity(Vector3 vel)
	{
		flgSuperMagic = eFlgSuperMagic_Not;
		SuperBall( true, true, vel );
		// Example: a displacement of (0.03, 0.04) normalizes to (0.6, 0.8) and becomes (1.8, 2.4).
		vel = vel.normalized * MHEndSpd;
		return vel;
	}

	private bool ColEnter2DMH()
	{
		// Starts multi-hit when armed and not counting, keeping oldVelocity's direction at MHSpd:
		// (3, 4) becomes (0.18, 0.24). Returning true skips the normal bounce.
		if(isPenetEnable == true &&	isMultiHitStart () == false)
		{	//マルチヒット開始
			StartMultiHit();
			Vector3 v = oldVelocity.normalized;
			Velocity = v * MHSpd;
			mhStartVel = v * MHSpd;
			isMultiHitVel = true;

			return true;
		} else if(endState == Ball.EState.WAIT_REFLECTION) {
			//マルチヒット終了
			endState = Ball.EState.REFLECTION;
			return true;
		}
		return false;
	}
}
