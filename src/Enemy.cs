/*
 * Drives one enemy: master, act and shot records looked up by id are compiled into DOTween
 * sequences that move it and fire bullets or a beam, while a per-frame state machine (Spawn, None,
 * Attack, Damage, Dead) plays animations and decides when hits count. SetMasterDataByID is the
 * entry point and appends into the main and attack sequences that Awake created; each Tag…Repeat
 * block is rebuilt as an endlessly looping sub-sequence once the first pass completes. Update
 * calls the updateFunc chosen by setState, and the states share step, timer and endTime. While the
 * game status is PAUSE the Animator and every sequence are frozen. Accepted hits cost one HP and
 * add to player 0's combo score; at zero HP the enemy plays Dead, is destroyed and may trigger a
 * spawn callback.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Globalization;

//敵データ管理クラス(敵情報取得)
public class Enemy : MonoBehaviour
{
    // 敵体力
    public float MyHp {
        get
        {
            return m_Hp;
        }
        private set
        {
            // Clamps so HP never goes negative, because ReceivedDamage and OnDestroy test for
            // exactly 0: HP 1 minus one hit stores 0, and 0.5 minus 1 also stores 0 rather than
            // -0.5.
            m_Hp = (value <= 0) ? 0 : value;
        }
    }

    // 命令文
    public const string cmd_Horizontal = "Horizontal";
    /// <summary>
    /// These names are matched exactly and case-sensitively against commandName. Tag, Repeat and
    /// End are markers that never produce a tween. Shot and Beam are only handled for shot records,
    /// Horizontal, Vertical, Target and Kill only for act records, and Wait for both.
    /// </summary>
    public const string cmd_Vertical = "Vertical";
    public const string cmd_Target = "Target";
    public const string cmd_Attack = "Shot";
    public const string cmd_Attack_Beam = "Beam";
    public const string cmd_End = "End";
    public const string cmd_Repeat = "Repeat";
    public const string cmd_Tag = "Tag";
    public const string cmd_Wait = "Wait";
    public const string cmd_Kill = "Kill";

    /// <summary>
    /// Supplies custom AnimationCurves for move commands whose ease number is negative: -1 picks
    /// entry 0, -2 entry 1, and so on.
    /// </summary>
    [SerializeField]
    private CustomEaisingSet m_customEasingSet;

    //TweenSequence
    private DG.Tweening.Sequence m_sequence;
    /// <summary>
    /// The main and attack sequences are created in Awake. The two sub-sequences stay null until a
    /// Tag…Repeat loop is built on completion, which is why PlayMove, PauseMove, ReStartMove and
    /// KillSequnece null-check each one.
    /// </summary>
    private DG.Tweening.Sequence m_subSequence;
    private DG.Tweening.Sequence m_attackSequence;
    private DG.Tweening.Sequence m_attackSubSequence;

    // 敵ステータス
    private EnemyState m_state = EnemyState.Spawn;

    // 敵データマスタ
    [SerializeField]
    private EnemyDataTable.EnemyMasterData m_masterData = new EnemyDataTable.EnemyMasterData();

    // 敵データ アクト
    [SerializeField]
    private List<EnemyDataTable.EnemyActData> m_actDataList = new List<EnemyDataTable.EnemyActData>();

    // 敵データ ショット
    [SerializeField]
    private List<EnemyDataTable.EnemyShotData> m_shotDataList = new List<EnemyDataTable.EnemyShotData>();

    // 初期位置
    [SerializeField]
    private Vector3 m_startPos = Vector3.zero;

    // 敵体力
    [SerializeField]
    private float m_Hp = 1;

    /// <summary>
    /// Fetched in Awake. Its speed is set to 0 while paused and back to 1 afterwards, and
    /// getAnimationLength and IsPlayAnimationByName read its Base Layer state.
    /// </summary>
    private Animator m_anim;
    [SerializeField]
    private EnemyEffect effect;

    /// <summary>
    /// Hashed once so that setStateAttack and setStateDead can play the Attack and Dead states by
    /// hash instead of by string.
    /// </summary>
    static readonly int hashDefault = Animator.StringToHash("Default");
    static readonly int hashDead = Animator.StringToHash("Dead");
    static readonly int hashAttack = Animator.StringToHash("Attack");
    static readonly int hashSpawn = Animator.StringToHash("Spawn");

    /// <summary>
    /// setStateSpawn tweens the scale from zero up to this value, over the length of the current
    /// animation state.
    /// </summary>
    public Vector3 defaultScale = new Vector3(3, 3, 1);

    /// <summary>
    /// SetMasterDataByID sets this when the master hp is 0 or below; ReceivedDamage then returns
    /// before touching HP or score.
    /// </summary>
    public bool IsInvincible = false;//Set true is invincible

    private BoxCollider2D m_boxCollider;

    /// <summary>
    /// ShotBullet instantiates this once per bullet and reads an EBullet component from the root of
    /// the copy.
    /// </summary>
    public GameObject eBulltPrefab;

    /// <summary>
    /// Beam instantiates this at most once; later beams reuse the same instance.
    /// </summary>
    public GameObject eBeamPrefab;

    /// <summary>
    /// Added to the enemy's world position to get each bullet's spawn point; only x and y are
    /// offset, and z comes from the enemy.
    /// </summary>
    public Vector2 bulletStartOffset = new Vector2(0, 0);

    /// <summary>
    /// The single beam owned by this enemy: updateAttack ends it after the attack animation, and
    /// OnDestroy destroys its GameObject.
    /// </summary>
    private Beam beamKame;

    /// <summary>
    /// Game status seen on the previous Update, used to detect the frames where the status enters
    /// or leaves PAUSE.
    /// </summary>
    private GameSystem.GameState oldState;

    /// <summary>
    /// Seconds the current step waits. setStateSpawn, updateAttack and updateDead fill it from the
    /// current animation length; setState does not reset it.
    /// </summary>
    float endTime = 0f;

    /// <summary>
    /// Sum of Time.deltaTime for the current wait; setState resets it to 0.
    /// </summary>
    float timer = 0;

    /// <summary>
    /// Sub-step inside the current state's update function; setState resets it to 0 so every state
    /// begins at its case 0.
    /// </summary>
    int step;


    //For ShotBullet function
    private void ShotBullet(EnemyShotType s_type = EnemyShotType.Es_1Way_Center,bool isAim = false)
    {
        // Each case spawns one or two EBullet copies at the same start point and passes 5 as the
        // last bulletInit argument. The second argument is 0 for Center, 15 for Right and -15 for
        // Left, and a minus/plus pair of 15, 5, 10 or 20 for the 2-way variants. isAim is
        // forwarded unchanged.
        GameObject src_b = eBulltPrefab;
        // Example: an enemy at (2, 4, 0) with bulletStartOffset (0, -0.5) spawns its bullets at
        // (2, 3.5, 0).
        Vector3 enemy_pos = this.gameObject.transform.position + new Vector3(bulletStartOffset.x, bulletStartOffset.y);
        switch(s_type)
        {
            case EnemyShotType.Es_1Way_Center:
                {
                    GameObject ebullet = GameObject.Instantiate(src_b);
                    ebullet.name = "EBullet";
                    EBullet ebCmp = ebullet.GetComponent<EBullet>();
                    ebCmp.bulletInit(enemy_pos,0.0f,isAim, 5f);
                    break;
                }
            case EnemyShotType.Es_1Way_Right:
                {
                    GameObject ebullet = GameObject.Instantiate(src_b);
                    ebullet.name = "EBullet";
                    EBullet ebCmp = ebullet.GetComponent<EBullet>();
                    ebCmp.bulletInit(enemy_pos, 15.0f, isAim, 5f);
                    break;
                }
            case EnemyShotType.Es_1Way_Left:
                {
                    GameObject ebullet = GameObject.Instantiate(src_b);
                    ebullet.name = "EBullet";
                    EBullet ebCmp = ebullet.GetComponent<EBullet>();
                    ebCmp.bulletInit(enemy_pos, -15.0f, isAim, 5f);
                    break;
                }
            case EnemyShotType.Es_2Way:
                {
                    // Both bullets of a 2-way shot share the start point and differ only in the
                    // sign of the spread value.
                    float[] deg = new float[2] { -15.0f, 15.0f };
                    for (int i = 0; i < deg.Count(); i++)
                    {
                        GameObject ebullet = GameObject.Instantiate(src_b);
                        ebullet.name = "EBullet";
                        EBullet ebCmp = ebullet.GetComponent<EBullet>();
                        ebCmp.bulletInit(enemy_pos, deg[i], isAim, 5f);
                    }
                    break;
                }
            case EnemyShotType.Es_2Way_Deg5:
                {
                    float[] deg = new float[2] { -5.0f, 5.0f };
                    for (int i = 0; i < deg.Count(); i++)
                    {
                        GameObject ebullet = GameObject.Instantiate(src_b);
                        ebullet.name = "EBullet";
                        EBullet ebCmp = ebullet.GetComponent<EBullet>();
                        ebCmp.bulletInit(enemy_pos, deg[i], isAim, 5f);
                    }
                    break;
                }
            case EnemyShotType.Es_2Way_Deg10:
                {
                    float[] deg = new float[2] { -10.0f,10.0f };
                    for (int i = 0; i < deg.Count(); i++)
                    {
                        GameObject ebullet = GameObject.Instantiate(src_b);
                        ebullet.name = "EBullet";
                        EBullet ebCmp = ebullet.GetComponent<EBullet>();
                        ebCmp.bulletInit(enemy_pos, deg[i],isAim, 5f);
                    }
                    break;
                }
            case EnemyShotType.Es_2Way_Deg20:
                {
                    float[] deg = new float[2] { -20.0f, 20.0f };
                    for (int i = 0; i < deg.Count(); i++)
                    {
                        GameObject ebullet = GameObject.Instantiate(src_b);
                        ebullet.name = "EBullet";
                        EBullet ebCmp = ebullet.GetComponent<EBullet>();
                        ebCmp.bulletInit(enemy_pos, deg[i], isAim, 5f);
                    }
                    break;
                }

            // _Count, and any value outside the enum, falls here and spawns nothing.
            default:
                //do nothing
                break;
        }
    }
    //================================================================================
    public enum EnemyShotType
    {
        /// <summary>
        /// GetSeqFromAttackCmd casts the shot data's pattern id straight to this enum, so the
        /// member order is the numeric contract with that data.
        /// </summary>
        Es_1Way_Center,//中央
        Es_2Way,//２方向散弾
        Es_1Way_Right,//右
        Es_1Way_Left,//左
        Es_2Way_Deg5,//上下散弾
        Es_2Way_Deg10,//上下散弾
        Es_2Way_Deg20,//上下散弾
        /// <summary>
        /// Must stay last: SetCallBackShotParam adds its value (7) to a pattern to encode the aimed
        /// variant, so aimed Es_2Way becomes 1 + 7 = 8.
        /// </summary>
        _Count,
    }
    //================================================================================
    public enum EnemyState
    {
        /// <summary>
        /// None is the idle state in which the sequences drive movement and attacks; ReceivedDamage
        /// accepts hits only in None and Attack.
        /// </summary>
        None,
        Spawn,
        Attack,
        Damage,
        Dead,
    }
    //================================================================================
    public enum EnemyType
    {
        /// <summary>
        /// The master data's type is an int cast straight to this enum, and GetDestrySeNameByType
        /// switches on the same numbers, so reordering changes which enemy gets which sound.
        /// </summary>
        Robot,  //ロボット
        Santa,  //サンタ
        Plant,  //植物
        Pharaoh,//ピラミッド
        Demon,  //趣味の悪い怪獣
        Monkey, //猿
        Angel,  //天使
        Ameba,  //アメーバ
        Pot,    //入れ物

        Count,
    }
    //===============================================================================
    public int MyId
    {
        get
        {
            return m_masterData.u_id;
        }
    }
    //===============================================================================
    public EnemyType MyType
    {
        get
        {
            // There is no range check: a master type outside 0 to 8 gives an unnamed enum value,
            // which GetDestrySeNameByType maps to no sound.
            return (EnemyType)m_masterData.type;
        }
    }
    //===============================================================================
    public int MyShotId
    {
        get
        {
            return m_masterData.shotId;
        }
    }
    //===============================================================================
    public int MyActId
    {
        get
        {
            return m_masterData.actId;
        }
    }
    //===============================================================================
    public EnemyState MyState
    {
        get
        {
            return m_state;
        }
        set
        {
            // Assigning here changes only the label. It does not call setState, so updateFunc,
            // step and timer go on running the old state's logic.
            m_state = value;
        }
    }
    //===============================================================================

    //===============================================================================
    private void Awake()
    {
        // Created here so that SetMasterDataByID can append act and shot commands into them as
        // soon as the object exists.
        m_sequence = DOTween.Sequence();
        // The following setState(None) gives updateFunc a value before the first Update; Start
        // then switches to Spawn.
        m_attackSequence = DOTween.Sequence();
        // コライダー取得
        m_boxCollider = GetComponent<BoxCollider2D>();
        //Animator取得
        m_anim = GetComponent<Animator>();
        //set Init State
        setState(EnemyState.None);

    }
    //===============================================================================
    private void Start()
    {
        // Entering Spawn shrinks the enemy to zero scale and keeps its collider off until the
        // spawn wait ends; this happens once, before the first Update.
        setState(EnemyState.Spawn);
    }
    //===============================================================================
    void Update()
    {
        // Only changes of status are acted on. Entering PAUSE freezes the Animator and every
        // sequence, and leaving PAUSE for any status resumes them; a change between two non-pause
        // statuses does nothing here.
        if (GameSystem.instance.GetGameStatus() != oldState)
        {
            if (GameSystem.instance.GetGameStatus() == GameSystem.GameState.PAUSE)
            {
                // Animator speed 0 holds the current clip, so the animation and the paused
                // sequences stay in step.
                m_anim.speed = 0;
                PauseMove();
            }
            else if (oldState == GameSystem.GameState.PAUSE)
            {
                m_anim.speed = 1;
                PlayMove();
            }
        }
        // Recorded before the early return, so the first frame after PAUSE is still seen as a
        // change.
        oldState = GameSystem.instance.GetGameStatus();

        // While paused, updateFunc is skipped, so the deltaTime-based waits stop advancing.
        if (GameSystem.instance.GetGameStatus() == GameSystem.GameState.PAUSE)
        {
            return;
        }
        // Calls whichever of updateNone, updateSpawn, updateAttack, updateDamage or updateDead
        // setState last installed.
        updateFunc();
    }
    //===============================================================================
    private UnityAction updateFunc;
    //===============================================================================
    private void OnDestroy()
    {
        // Unregisters from the enemy manager, kills all four sequences so their callbacks cannot
        // reach this destroyed object, and removes the beam object.
        GameEnemyMgr.Instance.RemoveEnemyList(this.gameObject);
		KillSequnece();
        if (beamKame != null) GameObject.Destroy(beamKame.gameObject);
        // The spawn callback fires only when the enemy is destroyed with HP at exactly 0, as on
        // the damage-death path; destruction with HP left skips it. An id of 0 means no follow-up
        // spawn and just clears the delegate.
        if (onDestoryCallBack != null && MyHp == 0f)
        {
            if (onDestorySpawnEnemyId == 0) onDestoryCallBack = null;
            else onDestoryCallBack(onDestorySpawnEnemyId);
        }
    }

    //===============================================================================
    //================================================================================
    // 攻撃通知受け用
    void updateNone()
    {
        //何もせず　攻撃終了通知を待つ
    }

    //================================================================================
    void updateAttack()
    {
        // Four steps: wait until the Animator actually reports the Attack state, then wait that
        // clip's length; next take the length of whatever state is now current and end the beam;
        // finally wait that long and return to None.
        switch(step)
        {
            case 0:
            if (IsPlayAnimationByName(("Attack")))
            {
                endTime = getAnimationLength();
                step++;
            }
            break;

            case 1:
            timer += Time.deltaTime;
            if (timer >= endTime)
            {
                // The timer is zeroed here so that step 3 measures its own wait from zero.
                timer = 0;
                step++;
            }
            break;

            case 2:
            // The length is read again because the Animator may have left Attack by now. The beam,
            // if one was ever created, is told to end at this point.
            endTime = getAnimationLength();
            step++;
            if (beamKame != null)
            {
                beamKame.endBeam();
            }
            break;

            case 3:
            timer += Time.deltaTime;
            if (timer >= endTime)
            {
                // setState resets timer and step, so nothing is reset here.
                setState(EnemyState.None);
            }
            break;
        }
    }
    //================================================================================
    void updateDamage()
    {
        // There is no damage animation: the next unpaused frame after a hit goes straight back to
        // None. A hit during Attack therefore abandons the remaining attack steps.
        switch (step)
        {
            case 0:
            //DamageMotionなし
            setState(EnemyState.None);
            break;
        }
    }
    //================================================================================
    void updateDead()
    {
        // Step 0 repeats every frame until the Dead clip is current, keeping the sequences paused
        // and the collider off. The enemy then waits the Dead clip's length and destroys itself.
        switch (step)
        {
            // 開始
            case 0:
            PauseMove();
            m_attackSequence.Pause();
                m_boxCollider.enabled = false;
                if (IsPlayAnimationByName(("Dead"))) 
                {
                    step++;
                    endTime = getAnimationLength();
                }
                break;
            case 1:
            timer += Time.deltaTime;
            if (timer >= endTime)
            {
                timer = 0;
                step++;
            }
            break;
            case 2:
            // HP is 0 on every path into Dead, so the OnDestroy that runs here fires the spawn
            // callback when one is set.
            Destroy(this.gameObject);
            break;
        }
    }
    //================================================================================
    void updateSpawn()
    {

        // The collider stays off for endTime seconds, the same duration as the scale-in tween
        // started in setStateSpawn; after that, hits can land and the enemy goes idle.
        switch (step)
        {
            // 開始
            case 0:
                m_boxCollider.enabled = false;
                step++;
                break;
            case 1:
                timer += Time.deltaTime;
                if (timer >= endTime)
                {
                    timer = 0;
                    step++;
                }
                break;
            case 2:
                // This is the only place in the class that turns the collider back on; Dead
                // switches it off for good.
                m_boxCollider.enabled = true;
                setState(EnemyState.None);
                break;
        }
    }

    //================================================================================
    // State設定
    //================================================================================
    // 各ステータスへの移行時の初期処理を行う
    //================================================================================
    void setState(EnemyState state)
    {

        // step and timer are reset before the state-specific setup, so each update function starts
        // at case 0 with a zero timer; endTime is left to the setup or update code.
        step = 0;
        timer = 0;
        // A state value outside these five leaves m_state and updateFunc unchanged.
        switch (state)
        {
            case EnemyState.Attack:
                setStateAttack();
                break;

            case EnemyState.Damage:
                setStateDamage();
                break;

            case EnemyState.Dead:
                setStateDead();
                break;

            case EnemyState.None:
                setStateNone();
                break;

            case EnemyState.Spawn:
                setStateSpawn();
                break;
        }
    }

    //================================================================================
    // 攻撃
    //================================================================================
    void setStateAttack()
    {
        // updateAttack waits for the Animator to report this state before timing it.
        m_state = EnemyState.Attack;
        m_anim.Play(hashAttack);
        updateFunc = updateAttack;
    }
    //================================================================================
    // ダメージ
    //================================================================================
    void setStateDamage()
    {
        m_state = EnemyState.Damage;
        updateFunc = updateDamage;
    }
    //================================================================================
    // 死ぬ
    //================================================================================
    void setStateDead()
    {
        m_state = EnemyState.Dead;

        // The kill is counted when Dead is entered, before the death animation. It is counted
        // once, because ReceivedDamage rejects hits outside None and Attack.
        GameEnemyMgr.Instance.AddKillsCount(1);

        // Pausing here stops movement and any further shot or beam callbacks while the Dead
        // animation plays.
        PauseMove();

        m_boxCollider.enabled = false;

        m_anim.Play(hashDead);

        updateFunc = updateDead;
    }
    //================================================================================
    // 待機
    //================================================================================
    void setStateNone()
    {
        m_state = EnemyState.None;
        updateFunc = updateNone;
    }
    //================================================================================
    // スポーン
    //================================================================================
    void setStateSpawn()
    {
        m_state = EnemyState.Spawn;
        m_boxCollider.enabled = false;
        updateFunc = updateSpawn;
        // The spawn duration is the length of whatever Base Layer state is current when Spawn is
        // entered. With a 0.5 s state, the enemy grows from scale 0 to defaultScale (3, 3, 1) in
        // 0.5 s with InQuint easing and is untouchable for the same time.
        float scaleTime = getAnimationLength();
        endTime = scaleTime;

        this.transform.localScale = Vector3.zero;

        this.transform.DOScale(defaultScale, scaleTime)
           .SetEase(Ease.InQuint).Play();
    }



    //================================================================================
    // Setup
    //================================================================================
    void SetUp()
    {
        // Creates new main and sub sequences, fetches the components again and re-enters Spawn;
        // unlike Awake, it does not create m_attackSequence.
        m_sequence = DOTween.Sequence();
        m_subSequence = DOTween.Sequence();
        // コライダー取得
        m_boxCollider = GetComponent<BoxCollider2D>();

        //Animator取得
        m_anim = GetComponent<Animator>();

        //set Init State
        setState(EnemyState.Spawn);
    }
    //================================================================================
    // ダメージを受ける処理
    //================================================================================
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only objects on physics layer 19 count here. The EBullet is looked up on the collider's
        // parent, and the hit counts only when that bullet reports IsReflectFlipperCheck.
        if (collision.transform.gameObject.layer != 19) return;
        EBullet cmp = collision.transform.gameObject.transform.parent.GetComponent<EBullet>();
        if(cmp == null || !cmp.IsReflectFlipperCheck)return;
        ReceivedDamage(collision.transform.gameObject);
    }
    //================================================================================
    // 衝突時処理
    //================================================================================
    void OnCollisionEnter2D(Collision2D coll)
    {
        // Three layers are accepted. For layer 19, a collider without an EBullet component still
        // deals damage; only one whose EBullet has IsReflectFlipperCheck false is ignored.
        if (coll.gameObject.layer != SceneLayer.REFLECTABLEBULLET && coll.gameObject.layer != SceneLayer.DEFAULT_BALL && coll.gameObject.layer != 19) return;
        if (coll.gameObject.layer == 19)
        {
            EBullet cmp=coll.collider.gameObject.GetComponent<EBullet>();
            if(cmp != null && !cmp.IsReflectFlipperCheck) return;
        }
        ReceivedDamage(coll.gameObject);
    }
    //================================================================================
    // ダメージ受けた時の処理
    //================================================================================
    void ReceivedDamage(GameObject hitObj) {
		// Hits are ignored while spawning, in the Damage state and while dying. Once one contact
		// switches the state to Damage, any later contact before the next Update returns here, so
		// it costs nothing.
		if(MyState != EnemyState.None && MyState != EnemyState.Attack)return;
        if (IsInvincible) return;

		// Every accepted hit costs exactly 1 HP, whatever caused it: an enemy with hp 3 dies on
		// its third accepted hit.
		float atk = 1.0f;

        MyHp -= atk;

		// Score always goes to player 0. The base is the boss score passed through the combo after
		// Add(1), so the combo count already includes this hit.
		int playerId = 0;//Referrence to original enemy shooting
		int score = ScoreManagement.Instance.boss;
		Combo cmb = GameSystem.instance.GetCombo(playerId);

		cmb.Add(1);

		score = cmb.CalcScore(score);

		GameSystem.instance.AddScore(playerId,score);

        // MyState is None or Attack at this point, so the state test passes whenever HP has
        // reached 0.
        if (MyHp <= 0 && MyState != EnemyState.Dead)
        {
            // Ameba and unmapped types give an empty name, and no sound is played.
            string se_name = GetDestrySeNameByType((int)this.MyType);
            if (se_name != string.Empty) AudioManager.playSe(se_name);
            setState(EnemyState.Dead);
        }
        else setState(EnemyState.Damage);
    }

   

    //For Callback by Animation 
    //================================================================================
    public void Attack()
    {
        // Every shot and beam callback calls this whether or not the game is PLAYING. Each call
        // plays the sound and restarts the Attack state at step 0.
        AudioManager.playSe("Effect103");
        setState(EnemyState.Attack);        
    }
    //================================================================================
    void Kill() {
        // Destroys immediately, skipping the Dead state, the kill count and the death sound;
        // OnDestroy still requires HP 0 before it fires the spawn callback.
        Destroy(this.gameObject);
    }
    //================================================================================
    void Beam(int type = 0)
    {
        // The beam object is created on first use and reused afterwards. setup runs on every call,
        // re-attaching the beam to this transform with a (0, 0.8) offset before it plays.
        if (beamKame == null)
        {
            GameObject beamObj = GameObject.Instantiate(eBeamPrefab);
            beamObj.name = "EBeam";
            beamKame = beamObj.GetComponent<Beam>();
        }
        beamKame.setup(transform, new Vector2(0, 0.8f));
       beamKame.playBeam(); 
    }
    //================================================================================
    float getAnimationLength()
    {
        // Returns the length in seconds of the current state on the layer named Base Layer. During
        // a transition this is still the source state, which is why updateAttack and updateDead
        // first wait with IsPlayAnimationByName.
        int layIndx = m_anim.GetLayerIndex("Base Layer");
        return m_anim.GetCurrentAnimatorStateInfo(layIndx).length;
    }
    //*******************************************
    private bool IsPlayAnimationByName(string animationName)
    {
        var layerIndex = m_anim.GetLayerIndex("Base Layer");
        
        // Compares the current Base Layer state's name; the callers pass Attack and Dead, which
        // must match the Animator's state names.
        return m_anim.GetCurrentAnimatorStateInfo(layerIndex).IsName(animationName);
    }

    private string GetDestrySeNameByType(int type)
    {
        // Types without a case, and Ameba explicitly, return the empty string, which
        // ReceivedDamage treats as no sound; several types share one sound key.
        string seName = string.Empty;
        switch (type)
        {
            case ((int)EnemyType.Robot):
                seName = "Effect94";

                break;
            case ((int)EnemyType.Santa):
                seName = "Effect94";
                break;
            case ((int)EnemyType.Plant):
                seName = "Effect93";
                break;
            case ((int)EnemyType.Pharaoh):
                seName = "Effect93";
                break;
            case ((int)EnemyType.Demon):
                seName = "Effect98";
                break;
            case ((int)EnemyType.Monkey):
                seName = "Effect96";
                break;
            case ((int)EnemyType.Angel):
                seName = "Effect95";
                break;
            case ((int)EnemyType.Ameba):
                //NoSE
                seName = string.Empty;
                break;
            case ((int)EnemyType.Pot):
                seName = "Effect97";
                break;
        }
        return seName;
    }
    //================================================================================
    // シーケンス再生停止
    //================================================================================
    public void PlayMove()
    {
        // Resumes every sequence that exists; the sub-sequences are skipped until their repeat
        // loop has been built.
        if (this.m_sequence != null) this.m_sequence.Play();
        if (this.m_subSequence != null) this.m_subSequence.Play();
        if (this.m_attackSequence != null) this.m_attackSequence.Play();
        if (this.m_attackSubSequence != null) this.m_attackSubSequence.Play();
    }
    //================================================================================
    // シーケンスリスタート
    //================================================================================
    public void ReStartMove()
    {
        // Restart(true) rewinds each sequence and replays it, including its initial delay; the
        // sub-sequences restart only if their loop already exists.
        if (this.m_sequence != null) this.m_sequence.Restart(true);
        if (this.m_subSequence != null) this.m_subSequence.Restart(true);
        if (this.m_attackSequence != null) this.m_attackSequence.Restart(true);
        if (this.m_attackSubSequence != null) this.m_attackSubSequence.Restart(true);
    }
    //================================================================================
    // シーケンス停止
    //================================================================================
    public void PauseMove()
    {
        // Called on entering PAUSE, from setStateDead and on each frame of updateDead step 0.
        // Pausing keeps positions and elapsed time, so PlayMove carries on from the same point.
        if (this.m_sequence != null) this.m_sequence.Pause();
        if (this.m_subSequence != null) this.m_subSequence.Pause();
        if (this.m_attackSequence != null) this.m_attackSequence.Pause();
        if (this.m_attackSubSequence != null) this.m_attackSubSequence.Pause();
    }
    //================================================================================
    // シーケンスを終了
    //================================================================================
    private void KillSequnece()
    {
        // Kill stops each sequence for good without completing it, so OnComplete never runs and
        // the repeat loops are not built after destruction.
        if (this.m_sequence != null) this.m_sequence.Kill();
        if (this.m_subSequence != null) this.m_subSequence.Kill();
        if (this.m_attackSequence != null) this.m_attackSequence.Kill();
        if (this.m_attackSubSequence != null) this.m_attackSubSequence.Kill();
    }
    //================================================================================
    // データをもとに移動タイプの生成
    // (注意：生成されたダウナーをそのまま DOTween に登録するだけです)
    //================================================================================
    private void SetEnemyActData(List<EnemyDataTable.EnemyActData> dataList)
    {
        //データがなければ警告出力して戻ります
        if (dataList == null || (dataList != null && dataList.Count <= 0))
        {
            // With no act data, m_sequence stays empty and no repeat loop is set up.
            Debug.LogWarningFormat("Warning: enemy act data no");
            return;
        }

        //実行すべき命令文の数
        int arrCnt = dataList.Count;
        //[tag]命令文のインデックス
        int tagCmdIndex = dataList.FindIndex(d => d.commandName.Equals(cmd_Tag));
        //[repeat]命令文のインデックス
        int repeatCmdIndex = dataList.FindIndex(d => d.commandName.Equals(cmd_Repeat));
        //[end]命令文のインデックス
        int endCmdIndex = dataList.FindIndex(d => d.commandName.Equals(cmd_End));

        //全命令文 一回実行分でシーケンスを作る
        for (int i = 0; i < arrCnt; ++i)
        {
            //エンド命令文にまで到達したが、リストに命令文が残っていたらブレイクで終了
            if (endCmdIndex != -1 && (i >= endCmdIndex))
            {
                // FindIndex returns the first match only, so with two End records the first one
                // ends the pass; no command from End onward is compiled into the first pass.
                break;
            }

            //命令文
            EnemyDataTable.EnemyActData cmdData = dataList[i];

            //命令文の名前を取得
            string cmdName = cmdData.commandName;
            //並列かどうか
            bool isJoin = false;
            //命令文に対応したTweenerを取得
            Tweener tween = GetTweenFromCmd(cmdData, ref isJoin);
            // Tag, Repeat, End and unknown commands return null and are skipped. A joined tween
            // runs alongside the item before it, and any other tween starts after everything
            // before it. Example: [Horizontal, Tag, Vertical, Target joined, Repeat, End] gives a
            // first pass of Horizontal, then Vertical and Target together.
            if (tween != null)
            {
                //Sequenceにつないで再生するようにする
                if (isJoin) this.m_sequence.Join(tween);
                else this.m_sequence.Append(tween);
            }//end(if)
        }//end(for)


        //タグとリピートのインデックスがそれぞれある && 正常な実装範囲であること
        if (tagCmdIndex < repeatCmdIndex && (tagCmdIndex >= 0) && (repeatCmdIndex > 0))
        {
            //登録した全命令文が終了したら実行する無名メソッド
            this.m_sequence.OnComplete(() =>
            {
                //リピート用のシーケンス生成
                this.m_subSequence = DOTween.Sequence();
                //タグからリピートまでの間の命令文を登録していく
                for (int i = (tagCmdIndex + 1); i < repeatCmdIndex; ++i)
                {
                    //命令文
                    EnemyDataTable.EnemyActData cmdData = dataList[i];
                    //命令文の名前を取得
                    string cmdName = cmdData.commandName;
                    //並列かどうか
                    bool isJoin = false;
                    //命令文に対応したTweenerを取得
                    Tweener tween = GetTweenFromCmd(cmdData, ref isJoin);
                    // Commands strictly between Tag and Repeat are compiled again into fresh
                    // tweens. In the example the loop replays Vertical with Target joined, so
                    // those commands run once in the first pass and then forever in the loop.
                    if (tween != null)
                    {
                        //Sequenceにつないで再生するようにする
                        if (isJoin) this.m_subSequence.Join(tween);
                        else this.m_subSequence.Append(tween);
                    }//end(if)
                }//end(for)

                //シーケンスを無限ループに設定
                this.m_subSequence.SetLoops(-1, LoopType.Restart);
                //実行開始時の処理
                this.m_subSequence.OnStart(() =>
                {
                    // Logged once when the endless loop first starts. The loop is only created
                    // when both Tag and Repeat exist and Tag comes first, and it runs until
                    // KillSequnece.
                    Debug.LogFormat("Enemy[id:{0}][type:{1}][actId:{2}][shotId:{3}] repeat start!!", this.MyId, this.MyType, this.MyActId, this.MyShotId);
                });
                //リピート動作１個ぶんが再生完了毎に実行される処理
                this.m_subSequence.OnStepComplete(() =>
                {
                });

                //リピートシーケンスの再生
                this.m_subSequence.Play();
            });

        }//end(if)
    }
    //================================================================================
    // 命令文からアニメーションタイプを生成する
    //================================================================================
    private Tweener GetTweenFromCmd(EnemyDataTable.EnemyActData actData, ref bool isJoin)
    {
        // Returns null for markers and unknown commands. isJoin is set only by Horizontal,
        // Vertical and Target, so Wait and Kill are always appended after what came before.
        Tweener retTween = null;
        //命令文の名前を取得
        string cmdName = actData.commandName;

        // Positions, durations and delays parse with the invariant culture, so a dot is always the
        // decimal separator, and malformed text throws. Ease and flag fields parse as integers,
        // where any nonzero value means true: param_5 "1" makes a Horizontal move relative.
        // Horizontal and Vertical read join from param_6.
        switch (cmdName)
        {
            //「だうなーめんと」参照
            case cmd_Horizontal:
                /*
                OriginalMoveType.Horizontal 	// 指定したXの座標に移動
                paramater.param_1	 		// 座標X
                paramater.param_2 			// 移動時間
                paramater.param_3	 		// 移動時のイージング
                paramater.param_4			// 移動開始遅延時間
                paramater.param_5			// 移動が現座標を基準にするか
                */
                //x座標
                float seqX = float.Parse(actData.param_1, CultureInfo.InvariantCulture);
                //移動時間
                float seqDurX = float.Parse(actData.param_2, CultureInfo.InvariantCulture);
                //イージング
                int seqEaseX = int.Parse(actData.param_3);
                //移動開始時の遅延
                float delayX = float.Parse(actData.param_4, CultureInfo.InvariantCulture);
                //現在座標の基準移動かどうか
                bool isReactiveX = Convert.ToBoolean(int.Parse(actData.param_5));
                //並列かどうか
                isJoin = Convert.ToBoolean(int.Parse(actData.param_6));

                //水平移動の命令文に対応したTweenerを取得
                retTween = GetTweenHorizontal(seqX, seqDurX, (Ease)seqEaseX, delayX, isReactiveX);
                break;

            //----------------------------------
            case cmd_Vertical:
                /*
                OriginalMoveType.Vertical 	// 指定したYの座標に移動
                paramater.param_1 			// 座標Y
                paramater.param_2 			// 移動時間
                paramater.param_3			// 移動時のイージング
                paramater.param_4			// 移動開始遅延時間
                paramater.param_5			// 移動が現座標を基準にするか
                */
                //y座標
                float seqY = float.Parse(actData.param_1, CultureInfo.InvariantCulture);
                //移動時間
                float seqDurY = float.Parse(actData.param_2, CultureInfo.InvariantCulture);
                //イージング
                int seqEaseY = int.Parse(actData.param_3);
                //移動開始時の遅延
                float delayY = float.Parse(actData.param_4, CultureInfo.InvariantCulture);
                //現在座標の基準移動かどうか
                bool isReactiveY = Convert.ToBoolean(int.Parse(actData.param_5));
                //並列かどうか
                isJoin = Convert.ToBoolean(int.Parse(actData.param_6));

                //垂直移動の命令文に対応したTweenerを取得
                retTween = GetTweenVertical(seqY, seqDurY, (Ease)seqEaseY, delayY, isReactiveY);
                break;

            //----------------------------------
            case cmd_Target:
                /*
                OriginalMoveType.Target 	// 指定した対象の位置に移動
                paramater.param_1 			// X座標
                paramater.param_2 			// Y座標
                paramater.param_3 			// 移動時間
                paramater.param_4			// 移動時のイージング
                paramater.param_5			// 移動開始遅延時間
                paramater.param_6			// 移動が現座標を基準にするか
                */
                //XY座標
                float seqTargetX = float.Parse(actData.param_1, CultureInfo.InvariantCulture);
                // Target takes both coordinates, so its other fields move up one place and join
                // comes from param_7.
                float seqTargetY = float.Parse(actData.param_2, CultureInfo.InvariantCulture);
                //移動時間
                float seqTargetDur = float.Parse(actData.param_3, CultureInfo.InvariantCulture);
                //イージング
                int seqTargetEase = int.Parse(actData.param_4);
                //移動開始時の遅延
                float seqTargetDelay = float.Parse(actData.param_5, CultureInfo.InvariantCulture);
                //現在座標の基準移動かどうか
                bool isTargetReactive = Convert.ToBoolean(int.Parse(actData.param_6));
                //並列かどうか
                isJoin = Convert.ToBoolean(int.Parse(actData.param_7));

                //指定座標移動の命令文に対応したTweenerを取得
                retTween = GetTweenToTarget(new Vector2(seqTargetX, seqTargetY), seqTargetDur, (Ease)seqTargetEase, seqTargetDelay, isTargetReactive);
                break;

            //----------------------------------
            // 何もしない（待ち時間のTweenを生成）
            //　待)    wait   param_1       　
            case cmd_Wait:
                // A zero-length relative Vertical tween to 0 moves nothing, so it acts as a pure
                // delay of waitTime seconds; an unparsable value leaves 0 and the wait takes no
                // time.
                float waitTime = 0;
                float.TryParse(actData.param_1, NumberStyles.Float, CultureInfo.InvariantCulture, out waitTime);
                retTween = GetTweenVertical(0, 0, 0, waitTime, true);
                break;

            //----------------------------------
            // タグパラメーター
            // 終　　　　end
            // 繰　repeat
            // 訖　　　kill
            case cmd_Tag:
            case cmd_Repeat:
            case cmd_End:
                //タグは省く
                break;
            case cmd_Kill:
                //死ぬまで待つ
                float killWaitTime = 0;
                float.TryParse(actData.param_1, NumberStyles.Float, CultureInfo.InvariantCulture, out killWaitTime);
                retTween = GetTweenVertical(0, 0, 0, killWaitTime, true);
                
                // DOTween calls OnStart when the tween starts playing after its delay, so the
                // enemy is destroyed killWaitTime seconds after the sequence reaches this command.
                retTween.OnStart(() =>
                {
                    Kill();
                });
                break;
            //----------------------------------
            default:
                // Unknown names are logged and yield null, so the caller skips them and carries
                // on.
                Debug.LogErrorFormat("Unknown cmd!!:{0}", cmdName);
                break;
        }//end(switch)

        return retTween;
    }
    //================================================================================
    // 攻撃に使うデータからシーケンス生成
    //================================================================================
    private void SetEnemyShotData(List<EnemyDataTable.EnemyShotData> dataList)
    {
        //データがなければ警告出力して戻ります
        if (dataList == null || (dataList != null && dataList.Count <= 0))
        {
            // With no shot data, the attack sequence is neither filled nor played.
            Debug.LogWarningFormat("Warning: enemy shot data no");
            return;
        }

        //実行すべき命令文の数
        int arrCnt = dataList.Count;
        //[tag]命令文のインデックス
        int tagCmdIndex = dataList.FindIndex(d => d.commandName.Equals(cmd_Tag));
        //[repeat]命令文のインデックス
        int repeatCmdIndex = dataList.FindIndex(d => d.commandName.Equals(cmd_Repeat));
        //[end]命令文のインデックス
        int endCmdIndex = dataList.FindIndex(d => d.commandName.Equals(cmd_End));

        //全命令文
        for (int i = 0; i < arrCnt; ++i)
        {
            //エンド命令文にまで到達したが、リストに命令文が残っていたらブレイクで終了
            if (endCmdIndex != -1 && (i >= endCmdIndex))
            {
                // The marker rules are the same as for act data: the first End cuts the first
                // pass, and the first Tag and Repeat bound the loop.
                break;
            }

            //命令文コマンド
            EnemyDataTable.EnemyShotData shotData = dataList[i];

            //命令文の名前を取得
            string cmdName = shotData.commandName;
            //命令文に対応したシーケンスを取得
            Sequence shotSeq = GetSeqFromAttackCmd(shotData);
            // Each command becomes a nested sequence appended after the previous one, so the
            // intervals add up. A Shot with param_3 0.5 followed by a Shot with 1.0 fires at 0.5 s
            // and 1.5 s.
            if (shotSeq != null)
            {
                //Sequenceにつないで再生するようにする
                this.m_attackSequence.Append(shotSeq);
            }//end(if)
        }//end(for)

        //タグとリピートのインデックスがそれぞれある && 正常な実装範囲であること
        if (tagCmdIndex < repeatCmdIndex && (tagCmdIndex >= 0) && (repeatCmdIndex > 0))
        {
            //登録した全命令文が終了したら実行する無名メソッド
            this.m_attackSequence.OnComplete(() =>
            {
                //リピート命令文用のシーケンス
                Sequence shotSubSequence = DOTween.Sequence();
                // Kept in the field so that pausing, restarting and killing reach the loop too.
                this.m_attackSubSequence = shotSubSequence;
                //タグからリピートまでの間の命令文を登録していく
                for (int i = (tagCmdIndex + 1); i < repeatCmdIndex; ++i)
                {
                    //命令文のパラメーター
                    EnemyDataTable.EnemyShotData shotData = dataList[i];
                    //命令文のコマンド
                    string cmdName = shotData.commandName;
                    //命令文に対応したシーケンスを取得
                    Sequence shotSeq = GetSeqFromAttackCmd(shotData);
                    if (shotSeq != null)
                    {
                        //Sequenceにつないで再生するようにする
                        shotSubSequence.Append(shotSeq);
                    }//end(if)
                }//end(for)
                //シーケンスを無限ループに設定
                shotSubSequence.SetLoops(-1, LoopType.Restart);
                //実行開始時の処理
                shotSubSequence.OnStart(() =>
                {
                    // Logged once when the attack loop first starts; the loop then repeats the
                    // Tag…Repeat commands until the sequences are killed.
                    Debug.LogFormat("Enemy[id:{0}][type:{1}][actId:{2}][shotId:{3}] repeat start!!", this.MyId, this.MyType, this.MyActId, this.MyShotId);
                });
                //リピート動作１個ぶんが再生完了毎に実行される処理
                shotSubSequence.OnStepComplete(() =>
                {
                });
                //リピートシーケンスの再生
                shotSubSequence.Play();
            });
        }//end(if)

        //攻撃開始
        this.m_attackSequence.Play();
    }
    //================================================================================
    // 命令文からアニメーションタイプを生成する
    //================================================================================
    private Sequence GetSeqFromAttackCmd(EnemyDataTable.EnemyShotData shotData)
    {
        // Returns null for markers and unknown names; otherwise it returns a new sequence for the
        // caller to append.
        Sequence retSeq = null;
        //命令文の名前を取得
        string cmdName = shotData.commandName;

        switch (cmdName)
        {
            //----------------------------------
            case cmd_Attack:
                /* paramater.param_1		// 攻撃パターンID
                 * paramater.param_2		// 攻撃を狙うか
                 * paramater.param_3		// 攻撃するまでの間隔
                 */
                //攻撃パターンID
                int attackPtnId = int.Parse(shotData.param_1);
                //狙うかどうか
                bool isAimTarget = Convert.ToBoolean(int.Parse(shotData.param_2));
                //間隔
                float attackDelay = 0;
                // A missing or malformed interval leaves 0 and no interval is added, so the shot
                // fires as soon as this step is reached. The pattern id and aim flag use int.Parse
                // and throw on bad text.
                float.TryParse(shotData.param_3, NumberStyles.Float, CultureInfo.InvariantCulture, out attackDelay);

                //攻撃用のシーケンスを生成
                retSeq = DOTween.Sequence();

                //指定した間隔をあける
                if (attackDelay > 0) retSeq.AppendInterval(attackDelay);

                //間隔のあきが過ぎたら、攻撃命令文で示されているパターンの攻撃を行う
                this.SetCallBackShotParam(ref retSeq, (EnemyShotType)attackPtnId, isAimTarget);
                break;

            //----------------------------------
            case cmd_Attack_Beam:
                /*
                 * paramater.param_1		// 攻撃パターンID
                 * paramater.param_2		// 攻撃するまでの間隔
                 */

                //攻撃パターンID
                attackPtnId = int.Parse(shotData.param_1);
                
                //間隔
                attackDelay = 0;
                // The beam reads its interval from param_2, not param_3.
                float.TryParse(shotData.param_2, NumberStyles.Float, CultureInfo.InvariantCulture, out attackDelay);

                //攻撃用のシーケンスを生成
                retSeq = DOTween.Sequence();

                //指定した間隔をあける
                if (attackDelay > 0) retSeq.AppendInterval(attackDelay);

                //間隔のあきが過ぎたら、ビーム攻撃を行う
                retSeq.AppendCallback(()=>{
                    // The beam only appears while the game is PLAYING, but Attack() runs either
                    // way and starts the Attack state.
                    if (GameSystem.instance.GetGameStatus() == GameSystem.GameState.PLAYING)
                        this.Beam(0);
                    Attack();
                });
                break;

            //----------------------------------
            case cmd_Wait:
                /* paramater.param_1	// 待ち時間
                 */
                //間隔
                float wait = float.Parse(shotData.param_1, CultureInfo.InvariantCulture);

                //攻撃用のシーケンスを生成
                retSeq = DOTween.Sequence();

                //指定した間隔をあける
                if (wait > 0)
                {
                    // Only a positive wait adds an interval; 0 or less gives an empty sequence
                    // that takes no time. Unlike Shot and Beam, malformed text throws here.
                    retSeq.AppendInterval(wait);

                    retSeq.AppendCallback(() =>
                    {
                    });
                }//end(if)
                break;

            //----------------------------------
            case cmd_Tag:
            case cmd_Repeat:
            case cmd_End:
                //タグは省く
                break;
            //----------------------------------
            default:
                Debug.LogErrorFormat("Unknown cmd!!:{0}", cmdName);
                break;
        }//end(switch)

        return retSeq;
    }
    //================================================================================
    // 攻撃処理の登録
    //================================================================================
    private void SetCallBackShotParam(ref Sequence seq, EnemyShotType type, bool isAim)
    {
        // Pattern and aim are packed into one number: non-aimed patterns keep 0 to 6 and aimed
        // ones become 7 to 13, so aimed Es_2Way_Deg10 (5) is 12. A result with no matching case
        // adds no callback, leaving only the interval.
        int setIndex = (int)type + (isAim ? (int)EnemyShotType._Count : 0);
        switch (setIndex)
        {
            //自機狙い　なし
            case ((int)EnemyShotType.Es_1Way_Center):
                seq.AppendCallback(() =>
                {
                    // Every case has the same shape: it fires only while PLAYING and always calls
                    // Attack() to enter the Attack state.
                    if (GameSystem.instance.GetGameStatus() == GameSystem.GameState.PLAYING)
                        this.ShotBullet(EnemyShotType.Es_1Way_Center,false);
                    Attack();
                });
                break;
            case ((int)EnemyShotType.Es_2Way):
                seq.AppendCallback(() =>
                {
                    if (GameSystem.instance.GetGameStatus() == GameSystem.GameState.PLAYING) 
                        ShotBullet(EnemyShotType.Es_2Way, false);
                    Attack();
                });
                break;
            case ((int)EnemyShotType.Es_1Way_Right):
                seq.AppendCallback(() =>
                {
                    if (GameSystem.instance.GetGameStatus() == GameSystem.GameState.PLAYING)
                        ShotBullet(EnemyShotType.Es_1Way_Right, false);
                    Attack();
                });
                break;
            case ((int)EnemyShotType.Es_1Way_Left):
                seq.AppendCallback(() =>
                {
                    if (GameSystem.instance.GetGameStatus() == GameSystem.GameState.PLAYING)
                        ShotBullet(EnemyShotType.Es_1Way_Left, false);
                    Attack();
                });
                break;
            case ((int)EnemyShotType.Es_2Way_Deg5):
                seq.AppendCallback(() =>
                {
                    if (GameSystem.instance.GetGameStatus() == GameSystem.GameState.PLAYING)
                        ShotBullet(EnemyShotType.Es_2Way_Deg5, false);
                    Attack();
                });
                break;
            case ((int)EnemyShotType.Es_2Way_Deg10):
                seq.AppendCallback(() =>
                {
                    if (GameSystem.instance.GetGameStatus() == GameSystem.GameState.PLAYING)
                        ShotBullet(EnemyShotType.Es_2Way_Deg10,false);
                    Attack();
                });
                break;
            case ((int)EnemyShotType.Es_2Way_Deg20):
                seq.AppendCallback(() =>
                {
                    if (GameSystem.instance.GetGameStatus() == GameSystem.GameState.PLAYING)
                        ShotBullet(EnemyShotType.Es_2Way_Deg20,false);
                    Attack();
                });
                break;

            //自機狙いあり
            case ((int)EnemyShotType.Es_1Way_Center+(int)EnemyShotType._Count):
                // The aimed cases repeat the same layout with isAim true.
                seq.AppendCallback(() =>
                {
                    if (GameSystem.instance.GetGameStatus() == GameSystem.GameState.PLAYING)
                        this.ShotBullet(EnemyShotType.Es_1Way_Center, true);
                    Attack();
                });
                break;
            case ((int)EnemyShotType.Es_2Way+(int)EnemyShotType._Count):
                seq.AppendCallback(() =>
                {
                    if (GameSystem.instance.GetGameStatus() == GameSystem.GameState.PLAYING) 
                        ShotBullet(EnemyShotType.Es_2Way, true);
                    Attack();
                });
                break;
            case ((int)EnemyShotType.Es_1Way_Right+(int)EnemyShotType._Count):
                seq.AppendCallback(() =>
                {
                    if (GameSystem.instance.GetGameStatus() == GameSystem.GameState.PLAYING)
                        ShotBullet(EnemyShotType.Es_1Way_Right, true);
                    Attack();
                });
                break;
            case ((int)EnemyShotType.Es_1Way_Left+(int)EnemyShotType._Count):
                seq.AppendCallback(() =>
                {
                    if (GameSystem.instance.GetGameStatus() == GameSystem.GameState.PLAYING)
                        ShotBullet(EnemyShotType.Es_1Way_Left, true);
                    Attack();
                });
                break;
            case ((int)EnemyShotType.Es_2Way_Deg5+(int)EnemyShotType._Count):
                seq.AppendCallback(() =>
                {
                    if (GameSystem.instance.GetGameStatus() == GameSystem.GameState.PLAYING)
                        ShotBullet(EnemyShotType.Es_2Way_Deg5, true);
                    Attack();
                });
                break;
            case ((int)EnemyShotType.Es_2Way_Deg10+(int)EnemyShotType._Count):
                seq.AppendCallback(() =>
                {
                    if (GameSystem.instance.GetGameStatus() == GameSystem.GameState.PLAYING)
                        ShotBullet(EnemyShotType.Es_2Way_Deg10, true);
                    Attack();
                });
                break;
            case ((int)EnemyShotType.Es_2Way_Deg20+(int)EnemyShotType._Count):
                seq.AppendCallback(() =>
                {
                    if (GameSystem.instance.GetGameStatus() == GameSystem.GameState.PLAYING)
                        ShotBullet(EnemyShotType.Es_2Way_Deg20, true);
                    Attack();
                });
                break;

        }//end(switch)
    }


    //================================================================================
    // Aim命令 ターゲット位置への移動を生成
    //================================================================================
    private Tweener GetTweenToTarget(Vector2 target, float duration, Ease ease = Ease.Linear, float delay = 0, bool isReactiveMove = false)
    {
        //指定座標への移動を生成
        Tweener tweener = transform.DOLocalMove(target, duration, false);
        // Negative ease numbers select custom curves: -1 gives index 0 and -3 gives index 2. An
        // index past the end of the list falls back to Linear.
        if ((int)ease < 0)
        {
            int index = Math.Abs((int)ease + 1);
            AnimationCurve curve = GetCustomAnimationCurve(index);
            if (curve == null) tweener.SetEase(Ease.Linear);
            else tweener.SetEase(curve);
        }
        else tweener.SetEase(ease);
        // A delay is added only when positive. A relative tween treats target as a local-space
        // offset from where the enemy is when the tween starts: (1, 0) from (2, 4) ends at (3, 4).
        if (delay > 0) tweener.SetDelay(delay);
        if (isReactiveMove) tweener.SetRelative();
        return tweener;
    }
    //================================================================================
    // Vertical命令  上下移動を生成
    //================================================================================
    public Tweener GetTweenVertical(float endPosY, float duration, Ease ease = Ease.Linear, float delay = 0, bool isReactiveMove = false)
    {
        //上下移動
        Tweener tweener = transform.DOLocalMoveY(endPosY, duration, false);
        // Same ease and delay handling as GetTweenToTarget, but only local y moves: with
        // isReactiveMove, endPosY 2 from y = 1 ends at y = 3.
        if ((int)ease < 0)
        {
            int index = Math.Abs((int)ease + 1);
            AnimationCurve curve = GetCustomAnimationCurve(index);
            if (curve == null) tweener.SetEase(Ease.Linear);
            else tweener.SetEase(curve);
        }
        else tweener.SetEase(ease);
        if (delay > 0) tweener.SetDelay(delay);
        if (isReactiveMove) tweener.SetRelative();        
        return tweener;
    }
    //================================================================================
    //  Horizontal命令  左右移動を生成
    //================================================================================
    public Tweener GetTweenHorizontal(float endPosX, float duration, Ease ease = Ease.Linear, float delay = 0, bool isReactiveMove = false)
    {
        //左右移動
        Tweener tweener = transform.DOLocalMoveX(endPosX, duration, false);
        // Mirrors GetTweenVertical on local x. All three builders share this ease mapping, so a
        // change in one needs the same change in the others.
        if ((int)ease < 0)
        {
            int index = Math.Abs((int)ease + 1);
            AnimationCurve curve = GetCustomAnimationCurve(index);
            if (curve == null) tweener.SetEase(Ease.Linear);
            else tweener.SetEase(curve);
        }
        else tweener.SetEase(ease);
        if (delay > 0) tweener.SetDelay(delay);
        if (isReactiveMove) tweener.SetRelative();        
        return tweener;
    }
    //================================================================================
    // カスタムイージングを指定したアニメーションカーブを取得
    //================================================================================
    AnimationCurve GetCustomAnimationCurve(int type)
    {
        //取得しようとしているIDを本当は格納する変数に再設定
        int callIndex = type;
        //自分が登録した数以上に取得しようとしてたらnull
        if (m_customEasingSet.easingList.Count() <= callIndex) return null;
        // Callers only pass indexes of 0 or more, so only the upper bound is checked: a list of
        // two curves serves ease -1 and -2, while -3 returns null.
        return m_customEasingSet.easingList[callIndex];
    }
    //================================================================================
    // IDから敵のマスタデータを取得
    //================================================================================
    public void SetMasterDataByID(int enemyId)
    {
        // Must run after Awake, because the act and shot commands are appended to the sequences
        // Awake created; the attack sequence starts playing before this call returns.
        EnemyDataTable.EnemyMasterData retMaster = EnemyDataTable.GetEnemyMasterData(enemyId);
        //マスターデータを取得
        this.m_masterData = retMaster;
        // hp 0 or below makes the enemy invincible with HP held at 1, so OnDestroy's HP check
        // never fires the spawn callback for it.
        if (retMaster.hp > 0)
        {
            //敵体力
            this.MyHp = retMaster.hp;
        }
        else {
            IsInvincible = true;
            this.MyHp = 1;
        }
        //初期位置
        this.m_startPos = (Vector3)retMaster.startPos;
        //アクトパイターンに使うデータを取得
        this.m_actDataList = EnemyDataTable.GetEnemyActData(this.MyActId);
        //アクトパイターンに使うデータからシーケンス生成
        this.SetEnemyActData(this.m_actDataList);
        //ショットパイターンに使うデータを取得
        this.m_shotDataList = EnemyDataTable.GetEnemyShotData(this.MyShotId);
        //ショットパイターンに使うデータからシーケンス生成
        this.SetEnemyShotData(this.m_shotDataList);
    }

	//Destroyed callback
	public UnityAction<int> onDestoryCallBack = null;
	/// <summary>
	/// Passed to onDestoryCallBack when the enemy is destroyed at 0 HP; 0 means no spawn and clears
	/// the callback instead.
	/// </summary>
	public int onDestorySpawnEnemyId;
}
