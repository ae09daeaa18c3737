using UnityEngine;
using DG.Tweening;

/// <summary>
/// One of six boss child pieces, told apart by index 0 to 5. It pops into a set position, runs one
/// of three movement patterns (E, F, G) on the shared moveSequence, and plays a short burning death
/// before it deactivates itself.
/// </summary>
public class Boss_04Child_1 : BossStageEnemyBase
{
    const int MAIN = 0;

    /// <summary>
    /// Instantiated lazily on the first death and kept for reuse, so repeated deaths share one
    /// effect object.
    /// </summary>
    [SerializeField]private UnityEngine.GameObject deadBarningPrefab = null;


    [Header("Boss_04Child_0")]
    private Boss_04 boss = null;

    private GameObject deadBarningObj = null;

    [SerializeField]private PolygonCollider2D col = null;

    /// <summary>
    /// Selects the per-piece target positions and angles in every switch; only the values 0 to 5
    /// have cases.
    /// </summary>
    [SerializeField] private int index = 0;

    /// <summary>
    /// Seconds since setDead started; updateDead deactivates the piece once it passes 0.6.
    /// </summary>
    float deadTimer = 0.0f;

    /// <summary>
    /// Call this before anything else. It wires colliedBall as the hit callback and sets hpMax to
    /// 5. The flash material is copied with Object.Instantiate, so flashing this piece does not
    /// change the shared asset or other pieces.
    /// </summary>
    public void setup(Boss_04 boss,int index)
    {
        hpMax = 5.0f;

        this.boss = boss;
        this.index = index;
        colliedBallFunc = colliedBall;

        setFlashMaterial(UnityEngine.Object.Instantiate<UnityEngine.Material>(flashMaterial));

        setup();
    }

    void Update()
    {
        if(pause())
        {
            return;
        }
        base.Update();
    }

    /// <summary>
    /// The burning effect is instantiated without a parent, so it would outlive this piece unless
    /// it is destroyed here.
    /// </summary>
    private void OnDestroy()
    {
        base.OnDestroy();
        if(deadBarningObj != null)
        {
            UnityEngine.Object.Destroy(deadBarningObj);
        }
    }

    /// <summary>
    /// Only x and y come from basePos, so the piece keeps its own z depth. reset restores hp, the
    /// collider and active state before the new sequence is built.
    /// </summary>
    public void setPop(Vector3 basePos)
    {
        reset();

        Vector3 bpos = transform.position;
        bpos.x = basePos.x;
        bpos.y = basePos.y;
        transform.position = bpos;

        resetMoveSequence(false);

        setPopTween();

        moveSequence.Play();
    }

    /// <summary>
    /// Pieces 3 to 5 first append a zero X move with the true flag, which the file's own comments
    /// mark as a stop. They therefore reach their spots one second (times actionRate) later than
    /// pieces 0 to 2.
    /// </summary>
    void setPopTween()
    {
        switch (index)
        {
            case 0:
                moveSequence.Append(getMoveTweener(new Vector3(0.0f, 2.7f, transform.position.z), 1.0f * actionRate, false));
                break;
            case 1:
                moveSequence.Append(getMoveTweener(new Vector3(1.1f, 2.2f, transform.position.z), 1.0f * actionRate, false));
                break;
            case 2:
                moveSequence.Append(getMoveTweener(new Vector3(1.1f, 0.0f, transform.position.z), 1.0f * actionRate, false));
                break;
            case 3:
                moveSequence.Append(getMoveXTweener(0, 1.0f * actionRate, true));

                moveSequence.Append(getMoveTweener(new Vector3(-1.1f, 2.2f, transform.position.z), 1.0f * actionRate, false));
                break;
            case 4:
                moveSequence.Append(getMoveXTweener(0, 1.0f * actionRate, true));
                moveSequence.Append(getMoveTweener(new Vector3(-1.1f, 0.0f, transform.position.z), 1.0f * actionRate, false));
                break;
            case 5:
                moveSequence.Append(getMoveXTweener(0, 1.0f * actionRate, true));
                moveSequence.Append(getMoveTweener(new Vector3(0.0f, -0.5f, transform.position.z), 1.0f * actionRate, false));
                break;
        }
        

    }

    /// <summary>
    /// A non-null updateDeadFunc means the death sequence is running; starting a pattern then would
    /// overwrite it, so the call is ignored.
    /// </summary>
    public void setPatternE()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        if (updateDeadFunc != null)
        {
            return;
        }

        resetMoveSequence(false);

        setTweenPatternE();

