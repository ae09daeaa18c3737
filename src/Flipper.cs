/*
 * Drives a pair of flippers that can switch between normal, wide, hyper, special hyper, small
 * single-piece and cannon modes. setFlipperState swaps in the mode's sprite set and collider
 * angle, position and size tables, then rebuilds the open and close pattern animations. For timed
 * modes it also installs a timer that reverts to the normal mode. openFlipper starts an Open,
 * Close, Default cycle that Update advances through updateMoveFunc, and each pattern step applies
 * the matching sprite, collider rotation and floor collider. Update runs only while the game state
 * is NONE. The Init and End methods slide the character and flippers in and out; callers run 1st,
 * then 2nd and 3rd repeatedly until they return true.
 */
using UnityEngine;

public class Flipper : MonoBehaviour {

    /// <summary>
    /// GetPenetationType casts this enum to an index into penTypeList, so a new member needs a
    /// table entry at the same position.
    /// </summary>
    public enum FlipperState
    {
        None,           // 何もない
        Wide,           //拡大
        Hyper,          // ハイパゲージMAXで起動可能
        Special_Shot,   // 大砲アイテムで起動
        Special_Hyper,  // 特殊ハイパーゲージで起動
        Small,          // 小型化
    }

    private enum FlipperMoveState
    {
        Default,
        Open,
        Close,
    }

    /* Normal
    -------------------------------------------- */
    [Header("Normal")]
    [SerializeField] private Sprite[] leftNormal;
    [SerializeField] private Sprite[] rightNormal;
    /// <summary>
    /// Per-pattern rotation of the left collider; the right collider gets the negated angle. Its
    /// length must cover every pattern index of the open animation.
    /// </summary>
    [SerializeField] private float[] normalColAngle;
    [SerializeField] private Vector3[] normalCenterPos;
    [SerializeField] private Vector2[] normalCenterCol;

    /* Hyper
    -------------------------------------------- */
    [Header("Hyper")]
    [SerializeField] private Sprite[] leftHyper;
    [SerializeField] private Sprite[] rightHyper;
    [SerializeField] private float[] hyperColAngle;
    [SerializeField] private Vector3[] hyperCenterPos;
    [SerializeField] private Vector2[] hyperCenterCol;

    /* Wide
    -------------------------------------------- */
    [Header("Wide")]
    [SerializeField] private Sprite[] leftWide;
    [SerializeField] private Sprite[] rightWide;
    [SerializeField] private float[] wideColAngle;
    [SerializeField] private Vector3[] wideCenterPos;
    [SerializeField] private Vector2[] wideCenterCol;

    /* SpecialWide
    -------------------------------------------- */
    [Header("Special Wide")]
    [SerializeField] private Sprite[] leftSpHyper;
    [SerializeField] private Sprite[] rightSpHyper;
    [SerializeField] private float[] spHyperColAngle;
    [SerializeField] private Vector3[] spHyperCenterPos;
    [SerializeField] private Vector2[] spHyperCenterCol;

    /* Small
    -------------------------------------------- */
    [Header("Small")]
    [SerializeField] private Sprite[] smallSingle;
    [SerializeField] private Vector2[] smallSingleOffset;
    [SerializeField] private Vector2[] smallSingleColSize;

    /* Cannon
    -------------------------------------------- */
    [Header("Cannon")]
    [SerializeField] private Sprite[] cannonSingleSpriteList;
    [SerializeField] private Vector2[] cannonSingleOffset;
    [SerializeField] private Vector2[] cannonSingleColSize;
    /// <summary>
    /// Receives Fire when the flipper is opened in Special_Shot mode.
    /// </summary>
    [SerializeField] private Cannon cannonSCR;

    /* Renderer
    -------------------------------------------- */
    [Header("Sprite")]
    [SerializeField] private SpriteRenderer leftFlipperSpriteRenderer;
    [SerializeField] private SpriteRenderer rightFlipperSpriteRenderer;
    [SerializeField] private SpriteRenderer singleFlipperSpriteRenderer;
    [SerializeField] private SpriteRenderer superShotFlipperSpriteRenderer;

    /* Private
    -------------------------------------------- */
    private Sprite[] leftSprite;
    private Sprite[] rightSprite;
    private Sprite[] singleSprite;

