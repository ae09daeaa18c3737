/*
 * Debug screen for auditioning sounds from SoundTable. Start waits for the table and then records
 * how many entries each sound type has. Update lets up/down pick a type, left/right step through
 * that type's entries, Space play the chosen one and Z spawn the prefab. Selections are kept per
 * type in arrays indexed by the enum value, and OnGUI prints each type's current index and tag
 * through DebugScreen. Nothing runs in Update or OnGUI until Start has set flgLoadEnd.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Sound Test
/// </summary>
public class DbgSoundTest : MonoBehaviour
{
    /// <summary>
    /// 確認用オブジェクト
    /// </summary>
    public GameObject prefab;

    // 表示時種別
    private int typeIdx = 0;
    /// <summary>
    /// The browsed range runs from E_SE up to and including E_VOICE; typeMax is one past the last
    /// type so that it serves both as an exclusive bound and as an array length.
    /// </summary>
    private readonly int typeMin = (int)SoundTable.SoundType.E_SE;
    private readonly int typeMax = (int)SoundTable.SoundType.E_VOICE + 1;

    // 種別選択状態
    private int[] typeItemMaxList = null;
    /// <summary>
    /// Both arrays have length typeMax and are indexed by the raw enum value, so slots below
    /// typeMin stay unused at zero.
    /// </summary>
    private int[] typeItemIdxList = null;

    // ロード終了
    private bool flgLoadEnd = false;

    // 入力連打カウンタ
    private int typeFrameCnt = 0;

    // サウンド種別名
    private readonly string[] dbgSoundName = new string[]
    {
        "", "SE    ", "BGM   ", "JINGLE", "VOICE ",
    };

    /// <summary>
    /// 初期化
    /// </summary>
    private void Awake()
    {
        // ロード開始
        this.flgLoadEnd = false;
    }

    /// <summary>
    /// コルーチンで初期化
    /// </summary>
    private IEnumerator Start()
    {
        // サウンドテーブルの準備
        yield return new WaitWhile(() => { return SoundTable.check() == false; });

        // 取得種別分の配列を作る
        typeItemMaxList = new int[typeMax];

        // 種別をサウンドテーブルから取得
        for (int i = typeMin; i < typeMax; ++i)
        {
            int count = SoundTable.DbgGetNum((SoundTable.SoundType)i);
            typeItemMaxList[i] = count;
        }

        // 種別毎の選択情報を作成
        typeItemIdxList = new int[typeMax];

        // 初期値をセット
        this.typeIdx = typeMin;
        this.typeFrameCnt = 0;

        // ロード終了
        this.flgLoadEnd = true;
    }

    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
        // ロード完了を待ち合わせ
        if (this.flgLoadEnd == false)
        {
            return;
        }

        // オブジェクト生成
        if (Input.GetKeyDown(KeyCode.Z))
        {
            Instantiate(prefab, transform.position, Quaternion.identity);
        }

        // 表示カーソル移動
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            this.typeIdx--;
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            this.typeIdx++;
        }
        // Pressing up on the first type wraps to the last, and pressing down on the last wraps to
        // the first.
        if (this.typeIdx < typeMin)
        {
            this.typeIdx = typeMax - 1;
        }
        if (this.typeIdx >= typeMax)
        {
            this.typeIdx = typeMin;
        }

        // 選択中情報の取得
        int itemMax = typeItemMaxList[typeIdx];
        int idx = typeItemIdxList[typeIdx];
        // Types with no entries skip the left/right handling, keep their stored index and leave
        // the tag empty when Space is pressed.
        if (itemMax > 0)
        {
            // 選択参照
            if (this.isInputLR(KeyCode.LeftArrow))
            {
                idx--;
            }
            if (this.isInputLR(KeyCode.RightArrow))
            {
                idx++;
            }

            // ループ制御
            if (idx <= -1)
            {
                // Stepping wraps within the type; for example, with 5 entries, left from 0 gives 4
                // and right from 4 gives 0.
                idx = itemMax - 1;
            }
            if (idx >= itemMax)
            {
                idx = 0;
            }

            // 連打カウンタ操作
            if (isInputLRFrame())
            {
                // Counts frames while either arrow is held and resets when both are released;
                // isInputLR reads this count to switch to key repeat.
                this.typeFrameCnt++;
            }
            else
            {
                this.typeFrameCnt = 0;
            }

            // 選択内容を参照配列へ代入
            this.typeItemIdxList[this.typeIdx] = idx;
        }

        // サウンド再生
        if (Input.GetKeyDown(KeyCode.Space))
        {
            string tag = string.Empty;
            if (typeItemMaxList[this.typeIdx] > 0)
            {
                // Uses the index as updated by left/right earlier in this same frame.
                tag = SoundTable.DbgGetTagName((SoundTable.SoundType)this.typeIdx, idx);
            }

            // Only SE and BGM are played; Space on JINGLE or VOICE does nothing. BGM is started
            // with true as its second argument.
            switch (this.typeIdx)
            {
                case (int)SoundTable.SoundType.E_SE:
                    AudioManager.playSe(tag);
                    Debug.Log("SE " + tag);
                    break;
                case (int)SoundTable.SoundType.E_BGM:
                    AudioManager.playBgm(tag, true);
                    Debug.Log("BGM " + tag);
                    break;
            }
        }
    }

    /// <summary>
    /// 選択判定
    /// </summary>
    /// <param name="code">判定入力キー</param>
    /// <returns>true:選択 false:未選択</returns>
    private bool isInputLR(KeyCode code)
    {
        bool res = false;

        // For the first 60 frames of holding, only a fresh press counts. After that, holding the
        // key counts every frame, so the selection scrolls quickly, for example after about one
        // second at 60 fps.
        if (this.typeFrameCnt <= 60)
        {
            if (Input.GetKeyDown(code))
            {
                res = true;
            }
        }
        else
        {
            if (Input.GetKey(code))
            {
                res = true;
            }
        }

        return res;
    }

    /// <summary>
    /// 選択判定(連打カウンタ用) 
    /// </summary>
    /// <returns>true:選択 false:未選択</returns>
    private bool isInputLRFrame()
    {
        bool res = false;

        if (Input.GetKey(KeyCode.LeftArrow))
        {
            res = true;
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            res = true;
        }

        return res;
    }

    /// <summary>
    /// 描画
    /// </summary>
    private void OnGUI()
    {
        // ロード完了を待ち合わせ
        if (this.flgLoadEnd == false)
        {
            return;
        }

        // 操作方法表示
        DebugScreen.setText(1, "--- Sound Test ---");

        // 種別リスト表示
        for (int i = 0; i < (typeMax - typeMin); ++i)
        {
            int typeNum = i + typeMin;
            string head = "  ";
            if (this.typeIdx == typeNum)
            {
                head = "-> ";
            }

            string item = string.Empty;

            if (typeItemMaxList[typeNum] > 0)
            {
                int idx = typeItemIdxList[typeNum];
                item = SoundTable.DbgGetTagName((SoundTable.SoundType)typeNum, idx);
            }

            // The label array is indexed by the enum value, which is why its first entry is empty.
            string text = head + " " + this.dbgSoundName[typeNum] + ":" + typeItemIdxList[typeNum] + ", " + item;
            DebugScreen.setText(2 + i, text);
        }
    }
}
