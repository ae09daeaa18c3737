/*
 * Loads the data for one adventure scene from Resources text assets and fills AdvManager's shared
 * lists with it. initLoad records the stage, chapter and language and starts a coroutine. That
 * coroutine reads the command table, then the message table, then scans the loaded commands for
 * mirror animations and shown characters, and last reads the character table filtered to those
 * characters. A missing or empty table sets the failure flag, and the steps after it are skipped.
 * The end flag is set whether loading failed or not, so callers wait on IsLoadEnd and then check
 * IsLoadFailed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdvLoad : MonoBehaviour
{
    /// <summary>
    /// Set by any loader that finds its table missing or empty and never cleared, so one instance
    /// serves one load.
    /// </summary>
    private bool isLoadFailed = false;

    private bool isLoadEnd = false;
    public bool IsLoadFailed {
        get {
            return isLoadFailed;
        }
    }
    public bool IsLoadEnd {
        get {
            return isLoadEnd;
        }
    }

    /// <summary>
    /// Character row indices named by ShowChara commands, without duplicates;
    /// loadCharactorInfoTable keeps only these rows.
    /// </summary>
    private List<int> useCharaList = new List<int>();

    private string stageId      = string.Empty;
    private string stageChapterId = string.Empty;
    private string useCharaId   = string.Empty;

    private string langage = string.Empty;


    /// <summary>
    /// 初期ロード操作
    /// </summary>
    /// <param name="stageId">ステージＩＤ</param>
    /// <param name="stageChapterId">ステージ位置ＩＤ</param>
    public void initLoad(string stageId, string stageChapterId, string langage)
	{
        this.stageId = stageId;
        this.stageChapterId = stageChapterId;
        this.langage = langage;

        // Formats the player character id with at least two digits, so 3 becomes "03", the prefix
        // of every scene table name.
        string playCharaId = UserData.PlayCharaInfo.CharaId.ToString("D02");

		//読み込みテーブルはチャラナンバー付きに変更
		useCharaId = playCharaId;

        // Started by method name, so renaming IEInitLoad without changing this string stops the
        // load from running.
        StartCoroutine ("IEInitLoad");
	}

	/// <summary>
	/// 初期ロードテーブル読み込み
	/// </summary>
	private IEnumerator IEInitLoad() {
		// Each nested coroutine is awaited; the scans below read AdvManager.CmdList, and the
		// character table needs useCharaList filled first.
		yield return StartCoroutine("loadCommandTable");
		if(!isLoadFailed) {
			yield return StartCoroutine("loadMessageTable");
			if(!isLoadFailed) {
				loadMirrorAnim();
				analyzeCommandList();
				yield return StartCoroutine("loadCharactorInfoTable");
			}
		}
        isLoadEnd = true;
	}

	/// <summary>
	/// 進行情報ロード
	/// </summary>
	private IEnumerator loadCommandTable() {
        string loadingText = string.Empty;
		// With character "03", stage "1" and chapter "2" the asset path is Table/ADV/Adv_03_1_2.
		var textFile = Resources.Load<TextAsset>("Table/ADV/Adv_"+useCharaId+"_"+ stageId + "_" + stageChapterId);
		if (textFile != null) {
			loadingText = textFile.text;

			//メモリ開放
			Resources.UnloadAsset(textFile);
			textFile = null;
		}

		//テキストパース＆リストに展開
        if (!string.IsNullOrEmpty(loadingText)) {
            JsonParseClass.JsonAdvCommandTableParams table = JsonUtility.FromJson<JsonParseClass.JsonAdvCommandTableParams>(loadingText);

            for (int i = 0; i < table.mainParam.Length; i++) {
                // A command's index is its position in the table, starting at 0.
                var command = new AdvClass.AdvCommand(i, table.mainParam[i]);
                AdvManager.addCmmand(command);
            }
        } else {
			isLoadFailed = true;
		}

		// All the work above runs synchronously; this yield only delays finishing by one frame.
		yield return 0;
	}

	/// <summary>
	/// メッセージテキストロード
	/// </summary>
	private IEnumerator loadMessageTable() {
		string loadingText = string.Empty;
		// The command table name plus "_msg_" and the language, inside a folder named by the
		// language, e.g. Table/ADV/ja/Adv_03_1_2_msg_ja.
		var textFile = Resources.Load<TextAsset>("Table/ADV/"+langage+"/Adv_"+useCharaId+"_"+ stageId + "_" + stageChapterId + "_msg_" + this.langage);
		if (textFile != null) {
			loadingText = textFile.text;

			//メモリ開放
			Resources.UnloadAsset(textFile);
			textFile = null;
		}

		//テキストパース＆リストに展開
		if (!string.IsNullOrEmpty(loadingText)) {
            JsonParseClass.JsonAdvMessageTableParams table = JsonUtility.FromJson<JsonParseClass.JsonAdvMessageTableParams>(loadingText);

            for (int i = 0; i < table.mainParam.Length; i++)
			{
                var message = new AdvClass.AdvMessage (i, table.mainParam[i]);
                AdvManager.addMessage(message);
            }
		} else {
			isLoadFailed = true;
		}

		yield return 0;
	}

    /// <summary>
    /// Collects arg_1 of each ShowChara and ShowCharaNoWait command from startIndex on as an
    /// integer; int.Parse throws if arg_1 is not an integer.
    /// </summary>
    private void analyzeCommandList(int startIndex = 0)
	{
        for (int i = startIndex; i < AdvManager.CmdList.Count; i++) {
            if (AdvManager.CmdList[i].type == AdvClass.AdvCommandType.ShowChara
			         || AdvManager.CmdList[i].type == AdvClass.AdvCommandType.ShowCharaNoWait)
			{
                if (!useCharaList.Contains(int.Parse(AdvManager.CmdList[i].arg_1)))
				{
                    useCharaList.Add(int.Parse(AdvManager.CmdList[i].arg_1));
                }
            }
        }
    }

    /// <summary>
    /// Adds one mirror-in animation entry to AdvManager for each MirrorAnim command, built from its
    /// arg_1, in command order.
    /// </summary>
    private void loadMirrorAnim()
	{
        for (int i = 0; i < AdvManager.CmdList.Count; i++)
        {
            if (AdvManager.CmdList[i].type == AdvClass.AdvCommandType.MirrorAnim) {
                var el = new AdvClass.AdvMirrorInAniamation(AdvManager.CmdList[i].arg_1);
                AdvManager.addMirrorAnim(el);
            }
        }
    }

	/// <summary>
	/// キャラデータロード
	/// </summary>
	private IEnumerator loadCharactorInfoTable() {
		string loadingText = string.Empty;
		var textFile = Resources.Load<TextAsset>("Table/ADV/Adv_Character_Info");
		if (textFile != null) {
			loadingText = textFile.text;

			//メモリ開放
			Resources.UnloadAsset(textFile);
			textFile = null;
		}

		//テキストパース＆リストに展開
		if (!string.IsNullOrEmpty(loadingText)) {
            JsonParseClass.JsonAdvCahraInfoTableParams table = JsonUtility.FromJson<JsonParseClass.JsonAdvCahraInfoTableParams>(loadingText);

            Dictionary<string, AdvClass.AdvCharacterSprite> charaSprites = new Dictionary<string, AdvClass.AdvCharacterSprite>();
            for (int i = 0; i < table.mainParam.Length; i++) {
                // Row index i is the character number that ShowChara commands refer to; rows not
                // used in this scene are skipped.
                if (useCharaList.Contains(i)) {
                    AdvClass.AdvCharacterSprite charaSprite;
                    // Rows sharing a file_name share one AdvCharacterSprite: two rows with the
                    // same file build it once and both infos point at it.
                    if(!charaSprites.ContainsKey(table.mainParam[i].file_name)) {
                        charaSprite = new AdvClass.AdvCharacterSprite(table.mainParam[i]);
                        charaSprites.Add(table.mainParam[i].file_name, charaSprite);
                    }

                    var el = new AdvClass.AdvCharactorInfo(i, table.mainParam[i], charaSprites[table.mainParam[i].file_name]);
                    AdvManager.addCharaInfo(el);
                }
            }
            // Only the local lookup is cleared; the sprites stay referenced by the character infos
            // in AdvManager.
            charaSprites.Clear();
            charaSprites = null;
		} else {
			isLoadFailed = true;
		}

		yield return 0;
	}
}