    [Header("Collider")]
    [SerializeField] private GameObject leftFripperCol;
    [SerializeField] private GameObject rightFripperCol;
    [SerializeField] private BoxCollider2D flipperCenterCol;
    [SerializeField] private BoxCollider2D flipperSingleCol;
    [SerializeField] private BoxCollider2D flipperCannonCol;

    /* 当たり判定の変更エフェクト
     * ------------------------------- */
    [Header("Flipper Change Effect")]
    [SerializeField]
    private FlipperChgEfc flipperChgEfc;

    /* 開閉タイム
    -------------------------------------------- */
    [SerializeField] private float openTime = 0.05f;
    /// <summary>
    /// Total duration of the close animation, split evenly across its patterns.
    /// </summary>
    [SerializeField] private float closeTime = 0.05f;

    [Header("キャラクターObject")]
    [SerializeField]
    private GameObject chara_object;
    private GameObject left_object;
    private GameObject right_object;

    //初期化用座標
    private Vector3 last_left;
    private Vector3 last_right;
    private Vector3 last_chara;


    /// <summary>
    /// The tables below point at the active mode's arrays and are indexed by the current animation
    /// pattern in changeSprite.
    /// </summary>
    private float[] colAngleList;   // 当たり判定用角度
    private Vector3[] centerPos;    // 床
    private Vector2[] centerColsize;// デフォルト状態
    private Vector2[] singleOffset; // 砲台状態
    private Vector2[] singleColSize;// 砲台状態
    private AnimationClass.PatternAnimation openAnim;
    private AnimationClass.PatternAnimation closeAnim;
    /// <summary>
    /// Per-frame timer hook for timed modes. It is null in the None mode and still runs while
    /// movement is locked.
    /// </summary>
    private UnityEngine.Events.UnityAction updateFunc;

    // 大砲搭載限界時間
    private float timer;
    /// <summary>
    /// Duration of the current timed mode. updateReset and updateSmall compare timer against it.
    /// </summary>
    private float time;

    private UnityEngine.Events.UnityAction updateMoveFunc;      // 開く動作

    FlipperState state;

    /// <summary>
    /// While true, Update stops advancing the open and close animation, but the mode timer keeps
    /// running.
    /// </summary>
    private bool isMoveLock;    // 動作ロック

    FlipperMoveState moveState = FlipperMoveState.Default;

    private GameSystem.GameState oldGameState;

    private bool isInit; // 初期化が完了したか

    // 貫通状態のテーブル
    private PENETRATION_TYPE.Type[] penTypeList = new PENETRATION_TYPE.Type[]
    {
        PENETRATION_TYPE.Type.NONE,         //　Default	
        PENETRATION_TYPE.Type.NONE,         //　拡大
        PENETRATION_TYPE.Type.NORMAL,       //　ハイパースピン
        PENETRATION_TYPE.Type.NONE,         //　大砲
        PENETRATION_TYPE.Type.SUPER,        //　特殊ハイパースピン
        PENETRATION_TYPE.Type.NONE          //　小型化
    };


    public bool IsInit {
        get {
            return this.isInit;
        }
    }

    /**
     *  貫通状態の取得
     */
    public PENETRATION_TYPE.Type GetPenetationType()
    {
        return this.penTypeList[(int)this.state];
    }

    /**
     *  Unity
     */
    void Start () {
        // The mode is set first because it builds openAnim and closeAnim, which
        // setFlipperMoveState then restarts.
        setFlipperState(FlipperState.None);     // 初期状態
        setFlipperMoveState(FlipperMoveState.Default);

        // Seeds the previous game state so the first getUpdate does not see a false transition.
        this.oldGameState = GameSystem.instance.GetGameStatus();

        this.isInit = true;
    }


    /**
     *  アニメーション生成
     */
    void createAnimation(ref AnimationClass.PatternAnimation anim, int[] ptn, float time)
    {
        // １パターンあたりの時間を求める
        float st = time / ptn.Length;

        float[] spTime = new float[ptn.Length];

        for (int i = 0; i < spTime.Length; i++)
        {
            spTime[i] = st;
        }
        // アニメーションの作成
        anim = new AnimationClass.PatternAnimation(ptn, spTime);
    }


