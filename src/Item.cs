/*
 * Implements a falling pickup that applies one effect when it touches an object on the player
 * layer. It gets a single downward push at startup, and afterwards Update only handles pause by
 * storing and restoring the Rigidbody2D velocity. On contact, HitPlayerProc awards score
 * multiplied by the combo, counts the pickup, calls ReciveItem, plays a per-character sound and
 * destroys the item. ReciveItem dispatches on the item type to Extend, BallSpeedDown or MultiBall.
 * It then may start an item bar timer and a flipper state.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    [SerializeField]
    [Tooltip("落下速度")]
    float velocityY = -0.005f;

    [SerializeField]
    [Tooltip("アイテムタイプ")]
    ItemType.Type type;

    [SerializeField]
    [Tooltip("フリッパー効果")]
    Flipper.FlipperState flipperEfc;

    [SerializeField]
    [Tooltip("効果時間の有無")]
    bool isEfcTime;

    Animator anim;
    Rigidbody2D rb;
    Vector2 velocity;

    /// <summary>
    /// Set by whichever contact callback fires first, trigger or collision. The other callback then
    /// returns early, so the effect applies only once.
    /// </summary>
    bool isUsed;    // アイテム取得済
    protected bool isPause = false;     // ポーズフラグ
    protected bool backPause = false;   // 1つ前がポーズ
    protected Vector2 pauseStartVelocity = Vector2.zero;    // ポーズ開始時の保存速度

    // マルチボール:パワー１時のオフセットリスト
    Vector3[] multiOfsListPower1 = new Vector3[]
    {
        new Vector3(-1,0,0)
    };
    // マルチボール:パワー２時のオフセットリスト
    Vector3[] multiOfsListPower2 = new Vector3[]
    {
        new Vector3(-1,0,0),
        new Vector3( 1,0,0),
        new Vector3( 0,-1,0)
    };
    // マルチボール:パワー３時のオフセットリスト
    Vector3[] multiOfsListPower3 = new Vector3[]
    {
        new Vector3(-1, 1,0),
        new Vector3( 1, 1,0),
        new Vector3(-1,-1,0),
        new Vector3( 1,-1,0)
    };

    // エクストラマルチボール:パワー１時のオフセットリスト
    Vector3[] multiOfsListPower1Ex = new Vector3[]
    {
        new Vector3(-1,0,0)
    };
    // エクストラマルチボール:パワー２時のオフセットリスト
    Vector3[] multiOfsListPower2Ex = new Vector3[]
    {
        new Vector3(-0.6f, 0.8f,0), // ↗
        new Vector3(-1.0f,-0.3f,0), // ←
        new Vector3( 0.0f,-1.0f,0), // ↓
        new Vector3( 1.0f,-0.3f,0), // →
        new Vector3( 0.6f, 0.8f,0), // ↗
    };
    // エクストラマルチボール:パワー３時のオフセットリスト
    Vector3[] multiOfsListPower3Ex = new Vector3[]
    {
        new Vector3(-0.4f, 0.9f,0), // ↗
        new Vector3(-0.9f, 0.4f,0), // ←上
        new Vector3(-0.9f,-0.4f,0), // ←下
        new Vector3(-0.4f,-0.9f,0), // ↓
        new Vector3( 0.4f,-0.9f,0), // ↓
        new Vector3( 0.9f,-0.4f,0), // →下
        new Vector3( 0.9f, 0.4f,0), // →上
        new Vector3( 0.4f, 0.9f,0), // ↗
    };

    void Awake()
    {
        // Only the vertical component is set. Start applies it once through AddForce, and physics
        // handles the motion after that.
        velocity = new Vector2(0, velocityY);
    }

    // Use this for initialization
    void Start()
    {
        // rb is fetched before the first Update runs, and UpdatePause depends on it.
        rb = GetComponent<Rigidbody2D>();
        rb.AddForce(velocity);
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        if( UpdatePause() )
        {
            // ポーズ中は処理しない
            return ;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if( collision.gameObject.layer != (int)LAYER_TAG.PLAYER )
        {
            return ;
        }

        if( isUsed )
        {
            // 使用済の場合、アイテム効果は発揮しない。
            return ;
        }
        isUsed = true;

        HitPlayerProc( collision.gameObject );
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if( other.gameObject.layer != (int)LAYER_TAG.PLAYER )
        {
            return;
        }

        if( isUsed )
        {
            // 使用済の場合、アイテム効果は発揮しない。
            return ;
        }
        isUsed = true;

        HitPlayerProc( other.gameObject );
    }

    // プレイヤーに当たった場合の処理
    private void HitPlayerProc( GameObject playerObj )
    {
        // 衝突プレイヤーのインデックスを取得し、スコアを付与する
        int pi = 0;
        // The player index is fixed at 0. The base amount comes from ScoreManagement and is then
        // multiplied by that player's combo.
        int addScore = ScoreManagement.Instance.item;

        // コンボ掛け算
        Combo cb = GameSystem.instance.GetCombo( pi );
        addScore = cb.CalcScore( addScore );
        // 衝突プレイヤーにスコアを付与する
        GameSystem.instance.AddScore( pi, addScore );
        // アイテムカウンタ加算
        ItemMgr.instance.AddUseItemCount(1);
        // プレイヤーに効果を伝える
        ReciveItem(playerObj);

        // The sound name is built from the playing character's id; for example, id 3 gives
        // "ItemGetChr3".
        int charaId = UserData.PlayCharaInfo.CharaId;
        string soundName = "ItemGetChr" + charaId;

        AudioManager.playSe( soundName );

        // アイテムを破棄する。
        // ※ReciveItem()関数内で、自分自身を指定では実行されず、返答を求めない方法では、いきなり破棄され、
        // 　他のコードの実行が保証されないため、メソッド内での破棄処理はせずここで破棄する。
        Destroy(this.gameObject);
    }

    private bool ReciveItem( GameObject playerObj )
    {
        // GamePlayerスクリプトを親オブジェクトに持つフリッパーを取得する
        GameObject flipperObj = GamePlayer.Instatns.GetFlipperObj();
        // parentObj, the flipper's parent, is the object the effect methods search for GamePlayer
        // and main balls. It is looked up before GamePlayer.check() is tested.
        GameObject parentObj = flipperObj.transform.parent.gameObject;
        if( false == GamePlayer.check() )
        {
            return false;
        }

        int playerId = 0;
        int magicPower = UserData.PlayCharaInfo.Magic;
        bool IsCheck = false; // デバッグ用

        // 有効時間
        float efcSec = ConfigTable.GetItemEfcSec( magicPower );
 
        // 効果有効時間
        float efcTime = 0.0f;
        // 効果実施フラグ
        bool isEfectProdFlg = true;

        // フリッパー効果
        Flipper.FlipperState flipperState = Flipper.FlipperState.None;

        // アイテム種別による処理
        switch( this.type )
        {
            // NONE, WIDE, EX_WIDE and EX_SHOT do no type-specific work here. They can still apply
            // the item bar timer and flipper state below.
            case ItemType.Type.NONE:        break;
            case ItemType.Type.WIDE:        break;
            case ItemType.Type.HYPER:
                {   // ハイパーモードに入る
                    isEfectProdFlg = HyperBall( playerId, parentObj, magicPower, false);
                }
                break;
            case ItemType.Type.BALL_SPD_DOWN:
                {
                    isEfectProdFlg = BallSpeedDown(playerId, parentObj);
                }
                break;
            case ItemType.Type.MULTI_BALL:  // マルチボール
                {
                    isEfectProdFlg = MultiBall( playerId, parentObj, magicPower, false);
                }
                break;
            case ItemType.Type.EXTENED:
                {
                    isEfectProdFlg = Extend( playerId, parentObj);
                }
                break;
            case ItemType.Type.EX_WIDE:     break;  // ずっとマックス幅
            case ItemType.Type.EX_SHOT:     break;
            case ItemType.Type.EX_MULTI_BALL:
                {
                    isEfectProdFlg = MultiBall( playerId, parentObj, magicPower, true);
                }
                break;   // マルチボールの方が分裂する
        }

        // "発動時間あり"の場合
        if (isEfcTime)
            efcTime = efcSec;

        // フリッパー効果取得
        flipperState = this.flipperEfc;

        // フリッパー有効時間
        if (0 < efcTime)
        {
            // アイテムバーを取得
            ItemBar itBar = GameSystem.instance.GetItemBar( playerId);
            // The bar is keyed by the item type's integer value.
            itBar.Set((int)this.type, efcTime);
        }

        // フリッパー効果フラグの場合フリッパー状態を変更
        if (flipperState != Flipper.FlipperState.None)
        {
            GamePlayer.setFlipperState(flipperState, efcTime);
        }

        return true;
    }

    // 1-up処理
    bool Extend( int playerId, GameObject pcObj )
    {
        // Reads the stock, increments it and reads it back, so the UI shows the value GameSystem
        // holds after the set.
        int playerNum = GameSystem.instance.GetPlayerNum( playerId);
        GameSystem.instance.SetPlayerNum( playerId, playerNum + 1 );
        playerNum = GameSystem.instance.GetPlayerNum( playerId );
        PlayerNum plNum = StageUIMgr.instance.GetPLayerNum();
        plNum.SetPlayerNum( playerNum );
        return true;
    }

    //  スロー
    bool BallSpeedDown( int playerId, GameObject pcObj)
    {
        // Acts on every object tagged Ball, not only the player's balls. Returns false when there
        // are none.
        GameObject[] ballObjList = GameObject.FindGameObjectsWithTag("Ball");
        if (ballObjList.Length < 1)
        {
            return false;
        }

        for ( int i= 0; i<ballObjList.Length; ++i)
        {
            GameObject ballObj = ballObjList[i];
            Ball ba = ballObj.GetComponent<Ball>();
            if ( !ba.IsAlive() )
            {
                continue;
            }
            Vector2 v = ba.Velocity;
            float speed = v.magnitude;
            // Halves the speed with a floor of 2 and keeps the direction. A speed of 6 becomes 3,
            // and 3 becomes 1.5, which is raised to 2. A ball already slower than 2 is sped up to
            // 2.
            speed *= 0.5f;
            if (speed <= 2.0f)
            {
                speed = 2.0f;
            }
            v.Normalize();
            v *= speed;
            ba.Velocity = v;
        }
        return true;
    }

    // 種類に応じたオフセットリストの取得
    Vector3[] GetMultiOfsList(int magicPower, bool flgEx)
    {
        // Powers 0 and 1 share the smallest list. Any power outside 0 to 3 falls back to the
        // normal power-1 list, even when flgEx is set. The split counts are 1, 3 and 4 for normal
        // and 1, 5 and 8 for extra.
        if (flgEx)
        {
            switch (magicPower)
            {
                case 0:
                case 1: return multiOfsListPower1Ex;
                case 2: return multiOfsListPower2Ex;
                case 3: return multiOfsListPower3Ex;
            }
        }
        else
        {
            switch (magicPower)
            {
                case 0:
                case 1: return multiOfsListPower1;
                case 2: return multiOfsListPower2;
                case 3: return multiOfsListPower3;
            }
        }
        return multiOfsListPower1;
    }

    // マルチボールの実施
    // 発射速度と同じ速度で、四方に放つ、指定オフセットに従って、ベクトルを回転する
    bool MultiBall( int playerId, GameObject playerObj, int magicPower, bool flgEx)
    {
        // playerObj must carry a GamePlayer with a living main ball; otherwise nothing spawns and
        // false is returned.
        GamePlayer pc = playerObj.GetComponent<GamePlayer>();
        if (pc == null)
        {
            return false;
        }

        Ball ba = pc.GetMainBall();
        if (ba == null)
        {
            return false;
        }
        if ( !ba.IsAlive() )
        {
            return false;
        }

        Vector3 ballPos = ba.gameObject.transform.position;
        Vector3 dir = ba.Velocity;
        float speed = dir.magnitude;
        // The 0.1 floor prevents a division by zero below and gives the spawned balls a minimum
        // speed.
        if( speed <= 0.1f){ speed = 0.1f; }

        // 上向きベクトルとのなす角を求める
        Vector3 zv = new Vector3( 0,1,0);
        float zvLength = zv.magnitude;
        // zv has length 1, so cosr is the cosine between the velocity and straight up, and the
        // sign of -x chooses the rotation side. Velocity (0,5) gives 0 degrees. Velocity (5,0)
        // gives an angle of 90 with sign -1, so -90 degrees.
        float cosr = Vector3.Dot( dir, zv) / (zvLength * speed);
        float tr = Mathf.Acos( Mathf.Clamp( cosr, -1f, 1f)) * Mathf.Sign( -dir.x);    // ﾗｼﾞｱﾝ角
        float zr = Mathf.Rad2Deg * tr;  // 度数
 
        // Rotating about z turns the offset lists, which are laid out for a ball moving upward, to
        // follow the real direction. At -90 degrees, offset (0,1,0) becomes (1,0,0).
        Quaternion rotation = Quaternion.Euler( new Vector3( 0,0,zr) );

        // 種類に応じ回転オフセットリストを取得する。分裂個数はリストのサイズに同じ
        Vector3[] ofsList = GetMultiOfsList( magicPower, flgEx);

        // オフセットリストの個数分、分裂する
        Ball ballPf = pc.GetBallPrefab();
        for ( int i= 0; i<ofsList.Length; ++i )
        {
            // Sub balls spawn at the main ball's position and the main ball keeps moving, so
            // normal power 2 adds three balls.
            Ball subBall = Instantiate<Ball>( ballPf, ballPos, Quaternion.identity);
            subBall.gameObject.name = "BallSub" + i;

            // Each offset is normalized and then scaled to the main ball's speed, so only its
            // direction counts. At speed 5 with no rotation, offset (-1,0,0) launches at (-5,0,0).
            Vector3 offV = rotation * ofsList[i];
            offV.Normalize();
            offV *= speed;

            subBall.gameStartMulti( offV );
        }

        return true;
    }

    //========================================
    // ハイパーボール
    //========================================
    bool HyperBall( int playerId, GameObject playerObj, int magicPower, bool flgEx)
    {
            return true;
    }

    public void Setup( ItemType.Type type)
    {
        this.type = type;
    }

    /// <summary>
    /// Has the same signature as object.GetType, so it hides that method and returns the item type,
    /// not the runtime type.
    /// </summary>
    public ItemType.Type GetType()
    {
        return this.type;
    }

    protected bool UpdatePause()
    {
        // The pause state is read again from GameSystem every frame.
        isPause = false;
        // ポーズの場合はポーズ中
        if( GameSystem.instance.GetGameStatus() == GameSystem.GameState.PAUSE )
        {
            isPause = true;
        }

        if( isPause )
        {
            // The velocity is saved only on the first paused frame. Later paused frames would read
            // the zero that is set below.
            if( !backPause )
            {
                // ポーズを発行した最初の１回。
                // 現在速度を保存し、速度を強制的に停止する。
                pauseStartVelocity = rb.velocity;
            }

            // ポーズし、速度停止したことにする
            rb.velocity = Vector2.zero;
            backPause = true;

            if( anim != null){
                anim.speed = 0.0f;
            }

            return true;
        }

        // On the first unpaused frame the saved velocity is restored, and then the animator
        // resumes at normal speed.
        if( backPause )
        {
            // 1つ前で、一時停止状態
            // 保存しておいた速度に再設定する
            rb.velocity = pauseStartVelocity;
         }
        backPause = false;
        // ポーズ実行中でない場合の処理はここからすべて

        if( anim != null){
            anim.speed = 1.0f;
        }

        return false;
    }
}
