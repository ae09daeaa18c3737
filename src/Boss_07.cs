/*
 * Runs one boss encounter as a chain of scripted phases. Start builds the HP gauge, four satellite
 * children, a shared outline material and three beam objects, then starts an entrance coroutine
 * that hands off to setPatternA. Each setPatternX clears moveSequence, appends timed moves and
 * callbacks, optionally fills atkList via a setAtackPattern method, and ends by appending the next
 * pattern as a callback, so the phases run A, B, C, D, F, G, H, I, J and then loop back to D. Hits
 * arrive through colliedBall, which refreshes the gauge and, on death, runs setDead once and waits
 * for the burning object to disappear before destroying the boss.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Boss07クラス
/// </summary>
public class Boss_07 : BossStageEnemyBase
{
    /// <summary>
    /// Indexes into the inherited animators array: MAIN is the boss body and SUB is the object
    /// dropped during the entrance and then hidden.
    /// </summary>
    private const int MAIN = 0; //メインキャラ
    private const int SUB = 1; //柱キャラ
    private const int CONE = 2; //誘導範囲キャラ

    [Header("Boss_07")]
    [SerializeField]
    private GameObject atkEffectObj; //柱
    [SerializeField]
    private GameObject deadBarningPrefab; //ボスが消えた後のオブジェクト
    /// <summary>
    /// Spawned in setDead and also handed to GameEnemyMgr; updateDead destroys the boss once this
    /// reference compares equal to null.
    /// </summary>
    private GameObject deadBarningObj; //ボスが消えた後のオブジェクト



    [SerializeField]
    private BossHPGauge bossHpGauge; //HPゲージクラス

    [SerializeField]
    private UnityEngine.Material childMat; 
    [SerializeField]
    private Color[] childMatColorList;
    private AnimationClass.PatternAnimation childColorAnim;

    [SerializeField]
    private UnityEngine.Material childShadowMat;

    /// <summary>
    /// Rebuilt by createChild and emptied by resetChild; setPopChild indexes it directly, so
    /// indexes 0 to 3 assume the four children created in Start.
    /// </summary>
    private List<Boss_07Child> childList;

    //攻撃オブジェクト
    private Beam beam;
    /// <summary>
    /// Each beam is a separate instance created in Start, and setBeamFreeze and setBeamKame
    /// schedule its playBeam and endBeam calls on moveSequence.
    /// </summary>
    private Beam beamFreeze;
    private Beam beamKame;

    /// <summary>
    /// 初期化
    /// </summary>
    private void Start()
    {
        // The boss root sits at the origin, and the entrance and pattern moves use absolute target
        // positions such as y 1.4 and x 0.4.
        transform.position = Vector3.zero;
        // Copies the material so changes made for this boss do not alter the shared asset.
        flashMaterial = Instantiate(flashMaterial);

        // Registers the hit handler. The base class invokes it through this delegate.
        colliedBallFunc = colliedBall;

        // Replaces the prefab reference with a live instance under the UI parent.
        // SetAsFirstSibling draws it behind the parent's other UI children.
        bossHpGauge = Instantiate(bossHpGauge);
        bossHpGauge.transform.SetParent(UICameraHub.getUiParent());
        bossHpGauge.transform.localScale = Vector3.one;
        bossHpGauge.transform.localPosition = Vector3.zero;
        bossHpGauge.transform.SetAsFirstSibling();

        // hpMax is set before setup() and is later the divisor for the gauge ratio in colliedBall.
        hpMax = 80.0f;

        setup();

        // The material copy must exist before createChild, because each child receives it in init.
        childMat = Instantiate(childMat);
        createChild(4);

        // Counts 0 up to 7 and back down to 1, 14 steps in total, so repeating the list sweeps the
        // colours back and forth without holding either end twice.
        int[] patterns = new int[]
        {
            0,1,2,3,4,5,6,7,6,5,4,3,2,1
        };
        float[] waits = new float[patterns.Length];
        for (int i = 0; i < waits.Length; i++)
        {
            waits[i] = 0.1f;
        }
        // Each step waits 0.1, so one pass through the 14 steps takes 1.4 in those units.
        childColorAnim = new AnimationClass.PatternAnimation(patterns, waits, true);

        var BeamPrefab = Resources.Load<Beam>("Prefabs/Main/Enemy/Boss/Boss_05_Beam");
        beam = Instantiate(BeamPrefab);
        beam.setup(this.transform, new Vector2(0.0f,0.63f));

        BeamPrefab = null;
        BeamPrefab = Resources.Load<Beam>("Prefabs/Main/Enemy/Boss/Boss_06_Beam");
        beamFreeze = Instantiate(BeamPrefab);
        beamFreeze.setup(this.transform, new Vector2(0.0f, 0.63f));

        BeamPrefab = null;
        BeamPrefab = Resources.Load<Beam>("Prefabs/Main/Enemy/Boss/Boss_Beam_Kame");
        beamKame = Instantiate(BeamPrefab);
        beamKame.setup(this.transform, new Vector2(0.0f, 0.8f));

        // Started only after the beams and children exist, because the pattern chain it triggers
        // uses them.
        playStrat();
    }

    /// <summary>
    /// 衛星の生成
    /// </summary>
    /// <param name="count"></param>
    private void createChild(int count)
    {

        // Destroys any existing satellites first, so calling this again replaces the set rather
        // than adding to it.
        resetChild();
        childList = new List<Boss_07Child>();
         // One set of three shadow materials is built here and passed to every child, so all
         // satellites share those instances.
         var shadowMats = createChildShadowMat();

        var childPrefab = Resources.Load<Boss_07Child>("Prefabs/Main/Enemy/Boss/Boss_07_Sub_0");

        for (int i = 0; i < count; i++)
        {
            var child = Instantiate(childPrefab);
            // Each child starts at zero scale and inactive, and stays hidden until a setPop call
            // reveals it.
            child.gameObject.transform.localScale = Vector3.zero;
            child.init(this, childMat, i,shadowMats);
            child.gameObject.SetActive(false);
            child.gameObject.name = "Boss_07_Sub_0_" + i;
            childList.Add(child);
        }
    }

    /// <summary>
    /// 衛星のシャドウmat作成
    /// </summary>
    /// <returns></returns>
    private Material[] createChildShadowMat()
    {
        // Builds three tinted copies whose colour alpha is 0 and whose _Range shrinks from 0.3 to
        // 0.2 to 0.15.
        Material[] mats = new Material[3];
        mats[0] = Instantiate(childShadowMat);
        mats[0] = setShadowMaterial(mats[0], new Color(0.22f, 0.33f, 0.89f, 0.0f), 0.3f);

        mats[1] = Instantiate(childShadowMat);
        mats[1] = setShadowMaterial(mats[1], new Color(0.17f, 0.23f, 0.94f, 0.0f), 0.2f);

        mats[2] = Instantiate(childShadowMat);
        mats[2] = setShadowMaterial(mats[2], new Color(0.09f, 0.15f, 0.82f, 0.0f), 0.15f);

        return mats;
    }
    /// <summary>
    /// シャドウmatの作成
    /// </summary>
    /// <param name="mat"></param>
    /// <param name="targetColor"></param>
    /// <param name="range"></param>
    /// <returns></returns>
    private Material setShadowMaterial(Material mat,Color targetColor, float range)
    {
        // Writes the shader's _Color and _Range properties on the given material and returns that
        // same instance, so each assignment above stores its own copy.
        mat.SetColor("_Color", targetColor);
        mat.SetFloat("_Range", range);
        return mat;
    }
    /// <summary>
    /// 衛星の一括削除
    /// </summary>
    private void resetChild()
    {
        // Null elements are skipped, and the list itself is set to null, so a second call does
        // nothing.
        if (childList != null)
        {
            for (int i = 0; i < childList.Count; i++)
            {
                if (childList[i] != null)
                    Destroy(childList[i].gameObject);
            }
            childList.Clear();
            childList = null;
        }
    }

    /// <summary>
    /// 演出の開始
    /// </summary>
    public void playStrat()
    {
        // Starts the entrance coroutine and shows the HP gauge at the same moment.
        setPop();
        bossHpGauge.showGauge();
    }
    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
        // While paused, both the base update and the colour animation are skipped, so the outline
        // colour holds its current step.
        if (pause())
        {
            return;
        }
        base.Update();
        updateChildColor();
    }
    /// <summary>
    /// 衛星のカラー更新
    /// </summary>
    private void updateChildColor()
    {
        childColorAnim.updatePattern();
        // The material is written only when the pattern step changes, not on every frame.
        if (childColorAnim.IsChange)
        {
            childMat.SetColor("_OutLine", childMatColorList[childColorAnim.getNowPattern()]);
        }
    }

    /// <summary>
    /// 削除時の処理
    /// </summary>
    private void OnDestroy()
    {
        // Satellites, beams and the gauge were made with Instantiate in Start, so they are
        // destroyed here explicitly. The null checks cover objects Unity has already destroyed.
        base.OnDestroy();
        resetChild();

        if (beam != null)
        {
            Destroy(beam.gameObject);
        }
        if (beamFreeze != null)
        {
            Destroy(beamFreeze.gameObject);
        }
        if (beamKame != null)
        {
            Destroy(beamKame.gameObject);
        }

        if (bossHpGauge != null)
        {
            Destroy(bossHpGauge.gameObject);
        }
    }

    /// <summary>
    /// ポップ演出の開始
    /// </summary>
    private void setPop()
    {
        // Starts the coroutine by its name string, so renaming IEPopAinmMain would break this call
        // without any compile error.
        StartCoroutine("IEPopAinmMain");
    }
    /// <summary>
    /// ポップ演出
    /// </summary>
    /// <returns></returns>
    private System.Collections.IEnumerator IEPopAinmMain()
    {
        // The body is parked at y 5 and the sub object at y 0.315 during the 2-second wait that
        // follows.
        var pos = new Vector3(0.0f, 5.0f, 0.0f);
        animators[MAIN].gameObject.transform.position = pos;

        var subPos = new Vector3(0.0f, 0.315f, 0.0f);
        animators[SUB].gameObject.transform.position = subPos;

        float timer = 0.0f;
        float time = 0.2f;
        yield return new WaitForSeconds(2.0f);

        pos = new Vector3(0.0f, 3.5f, 0.0f);
        var targetPos = new Vector3(0.0f, 0.9f, 0.0f);
        // The body drops from y 3.5 to 0.9 over 0.2 s. The loop exits once timer reaches time, so
        // the last Lerp runs with t just under 1.
        while (timer < time)
        {
            animators[MAIN].gameObject.transform.position = Vector3.Lerp(pos, targetPos, (timer / time));
            timer += Time.deltaTime;
            yield return 0;
        }

        timer = 0.0f;
        time = 0.1f;
        pos = targetPos;
        // Second drop, 0.9 to 0.372 over 0.1 s, while the sub object falls from 0.315 to -0.22 at
        // the same pace.
        targetPos.y = 0.372f;

        subPos = new Vector3(0.0f, 0.315f, 0.0f);
        Vector3 subTargetPos = new Vector3(0.0f, -0.22f, subPos.z);

        animators[SUB].StopPlayback();
        while (timer < time)
        {
            animators[MAIN].gameObject.transform.position = Vector3.Lerp(pos, targetPos, (timer / time));
            animators[SUB].gameObject.transform.position = Vector3.Lerp(subPos, subTargetPos, (timer / time));
            timer += Time.deltaTime;
            yield return 0;
        }
        // Resets the body to its local origin, starts the Wait animation and hides the sub object,
        // ending the drop.
        animators[MAIN].gameObject.transform.position = Vector3.zero;
        animators[MAIN].Play("Wait");
        animators[SUB].gameObject.SetActive(false);
        
        resetMoveSequence();
        // Rises to y 1.4 over 3.5 × actionRate before setPatternA starts. The callback is appended
        // after Play, so it still runs at the end of the sequence.
        moveSequence.Append(getMoveYTweener(1.4f, 3.5f * actionRate));
        moveSequence.Play();
        moveSequence.AppendCallback(setPatternA);
    }

    /// <summary>
    /// Aパターンを開始
    /// </summary>
    private void setPatternA()
    {
        resetMoveSequence();
        // Holds position for 0.5 × actionRate while the attacks from setAtackPatternA run, then
        // moves on to B.
        moveSequence.Append(getMoveXTweener(0.0f, 0.5f * actionRate, true));
        moveSequence.AppendCallback(setPatternB);

        setAtackPatternA();

        moveSequence.Play();
    }
    /// <summary>
    /// Aパターンの攻撃を設定
    /// </summary>
    private void setAtackPatternA()
    {
        resetAtkList();

        // Builds 5 waves of 3 shots at -20, 0 and 20 degrees. Speed starts at 3 and rises by 0.5
        // each wave, so the fifth wave moves at 5.
        Vector2 shotPos = new Vector2(0.41f, 0.58f);
        float speed = 3f;
        for (int ix = 0; ix < 5; ix++)
        {
            for (int i = 0; i < 3; i++)
            {
                if (ix == 0)
                {
                    if (i == 0)
                    {
                        // The first shot carries setAttackPatternASetup, which aims the attack at
                        // the player and shows the effect object. Its 0.25 value is the only
                        // non-zero one in the first wave.
                        atkList.Add(new AttackInfo(this.gameObject, shotPos, -20.0f + (i * 20.0f), speed, false, true, setAttackPatternASetup, null,0.25f));
                    }
                    else
                    {
                        atkList.Add(new AttackInfo(this.gameObject, shotPos, -20.0f + (i * 20.0f), speed, false, true, null, null,0.0f));
                    }
                }
                else if (ix == 4)
                {
                    if (i == 2)
                    {
                        // The last shot of the fifth wave uses a shorter overload that passes
                        // setAttackPatternAEnd to hide the effect object.
                        atkList.Add(new AttackInfo(this.gameObject, shotPos, -20.0f + (i * 20.0f), speed, false, true, setAttackPatternAEnd, 0.025f));
                    }
                    else
                    {
                        atkList.Add(new AttackInfo(this.gameObject, shotPos, -20.0f + (i * 20.0f), speed, false, true, null, null, 0.0f));
                    }
                }
                else
                {
                    atkList.Add(new AttackInfo(this.gameObject, shotPos, -20.0f + (i * 20.0f), speed, false, true, null, null, 0.0f));
                }
            }
            speed += 0.5f;
        }
    }

    /// <summary>
    /// 攻撃セットアップ
    /// </summary>
    private void setAttackPatternASetup()
    {
        // Aims at the player first, then shows the effect object.
        setAttackTargetPlayer();
        startCaneEffect();
    }

    /// <summary>
    /// 次の動きのセットアップ
    /// </summary>
    private void setAttackPatternAEnd()
    {
        atkEffectObj.SetActive(false);
    }

    /// <summary>
    /// Bパターンを開始
    /// </summary>
    private void setPatternB()
    {     
        resetMoveSequence();
        moveSequence.Append(getMoveXTweener(0.0f, 0.35f * actionRate, true));
        // The player's x is read once, when the pattern is built, so the move heads for where the
        // player stood then.
        var target = GamePlayer.Instatns.transform.position;
        // Travel time is 1.5 per 2.4 units of horizontal distance. For example, a gap of 1.2 gives
        // 0.5 × 1.5 = 0.75, then scaled by actionRate.
        float time = (Mathf.Abs((this.transform.position.x - target.x) / 2.4f) * 1.5f);
        moveSequence.Append(getMoveXTweener(target.x, time * actionRate));
        // Appended after the move, so the freeze beam fires once the boss is above the player's
        // recorded x.
        setBeamFreeze();
        moveSequence.AppendCallback(setPatternC);

        moveSequence.Play();
    }

    /// <summary>
    /// Cパターンを開始
    /// </summary>
    private void setPatternC()
    {
        resetMoveSequence();
        // Drops to y -0.95, pauses, then moves to (0.4, 1.6), for a total of 3.5 × actionRate
        // before D.
        moveSequence.Append(getMoveYTweener(-0.95f, 1.5f * actionRate));
        moveSequence.Append(getMoveXTweener(0.0f, 0.5f * actionRate, true));

        moveSequence.Append(getMoveTweener(new Vector3(0.4f , 1.6f, 0.0f), 1.5f * actionRate));
        moveSequence.AppendCallback(setPatternD);

        setAtackPatternC();

        moveSequence.Play();
    }
    /// <summary>
    /// Cパターンの攻撃を設定
    /// </summary>
    private void setAtackPatternC()
    {
        resetAtkList();
        Vector2 shotPos = new Vector2(0.41f, 0.58f);
        // Sweeps from 225 degrees down in 5-degree steps: the start shot, 14 shots down to 155,
        // and a final shot at 150, 16 shots in all.
        float angle = 225.0f;

        //ここからスタート!
        atkList.Add(new AttackInfo(this.gameObject, shotPos, angle, 5, false, false, startCaneEffect,null, 2.0f));
        for (int ix = 0; ix < 14; ix++)
        {
            angle -= 5f;
            atkList.Add(new AttackInfo(this.gameObject, shotPos, angle, 5, false, false,null,null, 0.05f));
        }
        angle -= 5f;
        atkList.Add(new AttackInfo(this.gameObject, shotPos, angle, 5, false, false, null, endtCaneEffect, 0.05f));
    }

    /// <summary>
    /// Dパターンを開始
    /// </summary>
    private void setPatternD()
    {
        // Clears atkList because D fires only beams. The leftover C attacks would otherwise stay
        // queued.
        resetAtkList();
        resetMoveSequence();
        moveSequence.Append(getMoveXTweener(0.0f, 1.5f * actionRate, true));
        var targetPos = new Vector3(-0.75f, 2.0f, 0.0f);
        // Same 1.5-per-2.4-units rate as B, but measured by straight-line distance to (-0.75,
        // 2.0).
        float time = (Mathf.Abs(Vector2.Distance(transform.position , targetPos) / 2.4f) * 1.5f);
        moveSequence.Append(getMoveTweener(targetPos,time * actionRate));

        moveSequence.Append(getMoveXTweener(0.0f, 0.25f * actionRate, true));
        // Each setBeamKame call appends at the current end of the sequence, so the two kame beams
        // fire after the first pause and after the return to (0, 1).
        setBeamKame();
        moveSequence.Append(getMoveXTweener(0.0f, 1.75f * actionRate, true));
        moveSequence.Append(getMoveTweener(new Vector3(0.0f, 1.0f, 0.0f), 1.0f * actionRate));

        moveSequence.Append(getMoveXTweener(0.0f, 1.5f * actionRate, true));

        setBeamKame();

        moveSequence.AppendCallback(setPatternF);

        setPatternDChild();

        moveSequence.Play();
    }
    /// <summary>
    /// 衛星のセットアップ
    /// </summary>
    private void setPatternDChild()
    {
        // Pops all four satellites (indexes 0 to 3) with Pattern_A, and the loop below calls
        // setPop with Pattern_A on every child in childList.
        setPopChild(Boss_07Child.PopPattern.Pattern_A, 0, 1, 2, 3);

        for (int ix = 0; ix < childList.Count; ix++)
        {
            childList[ix].setPop(Boss_07Child.PopPattern.Pattern_A);
        }
    }

    /// <summary>
    /// Eパターンを開始
    /// </summary>
    private void setPatternE()
    {
        resetMoveSequence();
        moveSequence.Append(getMoveTweener(new Vector3(-0.75f, 2.0f, 0.0f), 1.0f * actionRate));

        moveSequence.Append(getMoveXTweener(0.0f, 0.5f * actionRate, true));
        setBeamKame();
        moveSequence.Append(getMoveXTweener(0.0f, 2.0f * actionRate, true));
        moveSequence.Append(getMoveTweener(new Vector3(0.0f, 1.0f, 0.0f), 1.0f * actionRate));
        moveSequence.Append(getMoveXTweener(0.0f, 1.5f * actionRate, true));
        setBeamKame();

        moveSequence.AppendCallback(setPatternF);
        moveSequence.Play();
    }
    /// <summary>
    /// Fパターンを開始
    /// </summary>
    private void setPatternF()
    {
                    
        resetMoveSequence();
        // Moves to (1.55, 1.35), pauses, then sweeps x to -1.55, 1.55, -1.55 and back to 0. The
        // beam is appended after the sweep.
        moveSequence.Append(getMoveTweener(new Vector3(1.55f, 1.35f , 0.0f), 1.0f * actionRate));

        moveSequence.Append(getMoveXTweener(0.0f, 0.5f * actionRate, true));

        moveSequence.Append(getMoveXTweener(-1.55f, 2.25f * actionRate,false));
        moveSequence.Append(getMoveXTweener(1.55f , 2.251f * actionRate,false));
        moveSequence.Append(getMoveXTweener(-1.55f, 2.25f * actionRate,false));
        moveSequence.Append(getMoveXTweener(0.0f, 1.0f * actionRate,false));

        setBeam();
        moveSequence.AppendCallback(setPatternG);

        setAtackPatternF();
        moveSequence.Play();
    }
    /// <summary>
    /// Fパターンの攻撃を設定
    /// </summary>
    private void setAtackPatternF()
    {
        resetAtkList();
        Vector2 shotPos = new Vector2(0.41f, 0.58f);
        atkList.Add(new AttackInfo(this.gameObject, shotPos, 0.0f, 6.5f, false, false, startCaneEffect, null,1.5f));
        // The loop variable only counts repeats. The shots go straight down at angle 0 and speed
        // 6.5, one every 0.15, over roughly the 6.6-unit window.
        for (float wait = 0.0f; wait < 6.6f; wait += 0.15f)
        {
            atkList.Add(new AttackInfo(this.gameObject, shotPos, 0.0f, 6.5f, false, false, null,null, 0.15f));
        }
        atkList.Add(new AttackInfo(this.gameObject, shotPos, 0.0f, 6.5f, false, false, null, endtCaneEffect, 0.15f));
    }

    /// <summary>
    /// Gパターンを開始
    /// </summary>
    private void setPatternG()
    {    
        resetMoveSequence();
        // Uses the Y tweener with the flag set as a 0.25 × actionRate pause before the top
        // satellites appear.
        moveSequence.Append(getMoveYTweener(0.0f, 0.25f * actionRate, true));
        moveSequence.AppendCallback(popTopChildPatternG);
      
        // Drops to y -0.7 and pauses before popping the lower pair, then rises back to y 1.4.
        moveSequence.Append(getMoveYTweener(-0.7f, 1.5f * actionRate));
        moveSequence.Append(getMoveXTweener(0.0f, 1.0f * actionRate, true));
        moveSequence.AppendCallback(popUnderChildPatternG);

        moveSequence.Append(getMoveYTweener(1.4f, 1.5f * actionRate));
        moveSequence.Append(getMoveXTweener(0.0f, 0.5f * actionRate, true));

        moveSequence.AppendCallback(setPatternH);

        setAtackPatternG();

        moveSequence.Play();
    }

    /// <summary>
    /// 上の衛星の
    /// Gパターンを開始
    /// </summary>
    private void popTopChildPatternG()
    {       
        // Indexes 0 and 1 form the top pair. Indexes 2 and 3 are popped in popUnderChildPatternG.
        setPopChild(Boss_07Child.PopPattern.Pattern_B, 0, 1);
    }
    /// <summary>
    /// 下の衛星の
    /// Gパターンを開始
    /// </summary>
    private void popUnderChildPatternG()
    {      
        setPopChild(Boss_07Child.PopPattern.Pattern_B, 2, 3);
    }

    /// <summary>
    /// Gパターンの攻撃を設定
    /// </summary>
    private void setAtackPatternG()
    {
        resetAtkList();
        Vector2 shotPos = new Vector2(0.41f, 0.58f);
        float angle = 225.0f;

        //ここからスタート!
        atkList.Add(new AttackInfo(this.gameObject, shotPos, angle, 5, false, false, startCaneEffect,null, 1.5f));
        for (int ix = 0; ix < 14; ix++)
        {
            angle -= 5f;
            atkList.Add(new AttackInfo(this.gameObject, shotPos, angle, 5, false, false, null, null, 0.05f));
        }
        angle -= 5f;
        atkList.Add(new AttackInfo(this.gameObject, shotPos, angle, 5, false, false, null, endtCaneEffect, 0.05f));
    }
    /// <summary>
    /// Hパターンを開始
    /// </summary>
    private void setPatternH()
    {      
        resetMoveSequence();

        //プレイヤー座標取得
        var target = GamePlayer.Instatns.transform.position;
        float time = (Mathf.Abs((this.transform.position.x - target.x) / 2.4f) * 1.5f);
        moveSequence.Append(getMoveXTweener(target.x, time * actionRate));

        setBeamFreeze();

        moveSequence.Append(getMoveXTweener(0.0f, 0.5f * actionRate, true));
        moveSequence.AppendCallback(setPatternI);
        moveSequence.Play();
    }
    /// <summary>
    /// Iパターンを開始
    /// </summary>
    private void setPatternI()
    {      
        resetMoveSequence();
        //プレイヤー座標取得
        var target = GamePlayer.Instatns.transform.position;
        float time = (Mathf.Abs((this.transform.position.x - target.x) / 2.4f) * 1.5f);
        moveSequence.Append(getMoveXTweener(target.x, time * actionRate));

        setBeamFreeze();

        moveSequence.Append(getMoveXTweener(0.0f, 2.0f * actionRate, true));
        moveSequence.AppendCallback(setPatternJ);
        moveSequence.Play();
    }
    /// <summary>
    /// Jパターンを開始
    /// </summary>
    private void setPatternJ()
    {       
        resetMoveSequence();
        // Waits 2.5 × actionRate, tracks the player for a freeze beam, waits again, then heads
        // back toward x 0.4 before returning to D.
        moveSequence.Append(getMoveXTweener(0.0f, 2.5f * actionRate, true));

        var target = GamePlayer.Instatns.transform.position;
        float time = (Mathf.Abs((this.transform.position.x - target.x) / 2.4f) * 1.5f);
        moveSequence.Append(getMoveXTweener(target.x, time * actionRate));
        setBeamFreeze();
        moveSequence.Append(getMoveXTweener(0.0f, 2.5f * actionRate, true));

        Vector3 targetPos = new Vector3(0.4f, 1.6f, 0.0f);
        // The time comes from the full 3D distance to (0.4, 1.6), but only the x coordinate is
        // tweened toward 0.4.
        float dis = Vector3.Distance(this.transform.position, targetPos);

        time = (Mathf.Abs(dis) / 2.4f) * 1.5f;
        moveSequence.Append(getMoveXTweener(targetPos.x, time * actionRate));
        moveSequence.Append(getMoveXTweener(0.0f, 0.5f * actionRate, true));
        moveSequence.AppendCallback(setPatternD);

        setAtackPatternJ();

        moveSequence.Play();
    }
    /// <summary>
    /// Jパターンの攻撃を設定
    /// </summary>
    private void setAtackPatternJ()
    {
        resetAtkList();
        Vector2 shotPos = new Vector2(0.41f, 0.58f);
        float angle = 225.0f;

        //ここからスタート!
        atkList.Add(new AttackInfo(this.gameObject, shotPos, angle, 5, false, false, startCaneEffect,null, 1.5f));
        for (int ix = 0; ix < 14; ix++)
        {
            angle -= 5f;
            atkList.Add(new AttackInfo(this.gameObject, shotPos, angle, 5, false, false,null,null, 0.05f));
        }
        angle -= 5f;
        atkList.Add(new AttackInfo(this.gameObject, shotPos, angle, 5, false, false, null, endtCaneEffect, 0.05f));


        // After the sweep, J appends the same five three-shot waves as pattern A, with a 0.5
        // opening wait instead of 0.25.
        float speed = 3f;
        for (int ix = 0; ix < 5; ix++)
        {
            for (int i = 0; i < 3; i++)
            {
                if (ix == 0)
                {
                    if (i == 0)
                    {
                        atkList.Add(new AttackInfo(this.gameObject, shotPos, -20.0f + (i * 20.0f), speed, false, true, setAttackPatternASetup, null, 0.5f));
                    }
                    else
                    {
                        atkList.Add(new AttackInfo(this.gameObject, shotPos, -20.0f + (i * 20.0f), speed, false, true, null, null, 0.0f));
                    }
                }
                else if (ix == 4)
                {
                    if (i == 2)
                    {
                        atkList.Add(new AttackInfo(this.gameObject, shotPos, -20.0f + (i * 20.0f), speed, false, true, setAttackPatternAEnd, 0.025f));
                    }
                    else
                    {
                        atkList.Add(new AttackInfo(this.gameObject, shotPos, -20.0f + (i * 20.0f), speed, false, true, null, null, 0.0f));
                    }
                }
                else
                {
                    atkList.Add(new AttackInfo(this.gameObject, shotPos, -20.0f + (i * 20.0f), speed, false, true, null, null, 0.0f));
                }
            }
            speed += 0.5f;
        }
    }

    /// <summary>
    /// 共通ビーム
    /// </summary>
    private void setBeam()
    {        
        // Timeline: attack animation, beam on after 0.25, beam off after another 0.75, return
        // animation after 0.25, then a 0.25 tail, for 1.5 × actionRate in total. Must be called
        // between resetMoveSequence and Play.
        moveSequence.AppendCallback(setAttackAnimation);
        moveSequence.Append(getMoveXTweener(0.0f, 0.25f * actionRate, true));
        moveSequence.AppendCallback(beam.playBeam);
        moveSequence.Append(getMoveXTweener(0.0f, 0.75f * actionRate, true));
        moveSequence.AppendCallback(beam.endBeam);
        moveSequence.Append(getMoveXTweener(0.0f, 0.25f * actionRate, true));
        moveSequence.AppendCallback(returnWaitAnimation);
        moveSequence.Append(getMoveXTweener(0.0f, 0.25f * actionRate, true));
    }
    /// <summary>
    /// ビーム
    /// </summary>
    private void setBeamFreeze()
    {
        // Same timeline as setBeam but drives beamFreeze.
        moveSequence.AppendCallback(setAttackAnimation);
        moveSequence.Append(getMoveXTweener(0.0f, 0.25f * actionRate, true));
        moveSequence.AppendCallback(beamFreeze.playBeam);
        moveSequence.Append(getMoveXTweener(0.0f, 0.75f * actionRate, true));
        moveSequence.AppendCallback(beamFreeze.endBeam);
        moveSequence.Append(getMoveXTweener(0.0f, 0.25f * actionRate, true));
        moveSequence.AppendCallback(returnWaitAnimation);
        moveSequence.Append(getMoveXTweener(0.0f, 0.25f * actionRate, true));
    }
    /// <summary>
    /// ビーム
    /// </summary>
    private void setBeamKame()
    {
        // Unlike the other beams, the kame beam starts together with the attack animation. The
        // return animation plays after 0.75 and the beam ends 0.25 later, while still inside the
        // sequence.
        moveSequence.AppendCallback(setAttackAnimation);
        moveSequence.AppendCallback(beamKame.playBeam);
        moveSequence.Append(getMoveXTweener(0.0f, 0.75f * actionRate, true));
        moveSequence.AppendCallback(returnWaitAnimation);
        moveSequence.Append(getMoveXTweener(0.0f, 0.25f * actionRate, true));
        moveSequence.AppendCallback(beamKame.endBeam);
        moveSequence.Append(getMoveXTweener(0.0f, 0.25f * actionRate, true));
    }

    /// <summary>
    /// 攻撃アニメーション
    /// </summary>
    private void setAttackAnimation()
    {
        // Both animation helpers are passed as AppendCallback targets, so they run at their point
        // on the sequence timeline.
        animators[MAIN].Play("Atk");
    }
    /// <summary>
    /// 通常アニメーション
    /// </summary>
    private void returnWaitAnimation()
    {
        animators[MAIN].Play("AtkEnd");
    }

    /// <summary>
    /// 誘導開始
    /// </summary>
    private void startCaneEffect()
    {
        atkEffectObj.SetActive(true);
    }

    /// <summary>
    /// 誘導終了
    /// </summary>
    private void endtCaneEffect()
    {
        atkEffectObj.SetActive(false);
    }

    /// <summary>
    /// 死亡時の処理
    /// </summary>
    private void setDead()
    {
        // A non-null updateDeadFunc means death has already started, so repeat calls from later
        // hits or SetDebugDead do nothing.
        if (updateDeadFunc != null)
        {
            return;
        }
        base.setDead();
        endtCaneEffect();

        animators[MAIN].Play("Dead");

        // Every satellite gets setDead, and the three beam objects are deactivated so they stop
        // acting after death.
        for (int i = 0; i < childList.Count; i++)
        {
            childList[i].setDead();
        }

        //攻撃判定停止
        beam.gameObject.SetActive(false);
        beamFreeze.gameObject.SetActive(false);
        beamKame.gameObject.SetActive(false);


        // The burning object spawns at the boss's final position and is registered with
        // GameEnemyMgr, which holds a second reference to it.
        deadBarningObj = Instantiate(deadBarningPrefab);
        deadBarningObj.transform.position = this.transform.position;
        GameEnemyMgr.Instance.bossBurningObj = deadBarningObj;

        //hp消す
        bossHpGauge.hideGauge();

        //終了処理更新へ
        updateDeadFunc = updateDead;
    }

    /// <summary>
    /// 死亡処理の更新
    /// </summary>
    private void updateDead()
    {
        // The boss destroys itself only once the burning object is gone, so its lifetime ends with
        // that object's.
        if (deadBarningObj == null)
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// 衛星のポップの設定
    /// </summary>
    /// <param name="ptn"></param>
    /// <param name="index"></param>
    private void setPopChild(Boss_07Child.PopPattern ptn, params int[] index)
    {
        // Each index must be below childList.Count. With the four children from Start, valid
        // values are 0 to 3.
        for (int i = 0; i < index.Length; i++)
        {
            childList[index[i]].setPop(ptn);
        }
    }

    /// <summary>
    /// 当たった時の処理
    /// </summary>
    private void colliedBall()
    {
        // Gauge fill is hp over hpMax. For example, hp 60 of 80 gives 0.75.
        bossHpGauge.updateGauge(hp / hpMax);
        if (getDead())
        {
            // setDead runs before the state becomes STAGE_CLEAR, so the death sequence is set up
            // when the stage ends.
            setDead();

            //ステージ終わり!

            GameSystem.instance.SetGameStatus(GameSystem.GameState.STAGE_CLEAR);

        }
    }
    /// <summary>
    /// Forces the same death and stage-clear path as a lethal hit, skipping the gauge update.
    /// </summary>
    public void SetDebugDead()
    {

        setDead();
        GameSystem.instance.SetGameStatus(GameSystem.GameState.STAGE_CLEAR);
    }
}