    /**
     * フリッパー初期化(1回目)
     */
    public void FlipperInit1st()
    {
        //初期フリッパー抜き出す----------
        left_object = transform.Find("Left").gameObject;
        // The children are looked up by name, so they must be named Left and Right.
        right_object = transform.Find("Right").gameObject;
        //初期位置代入
        last_left = left_object.transform.localPosition;
        last_right = right_object.transform.localPosition;
        //座標移動
        left_object.transform.localPosition = new Vector3(last_left.x - 1.2f, last_left.y, last_left.z);
        right_object.transform.localPosition = new Vector3(last_right.x + 1.2f, last_right.y, last_right.z);
        //-----------------------
        //初期キャラクター抜き出す----------
        //初期位置代入
        last_chara = chara_object.transform.localPosition;
        //座標移動
        chara_object.transform.localPosition = new Vector3(last_chara.x, last_chara.y - 1.2f, last_chara.z);
        //--------------------------
    }

    /**
     * フリッパー初期化(2回目)
     */
    public bool FlipperInit2nd(float charatimer)
    {
        // The offset in hundredths is 120 at timer 0 and shrinks by 240 per unit of timer. At 0.25
        // it is 60, which puts the character 0.6 units below its rest position, and at 0.5 it
        // reaches 0.
        float move_cha = 120f - charatimer * 240f;
        if (move_cha > 0f)
        {
            chara_object.transform.localPosition = new Vector3(last_chara.x, last_chara.y - move_cha / 100f, last_chara.z);
        }
        else if (move_cha <= 0f)
        {
            move_cha = 0f;
            // Snaps to the exact rest position and reports completion, so callers stop calling
            // once this returns true.
            chara_object.transform.localPosition = last_chara;
            return true;
        }
        return false;
    }

    /**
     * フリッパー初期化(3回目)
     */
    public bool FlipperInit3rd(float flippertimer)
    {
        // Uses the same ramp as Init2nd, moving the flippers 1.2 units inward over a timer of 0.5.
        float move_flip = 120f - flippertimer * 240f;
        if (move_flip > 0f)
        { 
            //座標移動
            left_object.transform.localPosition = new Vector3(last_left.x - move_flip / 100f, last_left.y, last_left.z);
            right_object.transform.localPosition = new Vector3(last_right.x + move_flip / 100f, last_right.y, last_right.z);
        }
        else if (move_flip <= 0f)
        {
            move_flip = 0f;
            //座標戻す
            left_object.transform.localPosition = last_left;
            right_object.transform.localPosition = last_right;
            return true;
        }
        return false;
    }

    /**
     * フリッパー終了処理(1回目)
     */
    public void FlipperEnd1st()
    {
        left_object = transform.Find("Left").gameObject;
        right_object = transform.Find("Right").gameObject;
        left_object.SetActive(false);
        right_object.SetActive(false);

        //初期位置代入
        last_chara = chara_object.transform.localPosition;


    }

    /**
     * フリッパー終了処理(2回目)
     */
    public bool FlipperEnd2nd(float charatimer)
    {
        // Lowers the character 2.4 units per unit of timer. At timer 0.5 the offset reaches 120,
        // and the method returns true without moving on that call.
        float move_cha = charatimer * 240f;
        if (move_cha < 120)
        {
            chara_object.transform.localPosition = new Vector3(last_chara.x, last_chara.y - move_cha / 100f, last_chara.z);
        }
        else if (move_cha >= 120f)
        {
            move_cha = 0f;
            return true;
        }
        return false;
    }

    /**
     * フリッパー終了処理(3回目)
     */
    public void FlipperEnd3rd()
    {
        // Restores the character to the position recorded in End1st and shows the flippers again.
        chara_object.transform.localPosition = last_chara;
        left_object.SetActive(true);
        right_object.SetActive(true);
    }




    /**
     *  更新
     */
    void Update () {

        if (!this.getUpdate()) {
            return;
        }

        // The mode timer runs before the movement animation, so a mode that expires this frame
        // rebuilds the animations before updateMoveFunc uses them.
        if (updateFunc != null) { updateFunc(); }
        if ( !this.isMoveLock && updateMoveFunc != null) { updateMoveFunc(); }
    }



