/*
 * Spawns bullets from a set of offset positions and plays a sprite-sheet fire animation on the
 * cannon. Start loads the play character's cannon sprites from Resources, orders them by the
 * number at the end of each name, and picks the bullet prefab by character id. Fire creates one
 * bullet per fire position, starts the animation and plays a sound effect. Each bullet takes the
 * next entry of a shot data table through a cursor that persists between shots. Update advances
 * the animation against elapsedTime, and neither moves while the game is paused.
 */
using UnityEngine;

using System.Collections.Generic;

[System.Serializable]
public class Cannon : MonoBehaviour
{
    /// <summary>
    /// Game-time clock for the fire animation. It only grows while not paused, so a running
    /// animation freezes during pause. OnEnable does not reset it.
    /// </summary>
    protected float elapsedTime;

    [SerializeField] private GameObject[] afterImagePrefabList;
    [SerializeField] private float afterImageCreateTime = 0.1f;
    [SerializeField] private GameObject[] bulletPrefabList;
    /// <summary>
    /// Each Fire spawns one bullet per entry, at the cannon position plus this offset plus the shot
    /// data's correction.
    /// </summary>
    [SerializeField] private Vector3[] firePosList;

    [SerializeField] private PCShotData[] shotDataList;
    [SerializeField] private PCShotData[] shotData01List;
    private int createBltIdx = 0;

    //　アフターイメージの生成　Idx
    private int afterImageBltIdx = 0;

    private int bltSpdIdx = 0;
    /// <summary>
    /// Cursor into the active shot data list. It is kept across Fire calls, so the pattern
    /// continues where the previous shot stopped.
    /// </summary>
    private int pcShotDataIdx = 0;
    /// <summary>
    /// -1 means no fire animation is running; otherwise it holds the elapsedTime at which Fire
    /// started it.
    /// </summary>
    private float anmBeginTime = -1;
    private float anmTime = 0.01f;
    int anmIdx = 0;

    [SerializeField]
    private SpriteRenderer sprRendCannon;

    // 大砲スプライトリスト
    List<Sprite> sprCannonFireList;

    public int bulletType;

    private GameSystem.GameState oldState;

    /// <summary>
    /// Re-enabling restarts the shot data cycle and cancels any running fire animation.
    /// </summary>
    void OnEnable()
    {
        this.createBltIdx = 0;
        this.afterImageBltIdx = 0;
        this.bltSpdIdx = 0;
        this.pcShotDataIdx = 0;
        this.anmBeginTime = -1.0f;
        this.anmTime = 0.01f;
        this.anmIdx = 0;
    }
    void Start()
    {
        int playCharaId = UserData.PlayCharaInfo.CharaId;

        // 大砲Sprをロード
        string txPath = "Texture/Charactor/Cannon/cannon_" + playCharaId.ToString("D02");
        // ToString("D02") pads the id to two digits, so character 3 reads cannon_03.
        Sprite[] sprList = Resources.LoadAll<Sprite>(txPath);

        // 大砲スプライトリスト
        sprCannonFireList = new List<Sprite>();
        for (int i = 0; i < sprList.Length; i++)
        {
            sprCannonFireList.Add(sprList[i]);
        }
        // Sorting by the numeric suffix puts 10 after 9 rather than after 1. The list order is the
        // frame order of the fire animation, and frame 0 is the image restored when it ends.
        sprCannonFireList.Sort(
            (Sprite obj_1, Sprite obj_2) => {
                //	数値比較
                return (getSpriteId(obj_1) - getSpriteId(obj_2));
            }
        );

        // bulletType indexes bulletPrefabList, so that list needs an entry for every playable
        // character id.
        bulletType = playCharaId;
    }

    int getSpriteId(Sprite sprite)
    {
        int id = 0;
        string[] item = sprite.name.Split('_');
        // Takes the text after the last underscore, so a name ending in _12 gives 12. A name
        // without a numeric tail makes int.Parse throw.
        id = int.Parse(item[item.Length - 1]);
        return id;
    }

    void Update()
    {
        if (this.pause())
        {
            return;
        }
        UpdateFireAnime();

        this.elapsedTime += Time.deltaTime;
    }

