/*
 * Provides the shared behaviour of a boss-stage enemy: hit points, hit flashes driven through a
 * shader material, timed bullet volleys, DOTween movement helpers and ball or bullet collision
 * handling. setup must run first. It reads the boss HP for the current world from BossTable, puts
 * flashMaterial on every sprite, installs startFlash and builds a pool of five hit effects. Each
 * Update runs the installed flash updater, fires a due entry from atkList, then runs the death
 * updater if one is set. Collisions and triggers feed calcDamage and receiveDamage, which lower hp
 * and pick a flash rhythm from the remaining ratio, then play a pooled hit effect and add combo
 * score.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.Events;

public class BossStageEnemyBase : MonoBehaviour {

    //スプライトの配列
    [SerializeField]
	protected SpriteRenderer[] sprites;
	//アニメーターの配列
    [SerializeField]
    protected Animator[] animators;
	//敵の体力
	protected float hp;

	//定数
	//度からラジアンに変換させる定数
	protected const float Deg = 0.017453292f;

	//ヒットカウンター
	private int hitCounter;
    //動作時間の補正値
    [SerializeField]
    private AnimationCurve curve;

    //移動朔動用
    protected Sequence moveSequence;

    //フラッシュ用///////////////////////////////////////////

    //フラッシュ用のマテリアル
    [SerializeField]
    [Header("Flash")]
    protected Material flashMaterial;
    //フラッシュ時間
    protected float flashTime;
    //フラッシュタイマー
    protected float flashTimer;
    //フラッシュ開始関数
    protected UnityAction<Color> startFlashFunc;
    //フラッシュ中関数
    protected UnityAction updateFlashFunc;
    //フラッシュ段階
    protected int flashStep;
    //フラッシュステータス
    protected enum FlashState
    {
        /// <summary>
        /// None ends the flash loop after the damage flash. Slow and Fast repeat the hp-colour
        /// flash after a 0.5 s or 0.075 s gap. receiveDamage chooses one from the remaining hp
        /// ratio.
        /// </summary>
        None,
        Slow,
        Fast
    }
    /// <summary>
    /// getFlashTime reads this when step 0 of the loop ends, and stopFlash resets it to None.
    /// </summary>
    protected FlashState flashState;
    //死亡時更新関数
    protected UnityAction updateDeadFunc;

    //攻撃用プロパティ/////////////////////////////////////////

    //弾のプレハブ
	[SerializeField]
    [Header("Attack")]
	protected EBullet bulletPrefab;
	//攻撃タイマー
	protected float atkTimer;
    //通常/スピード時のコリジョンステータス
    public enum CollisionState
    {
        Normal,
        Fast,
        Bumper,
    }
	//攻撃の情報の管理
	/*
			go.obj  発射物のアクティブを起点とした、発射位置
			go.distance	発射物の移動値
			go.angle = 発射物の進行角度
			go.isAim = 狙い撃ちフラグ

			aim　=　一度のみ狙い撃ち。大体攻撃開始起点の一度のみ有効。

	*/

    public struct ShotInfo{
		/// <summary>
		/// obj gives the base position at fire time and distance offsets it. angle is in degrees
		/// and gets the target angle added when isTarget is set. isAim and velocity go straight to
		/// EBullet.bulletInit. setupAct and endAct run just before and just after this shot is
		/// spawned.
		/// </summary>
		public GameObject obj;
        public Vector2 distance;
        public float angle;
        public bool isAim;
        public bool isTarget;
        public float velocity;
        public UnityAction setupAct;
        public UnityAction endAct;
        /// <summary>
        /// A shot at obj's own position with angle 0, speed 5, no aim or target and no callbacks.
        /// </summary>
        public ShotInfo(GameObject obj)
        {
            this.obj = obj;
            distance = Vector2.zero;
            angle = 0;
            velocity = 5;
            isAim = false;
            isTarget = false;
            setupAct = null;
            endAct = null;
        }
        public ShotInfo(GameObject obj, Vector2 distance, float angle, float velocity, bool isAim, bool isTarget, UnityAction setupAct, UnityAction endAct)
        {
            this.obj = obj;
            this.distance = distance;
            this.angle = angle;
            this.velocity = velocity;
            this.isAim = isAim;
            this.isTarget = isTarget;
            this.setupAct = setupAct;
            this.endAct = endAct;
        }
    }

	/// <summary>
	/// One volley: every ShotInfo in shotList fires in the same frame once atkTimer reaches time.
	/// updateAtk carries any overshoot into the next entry.
	/// </summary>
	public struct AttackInfo{
		public float time;
		public List<ShotInfo> shotList;

		/// <summary>
		/// Builds value identical default shots at obj. A value of 0 yields an empty volley that
		/// still uses up its time.
		/// </summary>
		public AttackInfo(int value, GameObject obj, float time){
			this.shotList = new List<ShotInfo> ();
			for (int i = 0; i < value; i++) {
				shotList.Add (new ShotInfo (obj));
			}
			this.time = time;
		}
		/// <summary>
		/// In the array constructors the shot count is angle.Length. Every other array must have at
		/// least that many entries, and setupAct must be non-null because it is indexed without a
		/// check.
		/// </summary>
		public AttackInfo(GameObject obj, Vector2[] distance, float[] angle, float[] velocity, bool[] isAim,bool[] isTarget, UnityAction[] setupAct, float time){
			this.shotList = new List<ShotInfo>();
			for (int i = 0; i < angle.Length; i++) {
                shotList.Add(new ShotInfo(obj, distance[i], angle[i], velocity[i], isAim[i], isTarget[i], setupAct[i], null));
			}
			this.time = time;
		}
        /// <summary>
        /// Speed and the aim and target flags are shared by every shot. With time at its default of
        /// 0, the volley fires on the first updateAtk that reaches it, one frame after the previous
        /// volley.
        /// </summary>
        public AttackInfo(GameObject obj, Vector2[] distance, float[] angle, float velocity, bool isAim, bool isTarget, UnityAction[] setupAct, float time = 0f)
        {
            this.shotList = new List<ShotInfo>();
            for (int i = 0; i < angle.Length; i++)
            {
                shotList.Add(new ShotInfo(obj, distance[i], angle[i], velocity, isAim, isTarget, setupAct[i], null));
            }
            this.time = time;
        }
        /// <summary>
        /// One shared offset from obj with a per-shot angle and speed, so every shot starts from
        /// the same point.
        /// </summary>
        public AttackInfo(GameObject obj, Vector2 distance, float[] angle, float[] velocity, bool isAim, bool isTarget, UnityAction[] setupAct, float time)
        {
            this.shotList = new List<ShotInfo>();
            for (int i = 0; i < angle.Length; i++)
            {
                shotList.Add(new ShotInfo(obj, distance, angle[i], velocity[i], isAim, isTarget, setupAct[i], null));
            }
            this.time = time;
        }
        public AttackInfo(GameObject obj, Vector2 distance, float[] angle, float velocity, bool isAim, bool isTarget, UnityAction[] setupAct, float time)
        {
            this.shotList = new List<ShotInfo>();
            for (int i = 0; i < angle.Length; i++)
            {
                shotList.Add(new ShotInfo(obj, distance, angle[i], velocity, isAim, isTarget, setupAct[i], null));
            }
            this.time = time;
        }
        /// <summary>
        /// A volley of exactly one shot.
        /// </summary>
        public AttackInfo(GameObject obj, Vector2 distance, float angle, float velocity, bool isAim, bool isTarget, UnityAction setupAct, float time)
        {
            this.shotList = new List<ShotInfo>();
            shotList.Add(new ShotInfo(obj, distance, angle, velocity, isAim, isTarget, setupAct, null));
            this.time = time;
        }
        /// <summary>
        /// A null setupAct or endAct array is replaced by an all-null array of angle.Length, so
        /// callbacks can be left out here, unlike in the constructors above.
        /// </summary>
        public AttackInfo(GameObject obj, Vector2[] distance, float[] angle, float[] velocity, bool[] isAim, bool[] isTarget, UnityAction[] setupAct, UnityAction[] endAct, float time)
        {
            if (setupAct == null)
            {
                setupAct = new UnityAction[angle.Length];
            }
            if(endAct == null)
            {
                endAct = new UnityAction[angle.Length];
            }
            this.shotList = new List<ShotInfo>();
            for (int i = 0; i < angle.Length; i++)
            {
                shotList.Add(new ShotInfo(obj, distance[i], angle[i], velocity[i], isAim[i], isTarget[i], setupAct[i], endAct[i]));
            }
            this.time = time;
        }
        public AttackInfo(GameObject obj, Vector2 distance, float[] angle, float[] velocity, bool isAim, bool isTarget, UnityAction[] setupAct, UnityAction[] endAct, float time)
        {
            if (setupAct == null)
            {
                setupAct = new UnityAction[angle.Length];
            }
            if (endAct == null)
            {
                endAct = new UnityAction[angle.Length];
            }
            this.shotList = new List<ShotInfo>();
            for (int i = 0; i < angle.Length; i++)
            {
                shotList.Add(new ShotInfo(obj, distance, angle[i], velocity[i], isAim, isTarget, setupAct[i], endAct[i]));
            }
            this.time = time;
        }
        public AttackInfo(GameObject obj, Vector2 distance, float angle, float velocity, bool isAim, bool isTarget, UnityAction setupAct, UnityAction endAct, float time)
        {
            this.shotList = new List<ShotInfo>();
            shotList.Add(new ShotInfo(obj, distance, angle, velocity, isAim, isTarget, setupAct, endAct));
            this.time = time;
        }
        /// <summary>
        /// Copies the params into a new array: getAttackAngleList(0f, 30f, -30f) returns {0, 30,
        /// -30}.
        /// </summary>
        public static float[] getAttackAngleList(params float[] angle)
        {
            float[] resultAngleList = new float[angle.Length];
            for (int i = 0; i < resultAngleList.Length; i++)
            {
                resultAngleList[i] = angle[i];
            }
            return resultAngleList;
        }
        public static float[] getAttackVelocityList(params float[] velocity)
        {
            float[] resultVelocityList = new float[velocity.Length];
            for (int i = 0; i < resultVelocityList.Length; i++)
            {
                resultVelocityList[i] = velocity[i];
            }
            return resultVelocityList;
        }
        /// <summary>
        /// Returns exactly value entries. Actions beyond value are dropped and missing ones are
        /// null: value 3 with one action gives {act, null, null}. A null act array gives all nulls.
        /// </summary>
        public static UnityAction[] getAttackSetupActList(int value, params UnityAction[] act)
        {
            UnityAction[] resultActionList = new UnityAction[value];

            for (int i = 0; i < resultActionList.Length; i++)
            {
                if (act != null)
                {
                    if (i < act.Length)
                    {
                        resultActionList[i] = act[i];
                    }
                    else
                    {
                        resultActionList[i] = null;
                    }
                }
                else
                {
                    resultActionList[i] = null;
                }
            }
            return  resultActionList;
        }
	}
    //攻撃用のリスト
	protected List<AttackInfo> atkList;
    //攻撃目標地点
    protected Vector2 atkTargetPoint = Vector2.zero;

    //HitParticle用/////////////////////////////////
    //ボールヒット時エフェクトのプレハブ
    [SerializeField]
    [Header("Hit")]
    protected GameObject ballHitPrefab;
    //ボールヒットエフェクトのリスト
    protected List<GameObject> ballHitList;

    //一時対策/////////////////////////////////////////
    //インデックス
    [SerializeField]
    [Header("Other")]
    private int bossStageEnemyIndex;
		
	//当たったときに呼ばれるメソッド
	protected UnityAction colliedBallFunc;
    //コリジョンステータス
    protected CollisionState colState;
    public CollisionState ColState{
        get { return colState; }
    }

    //全体修正プロパティ/////////////////////////

    //ワールドID
    protected int worldId;
    //最大HP
    protected float hpMax = 5;
    //行動の短縮度合い
    protected float actionRate = 1f;
    //ポーズ時に呼ばれるイベント
    protected UnityAction pauseCallBackFunc;
    //ポーズ解放時に呼ばれるイベント
    protected UnityAction pauseReleaseCallBackFunc;
    //HpMax
    public float HpMax{
        get { return hpMax; }
    }
    //Hp
    public float Hp{
        get { return hp; }
    }
    //インデックス取得
    protected int BossStageEnemyIndex{
        get { return bossStageEnemyIndex; }
    }

    //セットアップが完了しているか
    public bool IsSetup{
        get { return isSetup; }
    }

    //stop用****************
    private GameSystem.GameState oldState;
    private bool isSetup;

    //Start
	//セットアップ
	public void setup(){
        // Derives the one-based world from the current stage ID and looks up hpMax for this boss's
        // inspector index, so the boss starts at full hp. Before this runs, hpMax keeps its
        // default of 5.
        int world = 0;
        int area = 0;
        CStageData.instance.CalcStageID2WorldArea(GameSystem.instance.GetStageId(),ref world,ref area);
        worldId = world + 1;
        hpMax = BossTable.getHp(worldId, BossStageEnemyIndex);    
		hp = hpMax;

		// Seeding oldState with the current status keeps pause from reporting a state change on
		// its first call.
		oldState = GameSystem.instance.GetGameStatus ();
		// Both flash colours get alpha 0, just as setFlashColor does.
		flashHp.a = 0f;
		flashDamage.a = 0f;
		//ヒットカウンターの初期化
		hitCounter = 0;

        //フラッシュ用のマテリアル設定
		for (int i = 0; i < sprites.Length; i++) {
			sprites[i].material = flashMaterial;
		}

		// Until this is installed, receiveDamage and the flash loop skip their flash calls.
		startFlashFunc = startFlash;
		setFlashDisable();
		// Five pooled hit effects. When all five are active, getHitListIndex falls back to index
		// 0.
		createHitList(5);
        isSetup = true;
    }
    //一時的対策*******************
    protected void setFlashColor(Color hpColor, Color damageColor){
        hpColor.a = 0;
        damageColor.a = 0;
        flashHp = hpColor;
        flashDamage = damageColor;
    }
    protected void setFlashMaterial(Material mat){
        flashMaterial = mat;
    }

    //***************************
    //OnDestroy
	protected  void OnDestroy(){
		// The hit effects are created at root level, so they are not destroyed with the boss and
		// are removed here. Pending volleys are cleared and the movement sequence is killed.
		resetHitList ();
		resetAtkList ();
		if (moveSequence != null) {
			moveSequence.Kill ();
		}
	}
	//Update処理
	protected void Update(){
		// Order per frame: flash, then at most one due volley, then the death updater. Each step
		// is skipped while its delegate or list is empty.
		if (updateFlashFunc != null) {
			updateFlashFunc ();
		}
		if (atkList != null && atkList.Count > 0) {
			updateAtk ();
		}
		if (updateDeadFunc != null) {
			updateDeadFunc ();
		}
	}

	//-----フラッシュ用メソッド-----
	protected void updateFlash(){
		// Two-step loop started by startFlash. Step 0 keeps the colour for 0.05 s, then switches
		// it off and loads the gap for the current flashState. Step 1, after that gap, restarts
		// through startFlashFunc with the hp colour, or ends the loop in None. Example: at hp 2 of
		// 5 (ratio 0.4, Slow), a hit shows the damage colour for 0.05 s, then the hp colour blinks
		// for 0.05 s every 0.5 s.
		flashTimer += Time.deltaTime;
		switch (flashStep) {
		case 0:
			// flashTimer is reset rather than reduced, so any overshoot past flashTime is dropped.
			if (flashTimer >= flashTime) {
				flashTimer = 0;
                setFlashDisable();
                flashTime = getFlashTime(true);
				flashStep++;
			}
			break;
		case 1:
			if (flashTimer >= flashTime) {
                if (flashState != FlashState.None)
                {
                    if (startFlashFunc != null)
                    {
                        startFlashFunc(flashHp);
                    }
                }
				else  {
					updateFlashFunc = null;
				}
			}
			break;
		}
	}
    //マテリアル設定　輝度を上げ例外点を作ることによって
    //スプライト内全ての色を置き換える
	protected void setFlashEnable(Color targetColor, float range){
		//色を設定
		flashMaterial.SetColor ("_Color", targetColor);
		//輝度の範囲を設定
		flashMaterial.SetFloat("_Range", range);
		//描画ON
		flashMaterial.SetInt("_Toggle", 1);
	}
    //輝度設定
    protected void setFlashDisable()
    {
        flashMaterial.SetInt("_Toggle", 0);
    }
    //フラッシュ停止
    protected void stopFlash(){
		// Clearing updateFlashFunc ends the loop at once, and None keeps any restarted loop from
		// choosing a repeat.
		setFlashDisable ();
		flashState = FlashState.None;
		updateFlashFunc = null;
	}

	//マテリアル一括設定関数
	protected void setMaterial(Material mat){
		// Swaps the material on every sprite. The flash methods keep writing to flashMaterial
		// either way.
		for (int i = 0; i < sprites.Length; i++) {
			sprites [i].material = mat;
		}
	}
	//フラッシュ開始関数　どんなタイミングでもフラッシュ開始できる
	protected void startFlash(Color target){
        // Restarts at step 0 whatever state the loop is in, so a new hit overrides a pending gap.
        flashTimer = 0;
		flashTime = getFlashTime(false);
		flashStep = 0;
		setFlashEnable(target ,flashRenge);
		updateFlashFunc = updateFlash;
	}
    //フラッシュ時間の取得(待機時間、フラッシュ時間)
    protected float getFlashTime(bool isWaitTime){
        // false gives the lit duration of 0.05 s. true gives the gap for flashState: None 0, Slow
        // 0.5 s, Fast 0.075 s.
        float time = 0f;
		if (isWaitTime == false) {
			time = 0.05f;
		} else {
            switch (flashState){
                case FlashState.None:
				time = 0f;
				break;
                case FlashState.Slow:
				time = 0.5f;
				break;
                case FlashState.Fast:
				time = 0.075f;
				break;
			}
		}
		return time;  
	}
    //-----攻撃用メソッド-----

    //攻撃更新
	protected void updateAtk(){
		// Only atkList[0] is checked, so at most one volley fires per frame. Subtracting its time
		// keeps the overshoot. With times 0.5 and 0.2, if the first fires at 0.52 the timer
		// becomes 0.02, and the second fires once it reaches 0.2, 0.7 s after the start.
		atkTimer += Time.deltaTime;
        //タイマーを超えたら
        if (atkTimer >= atkList[0].time){
            createBullet(atkList[0]);
			atkTimer -= atkList [0].time;
			atkList.RemoveAt (0);
		}
	}
	//弾を発射する処理
	//弾を発射する処理
	//弾を発射する処理


    //ショート処理
    protected void createBullet(AttackInfo atkInfo){
        // For each shot in list order: run setupAct, then take obj's current position plus
        // distance, add the target angle if isTarget is set, spawn an EBullet, play the shot
        // sound, and run endAct. setupAct runs before the position is read, so it can move obj or
        // change atkTargetPoint for that shot.
        for(int i = 0; i < atkInfo.shotList.Count; i++)
        {
            if (atkInfo.shotList[i].setupAct != null)
            {
                atkInfo.shotList[i].setupAct();
            }
            Vector3 sp = atkInfo.shotList[i].obj.transform.position;
            sp.x += atkInfo.shotList[i].distance.x;
            sp.y += atkInfo.shotList[i].distance.y;

            float angle = atkInfo.shotList[i].angle;
            if (atkInfo.shotList[i].isTarget)
            {
                // The target angle is measured from this shot's own spawn point, so each shot in a
                // volley aims at atkTargetPoint on its own.
                angle += getAngleTagetPoint(new Vector2(sp.x, sp.y));
            }

            EBullet bullet = Instantiate(bulletPrefab);
            bullet.bulletInit(sp, angle, atkInfo.shotList[i].isAim, atkInfo.shotList[i].velocity);

            AudioManager.playSe("Effect104");

            if (atkInfo.shotList[i].endAct != null)
            {
                atkInfo.shotList[i].endAct();
            }
        }
	}
    //攻撃狙い地点
    protected  void setAttackTargetPlayer(){
        // When GamePlayer.check fails, atkTargetPoint keeps its previous value, which starts as
        // zero.
        if (!GamePlayer.check()) {
            return;
        }
        setAttackTargetPos(new Vector2(GamePlayer.Instatns.gameObject.transform.position.x, GamePlayer.Instatns.gameObject.transform.position.y));
    }
    protected  void setAttackTargetPos(Vector2 pos){
        atkTargetPoint = pos;
    }
    //アタックポイントまでの角度取得
    public float getAngleTagetPoint(Vector2 pos)
    {
        // Atan2 gives the direction to atkTargetPoint in degrees, shifted by 90 so that a target
        // straight below gives 0. For example, toVec (0,-1) gives -90+90 = 0, and a target to the
        // right, (1,0), gives 90.
        float angle = 0;
        Vector2 toVec = atkTargetPoint - pos;
        float rad = Mathf.Atan2(toVec.y, toVec.x);
        angle = Mathf.Rad2Deg * rad + 90.0f;
        return angle;
    }
    //攻撃リスト除去処理
    protected void resetAtkList(){
		// Always ends with an empty list and a zero timer, so the next queued volley is timed from
		// this moment.
		if (atkList != null) {
			atkList.Clear ();
		}
		atkList = null;
		atkList = new List<AttackInfo> ();
		atkTimer = 0;
	}
    //ポーズ管理
    protected bool pause()
    {
        // Compares the game state with the one seen on the previous call. Entering PAUSE sets
        // animator speed to 0, pauses moveSequence and fires pauseCallBackFunc. Leaving PAUSE
        // reverses this and fires pauseReleaseCallBackFunc. Returns true on every call made while
        // paused. A pause is only seen if some call happens while the state is PAUSE, and
        // moveSequence must exist at that moment.
        bool retVal = false;
        GameSystem.GameState state = GameSystem.instance.GetGameStatus();

        if (state != oldState)
        {
            if (state == GameSystem.GameState.PAUSE)
            {
                setAnimatorSpeed(0f);
                moveSequence.Pause();
                if (pauseCallBackFunc != null)
                {
                    pauseCallBackFunc();
                }

            }
            else if (oldState == GameSystem.GameState.PAUSE)
            {
                setAnimatorSpeed(1f);
                moveSequence.Play();
                if (pauseReleaseCallBackFunc != null)
                {
                    pauseReleaseCallBackFunc();
                }
            }
        }
        if (state == GameSystem.GameState.PAUSE)
        {
            retVal = true;
        }
        oldState = state;
        return retVal;
    }
    //アニメーション経過時間管理速度　
    void setAnimatorSpeed(float spd)
    {
        for (int i = 0; i < animators.Length; i++)
        {
            animators[i].speed = spd;
        }
    }
	//ムーブシーケンス設定メソッド
	protected void resetMoveSequence(bool isCall = false){
		// Kill(true) first completes the current sequence, so tweened objects jump to its end;
		// false stops them where they are. A new empty sequence then takes its place, so
		// moveSequence is not null after this call.
		moveSequence.Kill (isCall);
		moveSequence = null;
		moveSequence = DOTween.Sequence ();
	}
	//ムーブツィーンナー取得メソッド
	protected Tween getMoveTweener(Vector3 pos, float time, bool isRelative = false){
		Tween tweener = null;
		tweener = transform.DOMove (pos, time).SetEase (curve);
		if (!isRelative) {
			tweener.SetRelative (false);
		} else {
			tweener.SetRelative (true);
		}

		return tweener;

	}
	//ムーブツィーンナー取得メソッド　Y
	protected Tween getMoveYTweener(float y, float time, bool isRelative = false){
		Tween tweener = null;
		tweener = transform.DOMoveY (y, time).SetEase (curve);
		if (!isRelative) {
			tweener.SetRelative (false);
		} else {
			tweener.SetRelative (true);
		}

		return tweener;
	}
	//ムーブツィーンナー取得メソッド　X
	protected Tween getMoveXTweener(float x, float time, bool isRelative = false){
		Tween tweener = null;
		tweener = transform.DOMoveX (x, time).SetEase (curve);
		if (!isRelative) {
			tweener.SetRelative (false);
		} else {
			tweener.SetRelative (true);
		}

		return tweener;
	}
	//パスツィーンナー取得メソッド
	protected Tween getPathTweener(Vector3[] pos, float time, PathType pathType, bool isRelative = false){
		Tweener tweener = null;
		tweener = transform.DOPath (pos, time, pathType).SetEase (curve);
		if (!isRelative) {
			tweener.SetRelative (false);
		} else {
			tweener.SetRelative (true);
		}

		return tweener;
	}
	//ローカルムーブツィーンナー取得メソッド　X
	protected Tween getLocalMoveXTweener(float x, float time, bool isRelative = false)
	{
		Tween tweener = null;
		tweener = transform.DOLocalMoveX (x, time).SetEase (curve);
		if (!isRelative) {
			tweener.SetRelative (false);
		} else {
			tweener.SetRelative (true);
		}
		return tweener;
	}
	//ローカルムーブツィーンナー取得メソッド　Y
	protected Tween getLocalMoveYTweener(float y, float time, bool isRelative = false)
	{
		Tween tweener = null;
		tweener = transform.DOLocalMoveY (y, time).SetEase (curve);
		if (!isRelative) {
			tweener.SetRelative (false);
		} else {
			tweener.SetRelative (true);
		}
		return tweener;
	}
	//ローカルムーブツィーンナー取得メソッド
	protected Tween getLocalMoveTweener(Vector3 pos, float time, bool isRelative = false)
	{
		Tween tweener = null;
		tweener = transform.DOLocalMove (pos, time).SetEase (curve);
		if (!isRelative) {
			tweener.SetRelative (false);
		} else {
			tweener.SetRelative (true);
		}
		return tweener;
	}
	//パスツィーンナー取得メソッド
	protected Tween getLocalPathTweener(Vector3[] pos, float time, PathType pathType, bool isRelative = false)
	{
		Tweener tweener = null;
		tweener = transform.DOLocalPath (pos, time, pathType).SetEase (curve);
		if (!isRelative) {
			tweener.SetRelative (false);
		} else {
			tweener.SetRelative (true);
		}
		return tweener;
	}
    //サークルモーションの取得
    protected Vector3[] getCircleMotion(Vector3 center, float r, int value, float starAngle, float angle, bool isRight){
        // Returns value points on a circle of radius r around center, starting at starAngle
        // degrees and stepping by angle; isRight negates the step so the points run clockwise. z
        // is the boss's current z. Example: center at the origin, r 1, start 0, step 90 and four
        // points give (1,0), (0,1), (-1,0), (0,-1). With isRight, the 2nd and 4th points swap.
        Vector3[] retPos = new Vector3[value];
        float angleTemp = angle;
        if (isRight)
        {
            angleTemp *= -1;
        }
        float z = transform.position.z;
        float rotAngle = starAngle; 
        for (int i = 0; i < retPos.Length; i++)
        {
            rotAngle = starAngle + (i * angleTemp);
            float x = r * Mathf.Cos(Deg * rotAngle) + center.x;
            float y = r * Mathf.Sin(Deg * rotAngle) + center.y;
            retPos[i].x = x;
            retPos[i].y = y;
            retPos[i].z = z;
        }
        return retPos;
    }
    //角度の場所探す
    protected Vector3 getCircleAnglePos(Vector3 center , float r, float angle){
        // The single point at angle degrees on the same kind of circle. Deg converts to radians,
        // so 90 gives center plus (0, r).
        Vector3 retPos = new Vector3(r * Mathf.Cos(Deg * angle) + center.x, r * Mathf.Sin(Deg * angle) + center.y,transform.position.z);
        return retPos;
    }
    //Hitエフェクトの管理用リストを作るメソッド
    protected void createHitList(int value){
		// Destroys any previous pool first, then instantiates value inactive effects at root
		// level. Their positions are set on each hit.
		resetHitList ();
		ballHitList = new List<GameObject>();
		for (int i = 0; i < value; i++) {
            GameObject hitObj = Instantiate(ballHitPrefab);
            hitObj.transform.localScale = Vector3.one;
            hitObj.gameObject.SetActive(false);
            ballHitList.Add(hitObj);
		}
		return;
	}
    //Hitリスト削除メソッド
    protected void resetHitList(){
		if (ballHitList != null) {
			for (int i = 0; i < ballHitList.Count; i++) {
				if (ballHitList [i] != null) {
					Destroy (ballHitList [i].gameObject);
				}
			}
			ballHitList.Clear ();
			ballHitList = null;
		}
	}
    //ヒットリストから空を探すメソッド
    protected int getHitListIndex(){
		// Returns the first inactive effect. When all are active it falls back to 0, and that
		// effect is restarted at the new point. Needs setup or createHitList to have run.
		int index = 0;
		for (int i = 0; i < ballHitList.Count; i++) {
			if (!ballHitList [i].gameObject.activeSelf) {
				index = i;
				break;
			}
		}

		return index;
	}

    //Collision処理
    private  void OnCollisionEnter2D(Collision2D other)
    {

        // A default-layer ball whose parent is in a multi-hit pass returns here, because the
        // trigger path handles that hit. Layer 25, and any layer other than the ball, 19 or
        // REFLECTABLEBULLET, is ignored.
        int hitLayerId = other.gameObject.layer;
        if (hitLayerId == SceneLayer.DEFAULT_BALL)
        {
            Ball hitMultiHitBallSCR = GetTriggerMultiHitBallSCR(other.gameObject);
            if (hitMultiHitBallSCR != null)
            {
                return;
            }
        }

        if (hitLayerId == 25)
        {
            return;
        }

        switch (hitLayerId)
        {
            case SceneLayer.DEFAULT_BALL: //ボール本体
            case 19:
            case SceneLayer.REFLECTABLEBULLET:
                break;

            default:
                return;
        }

        AudioManager.playSe("Effect117");
        //ダメージの計算
        float receiveValue = calcDamage(other.gameObject.layer);
        receiveDamage(receiveValue);

        int index = getHitListIndex();
		GameObject hitEffect = ballHitList[index];
		hitEffect.transform.localPosition = other.contacts[0].point;
		hitEffect.SetActive(true);

        // Chosen before hitCounter is incremented, so the first ball hit plays the first name of
        // its pair.
        string hitAnimationName = GetHitAnimationName(hitLayerId, other.gameObject);

		Animator animator = hitEffect.GetComponentInChildren<Animator>(true);
        if (animator != null)
        {
            animator.Play(hitAnimationName);
        }

        // スコア計算
        AddScorebyBoss();

        hitCounter++;

        if (colliedBallFunc != null){
			colliedBallFunc();
		}
	}
    //ダメージを与えて、フラッシュ状態にするメソッド
    protected void receiveDamage(float damege){
		// Subtracts first. A lethal hit returns without flashing, and getDead stays true from then
		// on. Otherwise the remaining ratio picks the loop: at or below 0.3 Fast, at or below 0.5
		// Slow, else None. Example: hpMax 5 and hp 1.4 give 0.28, so Fast. The damage-colour flash
		// then starts, and updateFlash continues with the hp colour.
		hp -= damege;
        if(getDead()){
            return;
        }
        float rate = hp / hpMax;
        if (rate <= 0.3f)
        {
            flashState = FlashState.Fast;
        }
        else if(rate <= 0.5f)
        {
            flashState = FlashState.Slow;
        }
        else
        {
            flashState = FlashState.None;
        }
        if (startFlashFunc != null)
        {
            startFlashFunc(flashDamage);
        }
	}
    protected bool getDead()
    {
        if (hp <= 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Clears queued volleys, pauses moveSequence and replaces it with a fresh empty one without
    /// completing the old one, then ends the flash loop.
    /// </summary>
    protected void setDead(){
		resetAtkList ();
		moveSequence.Pause();
		resetMoveSequence();
		stopFlash ();
	}

    // ダメージの計算
    protected float calcDamage(int layerId = 0)
    {
        // Base damage 1 is scaled by the character's power rate as a percentage and by a random
        // factor between 0.5 and 1.5. A rate of 200 gives 1.0 to 3.0.
        const float minVal = 0.5f;
        const float maxVal = 1.5f;
        float randomRate = Random.Range(minVal, maxVal);
        float damage = 1f;
        float powerDamageRate = UserData.PlayCharaInfo.getPowerDamageRate();
        float retVal = (damage * (powerDamageRate / 100f)) * randomRate;
        return retVal;
    }
    //フラッシュマテリアル
    protected Color flashHp = new Color(1f, 0.18f, 0f, 0f);
    /// <summary>
    /// Colour of the flash shown right after a hit. setup zeroes its alpha.
    /// </summary>
    protected Color flashDamage = Color.white;
    /// <summary>
    /// Passed as the shader's _Range on every flash that startFlash begins.
    /// </summary>
    protected float flashRenge = 0.25f;

    private void AddScorebyBoss()
    {
        // Each hit adds one to combo 0, then adds ScoreManagement's boss value as adjusted by that
        // combo's CalcScore.
        int category = 0;

        int addVal = ScoreManagement.Instance.boss;

        Combo comboSCR = GameSystem.instance.GetCombo(category);

        comboSCR.Add(1);

        addVal = comboSCR.CalcScore(addVal);

        GameSystem.instance.AddScore(category, addVal);

    }

    //カウンターからヒットアニメーションの名前を返すメソッド
    // SuperMagicがCOOKIEの場合、MultiHit状態かどうかで切り分ける
    private string GetHitAnimationName(int hitLayerId, GameObject hitObject)
    {
        // For a ball, its super-magic flag picks a pair of names: air uses hit_2/hit_3, cookie in
        // multi-hit uses hit_4/hit_5, and everything else uses hit_0/hit_1. hitCounter parity then
        // picks one, so successive hits alternate. Reflectable bullets map
        // afterImagePlayAnimationIdx to hit_6 through hit_9, with unlisted indexes going to hit_9.
        // Any other layer, or a bullet without Bullet, gives hit_0.
        string retVal = "hit_0";

        Ball ballSCR = hitObject.gameObject.GetComponent<Ball>();

        if (hitLayerId == SceneLayer.DEFAULT_BALL)
        { //ボール本体，スペル種類複数ある可能性あり
            string[] nameList = { "hit_0", "hit_1" };

            if (ballSCR != null)
            {
                if (ballSCR.FlgSuperMagic == Ball.eFlgSuperMagic_Not)
                {
                    nameList[0] = "hit_0";
                    nameList[1] = "hit_1";
                }
                else if (ballSCR.FlgSuperMagic == Ball.eFlgSuperMagic_Air)
                {
                    nameList[0] = "hit_2"; // エアボール
                    nameList[1] = "hit_3";
                }
                else if (ballSCR.FlgSuperMagic == Ball.eFlgSuperMagic_Cookie)
                {
                    if (ballSCR.isMultiHit())
                    {
                        //マルチヒット状態の場合
                        nameList[0] = "hit_4"; // クッキー
                        nameList[1] = "hit_5";
                    }
                    else
                    {
                        //マルチヒット状態ではない場合、通常ボールと同じ
                        nameList[0] = "hit_0";
                        nameList[1] = "hit_1";
                    }

                }
                else
                {
                    nameList[0] = "hit_0";
                    nameList[1] = "hit_1";
                }
            }

            retVal = (hitCounter % 2) != 0 ? nameList[1] : nameList[0];

        }
        else if (hitLayerId == SceneLayer.REFLECTABLEBULLET)
        { //リフレクタブルバレット
            Bullet bulletSCR = hitObject.GetComponent<Bullet>();
            if (bulletSCR != null)
            {
                switch (bulletSCR.afterImagePlayAnimationIdx)
                {
                    case 1:
                    case 3:
                    case 4:
                    case 12:
                        retVal = "hit_6";
                        break;
                    case 2:
                    case 5:
                        retVal = "hit_7";
                        break;
                    case 0:
                    case 7:
                    case 9:
                    case 11:
                        retVal = "hit_8";
                        break;
                    default:
                        retVal = "hit_9";
                        break;
                }



            }
        }

        return retVal;
    }

    // ボール当たり判定処理
    private void OnTriggerEnter2D(Collider2D other)
    {
        CollisionTrigger(other.gameObject, true);
    }
    private void OnTriggerStay2D(Collider2D other)
    {
        CollisionTrigger(other.gameObject, false);
    }
    //Triggerで発動する当たり判定
    private void CollisionTrigger(GameObject obj, bool flgEnter)
    {
        // A hit is applied only for a multi-hit ball in its processing pass (from enter or stay),
        // or on enter from layer 19. The layer-19 case damages and scores but shows no effect,
        // because flgBall is false there. For a ball, the parent ball object is passed on, not the
        // child collider.
        bool isApplyLogic = false;
        bool isMultiHit = false;
        GameObject hitObj = obj;
        Ball ballSCR = GetTriggerMultiHitBallSCR(obj);
        if (ballSCR != null)
        {
            hitObj = ballSCR.gameObject;
            isApplyLogic = true;
            isMultiHit = true;
        }
        if (flgEnter)
        {
            if (obj.layer == 19)
            {
                isMultiHit = true;
            }
        }

        if (!isMultiHit)
        {
            return;
        }

        CollisionTriggerSub(hitObj, isApplyLogic);
        if (ballSCR != null)
        {
            // With isMultiHitProc cleared, GetTriggerMultiHitBallSCR rejects further enter or stay
            // calls from this ball while the flag stays false.
            ballSCR.isMultiHitProc = false;
        }

    }
    // TriggerのMultiHit弾で複数回呼ばれてしまう場合の対応
    private Ball GetTriggerMultiHitBallSCR(GameObject obj)
    {

        // Returns the Ball on the collider's parent only when the collider is on the default ball
        // layer, has a parent, and the ball has started multi-hit and is still flagged for
        // processing. OnCollisionEnter2D uses it to skip such balls, and the trigger path uses it
        // to apply them.
        if (obj.layer != SceneLayer.DEFAULT_BALL)
        {// default ball
            return null;
        }
        if (obj.transform.parent == null)
        {//null
            return null;
        }

        GameObject parentObj = obj.transform.parent.gameObject;
        if (parentObj == null)
        {
            return null;
        }

        Ball ballSCR = parentObj.GetComponent<Ball>();

        if (!ballSCR.isMultiHitStart())
        {
            //対応なし（仕様上、最初のヒットのみスーパー演出させたいため）
            return null;
        }

        if (!ballSCR.isMultiHitProc)
        {
            return null; //処理抜け（2回目以降はここで除外
        }


        return ballSCR;
    }
    /// <summary>
    /// Applies the same sound, damage and score as a collision. For a ball, it also places a pooled
    /// effect at the ball's localPosition, plays the ball animation, counts the hit and calls
    /// colliedBallFunc.
    /// </summary>
    private void CollisionTriggerSub(GameObject obj, bool flgBall)
    {
        AudioManager.playSe("Effect117");
        //ダメージの計算
        float receiveValue = calcDamage(obj.layer);
        receiveDamage(receiveValue);

        AddScorebyBoss();
        if (flgBall)
        {
            int index = getHitListIndex();
            GameObject hitEffect = ballHitList[index];
            hitEffect.transform.localPosition = obj.transform.localPosition;
            hitEffect.SetActive(true);
            string hitAnimationName = GetHitAnimationName(SceneLayer.DEFAULT_BALL, obj.gameObject);
            Animator animator = hitEffect.GetComponentInChildren<Animator>(true);
            if (animator != null)
            {
                animator.Play(hitAnimationName);
            }

            hitCounter++;

            if (colliedBallFunc != null)
            {
                colliedBallFunc();
            }
        }
    }
}