    /* ステート毎の処理
     -------------------------------------------- */
    void updateReset()
    {
        timer += UnityEngine.Time.deltaTime;
        // timer must exceed time, so a stateTimer of 0 reverts to None on the first updated frame
        // with a positive deltaTime.
        if (timer > time)
        {
            this.flipperChgEfc.BeginReset();
            // setStateNone clears updateFunc, which stops this timer until another timed mode is
            // set.
            setFlipperState(FlipperState.None);
            timer = 0f;
        }
    }

    void updateSmall()
    {
        // Same timeout as updateReset. It is used by the Small and Special_Shot modes.
        timer += UnityEngine.Time.deltaTime;
        if (timer > time)
        {
            this.flipperChgEfc.BeginReset();
            setFlipperState(FlipperState.None);
            timer = 0f;
        }
    }


    /**
     *  更新のも非更新か
     */
    private bool getUpdate()
    {
        bool update = false;

        GameSystem.GameState state = GameSystem.instance.GetGameStatus();
        // Looks for a change of game state only while the flipper is mid-move.
        if( ( this.oldGameState != state ) && ( this.moveState != FlipperMoveState.Default ) ){

            if (state == GameSystem.GameState.NONE) {

                // When play resumes from PAUSE to NONE, the animation that was running is
                // restarted with false.
                if (oldGameState == GameSystem.GameState.PAUSE) {

                    if (this.moveState == FlipperMoveState.Open)
                    {
                        openAnim.restart(false);
                    }
                    if (this.moveState == FlipperMoveState.Close)
                    {
                        closeAnim.restart(false);
                    }
                }
            }
        }

        // Only the NONE state lets Update run mode timers and movement.
        if (state == GameSystem.GameState.NONE) {
            update = true;
        }
        this.oldGameState = state;

        return update;
    }

    /* 動作毎の処理
     -------------------------------------------- */
    void updateMoveDefault()
    {

    }

    void updateMoveOpen()
    {
        // Advances the open pattern once per updated frame and applies a new pattern only when it
        // changes. At the end it switches to Close.
        openAnim.updatePattern();
        if (openAnim.IsChange)
        {
            changeSprite(openAnim);
        }
        if (openAnim.IsEnd)
        {
            setFlipperMoveState(FlipperMoveState.Close);
            return;
        }
    }
    
    void updateMoveClose()
    {
        closeAnim.updatePattern();
        if (closeAnim.IsChange)
        {
            changeSprite(closeAnim);
        }
        if (closeAnim.IsEnd)
        {
            // When the close pattern ends, the cycle returns to Default, which allows openFlipper
            // again.
            setFlipperMoveState(FlipperMoveState.Default);
            return;
        }
    }

    void resetAnimation()
    {
        closeAnim.restart();
        openAnim.restart();
    }

    /**
     * スプライトの変更
     */
    void changeSprite(AnimationClass.PatternAnimation anim)
    {
        // The pattern index selects entries from the sprite, angle, position and size tables, so
        // every active table needs at least as many entries as the highest pattern plus one.
        int pattern = anim.getNowPattern();
        // スプライトの変更
        leftFlipperSpriteRenderer.sprite = leftSprite[pattern];
        rightFlipperSpriteRenderer.sprite = rightSprite[pattern];

        // 当たり判定の変更
        leftFripperCol.transform.rotation = Quaternion.Euler(0,0,colAngleList[pattern]);
        // The right collider mirrors the left one, so an angle of 30 rotates the left collider by
        // 30 degrees and the right by -30.
        rightFripperCol.transform.rotation = Quaternion.Euler(0,0,-colAngleList[pattern]);


        // 床の当たり判定の変更
        flipperCenterCol.transform.localPosition = centerPos[pattern];
        flipperCenterCol.size = centerColsize[pattern];
    }


    /* 動作変更
     -------------------------------------------- */
    void setFlipperMoveState(FlipperMoveState state)
    {
        // Each move-state setter restarts both animations before it installs its update function.
        switch (state)
        {
            case FlipperMoveState.Default:
                setFlipperMoveStateDefault();
                break;
            case FlipperMoveState.Open:
                setFlipperMoveStateOpen();
                break;
            case FlipperMoveState.Close:
                setFlipperMoveStateClose();
                break;
        }
    }

