/*
 * Loads stage layouts once from a JSON text resource into a singleton that persists across scenes,
 * then serves them through static getters. Awake keeps the first instance and starts the load
 * coroutine. The loader turns each row into a StageData, counts worlds by the rows whose end-area
 * flag is set, and records how many areas each world has and the largest of those counts. Callers
 * should wait until check or isLoadEnd returns true before using Get or the count getters, which
 * read the instance directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageDataTable : MonoBehaviour
{
    private static StageDataTable instance;

    //ステージの種類
    public enum ClearType {
        BrokenBlock,    //ブロック破壊
        DestroyBoss,    //ボスの破壊
    }

    //ステージレイアウト
    public struct StageData
    {
        public string blockFName;   // ブロック配置データ読み込みファイル
        public string gimmicFName;  // ギミック配置データ読み込みファイル
        public string encFName;     // エネミーの配置データ読み込みファイル
        public string majoFName;    // ブロック壊してアイテムが出る時にとりあえず作ったやつ　Maxで500が最大
        public int blockItemPer;    // 壊してアイテムが出る確率
        public string bgFName;      // 背景ファイル名
        public string bgmName;      // BGMファイル名
        public string bossName;     // ステージのボスのプレハブ名
        public int clearType;       // ステージのクリア条件
        public int flgNextEnding;   // ステージ終了時にエンディングへとぶフラグ
        public bool flgEndArea;     // エリアの終端なのか
    }

    private bool isTableLoad = false;

    private int worldNum;
    private int areaMax;

    private int[] areaNumList;

    List<StageData> stageDataList = new List<StageData>();

    void Awake()
    {
        if(instance != null)
        {
            // A second copy, such as one in a reloaded scene, destroys itself so that only the
            // first instance holds the table.
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);

            // The coroutine is started by name, so renaming IELoadTable also requires changing
            // this string.
            StartCoroutine("IELoadTable");
        }
    }

    /// <summary>
    /// Unlike isLoadEnd, this also returns false when no instance exists yet, so it can be polled
    /// before Awake has run.
    /// </summary>
    public static bool check()
    {
        bool ret = false;
        if(instance != null && instance.isTableLoad == true)
        {
            ret = true;
        }

        return ret;
    }

    // ステージデータを記したファイルを読み込む
    IEnumerator IELoadTable()
    {
        if (isTableLoad == false)
        {
            string jsondata = string.Empty;

            //パラメータデータを読み込む
            TextAsset textAsset = Resources.Load("Table/Table_StageData") as TextAsset;

            // A missing resource still marks the table as loaded, so waiting callers proceed with
            // zero stages.
            if (textAsset == null)
            {
                //テーブル名が間違っているため、データテーブルの読み込みを完了とします。
                isTableLoad = true;
                yield break;
            }

            //コンバート前のテキストデータ
            jsondata = textAsset.text;

            //不要になったメモリを解放
            Resources.UnloadAsset(textAsset);
            textAsset = null;

            if (string.IsNullOrEmpty(jsondata))
            {
                //データが空なため、データテーブルの読み込みを完了とします。
                isTableLoad = true;
                yield break;
            }
            else
            {
                //文字列をパース、されたパラメータを変数に格納
                JsonParseClass.JsonStageDataTableParams json = JsonUtility.FromJson<JsonParseClass.JsonStageDataTableParams>(jsondata);

                worldNum = 0;

                for (int i = 0; i < json.mainParam.Length; ++i)
                {
                    string _blockFName = json.mainParam[i].key_0, _gimmicFName = json.mainParam[i].key_1, _encFName = json.mainParam[i].key_2, _majoFName = json.mainParam[i].key_3;
                    // int.Parse and bool.Parse throw on malformed fields, which ends the coroutine
                    // before isTableLoad is set.
                    int _blockItemPer = int.Parse(json.mainParam[i].key_4);
                    string _bgFName = json.mainParam[i].key_5, _bgmName = json.mainParam[i].key_6, _bossName = json.mainParam[i].key_7;
                    int _clearType = int.Parse(json.mainParam[i].key_8), _flgNextEnding = int.Parse(json.mainParam[i].key_9);
                    bool _flgEnd = bool.Parse(json.mainParam[i].key_10);

                    // Each row flagged as an area end closes one world, so worldNum ends up as the
                    // count of flagged rows.
                    if(_flgEnd)
                    {
                        worldNum++;
                    }

                    StageData data;
                    data.blockFName = _blockFName;
                    data.gimmicFName = _gimmicFName;
                    data.encFName = _encFName;
                    data.majoFName = _majoFName;
                    data.blockItemPer = _blockItemPer;
                    data.bgFName = _bgFName;
                    data.bgmName = _bgmName;
                    data.bossName = _bossName;
                    data.clearType = _clearType;
                    data.flgNextEnding = _flgNextEnding;
                    data.flgEndArea = _flgEnd;

                    stageDataList.Add(data);
                }

                // Starting at -1 means areaMax stays -1 when no row has the end flag.
                areaMax = -1;

                // The array is sized from the first pass's world count, so the second pass fills
                // exactly one slot per flagged row.
                areaNumList = new int[worldNum];

                int world = 0;

                int areaNum = 0;

                // For example, flags false, true, false, false, true give areaNumList {2, 3} and
                // areaMax 3. Rows after the last flagged row belong to no world.
                for(int i = 0;i < stageDataList.Count; i++)
                {
                    areaNum++;

                    if(stageDataList[i].flgEndArea)
                    {
                        if(areaNum >= areaMax)
                        {
                            areaMax = areaNum;
                        }

                        areaNumList[world] = areaNum;
                        world++;

                        areaNum = 0;
                    }
                }

                isTableLoad = true;
                yield break;
            }

        }
        else
        {
            // すでに読み込みを行っているため終了
            yield break;
        }

    }

    // ステージデータの取得
    public static StageData Get(int stageDataId)
    {
        // Ids past the end fall back to stage 0, while negative ids reach the list indexer
        // unchanged.
        if (stageDataId >= instance.stageDataList.Count)
        {
            //ステージデータの最大数以上のデータを取得しようとしているためデフォルトの情報を返却
            stageDataId = 0;
        }

        //ステージデータを読み込んでいないと正常に値を返さないため提言
        StageData ret = instance.stageDataList[stageDataId];

        return ret;
    }

    public static int GetNum()
    {
        return instance.stageDataList.Count;
    }

    public static int GetWorldNum()
    {
        return instance.worldNum;
    }

    /// <summary>
    /// Out-of-range world ids return 0 instead of indexing the array. A valid id returns how many
    /// stage rows make up that world.
    /// </summary>
    public static int GetAreaNum(int worldId)
    {
        if (worldId < 0)
        {
            return 0;
        }

        if (worldId >= GetWorldNum())
        {
            return 0;
        }

        int answer = instance.areaNumList[worldId];

        return answer;
    }

    public static int GetAreaMax()
    {
        return instance.areaMax;
    }

    /// <summary>
    /// Unlike check, this reads the instance without a null test.
    /// </summary>
    public static bool isLoadEnd()
    {
        return instance.isTableLoad;
    }
}