        moveSequence.Play();
    }

    /// <summary>
    /// The piece waits, turns to its Right animation and waits again, then follows a CatmullRom
    /// path around the point (0, 1.1) at radius 1.6. Collision is set to Fast only while the path
    /// runs.
    /// </summary>
    void setTweenPatternE()
    {
        moveSequence.Append(getMoveXTweener(0, 1.0f * actionRate, true));

        moveSequence.AppendCallback(setRightAnimation);

        moveSequence.Append(getMoveXTweener(0, 0.25f * actionRate, true));

        Vector3[] posArray = null;

        Vector3 centerPos = new Vector3(0.0f, 1.1f, 0.0f);

        int baseAngle = 0;

        switch (index)
        {
            case 0:
                posArray = getCircleMotion(centerPos, 1.6f, 14, 135.0f, 45.0f, false);
                baseAngle = 720;
                break;
            case 1:
                posArray = getCircleMotion(centerPos, 1.6f, 14, 90.0f, 45.0f, false);
                baseAngle = 675;
                break;
            case 2:
                posArray = getCircleMotion(centerPos, 1.6f, 14, 0.0f, 45.0f, false);
                baseAngle = 585;
                break;
            case 3:
                posArray = getCircleMotion(centerPos, 1.6f, 14, 180.0f, 45.0f, false);
                baseAngle = 765;
                break;
            case 4:
                posArray = getCircleMotion(centerPos, 1.6f, 14, 270.0f, 45.0f, false);
                baseAngle = 855;
                break;
            case 5:
                posArray = getCircleMotion(centerPos, 1.6f, 14, 315.0f, 45.0f, false);
                baseAngle = 900;
                break;
        }

        // The final path point is replaced so every piece ends 10 degrees short of its own base
        // angle. For example, index 0 uses 720, so it ends at 710 degrees.
        posArray[posArray.Length-1] = getCircleAnglePos(centerPos, 1.6f, (baseAngle - 10));

        moveSequence.AppendCallback(setColStateFast);

        moveSequence.Append(getPathTweener(posArray, 7.25f * actionRate, PathType.CatmullRom, false));

        moveSequence.AppendCallback(setColStateNormal);
    }

    public void setPatternF()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        if (updateDeadFunc != null)
        {
            return;
        }

        resetMoveSequence(false);

        setTweenPatternF();

        moveSequence.Play();
    }

    /// <summary>
    /// Same lead-in as pattern E. The path comes from getPathPAtternF, and each piece's base angle
    /// sits 45 degrees off its neighbours, with the path lasting 4 seconds instead of 7.25.
    /// </summary>
    void setTweenPatternF()
    {
        moveSequence.Append(getMoveXTweener(0, 1.0f * actionRate, true));

        moveSequence.AppendCallback(setRightAnimation);

        moveSequence.Append(getMoveXTweener(0, 0.25f * actionRate, true));

        Vector3[] posArray = null;

        switch (index)
        {
            case 0:
                posArray = getPathPAtternF(360);
                break;
            case 1:
                posArray = getPathPAtternF(315);
                break;
            case 2:
                posArray = getPathPAtternF(225);
                break;
            case 3:
                posArray = getPathPAtternF(45);
                break;
            case 4:
                posArray = getPathPAtternF(135);
                break;
            case 5:
                posArray = getPathPAtternF(180);
                break;
        }

        moveSequence.AppendCallback(setColStateFast);

        moveSequence.Append(getPathTweener(posArray, 4.00f * actionRate, PathType.CatmullRom, false));

        moveSequence.AppendCallback(setColStateNormal);
    }

    /// <summary>
    /// Builds an eight-point spiral that steps 45 degrees per point. The radius shrinks from 1.6 to
    /// 0.8 in three steps of 0.8/3, holds, then grows by 0.4 per point. With baseAngle 360 the
    /// points are 315° at 1.6, 270° at 1.333, 225° at 1.067, 180° at 0.8, 135° at 0.8, 90° at 1.2,
    /// 45° at 1.6, and 25° at 2.0.
    /// </summary>
    Vector3[] getPathPAtternF(int baseAngle)
    {
        Vector3[] posArray = new Vector3[8];

        Vector3 centerPos = new Vector3(0.0f, 1.1f, 0.0f);

        float distanceStep = 0.26666668f;

        float distance = 1.6f;

        posArray[0] = getCircleAnglePos(centerPos, distance, (baseAngle - 45));

        for (int i = 1; i < 4; i++)
        {
            distance -= distanceStep;
            posArray[i] = getCircleAnglePos(centerPos, distance, (baseAngle - (i+1)*45));
        }

        distance = 0.8f;

        posArray[4] = getCircleAnglePos(centerPos, distance, baseAngle - 225);

        distanceStep = 0.4f;

        for (int i = 5; i < 7; i++)
        {
            distance += distanceStep;
            posArray[i] = getCircleAnglePos(centerPos, distance, (baseAngle - (i + 1) * 45));
        }

        distance += distanceStep;

        posArray[7] = getCircleAnglePos(centerPos, distance, baseAngle - 335);

        return posArray;
    }

    public void setPatternG()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        if (updateDeadFunc != null)
        {
            return;
        }

        resetMoveSequence(false);

        setTweenPatternG();

        moveSequence.Play();
    }

    /// <summary>
    /// The piece moves three times toward the centre along its base angle, at radii 1.7167, 1.4333
    /// and 1.15. It pauses between moves, then leaves sideways and deactivates.
    /// </summary>
    void setTweenPatternG()
    {
        float distanceStep = 0.28333333f;

        float distance = 2.0f - distanceStep;

        Vector3 centerPos = new Vector3(0.0f, 1.1f, 0.0f);

        float baseAngle = 0.0f;

        switch (index)
        {
            case 0:
                baseAngle = 25;
                break;
            case 1:
                baseAngle = 340;
                break;
            case 2:
                baseAngle = 250;
                break;
            case 3:
                baseAngle = 70;
                break;
            case 4:
                baseAngle = 160;
                break;
            case 5:
                baseAngle = 205;
                break;
        }

        //移動
        moveSequence.Append(getMoveXTweener(0, 0.5f * actionRate, true));

        moveSequence.Append(getMoveTweener(getCircleAnglePos(centerPos, distance, baseAngle), 0.25f * actionRate, false));

        //停止

        moveSequence.Append(getMoveXTweener(0, 0.75f * actionRate, true));

        distance -= distanceStep;

        //移動
        moveSequence.Append(getMoveTweener(getCircleAnglePos(centerPos, distance, baseAngle), 0.25f * actionRate, false));

        //停止

        moveSequence.Append(getMoveXTweener(0, 0.75f * actionRate, true));

        distance -= distanceStep;

        //移動
        moveSequence.Append(getMoveTweener(getCircleAnglePos(centerPos, distance, baseAngle), 0.25f * actionRate, false));

        //止まる
        moveSequence.Append(getMoveXTweener(0, 1.25f * actionRate, true));


        //目的の位置へ移動
        if (transform.position.x < 0)
        {
            moveSequence.Append(getMoveXTweener(transform.position.x - 4.5f, 2.0f * actionRate, false));
        }
        else
        {
            moveSequence.Append(getMoveXTweener(transform.position.x + 4.5f, 2.0f * actionRate, false));
        }

        moveSequence.AppendCallback(activeOff);

        setAttackPatternG();
    }

    /// <summary>
    /// Replaces the attack list with four entries on this object at zero offset. The first carries
    /// 3.75 as its last value and the other three carry 0.25.
    /// </summary>
    void setAttackPatternG()
    {
        resetAtkList();

        UnityEngine.Vector2 offset = new UnityEngine.Vector2(0, 0);
        atkList.Add(new AttackInfo(gameObject, offset, 0, 3, true, false, null, null, 3.75f));
        for (int i = 0; i < 3; ++i)
        {
            atkList.Add(new AttackInfo(gameObject, offset, 0, 3, true, false, null, null, 0.25f));
        }
    }

    public void setLeftAnimation()
    {
        animators[MAIN].Play("Left");
    }

    public void setRightAnimation()
    {
        animators[MAIN].Play("Right");
    }
    public void returnWaitAnimation()
    {
        animators[MAIN].SetTrigger("GoWait");
    }

    /// <summary>
    /// Ignored when the piece is inactive or already dying, so repeated hits cannot restart the
    /// death. The collider is disabled so no further hits register during the burn.
    /// </summary>
    public void setDead()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        if(updateDeadFunc != null)
        {
            return;
        }

        base.setDead();

        animators[MAIN].Play("Dead");

        col.enabled = false;

        if (deadBarningObj == null)
        {
            deadBarningObj = Instantiate(deadBarningPrefab);
        }

        deadBarningObj.transform.position = transform.position;
        deadBarningObj.SetActive(true);

        AudioManager.playSe("Effect112");

        deadTimer = 0.0f;

        updateDeadFunc = updateDead;
    }

    /// <summary>
    /// Clearing updateDeadFunc after the effect ends lets a later setPop and setDead cycle run
    /// again.
    /// </summary>
    void updateDead()
    {
        deadTimer += Time.deltaTime;

        if(deadTimer > 0.6f)
        {
            deadBarningObj.SetActive(false);
            activeOff();

            updateDeadFunc = null;
        }
    }

    void setColStateFast()
    {
        colState = CollisionState.Fast;
    }
    void setColStateNormal()
    {
        colState = CollisionState.Normal;
    }

    /// <summary>
    /// Every ball hit lands here; the piece only starts dying once getDead reports true.
    /// </summary>
    void colliedBall()
    {
        if (getDead())
        {
            setDead();
        }
    }

    void activeOff()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Undoes what setDead changed: full hp, collider re-enabled, object active, any leftover
    /// burning effect hidden and the flash turned off.
    /// </summary>
    void reset()
    {
        hp = hpMax;

        col.enabled = true;

        gameObject.SetActive(true);

        if(deadBarningObj != null)
        {
            deadBarningObj.SetActive(false);
        }

        setFlashDisable();
    }
}
