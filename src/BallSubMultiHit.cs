/*
 * Child trigger of a Ball that drives the parent Ball's multi-hit counters while it overlaps other
 * colliders. FixedUpdate clears flgMHTrgHit and the trigger callbacks set it again, so Update sees
 * whether any trigger fired in the latest physics step. Without contact, the multi-hit ends once a
 * grace time runs out; each contact advances the hit interval and count. The child also copies the
 * BALL layer from its parent.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class BallSubMultiHit : MonoBehaviour {

    private BoxCollider2D boxCol;
    private GameObject ballObj;
    private Ball ballSCR;

    private bool flgMHTrgHit;

	// Use this for initialization
	void Awake () {
        boxCol = GetComponent<BoxCollider2D>();
        // Requires a parent object carrying a Ball component.
        ballObj = transform.parent.gameObject;
        ballSCR = ballObj.GetComponent<Ball>();
    }
	
	void FixedUpdate () {
        flgMHTrgHit = false;

    }

	// Update is called once per frame
	void Update () {

        //マルチヒットエリアからはみ出ている終了処理
        if (!flgMHTrgHit)
            UpdateMultiHitClear();

        //本体がボールレイヤーになったらこっちもボールレイヤーにする
        var layer = gameObject.transform.parent.gameObject.layer;
        // Only the switch to BALL is copied; other parent layers are not mirrored.
        if (layer == (int)LAYER_TAG.BALL)
            gameObject.layer = (int)LAYER_TAG.BALL;
    }

    /// <summary>
    /// マルチヒットエリアからはみ出ている終了処理
    /// </summary>
    private void UpdateMultiHitClear()
    {
        //まだマルチヒット開始していない場合は何もしない
        if (!ballSCR.isMultiHitStart())
            return;

        //マルチヒット終了フラグ。初期値は終了状態とする。
        bool isEnd = true;
        // With no recorded contact, the gap time accumulates and the multi-hit survives until it
        // passes noHitTime; for example, 0.5 s of noHitTime ends it about 0.5 s after start.
        if (ballSCR.multiHitProcCnt == 0)
        {

            // Mult時間を終了させないように時間ストップ
            ballSCR.multiHitNoHitProcTime += Time.deltaTime;
            if (ballSCR.multiHitNoHitProcTime <= ballSCR.noHitTime)
            {
                isEnd = false;
            }
        }

        if (isEnd)
        {
            ballSCR.EndMultiHit(false);
        }
    }

    /// <summary>
    /// マルチヒットのための更新処理
    /// </summary>
    private void UpdateMH()
    { 
        //マルチヒット処理受け入れフラグを初期化
        if (ballSCR.multiHitProcCnt == 0)
        {
            // Presetting the timer to a full interval makes the first contact fire a hit at once.
            ballSCR.multiHitIntervalTime = ballSCR.multiHitInterval;
            ballSCR.multiHitCnt = 0;
        }

        ballSCR.multiHitIntervalTime += Time.deltaTime;
        // Subtracting keeps the overshoot: with interval 0.1 and time 0.13, a hit fires and 0.03
        // carries over.
        if (ballSCR.multiHitIntervalTime >= ballSCR.multiHitInterval)
        {
            ballSCR.isMultiHitProc = true;

            //マルチヒット起動ダメージの回数を超えていたらマルチヒット終了
            if (ballSCR.multiHitCnt >= ballSCR.multiHitNum)
                ballSCR.EndMultiHit(true);

            ballSCR.multiHitCnt++;
            ballSCR.multiHitIntervalTime = ballSCR.multiHitIntervalTime - ballSCR.multiHitInterval;
        }

        //マルチヒット処理記録
        ballSCR.multiHitProcCnt++;
    }

    //ブロックとの当たり判定
    void OnTriggerEnter2D(Collider2D col)
    {
        CollisionHitTrg(col.gameObject);

    }

    //ブロックとの当たり判定
    void OnTriggerStay2D(Collider2D col)
    {
        CollisionHitTrg(col.gameObject);
    }

    //ブロックとの当たり判定
    void OnTriggerExit2D(Collider2D col)
    {
        CollisionHitTrg(col.gameObject);
        // Leaving a collider clears the contact flag after it is processed.
        flgMHTrgHit = false;
    }

    //トリガーが当たった
    private void CollisionHitTrg(GameObject trgObj)
    {
        flgMHTrgHit = true;

        if (!ballSCR.isMultiHitStart())
            return;

        UpdateMH();
    }
}
