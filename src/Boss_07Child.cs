/*
 * Runs one child unit that a Boss_07 spawns and later reuses. init ties it to its boss, materials
 * and shadow, then parks it inactive at the boss. setPop reactivates it and, by pop pattern and
 * index, builds a DOTween move sequence plus a matching AttackInfo list that switches attack
 * animations. The sequence shows and hides the shadow around movement legs and ends through
 * setEndAnimation and setEnd, which hide the object again. Damage flashes swap between
 * flashMaterial and normalMat. A ball hit that leaves getDead true starts the death path, which
 * shows a burn effect and hides everything after deadTime.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// これを子に見立てて、親となるBoss_07が子のを見る担当をする。
/// </summary>
public class Boss_07Child : BossStageEnemyBase
{
    //=================================================.
    //フィールド変数宣言

    private const int MAIN = 0;
    private const int SUB = 1;

    /// <summary>
    /// Set only by init; setup, setPop and every pattern read its transform, so init must run
    /// before any of them.
    /// </summary>
    private Boss_07 boss;
    /// <summary>
    /// Collider that setPop enables and that setEndAnimation and setDead disable, so the child
    /// cannot be hit while leaving or dying.
    /// </summary>
    [Header("Boss_08Child")]

    [SerializeField]
    private PolygonCollider2D col;
    /// <summary>
    /// Receives the shadow materials in init; patterns call startShowShadow before a leg and
    /// startHideShadow after it, and setDead calls endShowShadow.
    /// </summary>
    [SerializeField]
    private Boss_07ChildShadowManager shadow;
    /// <summary>
    /// Shown by setEndAnimation; hidden again by setPop and setEnd so a reused child starts without
    /// it.
    /// </summary>
    [SerializeField]
    private GameObject endEffectObj;
    /// <summary>
    /// Overwritten by the material passed to init; restored after each flash and on every pop.
    /// </summary>
    [SerializeField]
    private Material normalMat;
    /// <summary>
    /// Instantiated at most once per child, on its first death, into burnObj.
    /// </summary>
    [SerializeField]
    private GameObject burnPrefab;

    /// <summary>
    /// Burn effect created without a parent, so it neither hides nor is destroyed with this object;
    /// OnDisable, OnDestroy and updateDead handle it by hand.
    /// </summary>
    private GameObject burnObj;
    /// <summary>
    /// Seconds since setDead; once it passes deadTime (0.6) the death effect and the child are
    /// hidden.
    /// </summary>
    private float deadTimer;
    private float deadTime = 0.6f;

    /// <summary>
    /// Timer and limit for updateEnd; setEndAnimation sets the limit to 0.2 seconds.
    /// </summary>
    private float timer;
    private float time;
    /// <summary>
    /// Per-frame hook run by Update; null means no extra work. Only setEndAnimation installs it
    /// (updateEnd), and updateEnd clears it.
    /// </summary>
    private UnityAction updateFunc;
    /// <summary>
    /// Chooses which of the four movement/attack variants a pop uses; values other than 0–3 build
    /// nothing, so the child would stay active at the boss position.
    /// </summary>
    [SerializeField]
    private int index;
    //=================================================.
    //起動フェーズ

    //=================================================.
    //通常

    /// <summary>
    /// 更新処理
    /// </summary>
    private void Update()
    {
        // While pause() is true neither the base update nor updateFunc runs, so the end timer does
        // not advance.
        if (pause())
        {
            return;
        }
        base.Update();
        // The child's own hook runs after the base update each frame.
        if (updateFunc != null)
        {
            updateFunc();
        }
    }

    /// <summary>
    /// ダメージを受けた時の色変え処理
    /// </summary>
    private void updateFlash()
    {
        // Two-step flash cycle. Step 0 keeps the flash material for getFlashTime(false), then
        // disables the flash, restores normalMat and waits getFlashTime(true). Step 1 then either
        // restarts the flash with flashHp, if flashState is still set, or clears updateFlashFunc
        // to stop the cycle.
        flashTimer = flashTimer + Time.deltaTime;
        switch (flashStep)
        {
            case 0:
                if (flashTimer >= flashTime)
                {
                    flashTimer = 0.0f;
                    setFlashDisable();
                    sprites[0].material = normalMat;
                    flashTime = getFlashTime(true);
                    flashStep = flashStep + 1;
                }
                break;
            case 1:
                if (flashTimer >= flashTime)
                {
                    // flashStep is not advanced here; startFlash resets it to 0, which restarts
                    // the cycle from step 0.
                    if (flashState != BossStageEnemyBase.FlashState.None)
                    {
                        startFlash(flashHp);
                    }
                    else
                    {
                        updateFlashFunc = null;
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// フラッシュ処理開始
    /// </summary>
    private void startFlash(Color color)
    {
        // Registered as startFlashFunc in init. Resets the timer and step, puts the flash material
        // on the main sprite, enables the flash with the given color and range, and installs
        // updateFlash as the flash updater.
        flashTimer = 0.0f;
        flashTime = getFlashTime(false);
        flashStep = 0;
        sprites[0].material = flashMaterial;
        setFlashEnable(color, flashRenge);
        updateFlashFunc = updateFlash;
    }


    /// <summary>
    /// The burn effect is a separate root object, so deactivating the child would otherwise leave
    /// it visible.
    /// </summary>
    private void OnDisable()
    {
        if (burnObj != null)
        {
            burnObj.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        // Destroys the burn instance, which would outlive this object because it was instantiated
        // without a parent.
        if (burnObj != null)
        {
            Destroy(burnObj);
        }
        base.OnDestroy();
    }
    //=================================================.
    //出現 待機

    /// <summary>
    /// 初期化
    /// </summary>
    public void init(Boss_07 boss, Material mat, int index, Material[] shadowMat)
    {
        // Each child gets its own copy of the flash material, so flash settings applied to it
        // affect this child only and not the shared asset.
        flashMaterial = Instantiate(flashMaterial);
        base.setup();
        normalMat = mat;
        sprites[0].material = mat;

        // Routes the base class's flash starts and ball collisions into this class's handlers.
        startFlashFunc = startFlash;
        colliedBallFunc = colliedBall;
        // hpMax must be set before setup() copies it into hp.
        hpMax = 5.0f;
        shadow.setup(shadowMat);

        // Stored before any pop so setPopTweenA and setPopTweenB choose this child's variant.
        this.index = index;

        transform.localScale = Vector3.one;
        // boss is assigned before setup() because setup reads boss.transform.
        this.boss = boss;
        setup();
    }

    /// <summary>
    /// 待機に戻る処理
    /// </summary>
    public void setup()
    {
        // Waiting state: placed on the boss with full hp and inactive until setPop.
        transform.position = boss.transform.position;
        hp = hpMax;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// ステータスを顕現に
    /// </summary>
    public void setPop(PopPattern ptn)
    {
        // Clears everything a previous pop or death may have changed (collider, hp, flash state
        // and material, position, end effect) before the object is activated and the pattern is
        // built. The object is active before the tweens are built.
        col.enabled = true;
        hp = hpMax;
        flashState = BossStageEnemyBase.FlashState.None;
        sprites[0].material = normalMat;
        updateFlashFunc = null;
        transform.position = boss.transform.position;
        this.gameObject.SetActive(true);
        endEffectObj.SetActive(false);
        // Pattern_A and Pattern_B pick the A or B table; each then picks its variant by index.
        switch (ptn)
        {
            case PopPattern.Pattern_A:
                setPopTweenA();
                break;
            case PopPattern.Pattern_B:
                setPopTweenB();
                break;
        }
    }

    /// <summary>
    /// 動きをアセット
    /// </summary>
    public void setPopTweenA()
    {
        // Index 0 and 3 are mirror pairs (offsets -1.5 and +1.5 on x), as are 1 and 2.
        switch (index)
        {
            case 0:
                setPatternA_0();
                break;
            case 1:
                setPatternA_1();
                break;
            case 2:
                setPatternA_2();
                break;
            case 3:
                setPatternA_3();
                break;
            default:
                break;
        }
    }
    public void setPopTweenB()
    {
        switch (index)
        {
            case 0:
                setPatternB_0();
                break;
            case 1:
                setPatternB_1();
                break;
            case 2:
                setPatternB_2();
                break;
            case 3:
                setPatternB_3();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 出現パターンA
    /// </summary>
    private void setPatternA_0()
    {
        // The sequence is reset before anything is appended, so steps from an earlier pop are not
        // kept.
        resetMoveSequence(false);

        // First leg goes to an offset from the boss; with the boss at (0, 2) the target is (-1.5,
        // 1.85), reached in 1.0 × actionRate.
        Vector3 pos = boss.transform.position;
        pos.x -= 1.5f;
        pos.y -= 0.15f;
        moveSequence.Append(getMoveTweener(pos, 1.0f * actionRate, false));
        moveSequence.Append(getMoveXTweener(0.0f, 1.25f * actionRate));

        // The shadow is shown before this leg and hidden after it, so it is visible only while the
        // child moves toward (-1.7, 0.25). z is read from the current transform when the sequence
        // is built.
        moveSequence.AppendCallback(shadow.startShowShadow);
        moveSequence.Append(getMoveTweener(new Vector3(-1.7f, 0.25f, transform.position.z), 1.5f * actionRate, false));
        moveSequence.AppendCallback(shadow.startHideShadow);
        moveSequence.Append(getMoveXTweener(0.0f, 6.0f * actionRate));

        // setEndAnimation runs before the last 0.5-unit step and setEnd after it. The durations
        // here add up to 1.0 + 1.25 + 1.5 + 6.0 + 0.5 = 10.25 × actionRate, the same total as the
        // other three A variants.
        moveSequence.AppendCallback(setEndAnimation);
        moveSequence.Append(getMoveXTweener(0.0f, 0.5f * actionRate));
        moveSequence.AppendCallback(setEnd);
        // The attack list is filled after the move steps are appended and before the sequence
        // plays.
        setAtackPatternA_0();

        moveSequence.Play();
    }
    private void setAtackPatternA_0()
    {
        resetAtkList();
        // All entries share this offset. Each entry that passes setAttackAnimation is followed by
        // one that passes setReturnWaitAnimation, pairing the start of an attack animation with
        // its return to waiting.
        Vector2 pos = new Vector2(0.0f, -0.13f);

        //壁に潜る
        atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, setAttackAnimation, null, 1.2f));
        atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, null, setReturnWaitAnimation, 0.2f));
        //顕現
        atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, setAttackAnimation, null, 2.25f));
        atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, null, setReturnWaitAnimation, 0.2f));
        //横
        atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, setAttackAnimation, null, 1.8f));
        atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, null, setReturnWaitAnimation, 0.2f));
        //下
        atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, setAttackAnimation, null, 1.8f));
        // Nine short entries: the first eight carry no callbacks, and the ninth (i == 8) carries
        // setReturnWaitAnimation.
        for (int i = 0; i < 9; i++)
        {

            if (i != 8)
            {
                //上下回転
                atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, null, null, 0.2f));
            }
            else
            {
                //最後の静止を長めにしたいので
                atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, null, setReturnWaitAnimation, 0.2f));
            }
        }
    }

    /// <summary>
    /// 出現パターンB
    /// </summary>
    private void setPatternA_1()
    {
        // Starts below and to the left of the boss: with the boss at (0, 2) the target is (-1.2,
        // 0.7).
        resetMoveSequence(false);

        Vector3 pos = boss.transform.position;
        pos.x -= 1.2f;
        pos.y -= 1.3f;
        moveSequence.Append(getMoveTweener(pos, 1.0f * actionRate, false));
        moveSequence.Append(getMoveXTweener(0.0f, 0.5f * actionRate));
        // Three shadowed legs, each bracketed by show and hide: to y -0.3, to x 0.95, then to x
        // -0.95. Durations total 10.25 × actionRate.
        moveSequence.AppendCallback(shadow.startShowShadow);

        moveSequence.Append(getMoveYTweener(-0.3f, 0.5f * actionRate, false));
        moveSequence.AppendCallback(shadow.startHideShadow);
        moveSequence.Append(getMoveXTweener(0.0f, 1.25f * actionRate));
        moveSequence.AppendCallback(shadow.startShowShadow);

        moveSequence.Append(getMoveXTweener(0.95f, 1.0f * actionRate, false));
        moveSequence.AppendCallback(shadow.startHideShadow);
        moveSequence.Append(getMoveXTweener(0.0f, 1.25f * actionRate));
        moveSequence.AppendCallback(shadow.startShowShadow);

        moveSequence.Append(getMoveXTweener(-0.95f, 1.5f * actionRate, false));
        moveSequence.AppendCallback(shadow.startHideShadow);
        moveSequence.Append(getMoveXTweener(0.0f, 2.75f * actionRate));

        moveSequence.AppendCallback(setEndAnimation);
        moveSequence.Append(getMoveXTweener(0.0f, 0.5f * actionRate));
        moveSequence.AppendCallback(setEnd);
        setAtackPatternA_1();

        moveSequence.Play();
    }
    private void setAtackPatternA_1()
    {
        // Same layout as variant 0, but without the fourth attack group: three attack groups with
        // final values 2.1, 2.5 and 2.65, then the nine-entry loop.
        resetAtkList();
        Vector2 pos = new Vector2(0.0f, -0.13f);

        //壁に潜る
        atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, setAttackAnimation, null, 2.1f));
        atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, null, setReturnWaitAnimation, 0.2f));
        //顕現
        atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, setAttackAnimation, null, 2.5f));
        atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, null, setReturnWaitAnimation, 0.2f));
        //横
        atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, setAttackAnimation, null, 2.65f));
        for (int i = 0; i < 9; i++)
        {

            if (i != 8)
            {
                //上下回転
                atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, null, null, 0.2f));
            }
            else
            {
                //最後の静止を長めにしたいので
                atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, null, setReturnWaitAnimation, 0.2f));
            }
        }

    }


    /// <summary>
    /// 出現パターンC
    /// </summary>
    private void setPatternA_2()
    {
        resetMoveSequence(false);

        // Mirror of variant 1 on x: with the boss at (0, 2) the first target is (1.2, 0.7).
        Vector3 pos = boss.transform.position;
        pos.x += 1.2f;
        pos.y -= 1.3f;

        moveSequence.Append(getMoveTweener(pos, 1.0f * actionRate, false));
        moveSequence.Append(getMoveXTweener(0.0f, 0.5f * actionRate));
        moveSequence.AppendCallback(shadow.startShowShadow);

        // Shadowed legs go to (0.95, 0, z), then y 2.3, then y -0.3. The whole sequence totals
        // 10.25 × actionRate.
        moveSequence.Append(getMoveTweener(new Vector3(0.95f, 0.0f, transform.position.z), 0.5f * actionRate, false));
        moveSequence.AppendCallback(shadow.startHideShadow);
        moveSequence.Append(getMoveXTweener(0.0f, 0.5f * actionRate));
        moveSequence.AppendCallback(shadow.startShowShadow);

        moveSequence.Append(getMoveYTweener(2.3f, 1.5f * actionRate, false));
        moveSequence.AppendCallback(shadow.startHideShadow);
        moveSequence.Append(getMoveXTweener(0.0f, 1.0f * actionRate));
        moveSequence.AppendCallback(shadow.startShowShadow);

        moveSequence.Append(getMoveYTweener(-0.3f, 1.5f * actionRate, false));
        moveSequence.AppendCallback(shadow.startHideShadow);
        moveSequence.Append(getMoveXTweener(0.0f, 3.25f * actionRate));

        moveSequence.AppendCallback(setEndAnimation);
        moveSequence.Append(getMoveXTweener(0.0f, 0.5f * actionRate));
        moveSequence.AppendCallback(setEnd);
        setAtackPatternA_2();

        moveSequence.Play();
    }
    private void setAtackPatternA_2()
    {
        // Three attack groups with final values 2.1, 2.0 and 3.15, then the nine-entry loop.
        resetAtkList();
        Vector2 pos = new Vector2(0.0f, -0.13f);

        //壁に潜る
        atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, setAttackAnimation, null, 2.1f));
        atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, null, setReturnWaitAnimation, 0.2f));
        //顕現
        atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, setAttackAnimation, null, 2.0f));
        atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, null, setReturnWaitAnimation, 0.2f));
        //横
        atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, setAttackAnimation, null, 3.15f));
        for (int i = 0; i < 9; i++)
        {

            if (i != 8)
            {
                //上下回転
                atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, null, null, 0.2f));
            }
            else
            {
                //最後の静止を長めにしたいので
                atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, null, setReturnWaitAnimation, 0.2f));
            }
        }
    }

    /// <summary>
    /// 出現パターンD
    /// </summary>
    private void setPatternA_3()
    {
        resetMoveSequence(false);

        // Mirror of variant 0: with the boss at (0, 2) the first target is (1.5, 1.85), and the
        // shadowed leg goes to (1.7, 0.25).
        Vector3 pos = boss.transform.position;
        pos.x += 1.5f;
        pos.y -= 0.15f;
        moveSequence.Append(getMoveTweener(pos, 1.0f * actionRate, false));
        moveSequence.Append(getMoveXTweener(0.0f, 1.25f * actionRate));

        moveSequence.AppendCallback(shadow.startShowShadow);
        moveSequence.Append(getMoveTweener(new Vector3(1.7f, 0.25f, transform.position.z), 1.5f * actionRate, false));
        moveSequence.AppendCallback(shadow.startHideShadow);
        moveSequence.Append(getMoveXTweener(0.0f, 6.0f * actionRate));

        moveSequence.AppendCallback(setEndAnimation);
        moveSequence.Append(getMoveXTweener(0.0f, 0.5f * actionRate));
        moveSequence.AppendCallback(setEnd);
        setAtackPatternA_3();

        moveSequence.Play();
    }
    private void setAtackPatternA_3()
    {
        // Same entries and values as setAtackPatternA_0.
        resetAtkList();
        Vector2 pos = new Vector2(0.0f, -0.13f);

        //壁に潜る
        atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, setAttackAnimation, null, 1.2f));
        atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, null, setReturnWaitAnimation, 0.2f));
        //顕現
        atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, setAttackAnimation, null, 2.25f));
        atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, null, setReturnWaitAnimation, 0.2f));
        //横
        atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, setAttackAnimation, null, 1.8f));
        atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, null, setReturnWaitAnimation, 0.2f));
        //下
        atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, setAttackAnimation, null, 1.8f));
        for (int i = 0; i < 9; i++)
        {

            if (i != 8)
            {
                //上下回転
                atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, null, null, 0.2f));
            }
            else
            {
                //最後の静止を長めにしたいので
                atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, null, setReturnWaitAnimation, 0.2f));
            }
        }
    }

    /// <summary>
    /// 出現パターンE
    /// </summary>
    private void setPatternB_0()
    {
        // First B variant: starts above and left of the boss, e.g. (-1.0, 2.85) with the boss at
        // (0, 2), with one shadowed leg to y 2.55. Durations add up to 1.0 + 5.5 + 1.0 + 5.5 + 0.5
        // = 13.5 × actionRate.
        resetMoveSequence(false);
        //スライド1
        Vector3 pos = boss.transform.position;
        pos.x -= 1.0f;
        pos.y += 0.85f;
        moveSequence.Append(getMoveTweener(pos, 1.0f * actionRate, false));
        moveSequence.Append(getMoveXTweener(0.0f, 5.5f * actionRate));

        moveSequence.AppendCallback(shadow.startShowShadow);
        moveSequence.Append(getMoveYTweener(2.55f, 1.0f * actionRate, false));
        moveSequence.AppendCallback(shadow.startHideShadow);
        moveSequence.Append(getMoveXTweener(0.0f, 5.5f * actionRate));
        moveSequence.AppendCallback(setEndAnimation);

        moveSequence.Append(getMoveXTweener(0.0f, 0.5f * actionRate));
        moveSequence.AppendCallback(setEnd);
        setAtackPatternB_0();
        moveSequence.Play();
    }
    private void setAtackPatternB_0()
    {
        // Two rounds of six triplets each. A triplet is an attack entry (4.0), a plain entry (3.9,
        // 0.07) and a return-to-wait entry (3.8, 0.07).
        resetAtkList();
        Vector2 pos = new Vector2(0.0f, -0.13f);
        for (int i = 0; i < 6; i++)
        {
            // In each round only the first triplet starts with a longer value: 1.25 in the first
            // round, 1.5 in the second. The rest use 0.8.
            if (i == 0)
            {
                atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 4.0f, true, false, setAttackAnimation, null, 1.25f));
            }
            else
            {
                atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 4.0f, true, false, setAttackAnimation, null, 0.8f));
            }
            atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 3.9f, true, false, null, null, 0.07f));
            atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 3.8f, true, false, null, setReturnWaitAnimation, 0.07f));
        }

        // Round two repeats round one; only its opening value is 1.5 instead of 1.25.
        for (int i = 0; i < 6; i++)
        {
            if (i == 0)
            {
                atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 4.0f, true, false, setAttackAnimation, null, 1.5f));
            }
            else
            {
                atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 4.0f, true, false, setAttackAnimation, null, 0.8f));
            }
            atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 3.9f, true, false, null, null, 0.07f));
            atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 3.8f, true, false, null, setReturnWaitAnimation, 0.07f));
        }
    }
    /// <summary>
    /// 出現パターンF
    /// </summary>
    private void setPatternB_1()
    {
        // Mirror of B variant 0 on x: with the boss at (0, 2) the start is (1.0, 2.85).
        resetMoveSequence(false);
        //スライド1
        Vector3 pos = boss.transform.position;
        pos.x += 1.0f;
        pos.y += 0.85f;
        moveSequence.Append(getMoveTweener(pos, 1.0f * actionRate, false));
        moveSequence.Append(getMoveXTweener(0.0f, 5.5f * actionRate));

        moveSequence.AppendCallback(shadow.startShowShadow);
        moveSequence.Append(getMoveYTweener(2.55f, 1.0f * actionRate, false));
        moveSequence.AppendCallback(shadow.startHideShadow);
        moveSequence.Append(getMoveXTweener(0.0f, 5.5f * actionRate));
        moveSequence.AppendCallback(setEndAnimation);

        moveSequence.Append(getMoveXTweener(0.0f, 0.5f * actionRate));
        moveSequence.AppendCallback(setEnd);
        setAtackPatternB_1();
        moveSequence.Play();
        setAtackPatternB_1();
        moveSequence.Play();
    }
    private void setAtackPatternB_1()
    {
        // Entries and values are the same as setAtackPatternB_0.
        resetAtkList();
        Vector2 pos = new Vector2(0.0f, -0.13f);
        for (int i = 0; i < 6; i++)
        {
            if (i == 0)
            {
                atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 4.0f, true, false, setAttackAnimation, null, 1.25f));
            }
            else
            {
                atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 4.0f, true, false, setAttackAnimation, null, 0.8f));
            }
            atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 3.9f, true, false, null, null, 0.07f));
            atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 3.8f, true, false, null, setReturnWaitAnimation, 0.07f));
        }

        for (int i = 0; i < 6; i++)
        {
            if (i == 0)
            {
                atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 4.0f, true, false, setAttackAnimation, null, 1.5f));
            }
            else
            {
                atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 4.0f, true, false, setAttackAnimation, null, 0.8f));
            }
            atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 3.9f, true, false, null, null, 0.07f));
            atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 3.8f, true, false, null, setReturnWaitAnimation, 0.07f));
        }
    }

    /// <summary>
    /// 出現パターンG
    /// </summary>
    private void setPatternB_2()
    {
        // Starts left of and slightly below the boss, e.g. (-1.8, 1.75) with the boss at (0, 2).
        // After a 9.0-unit step the shadowed leg goes to y 1.65. This variant's final step is 0.3
        // rather than 0.5, for a total of 14.3 × actionRate.
        resetMoveSequence(false);
        //スライド1
        Vector3 pos = boss.transform.position;
        pos.x -= 1.8f;
        pos.y -= 0.25f;
        moveSequence.Append(getMoveTweener(pos, 1.0f * actionRate, false));
        moveSequence.Append(getMoveXTweener(0.0f, 9.0f * actionRate));

        moveSequence.AppendCallback(shadow.startShowShadow);
        moveSequence.Append(getMoveYTweener(1.65f, 1.0f * actionRate, false));
        moveSequence.AppendCallback(shadow.startHideShadow);
        moveSequence.Append(getMoveXTweener(0.0f, 3.0f * actionRate));
        moveSequence.AppendCallback(setEndAnimation);

        moveSequence.Append(getMoveXTweener(0.0f, 0.3f * actionRate));
        moveSequence.AppendCallback(setEnd);
        setAtackPatternB_2();
        moveSequence.Play();
    }
    private void setAtackPatternB_2()
    {
        // One long attack entry (12.0), then the same nine-entry loop as the A patterns.
        resetAtkList();
        Vector2 pos = new Vector2(0.0f, -0.13f);
        atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, setAttackAnimation, null, 12.0f));
        for (int i = 0; i < 9; i++)
        {
            if (i != 8)
            {
                //上下回転
                atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, null, null, 0.2f));
            }
            else
            {
                //最後の静止を長めにしたいので
                atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, null, setReturnWaitAnimation, 0.2f));
            }
        }
    }
    /// <summary>
    /// 出現パターンH
    /// </summary>
    private void setPatternB_3()
    {
        resetMoveSequence(false);
        //スライド1
        Vector3 pos = boss.transform.position;
        // Mirror of B variant 2 on x: with the boss at (0, 2) the start is (1.8, 1.75).
        pos.x += 1.8f;
        pos.y -= 0.25f;
        moveSequence.Append(getMoveTweener(pos, 1.0f * actionRate, false));
        moveSequence.Append(getMoveXTweener(0.0f, 9.0f * actionRate));

        moveSequence.AppendCallback(shadow.startShowShadow);
        moveSequence.Append(getMoveYTweener(1.65f, 1.0f * actionRate, false));
        moveSequence.AppendCallback(shadow.startHideShadow);
        moveSequence.Append(getMoveXTweener(0.0f, 3.0f * actionRate));
        moveSequence.AppendCallback(setEndAnimation);

        moveSequence.Append(getMoveXTweener(0.0f, 0.3f * actionRate));
        moveSequence.AppendCallback(setEnd);
        setAtackPatternB_3();
        moveSequence.Play();
    }
    private void setAtackPatternB_3()
    {
        // Same entries and values as setAtackPatternB_2.
        resetAtkList();
        Vector2 pos = new Vector2(0.0f, -0.13f);
        atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, setAttackAnimation, null, 12.0f));
        for (int i = 0; i < 9; i++)
        {
            if (i != 8)
            {
                //上下回転
                atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, null, null, 0.2f));
            }
            else
            {
                //最後の静止を長めにしたいので
                atkList.Add(new AttackInfo(this.gameObject, pos, 0.0f, 5.0f, true, false, null, setReturnWaitAnimation, 0.2f));
            }
        }
    }

    /// <summary>
    /// 顕現パターン
    /// </summary>
    public enum PopPattern
    {
        /// <summary>
        /// Pattern_A selects the setPopTweenA table and Pattern_B the setPopTweenB table.
        /// </summary>
        Pattern_A,
        Pattern_B
    }

    /// <summary>
    /// 攻撃アニメーションをセット
    /// </summary>
    private void setAttackAnimation()
    {
        // Does nothing while the object is inactive, so a callback arriving after the child was
        // hidden does not touch its animator.
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        animators[MAIN].Play("Atk");
    }

    /// <summary>
    /// 攻撃後の待機状態のにアニメーションを切り替える
    /// </summary>
    private void setReturnWaitAnimation()
    {
        // Same inactive guard as setAttackAnimation, then plays the return-to-wait state.
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        animators[MAIN].Play("AtkEnd");
    }

    /// <summary>
    /// 攻撃終了アニメーションをセット
    /// </summary>
    private void setEndAnimation()
    {
        // Ignored if the child is already hidden. Otherwise it shows the end effect, turns off the
        // collider, clears the attack list and move sequence, and plays End. updateEnd then hides
        // the object after 0.2 seconds.
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        endEffectObj.SetActive(true);
        col.enabled = false;
        resetAtkList();
        resetMoveSequence(false);
        animators[MAIN].Play("End");
        timer   = 0.0f;
        time    = 0.2f;
        // Example: at 0.03 seconds per frame the timer reaches 0.21 on the seventh frame, which is
        // past 0.2, and the child hides.
        updateFunc = updateEnd;
    }

    private void updateEnd()
    {
        // Uses a strict greater-than check and clears its own hook, so it hides the child once and
        // then stops running.
        timer += Time.deltaTime;
        if (timer > time)
        {
            this.gameObject.SetActive(false);
            updateFunc = null;
        }
    }


    /// <summary>
    /// 攻撃を終了、待機状態へ
    /// </summary>
    private void setEnd()
    {
        // Hides the end effect and the child, returning it to the waiting state that setPop leaves
        // from.
        endEffectObj.SetActive(false);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// A non-null updateDeadFunc marks a death already in progress, so later hits do not restart
    /// the animation, sound or burn effect.
    /// </summary>
    public void setDead()
    {
        if (updateDeadFunc != null)
        {
            return;
        }
        base.setDead();
        // After the base death handling, the collider and shadow are shut off and Dead plays.
        col.enabled = false;
        shadow.endShowShadow();
        animators[MAIN].Play("Dead");

        // The burn effect is created on the first death only, then moved to the child and
        // reactivated on later deaths.
        if (burnObj == null)
        {
            burnObj = Instantiate(burnPrefab);
        }
        burnObj.transform.position = transform.position;
        burnObj.SetActive(true);
        AudioManager.playSe("Effect112");
        // Starts the 0.6-second countdown that updateDead checks.
        deadTimer = 0.0f;
        updateDeadFunc = updateDead;
    }

    private void updateDead()
    {
        // Example: at 0.25 seconds per frame the timer reaches 0.75 on the third frame, past 0.6.
        // The burn effect and the child are then hidden and the hook is cleared.
        deadTimer += Time.deltaTime;
        if (deadTimer > deadTime)
        {
            burnObj.gameObject.SetActive(false);
            this.gameObject.SetActive(false);
            updateDeadFunc = null;
        }
    }

    /// <summary>
    /// ボールが当たった時の処理
    /// </summary>
    private void colliedBall()
    {
        // Registered as colliedBallFunc in init; a ball hit starts the death path only when
        // getDead reports true.
        if (getDead())
        {
            setDead();
        }
    }
}
