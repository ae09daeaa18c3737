/*
 * Moves a wall back and forth in a straight line between startPos and endPos. There is an optional
 * delay before the first move and a pause at each end. Start places the wall at startPos, rotates
 * it to lie across the path and sizes its BoxCollider2D. CountMain runs a phase machine in which a
 * phase is active while its counter is below its limit, and finishing a phase resets the next
 * phase's counter to zero. Counters advance by one per Update, so all times are counted in frames.
 */
using UnityEngine;

public class MovingWall : MonoBehaviour
{
    public Vector3 startPos; //スタート地点
    public Vector3 endPos; //エンド地点
    public Vector2 wallSize; //壁の大きさ
    public float gamestart_time; //ゲーム開始した時に何秒待つか
    public float start_end_time; //スタート地点からエンド地点まで移動するのにかかる時間
    public float end_start_time; //エンド地点からスタート地点まで移動するのにかかる時間
    public float movestart_time; //スタート地点に到着してから次の動作するまでの時間
    public float moveend_time; //エンド地点に到着してから次の動作するまでの時間
    private float gamestart_timecount;
    private float start_end_timecount;
    private float end_start_timecount;
    private float movestart_timecount;
    private float moveend_timecount;

    // Use this for initialization
    void Start()
    {
        transform.position = startPos; //壁をスタート地点に配置

        //カウンターをリセット
        gamestart_timecount = 0;
        // Setting a counter to its limit marks that phase as done; only a phase whose counter is
        // reset to 0 becomes active. With gamestart_time at zero or below, the first leg begins at
        // once.
        start_end_timecount = start_end_time;
        end_start_timecount = end_start_time;
        movestart_timecount = movestart_time;
        moveend_timecount = moveend_time;
        if (gamestart_time <= 0)
        {
            start_end_timecount = 0;
        }

        //壁がどの方向に進むのかを決めて回転処理
        float rad = (float)System.Math.Atan2(endPos.y - startPos.y, endPos.x - startPos.x);
        float angle = rad * 180 / Mathf.PI;
        // The z rotation is the path angle plus 90 degrees. A path from (0,0) to (1,0) has angle
        // 0, giving a rotation of 90.
        transform.rotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, angle + 90);

        //壁の大きさを調整
        GetComponent<BoxCollider2D>().size = wallSize;
    }

    void Update()
    {
        CountMain();
    }

    void CountMain()
    {
        //ゲーム開始
        if (gamestart_time > gamestart_timecount)
        {
            gamestart_timecount++;

            //ゲーム開始からタイムを数えて一定数行ったら移動処理
            if (gamestart_time <= gamestart_timecount)
            {
                gamestart_timecount = gamestart_time;
                start_end_timecount = 0;
            }
        }

        //スタートからエンドまで
        else if (start_end_time > start_end_timecount)
        {
            // Interpolates linearly by frame: with start_end_time 60 and a counter of 30, the wall
            // is halfway. The position is set before the increment, and the last step snaps the
            // wall exactly to endPos.
            float x = (endPos.x - startPos.x) / start_end_time * start_end_timecount;
            float y = (endPos.y - startPos.y) / start_end_time * start_end_timecount;
            float z = (endPos.z - startPos.z) / start_end_time * start_end_timecount;
            transform.position = new Vector3(startPos.x + x, startPos.y + y, startPos.z + z);
            start_end_timecount++;

            //定数行ったら動作処理
            if (start_end_time <= start_end_timecount)
            {
                transform.position = endPos;
                start_end_timecount = start_end_time;
                moveend_timecount = 0;
                // A zero end pause skips straight to the return leg.
                if (moveend_time <= 0)
                {
                    end_start_timecount = 0;
                }
            }
        }

        //エンドからスタートまで
        else if (end_start_time > end_start_timecount)
        {
            float x = (startPos.x - endPos.x) / end_start_time * end_start_timecount;
            float y = (startPos.y - endPos.y) / end_start_time * end_start_timecount;
            float z = (startPos.z - endPos.z) / end_start_time * end_start_timecount;
            transform.position = new Vector3(endPos.x + x, endPos.y + y, endPos.z + z);
            end_start_timecount++;

            //定数行ったら動作処理
            if (end_start_time <= end_start_timecount)
            {
                transform.position = startPos;
                end_start_timecount = end_start_time;
                movestart_timecount = 0;
                // A zero start pause skips straight to the next outward leg.
                if (movestart_time <= 0)
                {
                    start_end_timecount = 0;
                }
            }
        }

        //スタートに到着してから予め設定した時間数えて動作処理
        else if(movestart_time > movestart_timecount)
        {
            movestart_timecount++;
            if (movestart_time <= movestart_timecount)
            {
                movestart_timecount = movestart_time;
                start_end_timecount = 0;
            }
        }

        //エンドに到着してから予め設定した時間数えて動作処理
        else if (moveend_time > moveend_timecount)
        {
            moveend_timecount++;
            if (moveend_time <= moveend_timecount)
            {
                moveend_timecount = moveend_time;
                end_start_timecount = 0;
            }
        }
    }

    //プレイヤーと接触したらスルー
    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.layer != SceneLayer.DEFAULT_BALL && col.gameObject.layer != 19 && col.gameObject.layer != SceneLayer.REFLECTABLEBULLET)
        {
            return;
        }
    }

}
