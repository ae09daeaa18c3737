/*
 * Debug stage-select scene. Start waits one frame and then waits for StageDataTable; it then loads
 * the Majo table and waits for that before enabling input. OnGUI draws a grid of buttons, one row
 * per world and one button per area. A click stores a sequential stage id, which the next Update
 * writes to UserData before loading the Main scene. Keys Z, X, C, V and B toggle or spawn boss
 * flames, the world number display, the Majo appearance, a switch and a pot bonus so these effects
 * can be checked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// ステージセレクト
/// </summary>
public class DbgStageSelect : MonoBehaviour
{
    // ロード終了
    private bool isLoadEnd;

    // ボス
    public GameObject bossBurnObj;
    /// <summary>
    /// Non-null while a flame instance is live; CheckBossBurning uses it to choose between creating
    /// and ending.
    /// </summary>
    BossBurning bossBurningSCR;

    // ワールド表示
    public GameObject dispWorldIdObj;
    /// <summary>
    /// Also polled in Update so that the display is ended once it reports finished.
    /// </summary>
    private GameStartDispStageID dispStageIdSCR;

    // スイッチ
    [SerializeField]
    private GameObject switchPrefab;
    /// <summary>
    /// Keeps the spawned switch between V presses so that the second press can terminate it.
    /// </summary>
    private GameObject switchObj;

    // ポットボーナス
    [SerializeField]
    private GameObject potBonusPrefab;

    // 移動先StageId
    private int jumpStageId = -1;

    /// <summary>
    /// The one-frame wait comes before the table checks. isLoadEnd stays false throughout, so
    /// Update and OnGUI do nothing until both tables report loaded.
    /// </summary>
    private System.Collections.IEnumerator Start()
    {
        // １フレーム待ち合わせ
        yield return null;

        // ロード開始
        this.isLoadEnd = false;

        // ステージデータテーブルのロード完了確認
        yield return new WaitWhile(() => { return StageDataTable.isLoadEnd() == false; });
        Debug.Log("0=====================================");

        // マジョリーナデータテーブルのロード(本来はロードがAdv表示前なので整合性が取れないが、デバッグなので無視)
        MajoDataTable.instance.Load("Table/Majo/majo000");

        // マジョリーナデータテーブルのロード完了確認
        yield return new WaitWhile(() => { return MajoDataTable.check() == false; });
        Debug.Log("1=====================================");

        // ロード完了
        this.isLoadEnd = true;

        // 移動用のStageId
        this.jumpStageId = -1;
    }

    private void Update()
    {
        // ロード完了を待ち合わせ
        if (this.isLoadEnd == false)
        {
            return;
        }

        // ボス炎生成・消去
        if (Input.GetKeyDown(KeyCode.Z))
        {
            CheckBossBurning();
        }

        // ワールド表示
        if (Input.GetKeyDown(KeyCode.X))
        {
            CheckDispWorldID();
        }

        // マジョリーナ出現
        if (Input.GetKeyDown(KeyCode.C))
        {
            CheckMajo();
        }

        // スイッチ表示
        if (Input.GetKeyDown(KeyCode.V))
        {
            CheckSwitch();
        }

        // ポットボーナス表示
        if (Input.GetKeyDown(KeyCode.B))
        {
            CheckPotBonus();
        }

        // 表示終了検査
        if (this.dispStageIdSCR != null)
        {
            // The reference is kept after End here, so the next X press takes the else branch of
            // CheckDispWorldID, which calls End again and then clears it.
            if (this.dispStageIdSCR.IsEnd())
            {
                this.dispStageIdSCR.End();
            }
        }

        // ロードが完了していなければ処理しない
        if (this.isLoadEnd == false)
        {
            return;
        }

        // ステージ移動処理
        if (this.jumpStageId == -1)
        {
            // -1 means no button has been clicked. OnGUI stores a real id, and the scene change
            // happens on the following Update.
            return;
        }

        // ステージ移動データ
        UserData.StageId = this.jumpStageId;
        // Both values are set before LoadScene so that the stage id and mode are already stored
        // when the scene changes.
        UserData.StartupMode = (int)Def.MODE.INGAME_STAGE;

        // シーン移動
        SceneManager.LoadScene("Main");
    }

    /// <summary>
    /// 描画
    /// </summary>
    private void OnGUI()
    {
        // ロード完了を待ち合わせ
        if (this.isLoadEnd == false)
        {
            return;
        }

        // ボタンスタイル
        GUIStyle style = new GUIStyle(GUI.skin.button);
        style.fontSize = 30;

        // ボタン情報取得
        int padding = 5;
        int margin = 5;
        int wideMargin = 50;
        int edgeMargin = 30;

        int worldNum = StageDataTable.GetWorldNum();
        int areaMax = StageDataTable.GetAreaMax();

        // The width comes from the largest area count, so every row shares one column width. For
        // example, a 1920x1080 screen with 5 areas and 4 worlds gives buttons (1920-100-25)/5 =
        // 359 px wide and (1080-20-60)/4 = 250 px high.
        int buttonWidth = (int)((Screen.width - wideMargin * 2 - padding * areaMax) / (float)areaMax);
        int buttonHeight = (int)((Screen.height - margin * worldNum - edgeMargin * 2) / (float)worldNum);

        // Stage ids number the buttons left to right and top to bottom across all worlds; for
        // example, if world 1 has 3 areas, the first button of world 2 is id 3.
        int stageId = 0;
        int top = edgeMargin;

        for (int worldIdx = 0; worldIdx < worldNum; ++worldIdx)
        {
            int left = wideMargin;
            int areaNum = StageDataTable.GetAreaNum(worldIdx);
            for (int areaId = 0; areaId < areaNum; ++areaId)
            {
                string title = string.Format("{0}-{1}", worldIdx + 1, areaId + 1);
                bool isPush = GUI.Button(new Rect(left, top, buttonWidth, buttonHeight), title, style);
                if (isPush)
                {
                    // 遷移IDを登録
                    this.jumpStageId = stageId;
                    // Breaking stops drawing the rest of that row for this OnGUI pass; the id has
                    // already been stored.
                    break;
                }
                left += buttonWidth + padding;
                stageId++;
            }
            top += buttonHeight + margin;
        }
    }

    /// <summary>
    /// ボス炎生成・消去
    /// </summary>
    private void CheckBossBurning()
    {
        // Each Z press alternates between ending and dropping the live flame and creating a new
        // one at the origin.
        if (this.bossBurningSCR != null)
        {
            // 終了
            this.bossBurningSCR.End();

            // インスタンスの廃棄
            this.bossBurningSCR = null;
        }
        else
        {
            // ボス炎生成
            GameObject obj = Instantiate(this.bossBurnObj, Vector3.zero, Quaternion.identity);

            // スクリプト参照取得
            this.bossBurningSCR = obj.GetComponent<BossBurning>();
        }
    }

    /// <summary>
    /// ワールド番号表示
    /// </summary>
    private void CheckDispWorldID()
    {
        if (this.dispStageIdSCR == null)
        {
            // オブジェクト有効化
            this.dispWorldIdObj.SetActive(true);

            // スクリプト参照取得
            this.dispStageIdSCR = this.dispWorldIdObj.GetComponent<GameStartDispStageID>();

            // 表示開始
            int idx = 1;
            // Always starts the display with the fixed value 1 and true.
            this.dispStageIdSCR.Begin(idx, true);
        }
        else
        {
            // 終了
            this.dispStageIdSCR.End();

            // インスタンスの廃棄
            this.dispStageIdSCR = null;
        }
    }

    /// <summary>
    /// 魔女出現
    /// </summary>
    private void CheckMajo()
    {
        // Starts the Majo appearance with argument 5 on each C press; the Majo table loaded in
        // Start is ready by then.
        Majo.instance.Begin(5);
    }

    /// <summary>
    /// スイッチ表示
    /// </summary>
    private void CheckSwitch()
    {
        // The first V press creates the switch at the origin, sets it up with all-zero parameters
        // and starts it. The next press calls Term and clears the reference so that a new switch
        // can be created.
        if (this.switchObj == null)
        {
            // 開始
            this.switchObj = Instantiate(this.switchPrefab, Vector3.zero, Quaternion.identity);

            // オブジェクトの参照取得
            GMSwitch script = this.switchObj.GetComponent<GMSwitch>();

            // 初期化
            script.Setup(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f);

            // 始動
            script.Begin();
        }
        else
        {
            // オブジェクトの参照取得
            GMSwitch script = this.switchObj.GetComponent<GMSwitch>();

            // 終了処理
            script.Term();

            // オブジェクトの削除
            this.switchObj = null;
        }
    }

    /// <summary>
    /// ポットボーナス表示
    /// </summary>
    private void CheckPotBonus()
    {
        // Each B press spawns a new pot bonus at the origin; the instances are not tracked here.
        Instantiate(this.potBonusPrefab, Vector3.zero, Quaternion.identity);
    }
}