    void setFlipperMoveStateDefault()
    {
        resetAnimation();
        moveState = FlipperMoveState.Default;
        updateMoveFunc = updateMoveDefault;
    }

    void setFlipperMoveStateOpen()
    {
        resetAnimation();
        moveState = FlipperMoveState.Open;
        updateMoveFunc = updateMoveOpen;
    }

    void setFlipperMoveStateClose()
    {
        resetAnimation();
        moveState = FlipperMoveState.Close;
        updateMoveFunc = updateMoveClose;
    }


    // 状態変更
    public void setFlipperState(FlipperState state, float stateTimer = 0f)
    {
        // stateTimer is ignored for None, whose timer is always set to 0.
        switch (state)
        {
            case FlipperState.None:
                setStateNone(0f);
                break;
            case FlipperState.Hyper:
                setStateHyper(stateTimer);
                break;
            case FlipperState.Wide:
                setStateWide(stateTimer);
                break;
            case FlipperState.Special_Hyper:
                setStateSpecialHyper(stateTimer);
                break;
            case FlipperState.Special_Shot:
                setSpecialShot(stateTimer);
                break;
            case FlipperState.Small:
                setStateSmall(stateTimer);
                break;
        }
    }


    // 状態変更
    void setStateNone(float stateTime)
    {
        // Shows the two-piece flipper with its colliders and hides the single and cannon
        // renderers.
        superShotFlipperSpriteRenderer.gameObject.SetActive(false);
        singleFlipperSpriteRenderer.gameObject.SetActive(false);

        leftFlipperSpriteRenderer.gameObject.SetActive(true);
        rightFlipperSpriteRenderer.gameObject.SetActive(true);

        leftFripperCol.gameObject.SetActive(true);
        rightFripperCol.gameObject.SetActive(true);
        flipperCenterCol.gameObject.SetActive(true);

        leftSprite = leftNormal;
        rightSprite = rightNormal;

        leftFlipperSpriteRenderer.sprite = leftSprite[0];
        rightFlipperSpriteRenderer.sprite = rightSprite[0];

        // The normal mode animates through 10 patterns, so its sprite and collider tables need 10
        // entries. The other two-piece modes use 9.
        int[] count0 = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
        createAnimation(ref this.openAnim, count0, openTime);
        int[] count1 = { 9, 8, 7, 6, 5, 4, 3, 2, 1, 0 };
        createAnimation(ref this.closeAnim, count1, closeTime);

        this.colAngleList = normalColAngle;
        // 当たり判定の変更
        leftFripperCol.transform.rotation = Quaternion.Euler(0, 0, colAngleList[0]);
        rightFripperCol.transform.rotation = Quaternion.Euler(0, 0, -colAngleList[0]);

        centerPos = normalCenterPos;
        flipperCenterCol.transform.localPosition = centerPos[0];
        centerColsize = normalCenterCol;
        flipperCenterCol.size = centerColsize[0];

        timer = 0f;
        time = stateTime;

        // The None mode has no timeout.
        updateFunc = null;
        state = FlipperState.None;
    }