    /**
     *  発射
     */
    public void Fire()
    {
        this.CreateBullet();
        this.StartFireAnime();

        int playCharaId = UserData.PlayCharaInfo.CharaId;
        // The sound effect name is ShotChr followed by the character id, for example ShotChr2.
        string seName = "ShotChr" + playCharaId;
        AudioManager.playSe(seName);
    }

    /**
     *  弾生成
     */
    void CreateBullet()
    {
        // アフターイメージプレハブ取得
        GameObject afterImagePrefab = afterImagePrefabList[this.afterImageBltIdx];

        // 弾種類
        int bltType = UserData.PlayCharaInfo.CharaId;

        PCShotData[] pcShotDataList = shotDataList;

        // Character 1 uses its own shot data table; every other id uses shotDataList.
        if (bltType == 1) {
            pcShotDataList = shotData01List;
        }

        int fireLen = firePosList.Length;
        for (int i = 0; i < fireLen; i++)
        {
            // 弾データ
            PCShotData pcShotData = pcShotDataList [this.pcShotDataIdx];
            // Each fire position consumes the next shot data entry. With 2 positions and 3
            // entries, one Fire uses entries 0 and 1 and the next uses 2 and 0.
            Vector3 corrPos = (Vector3)pcShotData.correctionPos;

            // 弾生成
            Vector3 firePos = this.transform.position + this.firePosList [i] + corrPos;

            GameObject bullet = Instantiate (this.bulletPrefabList [this.bulletType], firePos, Quaternion.identity);
            bullet.name = "Bullet" + i;

            // 角度 //　弾の回転
            float createAngleZ = pcShotData.bulletSpeedDegZ;

            // 弾の移動方向
            Vector3 bltSpd = Quaternion.Euler (0, 0, createAngleZ) * pcShotData.bulletBaseSpeed;

            // プロパティ設定 /弾の初期化関数
            Bullet bltCmp = bullet.GetComponent<Bullet>();
            bltCmp.Setup(bltSpd, afterImagePrefab, this.afterImageCreateTime);
            bltCmp.afterImagePlayAnimationIdx = pcShotData.afterAnmIdx;

            // 弾スプライト変更
            var sprRend = bullet.GetComponent<SpriteRenderer>();
            sprRend.sprite = pcShotData.sprite;

            this.pcShotDataIdx++;
            if (this.pcShotDataIdx >= pcShotDataList.Length) {
                this.pcShotDataIdx = 0;
            }
        }
    }

    /**
     *  発射アニメーション開始
     */
    void StartFireAnime()
    {
        this.anmBeginTime = this.elapsedTime;
        this.anmIdx = 0;
    }
    /**
     *  発射アニメーション更新
     */
    void UpdateFireAnime()
    {
        // 非発射中はスルー
        if (this.anmBeginTime < 0) {
            return;
        }

        // 経過時間
        float elaTime = this.elapsedTime - this.anmBeginTime;

        // Once the first anmTime has passed, elaTime stays above it, so from then on the animation
        // steps one sprite per Update frame.
        if (elaTime >= this.anmTime) {
            this.sprRendCannon.sprite = this.sprCannonFireList [this.anmIdx];
            this.anmIdx++;

            // アニメーション終了
            if (this.anmIdx >= this.sprCannonFireList.Count) {
                // Restores the idle sprite and marks the animation as finished.
                this.sprRendCannon.sprite = this.sprCannonFireList [0];
                this.anmIdx = 0;
                this.anmBeginTime = -1;
            }
        }
    }

    /**
     *  デバッグ更新
     */
    void DbgUpdate()
    {
        this.UpdateFireAnime();
    }

    /**
     *  デバッグ移動
     */
    void DbgUpdateMove()
    {
        Vector3 pos = new Vector3(0, 0, 0);

        // 移動
        if (Input.GetKey(KeyCode.LeftArrow)) { pos.x -= 0.05f; }
        // Moves 0.05 units per call, regardless of frame time.
        if (Input.GetKey(KeyCode.RightArrow)) { pos.x += 0.05f; }

        this.transform.position += pos;
    }

    protected bool pause()
    {
        bool isPause = false;
        GameSystem.GameState state = GameSystem.instance.GetGameStatus();

        // Only the PAUSE state counts as paused. Update then skips both the animation and the
        // clock.
        if (state == GameSystem.GameState.PAUSE)
        {
            isPause = true;
        }
        this.oldState = state;
        return isPause;
    }
}
