/*
 * Shows one line of ADV dialogue in a UI window. setup scales the object to the screen and picks
 * the text alignment by language. setTalk then loads a message, reports its display time to
 * AdvManager, wraps an optional size or colour tag around all or part of the text and puts the
 * whole text on screen at once. Update does nothing until setup has run; after that it advances
 * the talk timer while isTalk is set and blinks the tap-wait cursor while isKeyWait is set.
 * endTalk writes the full text and clears isTalk, and both setTalk and endTalk turn off tap-skip
 * in AdvManager.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ADVシーン制御
/// ADVセリフ制御
/// </summary>
public class AdvTalk : MonoBehaviour
{
    #region 定数定義
    // 表示速度を基準の秒数
    private const float TALK_SPEED_BASE = 0.1f;
    [SerializeField]
    // 自動送り・タップ待ち点滅の基準秒数
    private const float AUTO_SKIP_WAIT = 1.0f;
    #endregion 定数定義

    #region 変数定義
    [SerializeField]
    // キャラクタ名表示用テキスト
    Text talkName;
    [SerializeField]
    // セリフ表示ウインドウ
    Image talkMsgWindow;
    [SerializeField]
    // セリフテキスト
    Text talkMsg;
    [SerializeField]
    // クリック待ち
    Image keyWait;

    // セリフ表示速度コントローラ
    float talkTimer = 0;
    // メッセージ表示カウンタ
    int wordCount = 0;
    // 表示中メッセージ
    string talkMsgText = string.Empty;
    // 表示中メッセージ
    string showTalkMsg = string.Empty;

    // カウント装飾タグ情報
    TagInfo tagInfo;

    // クリック待ち演出用 Alpha反転フラグ
    bool isKeyWaitReverse = false;
    // クリック待ち演出用 タイマ
    float keyWaiteTimer = 0;

    // セリフ更新フラグ
    bool isTalk = false;
    // カーソル[▼]更新フラグ
    bool isKeyWait = false;
    // 自動送りスキップフラグ
    bool isAutoSkip = false;
    // 初期化完了フラグ
    bool isInit = false;
    #endregion 変数定義

    #region 公開メソッド
    /// <summary>
    /// ADV制御クラス初期化
    /// </summary>
    /// <param name="langage">対応言語設定</param>
    public void setup(string langage)
    {
        // 画面サイズに合わせて拡大率を調整
        Vector2 screenRate = ScreenManager.getScreenRate();
        // Both axes are multiplied by the horizontal rate so the window keeps its proportions; for
        // example, scale (1, 1) with rate (1.5, 1.2) becomes (1.5, 1.5).
        Vector3 localScale = this.gameObject.transform.localScale;
        localScale.x = localScale.x * screenRate.x;
        localScale.y = localScale.y * screenRate.x;
        this.gameObject.transform.localScale = localScale;

        // 言語ごとのレイアウトに変更
        if (langage.Equals("en"))
        {
            // ENは中央寄せ
            this.talkMsg.alignment = TextAnchor.UpperCenter;
        }
        else
        {
            // それ以外は左寄せ
            this.talkMsg.alignment = TextAnchor.UpperLeft;
        }

        // Until this flag is set, Update returns at once, so setup must run before any talk timer
        // or cursor animation advances.
        isInit = true;
    }

    /// <summary>
    /// セリフウィンドウの表示ON・OFF
    /// </summary>
    /// <param name="isActive">表示・非表示フラグ</param>
    public void setTalkWindowActive(bool isActive)
    {
        this.talkMsgWindow.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    void Update()
    {
        // 初期化完了か
        if (!isInit)
        {
            return;
        }

        // セリフ進行
        if (isTalk)
        {
            updateTalk();
        }

        // クリックボタン表示
        if (isKeyWait)
        {
            updateKeyWait();
        }
    }

    /// <summary>
    /// セリフ表示開始処理
    /// </summary>
    /// <param name="cmd">ADVコマンド</param>
    /// <param name="msg">ADVメッセージ</param>
    public void setTalk(AdvClass.AdvCommand cmd, AdvClass.AdvMessage msg)
    {
        // セリフの表示開始
        this.talkTimer = 0;
        this.talkMsgText = msg.msg;

        // セリフ表示に応じた時間をセットする
        setTalkTime(this.talkMsgText);
        
        // セリフの修飾情報登録
        setTalkDecoration(cmd.arg_5);
        // A colour tag whose target word is not in the message gets index -1 from IndexOf, and
        // this check then leaves the text untagged. The end tag is inserted after the start tag,
        // so its position already counts the start tag's length.
        if (this.tagInfo != null && this.tagInfo.tagTopIndex >= 0)
        {
            // For example, message "abcXYdef" with decoration "1,XY,red" gives tagTopIndex 3 and
            // tagEndIndex 11+3+2+8 = 24; after the first insert, the closing tag goes in at 24 - 8
            // = 16, right after "XY".
            this.talkMsgText = this.talkMsgText.Insert(this.tagInfo.tagTopIndex, this.tagInfo.tagTop)
                .Insert(this.tagInfo.tagEndIndex - this.tagInfo.tagEnd.Length, this.tagInfo.tagEnd);
        }

        // クリックボタン表示生成中であれば、完了させる
        hideKyeWait();

        // ADVのセリフを表示
        this.showTalkMsg = this.talkMsgText;
        AdvManager.setTapSkip(false);
        this.talkMsg.text = showTalkMsg;
        // Restarting the timer and clearing isKeyWait stops any cursor blinking left from the
        // previous message and lets updateTalk count from the base step.
        this.talkTimer = TALK_SPEED_BASE;
        this.wordCount = 0;
        this.isTalk = true;
        this.isKeyWait = false;
    }

    /// <summary>
    /// セリフの表示を強制的に完了
    /// </summary>
    public void endTalk()
    {
        // 即時完了処理
        this.showTalkMsg = this.talkMsgText;
        this.talkMsg.text = showTalkMsg;

        // セリフ表示終了
        this.isTalk = false;
        AdvManager.setTapSkip(false);
    }
    #endregion 公開メソッド

    #region 非公開メソッド
    // セリフ表示に応じた時間をセットする
    void setTalkTime(string talkText)
    {
        // Time is 0.1 s per character of the raw message, so 20 characters give 2.0 s. setTalk
        // calls this before any tags are inserted, so markup does not add time.
        float wait = talkText.Length * TALK_SPEED_BASE;
        AdvManager.setTalkTime(wait);
    }

    // セリフの修飾情報登録
    void setTalkDecoration(string msgDecorationText)
    {
        // Cleared first so that a message without decoration never reuses the previous message's
        // tag.
        this.tagInfo = null;

        if (string.IsNullOrEmpty(msgDecorationText))
        {
            // 装飾なし
            return;
        }

        // The decoration string is comma-separated with the kind first: "0,size" wraps the whole
        // message, and "1,word,colour" wraps the first occurrence of word. Any other kind leaves
        // tagInfo null.
        string[] decorationList = msgDecorationText.Split(',');
        string decKind = decorationList[0];
        string tag0;
        string tag1;
        string talkDecorationMsg;

        switch (decKind)
        {
            // フォントサイズ
            case "0":

                tag0 = "<size=" + decorationList[1] + ">";
                tag1 = "</size>";
                talkDecorationMsg = tag0 + this.talkMsgText + tag1;

                // Start index 0 and an end index equal to the fully wrapped length put the closing
                // tag at the very end once the opening tag has been inserted.
                this.tagInfo = new TagInfo(
                    tag0,
                    tag1,
                    0,
                    talkDecorationMsg.Length
                );
                break;

            // 文字色
            case "1":

                // タグ挿入位置は装飾したい文字が始まる0始まりのインデックス
                int tagTopIndex = this.talkMsgText.IndexOf(decorationList[1]);

                tag0 = "<color=" + decorationList[2] + ">";
                tag1 = "</color>";

                this.tagInfo = new TagInfo(
                    tag0,
                    tag1,
                    tagTopIndex,
                    tag0.Length + tagTopIndex + decorationList[1].Length + tag1.Length
                );
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// セリフのUpdate処理
    /// </summary>
    private void updateTalk()
    {
        // While isAutoSkip is set, once AUTO_SKIP_WAIT (1 s) has passed since setTalk reset the
        // timer, this asks AdvManager for the next command; the request repeats every frame until
        // isTalk is cleared.
        talkTimer += Time.deltaTime;

        // 自動送りの場合
        if ((this.isAutoSkip) && (talkTimer >= AUTO_SKIP_WAIT))
        {
            // セリフ表示終了
            AdvManager.setCmdNextAndLock(true, false);
        }
    }

    /// <summary>
    /// タップ待ち画像表示
    /// </summary>
    private void showKyeWait()
    {
        // 透明度を初期化
        keyWait.color = Color.white;
        // Starting in the fading direction from full white makes the first blink go from opaque to
        // transparent.
        isKeyWaitReverse = true;
        isKeyWait = true;

        keyWait.gameObject.SetActive(true);
    }

    /// <summary>
    /// タップ待ち画像完了（非アクティブ化）
    /// </summary>
    private void hideKyeWait()
    {
        keyWait.gameObject.SetActive(false);
    }

    /// <summary>
    /// タップ待ち更新
    /// </summary>
    private void updateKeyWait()
    {
        Color color = keyWait.color;

        if (isKeyWaitReverse)
        {
            // Alpha runs linearly over one AUTO_SKIP_WAIT period: from 1 to 0 while reversed and
            // from 0 to 1 otherwise. For example, 0.25 s into a fade gives alpha 0.75.
            color.a = 1.0f - keyWaiteTimer / AUTO_SKIP_WAIT;
        }
        else
        {
            color.a = keyWaiteTimer / AUTO_SKIP_WAIT;
        }
        keyWait.color = color;

        // At the end of each period the direction flips and the timer restarts, so the cursor
        // pulses with a full cycle of 2 s.
        if (keyWaiteTimer >= AUTO_SKIP_WAIT)
        {
            isKeyWaitReverse = !isKeyWaitReverse;
            keyWaiteTimer = 0;
        }
        keyWaiteTimer += Time.deltaTime;
    }

    // カウント装飾タグ情報
    private class TagInfo
    {
        /// <summary>
        /// Holds the opening and closing tag text, the start index in the raw message and the end
        /// index in the string with both tags inserted; setTalk places tagEnd at tagEndIndex minus
        /// its own length.
        /// </summary>
        public string tagTop = string.Empty;
        public string tagEnd = string.Empty;
        public int tagTopIndex = 0;
        public int tagEndIndex = 0;

        public TagInfo(string tagTop, string tagEnd, int tagTopIndex, int tagEndIndex)
        {
            this.tagTop = tagTop;
            this.tagEnd = tagEnd;
            this.tagTopIndex = tagTopIndex;
            this.tagEndIndex = tagEndIndex;
        }
    }
    #endregion 非公開メソッド
}
