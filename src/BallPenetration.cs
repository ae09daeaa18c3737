/*
 * Decides whether the ball passes through an object it hit. The decision uses the flipper's
 * penetration type and two flags set from outside. NORMAL-type passes are counted against a
 * power-based limit. isPenetration also records in numberRelease whether a NORMAL penetration was
 * stopped, which NumberRelease reports afterwards. InitPenetration resets the count, and
 * isPenetrationMH applies only the type and flag checks.
 */
using UnityEngine;

/// <summary>
/// ブロックの貫通の管理
/// </summary>
public class BallPenetration : MonoBehaviour {

    // 貫通回数を数えるよう
    private int penetCnt;

    /// <summary>
    /// With NORMAL type, a set downflgPenetProc or a cleared flipperflg blocks penetration.
    /// </summary>
    private bool downflgPenetProc;

    private bool flipperflg;

    /// <summary>
    /// True at the start of every isPenetration call; only NORMAL-type stops set it false.
    /// </summary>
    private bool numberRelease = true;

	// Use this for initialization
	void Awake () {
        penetCnt = 0;
    }
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void InitPenetration()
    {
        penetCnt = 0;
    }

    /// <summary>
    /// ブロック個数加算フラグ
    /// </summary>
    public bool NumberRelease()
    {
        return numberRelease;
    }


    public void setDownflgPenetProc(bool flag)
    {
        downflgPenetProc = flag;
    }

    public void setFlipperflg(bool flag)
    {
        flipperflg = flag;
    }


    /// <summary>
    /// 対象が貫通対象かどうかの判定
    /// </summary>
    public bool isPenetration(GameObject hitObj)
    {
        //貫通時にたまがどこかの状態にいたら
        numberRelease = true;
        PENETRATION_TYPE.Type flipperPenetType = GamePlayer.GetFlipperPenetationType();
        // NONE never penetrates and leaves numberRelease true.
        if (flipperPenetType == PENETRATION_TYPE.Type.NONE)
            return false;

        // 上ボタンが押されている時に共通系貫通の場合
        if (downflgPenetProc && flipperPenetType == PENETRATION_TYPE.Type.NORMAL)
        {
            numberRelease = false;
            return false;
        }

        // 指が閉じている時に共通系貫通の場合
        if (!flipperflg && flipperPenetType == PENETRATION_TYPE.Type.NORMAL)
        {
            numberRelease = false;
            return false;
        }

        //本体側のコライダーに当たっていたら貫通する
        if (hitObj.layer == (int)LAYER_TAG.PLAYER)
            return true;

        //止め部分に当たっている状態だったら共通系貫通怒らない
        PenetReleaseObj releaseObj = hitObj.GetComponent<PenetReleaseObj>();
        // Reached only off the player layer: a PenetReleaseObj stops NORMAL penetration, while
        // other types go on to the PenetObj check.
        if (releaseObj != null)
            if (flipperPenetType == PENETRATION_TYPE.Type.NORMAL)
            {
                numberRelease = false;
                return false;
            }

        PenetObj scr = hitObj.GetComponent<PenetObj>();
        if (scr == null)
            return false;

        // Relies on enum order: a flipper type at or above the block's type penetrates.
        PENETRATION_TYPE.Type type = scr.GetType();
        //Flipper貫通タイプがブロック貫通タイプより大きい時
        if (flipperPenetType >= type)
        {
            // ボールの強さ
            int power = UserData.PlayCharaInfo.Power;
            // Only NORMAL passes are counted. With a limit of 3, the first three pass and the
            // fourth stops; a limit of 0 stops at once. Other types pass without a limit.
            int maxPenetCnt = ConfigTable.GetPenetNum(power);

            if (flipperPenetType == PENETRATION_TYPE.Type.NORMAL)
            {
                //貫通回数より超えていたら止める
                if (penetCnt >= maxPenetCnt)
                {
                    numberRelease = false;
                    return false;
                }


                penetCnt++;
            }


            return true;
        }

        return false;
    }

    /// <summary>
    /// マルチヒット中に貫通可能かどうかの判定
    /// </summary>
    public bool isPenetrationMH()
    {
        // Ignores the hit object, the counter and numberRelease; any case past the NONE and flag
        // checks returns true.
        PENETRATION_TYPE.Type flipperPenetType = GamePlayer.GetFlipperPenetationType();
        if (flipperPenetType == PENETRATION_TYPE.Type.NONE)
            return false;

        // 上ボタンが押されている時に共通系貫通の場合
        if (downflgPenetProc && flipperPenetType == PENETRATION_TYPE.Type.NORMAL)
        {
            return false;
        }

        // 指が閉じている時に共通系貫通の場合
        if (!flipperflg && flipperPenetType == PENETRATION_TYPE.Type.NORMAL)
        {
            return false;
        }

        return true;
    }
}