    void setStateHyper(float stateTime)
    {
        superShotFlipperSpriteRenderer.gameObject.SetActive(false);
        singleFlipperSpriteRenderer.gameObject.SetActive(false);

        leftFlipperSpriteRenderer.gameObject.SetActive(true);
        rightFlipperSpriteRenderer.gameObject.SetActive(true);

        leftFripperCol.gameObject.SetActive(true);
        rightFripperCol.gameObject.SetActive(true);
        flipperCenterCol.gameObject.SetActive(true);

        leftSprite = leftHyper;
        rightSprite = rightHyper;

        leftFlipperSpriteRenderer.sprite = leftSprite[0];
        rightFlipperSpriteRenderer.sprite = rightSprite[0];

        int[] count0 = { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
        createAnimation(ref this.openAnim, count0, openTime);
        int[] count1 = { 8, 7, 6, 5, 4, 3, 2, 1, 0 };
        createAnimation(ref this.closeAnim, count1, closeTime);

        this.colAngleList = hyperColAngle;
        // 当たり判定の変更
        leftFripperCol.transform.rotation = Quaternion.Euler(0, 0, colAngleList[0]);
        rightFripperCol.transform.rotation = Quaternion.Euler(0, 0, -colAngleList[0]);

        centerPos = hyperCenterPos;
        flipperCenterCol.transform.localPosition = centerPos[0];

        centerColsize = hyperCenterCol;
        flipperCenterCol.size = centerColsize[0];

        // エフェクト
        this.flipperChgEfc.Begin(1);

        timer = 0f;
        time = stateTime;

        updateFunc = updateReset;
        state = FlipperState.Hyper;
    }

    void setStateWide(float stateTime)
    {
        superShotFlipperSpriteRenderer.gameObject.SetActive(false);
        singleFlipperSpriteRenderer.gameObject.SetActive(false);

        leftFlipperSpriteRenderer.gameObject.SetActive(true);
        rightFlipperSpriteRenderer.gameObject.SetActive(true);

        leftFripperCol.gameObject.SetActive(true);
        rightFripperCol.gameObject.SetActive(true);
        flipperCenterCol.gameObject.SetActive(true);

        leftSprite = leftWide;
        rightSprite = rightWide;

        leftFlipperSpriteRenderer.sprite = leftSprite[0];
        rightFlipperSpriteRenderer.sprite = rightSprite[0];

        int[] count0 = { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
        createAnimation(ref this.openAnim, count0, openTime);
        int[] count1 = { 8, 7, 6, 5, 4, 3, 2, 1, 0 };
        createAnimation(ref this.closeAnim, count1, closeTime);

        this.colAngleList = wideColAngle;
        // 当たり判定の変更
        leftFripperCol.transform.rotation = Quaternion.Euler(0, 0, colAngleList[0]);
        rightFripperCol.transform.rotation = Quaternion.Euler(0, 0, -colAngleList[0]);

        centerPos = wideCenterPos;
        flipperCenterCol.transform.localPosition = centerPos[0];
        centerColsize = wideCenterCol;
        flipperCenterCol.size = centerColsize[0];

        // エフェクト
        this.flipperChgEfc.Begin(0);

        timer = 0f;
        time = stateTime;

        updateFunc = updateReset;
        state = FlipperState.Wide;
    }

    void setStateSpecialHyper(float stateTime)
    {
        superShotFlipperSpriteRenderer.gameObject.SetActive(false);
        singleFlipperSpriteRenderer.gameObject.SetActive(false);

        leftFlipperSpriteRenderer.gameObject.SetActive(true);
        rightFlipperSpriteRenderer.gameObject.SetActive(true);

        leftFripperCol.gameObject.SetActive(true);
        rightFripperCol.gameObject.SetActive(true);
        flipperCenterCol.gameObject.SetActive(true);

        leftSprite = leftSpHyper;
        rightSprite = rightSpHyper;

        leftFlipperSpriteRenderer.sprite = leftSprite[0];
        rightFlipperSpriteRenderer.sprite = rightSprite[0];

        int[] count0 = { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
        createAnimation(ref this.openAnim, count0, openTime);
        int[] count1 = { 8, 7, 6, 5, 4, 3, 2, 1, 0 };
        createAnimation(ref this.closeAnim, count1, closeTime);

        this.colAngleList = spHyperColAngle;
        // 当たり判定の変更
        leftFripperCol.transform.rotation = Quaternion.Euler(0, 0, colAngleList[0]);
        rightFripperCol.transform.rotation = Quaternion.Euler(0, 0, -colAngleList[0]);

        centerPos = spHyperCenterPos;
        flipperCenterCol.transform.localPosition = centerPos[0];
        centerColsize = spHyperCenterCol;
        flipperCenterCol.size = centerColsize[0];

        // エフェクト
        this.flipperChgEfc.Begin(2);

        timer = 0f;
        time = stateTime;

        updateFunc = updateReset;
        state = FlipperState.Special_Hyper;
    }

    void setStateSmall(float stateTime)
    {
        superShotFlipperSpriteRenderer.gameObject.SetActive(false);
        // The small mode hides both flippers and all three of their colliders, leaving only the
        // single sprite and flipperSingleCol.
        singleFlipperSpriteRenderer.gameObject.SetActive(true);

        leftFlipperSpriteRenderer.gameObject.SetActive(false);
        rightFlipperSpriteRenderer.gameObject.SetActive(false);

        leftFripperCol.gameObject.SetActive(false);
        rightFripperCol.gameObject.SetActive(false);
        flipperCenterCol.gameObject.SetActive(false);

        singleSprite = smallSingle;
        singleFlipperSpriteRenderer.sprite = singleSprite[0];

        singleOffset = smallSingleOffset;
        singleColSize = smallSingleColSize;
        flipperSingleCol.offset = singleOffset[0];
        flipperSingleCol.size = singleColSize[0];

        // アニメーションの作成
        int[] count0 = { 0 };
        createAnimation(ref this.openAnim, count0, openTime);
        int[] count1 = { 0 };
        createAnimation(ref this.closeAnim, count1, closeTime);

        // エフェクト
        this.flipperChgEfc.Begin(3);

        timer = 0f;
        time = stateTime;

        updateFunc = updateSmall;
        state = FlipperState.Small;
    }

    void setSpecialShot(float stateTime)
    {
        superShotFlipperSpriteRenderer.gameObject.SetActive(true);
        singleFlipperSpriteRenderer.gameObject.SetActive(false);

        leftFlipperSpriteRenderer.gameObject.SetActive(false);
        rightFlipperSpriteRenderer.gameObject.SetActive(false);

        leftFripperCol.gameObject.SetActive(false);
        rightFripperCol.gameObject.SetActive(false);
        flipperCenterCol.gameObject.SetActive(false);

        singleSprite = cannonSingleSpriteList;

        // 大砲変更
        int playCharaId = UserData.PlayCharaInfo.CharaId;
        // The cannon sprite is picked by character id, so cannonSingleSpriteList needs an entry
        // for every id.
        superShotFlipperSpriteRenderer.sprite = singleSprite[playCharaId];

        singleOffset = cannonSingleOffset;
        singleColSize = cannonSingleColSize;
        flipperCannonCol.offset = singleOffset[0];
        flipperCannonCol.size = singleColSize[0];

        // アニメーションの作成
        int[] count0 = { 0 };
        createAnimation(ref this.openAnim, count0, openTime);
        int[] count1 = { 0 };
        createAnimation(ref this.closeAnim, count1, closeTime);

        // エフェクト
        this.flipperChgEfc.Begin(2);

        timer = 0f;
        time = stateTime;

        // The cannon mode reuses the small mode's timeout.
        updateFunc = updateSmall;
        state = FlipperState.Special_Shot;
    }


    /* 実処理

     -------------------------------------------- */
    // フリッパーが開く
    public void openFlipper()
    {
        // Opening is ignored in the small mode and while an open or close cycle is still running.
        if (state == FlipperState.Small) { return; }
        if (moveState != FlipperMoveState.Default) { return; }

        if (state == FlipperState.Special_Shot)
        {
            // In cannon mode opening fires the cannon instead of animating, and it plays no
            // flipper sound.
            cannonSCR.Fire();
            return;
        }

        setFlipperMoveState(FlipperMoveState.Open);
        AudioManager.playSe("Effect2");
    }




    // 変化中かどうか checkMoveState
    public bool getFlipperMoveState()
    {
        bool isMove = false;
        // Returns true during the Open and Close phases.
        if (moveState != FlipperMoveState.Default)
        {
            isMove = true;
        }
        return isMove;
    }

    public FlipperState getFlipperState()
    {
        return state;
    }

    // ゲーム画面からの返し値によって発動しなかった場合の処理
    public bool wallColliedJudgeFlipper()
    {
        bool isFunc = false;
        // Returns true for every mode except Small.
        if (state != FlipperState.Small) { isFunc = true; }
        return isFunc;
    }

    public Vector2 getFlipperSize()
    {
        // Returns the same size in every mode: (0.5, 0.128) scaled by 2.8 gives (1.4, 0.3584).
        Vector2 size = new Vector2(0.5f, 0.128f);
        size *= 2.8f;
        return size;
    }

    public void setFlipperLock(bool isLock)
    {
        isMoveLock = isLock;
       
        // Locking mid-move switches to Close and applies its current pattern at once. Update then
        // leaves the flipper there until the lock is released.
        if (isMoveLock)
        {
            if(moveState != FlipperMoveState.Default)
            {
                setFlipperMoveState(FlipperMoveState.Close);
                changeSprite(closeAnim);
            }
        }
    }


}
