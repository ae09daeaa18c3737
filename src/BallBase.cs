/*
 * Moves a ball by setting its Rigidbody2D velocity, and provides velocity-shaping helpers for
 * derived ball classes. Start creates an afterimage trail bound to this object, and OnDestroy
 * removes it. Update stops and restores motion and animations across pause. While flipCnt is
 * positive, Update also forces upward travel. FixedUpdate steers the ball from input after a
 * moving flipper has hit it. It also resets the block-broken count on the first physics step of
 * each rendered frame. Collision helpers bounce off flipper contacts, clamp components to
 * velocityMax or velocityMax2, nudge motion that runs close to an axis, and randomly tilt
 * direction.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallBase : MonoBehaviour {

    [SerializeField]
    protected BallAfterImage afterImagePrefab;

    protected BallAfterImage afterImage;

    [SerializeField]
    protected Sprite afterImageSprite;

    [SerializeField]
    protected SpriteRenderer spriteRendere;

    /// <summary>
    /// Copy of the last velocity read or written through Velocity; the rigidbody remains the
    /// source.
    /// </summary>
    protected Vector2 _Velocity = Vector2.zero;

    protected Vector2 oldVelocity = Vector2.zero;

    public Vector2 Velocity {
        get {
            _Velocity = this.rb2d.velocity;
            return this.rb2d.velocity;
        }

        set {
            rb2d.velocity = value;
            _Velocity = value;
        }
    }


    /// <summary>
    /// Default per-component limit; FlipperContlor steers at velocityMax * velocityMaxFlipRate, 3.5
    /// * 1.8 = 6.3 with these defaults.
    /// </summary>
    [SerializeField]
    protected float velocityMax = 3.5f;
    [SerializeField]
    protected float velocityMaxFlipRate = 1.8f;
    /// <summary>
    /// Limit used by the deceleration helpers.
    /// </summary>
    protected float velocityMax2 = 2.5f;

    /// <summary>
    /// Degree range for the random tilt in CalcVecChange.
    /// </summary>
    [SerializeField, Tooltip("角度変更")]
    protected float chgDegMin = -3.0f;
    [SerializeField]
    protected float chgDegMax = 3.0f;

    /// <summary>
    /// Multipliers on the steering offsets while the flipper state is Wide.
    /// </summary>
    protected float velocityXRateByWide = 2.0f;
    protected float velocityYRateByWide = 2.0f;

    protected bool isPause;
    protected bool backPause;

    protected Vector2 pauseStartVelocity = Vector2.zero;

    /// <summary>
    /// Time.frameCount seen by the last FixedUpdate, used to spot the first physics step of a
    /// frame.
    /// </summary>
    protected int blockBrokenBackFrame = -1;

    [SerializeField]
    protected BoxCollider2D col2d;

    [SerializeField]
    protected Rigidbody2D rb2d;

    protected bool isFlipper;
    protected bool isMultiHitVel;
    protected bool isAlive;
    protected int wrnHitCntX = 0; // Y軸に跳ね返るのをサポート
    protected readonly float chgVelocity = 1.5f;

    protected int blockBrokenNum = 0;

    protected BallColCtrl bccSCR = null;

    protected int flipCnt = 0;  // Flipperによって移動している残量時間（ブロックに頻繁に衝突して一発では抜けていけない減速を回避する）

    protected bool flipperOnOff;

    public bool IsAlive() {
        return isAlive;
    }

    [SerializeField]
    protected List<Animator> m_animList = new List<Animator>();


	// Use this for initialization
	protected void Awake () {
        bccSCR = GetComponent<BallColCtrl>();
    }
	
	/// <summary>
	/// isAlive starts false, so Update and FixedUpdate do nothing until it becomes true.
	/// </summary>
	protected void Start () {

        // The trail is a separate object, so OnDestroy destroys it explicitly.
        afterImage = Instantiate(afterImagePrefab);
        afterImage.transform.position = Vector3.zero;
        afterImage.setInit(this.gameObject);

        Velocity = Vector2.zero;

        oldVelocity = Velocity;
        isFlipper = false;
        isAlive = false;
        isMultiHitVel = false;
        wrnHitCntX = 0;
        SetBlockBroken(0);
    }
	
	// Update is called once per frame
	protected void Update () {

        if (!isAlive) {
            return;
        }

        if (UpdatePause()) {
            return;
        }

        // Zero or downward y becomes 2 and x is kept, so (1.2, -0.5) becomes (1.2, 2); the counter
        // drops once per unpaused frame.
        if (flipCnt > 0) {
            if (Velocity.y <= 0) {
                Vector2 vel = Velocity;
                const float KEEPVEL = 2.0f; // 最低速度の保障
                vel.y = KEEPVEL;
                Velocity = vel;
            }
            --flipCnt;
        }
    }

    protected void FixedUpdate() {

        if (!isAlive) {
            return;
        }

        if (isPause) {
            return;
        }

        // Steering only runs after a moving-flipper hit, and not while multi-hit velocity is on.
        if (isFlipperController())
        {
            FlipperContlor();
        }

        // ブロック連続で後続は0回目になる
        if (blockBrokenBackFrame != Time.frameCount) {
            SetBlockBroken(0);
        }
        // Several physics steps can run in one rendered frame; only the first resets the count, so
        // breaks within the same frame add up.
        blockBrokenBackFrame = Time.frameCount;
    }

    protected void OnDestroy() {
        if(afterImage != null) {
            Destroy(afterImage.gameObject);
        }
    }

    public void SetBlockBroken(int num) {
        blockBrokenNum = num;
    }

    public int GetBlockBroken() {
        return blockBrokenNum;
    }


    protected Vector2 colliedBlock(Vector2 velocity) {
        return velocity;    
    }

    /// <summary>
    /// 衝突時
    /// </summary>
    protected Vector2 colliedFlipper(Vector2 vel,Collision2D col)
    {
        Vector2 nowVelocity = vel;
        // Only the first contact's normal is used.
        Vector2 normal = col.contacts[0].normal;
        float upDot = Vector3.Dot(nowVelocity.normalized, Vector3.up); // 真上に速度があるかどうか
        float flype = Vector3.Dot(normal, nowVelocity.normalized); // 指から来ているかどうかの判定

        // 単純反射がしづらい場合の反発

        if (upDot == 1f) // 真上から来るとき、右か左で曲げる
        {
            // Exactly upward travel leaves along the contact normal turned -10 degrees about z, at
            // the same speed.
            nowVelocity = Quaternion.AngleAxis(-10, Vector3.forward) * normal * nowVelocity.magnitude;
        }
        else if (flype == -1f)  // 指からくるとき、反発した方向には飛ばない
        {
            // Travel straight against the normal is sent back along it at the same speed; every
            // other case keeps its velocity.
            nowVelocity = normal * nowVelocity.magnitude;
        }

        // ボールの残像を出す
        if (!isFlipper)
        {
            // The first hit while the flipper is moving starts the trail; later hits skip this
            // query until isFlipper clears.
            isFlipper = GamePlayer.getFlipperMoveState();
            if (isFlipper)
            {
                afterImage.setCreate(true);
                flipperOnOff = true;
            }
        }


        // サウンド
        AudioManager.playSe("Effect1");


        return nowVelocity;
    }

    protected void adjustCollidePos(ContactPoint2D point)
    {
        Vector3 wkPos = transform.position;
        float chgPos;
        float chgPosY = 0f;

        //横位置の調整
        if (point.normal.x > 0)
        {
            chgPos = point.point.x - wkPos.x + col2d.size.x * 2.8f / 2;
            wkPos.x = wkPos.x - chgPos;
        }
        else if (point.normal.x < 0)
        {
            chgPos = point.point.x - wkPos.x - col2d.size.x * 2.8f / 2;
            wkPos.x = wkPos.x + chgPos;
        }
        //縦位置の調整
        if (point.normal.y > 0)
        {
            chgPosY = point.point.y - wkPos.y + col2d.size.y * 2.8f / 2;
            wkPos.y = wkPos.y - chgPosY;
        }
        else if (point.normal.y < 0)
        {
            chgPosY = point.point.y - wkPos.y - col2d.size.y * 2.8f / 2;
            wkPos.y = wkPos.y + chgPosY;
        }
    }

    /// <summary>
    /// Each component snaps to plus or minus velocityMax when its size is above the limit or below
    /// half of it. With 3.5: 5 becomes 3.5, 1 becomes 3.5, 2 stays, -0.5 becomes -3.5 and 0 becomes
    /// +3.5. Every result therefore has size between 1.75 and 3.5.
    /// </summary>
    protected Vector2 adjustVelocityDefault(Vector2 velocity)
    {
        Vector2 vel = velocity;
        if (vel.x > velocityMax || (vel.x >= 0 && vel.x < velocityMax / 2))
        {
            vel.x = velocityMax;
        }
        if (vel.x < -velocityMax || (vel.x <= 0 && vel.x > -velocityMax / 2))
        {
            vel.x = -velocityMax;
        }
        if (vel.y > velocityMax || (vel.y >= 0 && vel.y < velocityMax / 2))
        {
            vel.y = velocityMax;
        }
        if (vel.y < -velocityMax || (vel.y <= 0 && vel.y > -velocityMax / 2))
        {
            vel.y = -velocityMax;
        }
        return vel;
    }

    /// <summary>
    /// Same rule with velocityMax2, so with 2.5 every component ends between 1.25 and 2.5 in size.
    /// </summary>
    protected Vector2 adjustVelocityDeceleration(Vector2 velocity)
    {
        Vector2 vel = velocity;
        if (vel.x > velocityMax2 || (vel.x >= 0 && vel.x < velocityMax2 / 2))
        {
            vel.x = velocityMax2;
        }
        if (vel.x < -velocityMax2 || (vel.x <= 0 && vel.x > -velocityMax2 / 2))
        {
            vel.x = -velocityMax2;
        }
        if (vel.y > velocityMax2 || (vel.y >= 0 && vel.y < velocityMax2 / 2))
        {
            vel.y = velocityMax2;
        }
        if (vel.y < -velocityMax2 || (vel.y <= 0 && vel.y > -velocityMax2 / 2))
        {
            vel.y = -velocityMax2;
        }
        return vel;
    }

    /// <summary>
    /// Only caps component sizes at velocityMax; slow components stay slow.
    /// </summary>
    protected Vector2 adjustVelocityDefaultMax(Vector2 velocity)
    {
        Vector2 vel = velocity;
        if (vel.x > velocityMax)
        {
            vel.x = velocityMax;
        }
        if (vel.x < -velocityMax)
        {
            vel.x = -velocityMax;
        }
        if (vel.y > velocityMax)
        {
            vel.y = velocityMax;
        }
        if (vel.y < -velocityMax)
        {
            vel.y = -velocityMax;
        }
        return vel;
    }

    protected Vector2 adjustVelocityDecelerationMax(Vector2 velocity)
    {
        Vector2 vel = velocity;
        if (vel.x > velocityMax2)
        {
            vel.x = velocityMax2;
        }
        if (vel.x < -velocityMax2)
        {
            vel.x = -velocityMax2;
        }
        if (vel.y > velocityMax2)
        {
            vel.y = velocityMax2;
        }
        if (vel.y < -velocityMax2)
        {
            vel.y = -velocityMax2;
        }
        return vel;
    }

    /// <summary>
    /// With isOpenFlipper, col must be non-null. The direction runs from the flipper to the
    /// contact. Its unsigned angle from the x axis is clamped to 40 to 140 degrees and gives a
    /// unit-speed vector: a contact straight above gives (0, 1), and one at 20 degrees is lifted to
    /// 40.
    /// </summary>
    protected Vector2 adjustVelocityHitFlipper(Vector2 vel, Vector2 oldVel, Collision2D col = null, bool isOpenFlipper = false)
    {
        Vector2 ret = vel;
        Vector2 newVel = vel;
        if (isOpenFlipper)
        {
            Vector2 flipperPos = GamePlayer.Instatns.GetFlipperObj().transform.position;
            Vector2 hitPos = col.contacts[0].point;
            float angle = Vector3.Angle(hitPos - flipperPos, Vector2.right);
            angle = Mathf.Clamp(angle, 40f, 140f);

            newVel = Quaternion.AngleAxis(angle, Vector3.forward) * Vector2.right;
        }

        // A non-upward result has its y flipped. If the old y was not negative, the old velocity
        // is restored and the ball goes to the PLAYERINSIDE layer for 0.5 s through BallColCtrl. A
        // y still within 0.01 of zero becomes 2.
        if (newVel.y <= 0)
        {
            // 下にまっすぐ行くのはなしなので反転させる
            newVel.y = newVel.y * -1;

            //もし閉じかかっていたら速度を復活させる
            if (oldVel.y >= 0)
            {
                newVel.x = oldVel.x;
                newVel.y = oldVel.y;
                bccSCR.Set(0.5f);
            }

            //それでも速度が復活しなかったら下限値に修正。
            if (-0.01f <= newVel.y && newVel.y <= 0.01f)
            {
                newVel.y = 2f;
            }

        }

        ret = newVel;

        return ret;
    }

    /// <summary>
    /// Uses |x| ≤ 0.1 on two calls in a row to set x to 1.5 and restart the count. |y| ≤ 0.3 sets y
    /// to 1.5 at once, dropping its sign, so (0.05, -0.2) gets y = 1.5.
    /// </summary>
    protected Vector2 adjustVelocityNearlyXYAxis(Vector2 velocity)
    {
        float chgCnt = Mathf.Abs(velocity.x);


        if (chgCnt <= 0.1f)
        {
            wrnHitCntX++;
            if (wrnHitCntX >= 2)
            {
                velocity.x = chgVelocity;
                wrnHitCntX = 0;
            }
        }
        else
        {
            wrnHitCntX = 0;
        }

        float chgCntY = Mathf.Abs(velocity.y);
        if(chgCntY <= 0.3f) {
            velocity.y = chgVelocity;
        }
        return velocity;
    }

    protected Vector2 addRangeVelocity(Vector2 velocity)
    {
        Vector2 v = velocity;

        return v;
    }

    /// <summary>
    /// The first paused frame saves the velocity. Every paused frame zeroes velocity and stops
    /// listed animators. The first unpaused frame restores the saved velocity. The isPause value
    /// set here is the one FixedUpdate reads.
    /// </summary>
    protected bool UpdatePause()
    {
        isPause = false;
        if (GameSystem.instance.GetGameStatus() == GameSystem.GameState.PAUSE)
        {
            isPause = true;
        }

        if (isPause)
        {
            if (!backPause)
            {
                pauseStartVelocity = Velocity;
            }

            Velocity = Vector2.zero;

            backPause = true;

            if(m_animList != null) {
                foreach (var anim in m_animList) {
                    anim.speed = 0;
                }
            }
            return true;

        }

        if (backPause)
        {
            Velocity = pauseStartVelocity;
        }

        backPause = false;

        if(m_animList != null) {
            foreach (var anim in m_animList) {
                anim.speed = 1;
            }
        }

        return false;
    }

    protected bool isFlipperController()
    {
        if (isFlipper && !isMultiHitVel)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Zero input distance means no offset. Positive distance uses averageDeg -2 and degDeference
    /// 1. Negative distance uses 2 and -1 and adds 1 to the angle; Wide doubles the offsets.
    /// Negative input at 90 degrees gives deg1 = 93 and deg2 = 90. The int casts truncate, and
    /// GetCos(deg1) and GetSin(deg2) form the direction, scaled to maxDeg.
    /// </summary>
    protected void FlipperContlor()
    {
        float distance = InputEx.distance;
        Vector2 pos = new Vector2(distance, 0);

            float averageDeg = 2;
            float degDeference = -1;
            float maxDeg = velocityMax * velocityMaxFlipRate;

            //中央
            if (pos.x == 0)
            {
                averageDeg = 0;
                degDeference = 0;
            }
            //left
            if (pos.x > 0)
            {
                averageDeg *= -1;
                degDeference *= -1;
            }

        if(GamePlayer.getFlipperState() == Flipper.FlipperState.Wide) {
            averageDeg = averageDeg * velocityXRateByWide;
            degDeference = degDeference * velocityYRateByWide;
        }

        float nowDegree;


        nowDegree = Mathf.Atan2(Velocity.y, Velocity.x) * Mathf.Rad2Deg;
        if (pos.x < 0)
        {
            nowDegree += 1;
        }
        nowDegree = (nowDegree + 360) % 360;

        int deg1 = (int)(nowDegree + averageDeg);
        deg1 = (deg1 + 360) % 360;
        int deg2 = (int)(nowDegree + degDeference);
        deg2 = (deg2 + 360) % 360;


        float cosDeg1 = SinCosTbl.GetCos(deg1);
        float sinDeg2 = SinCosTbl.GetSin(deg2);
        string displayStr = string.Format("FPS:{0:F5} , {1:F5}", deg1, deg2);
        DebugScreen.setText((int)Debug_Type.ROW0, displayStr);
        Velocity = chgVelocitySpeed(new Vector3(cosDeg1, sinDeg2, 0), maxDeg);
    }

    // ランダムな角度を生成する
    protected Vector2 CalcVecChange(Vector2 vel)
    {
        Vector2 velocity = vel;
        float minDeg = chgDegMin;
        float maxDeg = chgDegMax;
        float degree = Random.Range(minDeg, maxDeg);

        float nowDegree = Mathf.Atan2(vel.y, vel.x) * Mathf.Rad2Deg;
        //まずは0～360に範囲を収めて
        nowDegree = (nowDegree + 360) % 360;
        nowDegree += degree;
        nowDegree = (nowDegree + 360) % 360;

        Quaternion rot = Quaternion.Euler(0, 0, degree);
        Vector2 ret = rot * vel;

        velocity = ret;
        return velocity;
    }

    /// <summary>
    /// The incoming angle is ignored: speed 3 on normal (0, 1) returns (0, 3).
    /// </summary>
    protected Vector3 reflectVelocity(Vector3 vec, Collision2D hitcol)
    {
        Vector3 ret; //返り値の方向ベクトル
        Vector2 normal = hitcol.contacts[0].normal; //反射面の法線
        Vector2 length = normal * vec.magnitude; //Abs(入射ベクトル)*法線

        ret = length;
        return ret;
    }

    /// <summary>
    /// A zero vector normalizes to zero, so the result is zero too.
    /// </summary>
    protected Vector3 chgVelocitySpeed(Vector3 vec, float length)
    {
        Vector3 wk = vec.normalized;
        return wk * length;
    }

}
