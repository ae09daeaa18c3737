using UnityEngine;

/// <summary>
/// 無敵時間
/// 手前にBallがあることを表現できないので仮の仕様
/// </summary>
public class BallColCtrl : MonoBehaviour {

    private float procTime;

    // Use this for initialization
    void Awake () {
        enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
        procTime -= Time.deltaTime;
        if (procTime <= 0f) {
            gameObject.layer = (int)LAYER_TAG.BALL;
            enabled = false;
        }
    }

    /// <summary>
    /// 無敵時間を伝える
    /// </summary>
    public void Set( float noHitSec ) {
        procTime = noHitSec;
        enabled = true;
        gameObject.layer = (int)LAYER_TAG.PLAYERINSIDE;
    }
}
