/*
 * Reads a JSON text resource of stage object placements into a list held by a single scene-wide
 * instance, then serves that list through static getters. Load clears any earlier data, clears the
 * loaded flag and starts IELoadTable, which parses a header row and then one row per object. A
 * missing or empty resource still marks loading as finished, with an empty list. Callers should
 * wait for check or IsLoad to return true before reading entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageObjectLayoutTable : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; every static getter except check dereferences it unguarded, so they
    /// throw NullReferenceException if no instance exists.
    /// </summary>
    public static StageObjectLayoutTable instance;

    //配置の情報
    public struct StageLayout
    {
        public int x;    //座標ｘ
        public int y;    //座標ｙ
        public int w;    //横サイズ
        public int h;    //縦サイズ
        public int texid; //テクスチャ
        public int hp; //耐久  -1は壊せない
        public int value0; //個々が個別情報
    }

    /// <summary>
    /// データテーブルをロード出来ているか要
    /// </summary>
    private bool isTableLoad = false;

    private int switchIDMax = 0;

    List<StageLayout> stageLayout = new List<StageLayout>();

    private void Awake()
    {
        if (instance != null)
        {
            // A later duplicate destroys its whole GameObject, so the first loaded table survives
            // scene changes or re-entry.
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
        }
    }

    public static bool check()
    {
        bool ret = false;
        if (instance != null && instance.isTableLoad)
        {
            ret = true;
        }

        return ret;
    }

    //初期化処理
    public void Load(string fname)
    {   // ロード中に行ってはいけない
        if (instance.isTableLoad)
        {
            instance.stageLayout.Clear();
        }

        // Clearing the flag lets the coroutine's guard pass and makes pollers see the table as not
        // ready until parsing ends.
        instance.isTableLoad = false;

        StartCoroutine(IELoadTable(fname));
    }

    // 情報ファイルを読み込む
    IEnumerator IELoadTable(string fname)
    {
        if (isTableLoad == false)
        {
            string jsondata = string.Empty;

            //パラメータデータを読み込む
            TextAsset textAsset = Resources.Load(fname) as TextAsset;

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

            //文字列をパース、されたパラメータを変数に格納
            JsonParseClass.JsonStageObjectLayoutTableParams json = JsonUtility.FromJson<JsonParseClass.JsonStageObjectLayoutTableParams>(jsondata);

            // Row 0 is a header: key_0 holds the object count and key_1 the switch ID maximum.
            int blockNum = int.Parse(json.mainParam[0].key_0);

            switchIDMax = int.Parse(json.mainParam[0].key_1);

            int firstBlockLine = 1;

            // Object rows start at row 1, so a count of 3 reads rows 1, 2 and 3. A non-numeric
            // cell or too few rows throws here, which stops the coroutine and leaves isTableLoad
            // false.
            for (int i = firstBlockLine; i < (firstBlockLine + blockNum); ++i)
            {
                StageLayout data;
                data.x = int.Parse(json.mainParam[i].key_0);
                data.y = int.Parse(json.mainParam[i].key_1);
                data.w = int.Parse(json.mainParam[i].key_2);
                data.h = int.Parse(json.mainParam[i].key_3);
                data.texid = int.Parse(json.mainParam[i].key_4);
                data.hp = int.Parse(json.mainParam[i].key_5);
                data.value0 = int.Parse(json.mainParam[i].key_6);


                stageLayout.Add(data);
            }

            isTableLoad = true;

            yield break;
        }
        else
        {
            // すでに読み込みを行っているため終了
            yield break;
        }
    }


    // 初期化が終わったか確認をとるときに使用する
    public static bool IsLoad()
    {
        return instance.isTableLoad;
    }

    //情報の数の取得
    public static int GetNum()
    {
        int num = instance.stageLayout.Count;
        return num;
    }

    /// <summary>
    /// idx must lie between 0 and GetNum() - 1.
    /// </summary>
    public static StageLayout Get(int idx)
    {
        StageLayout ret = instance.stageLayout[idx];
        return ret;
    }

    /// <summary>
    /// Stays 0 until a table with a header row has been parsed.
    /// </summary>
    public static int GetSwitchIDMax()
    {
        int ret = instance.switchIDMax;

        return ret;

    }
}
