/*
 * Runs one of four child enemies owned by a Boss_00, each in a numbered slot that sets its depth,
 * entry spot and timing. Boss_00 calls setup once, then setPop to bring it in and setPatternB or
 * setPatternC to run an attack route; each rebuilds the base class's moveSequence and plays it.
 * Every route ends in moveEnd, which gives the child the slot number of the spot it stopped at.
 * Ball hits go to colliedBall, and death runs a one-second timer through updateDeadFunc; while
 * that is set, pop and attack calls do nothing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class Boss_00Child : BossStageEnemyBase
{
    /// <summary>
    /// Indices into animators: slot 0 drives the head, slot 1 the body.
    /// </summary>
    private const int HEAD = 0;
    private const int BODY = 1;

    // 本体
    private Boss_00 boss;

    /// <summary>
    /// Collider stays off from setup until the pop route finishes, and is turned off again on death
    /// and in reset.
    /// </summary>
    [SerializeField]
    [Header ("Boss_00Child")]
    private PolygonCollider2D col;
    [SerializeField]
    private GameObject burnPrefab;
    /// <summary>
    /// Burn effect is made on the first death and reused afterwards; it has no parent, so OnDestroy
    /// destroys it separately.
    /// </summary>
    private GameObject burnObj;

    /// <summary>
    /// Seconds since setDead; updateDead hides the object once this exceeds deadTime.
    /// </summary>
    private float deadTimer;
    private float deadTime = 1f;
    // 生成場所
    private int index = 0;

    /// <summary>
    /// Cleared on the first setPatternB build, so the very first B route opens with a plain 0.5
    /// pause instead of an attack.
    /// </summary>
    private bool isFirst = true;

    public Boss_00Child()
    {
    }

    private void Update()
    {
        // When paused, base.Update is skipped for the whole frame.
        if (pause())
        {
            return;
        }

        base.Update();
    }

    private void OnDestroy()
    {
        base.OnDestroy();

        if (burnObj != null)
        {
            GameObject.Destroy(burnObj);
        }
    }

    // Boss_00からの参照を渡す
    public void setup(Boss_00 boss, int index)
    {
        // Must be set before setPop, since reset reads boss.transform.
        this.boss = boss;

        setIndex(index);

        // Each child gets its own instance of flashMaterial, so changes made through it do not
        // reach other children.
        setFlashMaterial (GameObject.Instantiate (flashMaterial));

        // Ball collisions are routed to colliedBall.
        colliedBallFunc = colliedBall;

        // Stays untouchable until the pop route's last callback.
        collisionOff();

        setup();
    }

    // 生成場所に
    private void setIndex(int index)
    {
        this.index = index;

        Vector3 pos = transform.position;
        // Depth follows the slot: slot 2 sits at z = -2. Routes read this z when they are built.
        pos.z = this.index * -1;
        transform.position = pos;
    }

    // 登場
    public void setPop()
    {
        // setDead sets updateDeadFunc, so a dying child ignores pop orders until updateDead clears
        // it.
        if (updateDeadFunc != null)
        {
            return;
        }

        reset ();

        resetMoveSequence(false);

        setPopTween ();

        moveSequence.Play ();
    }

    private void setPopTween()
    {
        float waitTime = 0f;
        // Starts from the current position so z is kept; only x and y are replaced.
        Vector3 target = transform.position;

        switch (index)
        {
            // Outer slots 0 and 3 start at once, inner slots 1 and 2 after 0.5.
            case 0:
                waitTime = 0f;
                target.x = -1.6f;
                target.y = 2.15f;
                break;
            case 1:
                waitTime = 0.5f;
                target.x = -0.7f;
                target.y = 2.6f;
                break;
            case 2:
                waitTime = 0.5f;
                target.x = 0.7f;
                target.y = 2.6f;
                break;
            case 3:
                waitTime = 0f;
                target.x = 1.6f;
                target.y = 2.15f;
                break;
        }
        // A zero-distance X step, here used only for its duration of waitTime before the child is
        // activated.
        moveSequence.Append (getMoveXTweener (0f, waitTime * actionRate, true));
        moveSequence.AppendCallback (activeOn);
        moveSequence.Append (getMoveTweener (target, 0.75f * actionRate, false));
        // Trailing pause balances the leading one so all slots reach the pop animation together:
        // slot 0 takes 0 + 0.75 + 1.0 and slot 1 takes 0.5 + 0.75 + 0.5, both 1.75 before
        // actionRate.
        moveSequence.Append (getMoveXTweener (0f, (0.5f + (0.5f - waitTime)) * actionRate, true));
        moveSequence.AppendCallback (setBodyAnimPop);
        // Hits count only once the child is in place.
        moveSequence.AppendCallback (collisionOn);
    }

    // 攻撃(フェイザー)
    public void setPatternB()
    {
        if (updateDeadFunc != null)
        {
            return;
        }

        resetMoveSequence(false);

        setPatternBTween ();

        moveSequence.Play ();
    }

    private void setPatternBTween()
    {
        float posZ = transform.position.z;
        // 移動
        Vector3[] path = null;
        float waitTime = 0f;
        float pathTime = 0f;
        // Fills path, waitTime and pathTime for the current slot.
        getMoveToCenter (ref path, ref waitTime, ref pathTime);

        // Read before moveEnd renumbers the slot, so this is where the route will finish.
        Vector3 defaultPos = returDefaultPos ();

        float placeSetTime = 0f;
        // Return time to the end spot; the final pad subtracts it again.
        switch (index) {
        case 0:
            placeSetTime = 2.5f;
            break;
        case 1:
            placeSetTime = 1.5f;
            break;
        case 2:
            placeSetTime = 1f;
            break;
        case 3:
            placeSetTime = 2f;
            break;
        }
        // 攻撃
        {
            // From world 3 up, later runs split the 0.5 opening into two 0.25 steps with the
            // attack fired between them; otherwise a plain 0.5 pause keeps the same timing.
            if (!isFirst) {
                if (worldId >= 3) {
                    moveSequence.AppendCallback (setAttackAnimation);
                    moveSequence.Append (getMoveXTweener (0f, 0.25f * actionRate, true));
                    moveSequence.AppendCallback (setAttackPatternB);
                    moveSequence.Append (getMoveXTweener (0f, 0.25f * actionRate, true));
                } else {
                    moveSequence.Append (getMoveXTweener (0f, 0.5f * actionRate, true));
                }
            } else {
                isFirst = false;
                moveSequence.Append (getMoveXTweener (0f, 0.5f * actionRate, true));
            }
        }
        moveSequence.Append (getMoveXTweener (0f, waitTime * actionRate, true));
        // waitTime staggers the slots before the path: slot 2 waits 2.5, slot 0 none.
        moveSequence.Append (getPathTweener (path, pathTime * actionRate,PathType.CatmullRom, false));

        // Zigzag with the same durations for every slot, so the staggered start keeps the children
        // spread out along it.
        moveSequence.Append (getMoveYTweener (2.8f, 1.25f * actionRate, false));
        moveSequence.Append (getMoveXTweener (-1.45f, 1.25f * actionRate, false));

        moveSequence.Append (getMoveYTweener (0.55f, 1.75f * actionRate, false));
        moveSequence.Append (getMoveXTweener (1.45f, 2.5f * actionRate, false));

        moveSequence.Append (getMoveYTweener (2.8f, 1.75f * actionRate, false));
        moveSequence.Append (getMoveXTweener (-1.45f, 2.5f * actionRate, false));

        moveSequence.Append (getMoveYTweener (0.55f, 2f * actionRate, false));

        moveSequence.Append (getMoveTweener (new Vector3(-0.8f, 0.55f, posZ), 0.5f * actionRate, false));

        moveSequence.Append (getMoveTweener (new Vector3(0.8f, 2.8f, posZ), 1.5f * actionRate, false));
        moveSequence.Append (getMoveTweener (new Vector3(1.45f, 2.8f, posZ), 0.5f * actionRate, false));
        moveSequence.Append (getMoveYTweener (0.55f, 1.5f * actionRate, false));

        // Straight-line path through three points, the mirror of the three single moves just
        // before it.
        moveSequence.Append (getPathTweener (getPatternBTargetLeft(), 2.5f * actionRate, PathType.Linear, false));

        moveSequence.Append (getMoveYTweener (0.55f, 1.5f * actionRate, false));
        moveSequence.Append (getMoveXTweener (1.45f, 1.75f * actionRate, false));

        moveSequence.Append (getMoveYTweener (1.75f, 1.25f * actionRate, false));
        moveSequence.Append (getMoveTweener (defaultPos, placeSetTime * actionRate, false));
        // Pad chosen so waitTime + placeSetTime + pad is always 5; slot 1 has 1.5 + 1.5 + 2.0,
        // slot 0 has 0 + 2.5 + 2.5, so total length differs only by pathTime.
        moveSequence.Append (getMoveXTweener (0f, (2.5f - waitTime + (2.5f - placeSetTime)) * actionRate, true));

        // Closing attack, again only from world 3 up.
        if (worldId >= 3) {
            moveSequence.AppendCallback (setAttackAnimation);
            moveSequence.Append (getMoveXTweener (0f, 0.25f * actionRate, true));
            moveSequence.AppendCallback (setEndAttackPatternB);
        }

        // Last step, so the slot number changes only after the child reaches returDefaultPos.
        moveSequence.AppendCallback (moveEnd);
    }

    /// <summary>
    /// Right-bound counterpart of getPatternBTargetLeft, with x mirrored.
    /// </summary>
    private Vector3[] getPatternBTargetRight()
    {
        float z = transform.position.z;

        Vector3[] path = {
            new Vector3(-0.8f, 0.55f, z),
            new Vector3(0.8f, 2.8f, z),
            new Vector3(1.45f, 2.8f, z),
        };

        return path;
    }

    private Vector3[] getPatternBTargetLeft()
    {
        // Uses the current z so the path keeps this slot's depth.
        float z = transform.position.z;

        Vector3[] path = {
            new Vector3(0.8f, 0.55f, z),
            new Vector3(-0.8f, 2.8f, z),
            new Vector3(-1.45f, 2.8f, z),
        };

        return path;
    }

    private void setAttackPatternB()
    {
        // Worlds 1, 2 and any other value add no attack.
        switch (worldId) {
        case 1:
        case 2:
            break;
        case 3:
            setStartAttackPatternB_w3();
            break;
        case 4:
            setStartAttackPatternB_w4();
            break;
        default:
            break;
        }
    }

    private void setStartAttackPatternB_w3()
    {
        resetAtkList();

        Vector2 offsetPos = new Vector2 (0f, -0.25f);
        float taskStartTime = 0f;
        // Per-slot start offsets 0, 0.1, 0.05 and 0.15, scaled by actionRate, so the four children
        // do not fire at the same instant.
        switch (index) {
        case 0:
            taskStartTime = 0f;
            break;
        case 1:
            taskStartTime = 0.1f;
            break;
        case 2:
            taskStartTime = 0.05f;
            break;
        case 3:
            taskStartTime = 0.15f;
            break;
        }
        taskStartTime *= actionRate;
        
        atkList.Add (new AttackInfo(gameObject, offsetPos, 0f, 2.5f, true, false, null, null, taskStartTime));
    }

    private void setStartAttackPatternB_w4()
    {
        resetAtkList();
        
        Vector2 offsetPos = new Vector2 (0f, -0.25f);
        float taskStartTime = 0f;
        switch (index) {
        case 0:
            taskStartTime = 0f;
            break;
        case 1:
            taskStartTime = 0.1f;
            break;
        case 2:
            taskStartTime = 0.05f;
            break;
        case 3:
            taskStartTime = 0.15f;
            break;
        }
        taskStartTime *= actionRate;
        
        atkList.Add (new AttackInfo(gameObject, offsetPos, 0f, 4f, true, false, null, null, taskStartTime));
        // The second entry uses a fixed 0.1 start that is not scaled by actionRate.
        atkList.Add (new AttackInfo(gameObject, offsetPos, 0f, 2f, true, false, null, null, 0.1f));
    }

    private void setEndAttackPatternB()
    {
        // Same world split as setAttackPatternB.
        switch (worldId) {
        case 1:
        case 2:
            break;
        case 3:
            setEndAttackPatternB_w3();
            break;
        case 4:
            setEndAttackPatternB_w4();
            break;
        default:
            break;
        }
    }


    private void setEndAttackPatternB_w3()
    {
        // Queues the same entry as setStartAttackPatternB_w3.
        resetAtkList();
        
        Vector2 offsetPos = new Vector2 (0f, -0.25f);
        float taskStartTime = 0f;
        switch (index) {
        case 0:
            taskStartTime = 0f;
            break;
        case 1:
            taskStartTime = 0.1f;
            break;
        case 2:
            taskStartTime = 0.05f;
            break;
        case 3:
            taskStartTime = 0.15f;
            break;
        }
        taskStartTime *= actionRate;
        
        atkList.Add (new AttackInfo(gameObject, offsetPos, 0f, 2.5f, true, false, null, null, taskStartTime));
    }
    
    private void setEndAttackPatternB_w4()
    {
        // Queues the same entries as setStartAttackPatternB_w4.
        resetAtkList();
        
        Vector2 offsetPos = new Vector2 (0f, -0.25f);
        float taskStartTime = 0f;
        switch (index) {
        case 0:
            taskStartTime = 0f;
            break;
        case 1:
            taskStartTime = 0.1f;
            break;
        case 2:
            taskStartTime = 0.05f;
            break;
        case 3:
            taskStartTime = 0.15f;
            break;
        }
        taskStartTime *= actionRate;
        
        atkList.Add (new AttackInfo(gameObject, offsetPos, 0f, 4f, true, false, null, null, taskStartTime));
        atkList.Add (new AttackInfo(gameObject, offsetPos, 0f, 2f, true, false, null, null, 0.1f));
    }

    // 攻撃(セル)
    public void setPatternC()
    {
        if (updateDeadFunc != null)
        {
            return;
        }

        resetMoveSequence(false);
        
        setPatternCTween();

        moveSequence.Play ();
    }

    private void setPatternCTween()
    {
        Vector3[] path = null;
        float waitTime = 0f;
        float pathTime = 0f;
        getMoveToCenter (ref path, ref waitTime, ref pathTime);

        Vector3[] circlePath = getCircleMotion (new Vector3 (0f, 1.3f, 0f), 1.45f, 16, 135f, 45f, true);

        float posZ = transform.position.z;

        Vector3 defaultPos = returDefaultPos ();

        float placeSetTime = 0f;
        // Return times differ from pattern B, but the final pad still cancels them.
        switch (index) {
        case 0:
            placeSetTime = 1f;
            break;
        case 1:
            placeSetTime = 2f;
            break;
        case 2:
            placeSetTime = 2.5f;
            break;
        case 3:
            placeSetTime = 1.5f;
            break;
        }

        moveSequence.Append (getMoveXTweener (0f, 0.5f * actionRate, true));
        moveSequence.Append (getMoveXTweener (0f, waitTime * actionRate, true));
        moveSequence.Append (getPathTweener (path, pathTime * actionRate,PathType.CatmullRom, false));
        
        moveSequence.Append (getMoveYTweener (2.8f, 1.25f * actionRate, false));
        moveSequence.Append (getMoveXTweener (-1.45f, 1.25f * actionRate, false));
        
        moveSequence.Append (getMoveYTweener (0.55f, 2f * actionRate, false));
        moveSequence.Append (getMoveXTweener (1.45f, 2.5f * actionRate, false));
        
        moveSequence.Append (getMoveYTweener (2.8f, 2f * actionRate, false));
        moveSequence.Append (getMoveXTweener (-1.45f, 2.5f * actionRate, false));

        // Four diagonal sweeps across the field, each 2.65 before actionRate.
        moveSequence.Append (getMoveTweener (new Vector3(1.45f, 1.8f, posZ), 2.65f * actionRate, false));
        moveSequence.Append (getMoveTweener (new Vector3(-1.45f, 1.07f, posZ), 2.65f * actionRate, false));
        moveSequence.Append (getMoveTweener (new Vector3(1.45f, 0.45f, posZ), 2.65f * actionRate, false));
        moveSequence.Append (getMoveTweener (new Vector3(-1.45f, -0.3f, posZ), 2.65f * actionRate, false));
        // Rises to y 1.3, the height of the point passed to getCircleMotion, before the 16-second
        // circle path.
        moveSequence.Append (getMoveYTweener (1.3f, 1.5f * actionRate, false));

        moveSequence.Append (getPathTweener (circlePath, 16f * actionRate,PathType.CatmullRom, false));
        
        moveSequence.Append (getMoveTweener (defaultPos, placeSetTime * actionRate, false));
        // Same pad rule as pattern B: waitTime + placeSetTime + pad is always 5.
        moveSequence.Append (getMoveXTweener (0f, (2.5f - waitTime + (2.5f - placeSetTime)) * actionRate, true));
        
        moveSequence.AppendCallback (moveEnd);
    }

    private void getMoveToCenter(ref Vector3[] path, ref float waitTime, ref float pathTime)
    {
        // Arrival at (0, 1.3): slot 0 at 0 + 2.75, slot 3 at 1 + 2.75, slot 1 at 1.5 + 3.25, slot
        // 2 at 2.5 + 3.25, so they arrive in order 0, 3, 1, 2, one second apart.
        float posZ = transform.position.z;

        // An index outside 0–3 leaves path null and both times as passed in.
        switch (index)
        {
            case 0:
                waitTime = 0f;
                pathTime = 2.75f;
                path = new Vector3[] {
                    new Vector3(-1.65f, 1.1f, posZ),
                    new Vector3(-0.8f, 0.4f, posZ),
                    new Vector3(-0.2f, 0.5f, posZ),
                    new Vector3(0f, 1.3f, posZ),
                };
                break;
            case 1:
                waitTime = 1.5f;
                pathTime = 3.25f;
                path = new Vector3[] {
                    new Vector3(-1.25f, 1.1f, posZ),
                    new Vector3(-0.6f, 0.4f, posZ),
                    new Vector3(-0.2f, 0.5f, posZ),
                    new Vector3(0f, 1.3f, posZ),
                };
                break;
            case 2:
                waitTime = 2.5f;
                pathTime = 3.25f;
                path = new Vector3[] {
                    new Vector3(1.25f, 1.1f, posZ),
                    new Vector3(0.6f, 0.4f, posZ),
                    new Vector3(0.2f, 0.5f, posZ),
                    new Vector3(0f, 1.3f, posZ),
                };
                break;
            case 3:
                waitTime = 1f;
                pathTime = 2.75f;
                path = new Vector3[] {
                    new Vector3(1.65f, 1.1f, posZ),
                    new Vector3(0.8f, 0.4f, posZ),
                    new Vector3(0.2f, 0.5f, posZ),
                    new Vector3(0f, 1.3f, posZ),
                };
                break;
        }
    }

    // 定位置(登場時)
    private Vector3 returDefaultPos()
    {
        // End spot of each route: slot 1 ends at slot 2's pop spot, slot 2 at slot 3's, slot 3 at
        // slot 1's, and slot 0 returns to its own. An index outside 0–3 gives the origin.
        Vector3 defaultPos = Vector3.zero;

        float posZ = transform.position.z;

        switch (index)
        {
            case 0:
                defaultPos = new Vector3(-1.6f, 2.15f, posZ);
                break;
            case 1:
                defaultPos = new Vector3(0.7f, 2.6f, posZ);
                break;
            case 2:
                defaultPos = new Vector3(1.6f, 2.15f, posZ);
                break;
            case 3:
                defaultPos = new Vector3(-0.7f, 2.6f, posZ);
                break;
        }

        return defaultPos;
    }

    private void moveEnd()
    {
        // Renumbers to match the spot reached, 1→2, 2→3, 3→1 and 0 unchanged, in step with
        // returDefaultPos; setIndex also moves z to the new slot's depth.
        switch (index)
        {
            case 0:
                setIndex (0);
                break;
            case 1:
                setIndex (2);
                break;
            case 2:
                setIndex (3);
                break;
            case 3:
                setIndex (1);
                break;
        }
    }

    private void setDead()
    {
        // Ignores repeated calls while already dying.
        if (updateDeadFunc != null)
        {
            return;
        }

        base.setDead ();

        collisionOff ();

        animators[HEAD].Play ("Dead");
        animators[BODY].Play ("Dead");

        if (burnObj == null)
        {
            // Made once; later deaths move and reshow the same object.
            burnObj = GameObject.Instantiate (burnPrefab);
        }
        burnObj.transform.position = transform.position;
        burnObj.SetActive(true);

        AudioManager.playSe ("Effect112");

        deadTimer = 0f;

        // Non-null from here until updateDead finishes, which blocks setPop, setPatternB and
        // setPatternC.
        updateDeadFunc = updateDead;
    }

    private void updateDead()
    {
        deadTimer += Time.deltaTime;
        // With deadTime 1, the object hides on the first frame after more than one second has
        // passed.
        if (deadTimer > deadTime) {
            burnObj.SetActive (true);
            gameObject.SetActive (false);

            // Clearing it lets a later setPop bring this child back.
            updateDeadFunc = null;
        }
    }

    private void setHeadAnimPop()
    {
        animators[HEAD].Play ("Pop");
    }

    /// <summary>
    /// Called at the end of the pop route.
    /// </summary>
    public void setBodyAnimPop()
    {
        animators[BODY].Play ("Pop");
    }

    public void setAttackAnimation()
    {
        animators[BODY].Play ("Atk");
    }

    public void setWaitAnimation()
    {
        animators[BODY].Play ("Wait");
    }

    // 会話時等でモーション中断後に戻る時のリセット
    private void reset()
    {
        // Starts 0.37 above the boss while keeping this slot's depth.
        Vector3 pos = boss.transform.position;
        pos.y += 0.37f;
        pos.z = this.transform.position.z;
        this.transform.position = pos;

        // Full health again, since the child may have died before.
        hp = hpMax;
        col.enabled = false;

        if (burnObj != null)
        {
            burnObj.SetActive (false);
        }
    }


    private void activeOn()
    {
        gameObject.SetActive (true);
    }

    private void activeOff()
    {
        gameObject.SetActive (false);
    }

    private void collisionOn()
    {
        col.enabled = true;
    }

    private void collisionOff()
    {
        col.enabled = false;
    }

    public void playMove()
    {
        // Resumes the current moveSequence without rebuilding it.
        moveSequence.Play ();
    }

    private void colliedBall()
    {
        // Runs on every ball hit; setDead runs only when getDead returns true.
        if (getDead()) {
            setDead();
        }
    }
}
