/*
 * Holds the placement data of one gimmic table, loaded on request rather than at startup. A caller
 * passes a Resources path to Load, which empties the earlier rows, clears the load flag and runs
 * the loader; because the loader never yields, the rows are in place when Load returns. Row 0 of
 * the JSON is a header with the entry count and three ID values, and rows 1 to count become
 * GimmicData structs in order. Static getters read the shared instance, so they reflect whichever
 * file was loaded last.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;


public class GimmicDataTable : MonoBehaviour {

	//ギミック配置ブロックデータテーブル用の構造体
	public struct GimmicData {
        //元データのＩＤ
        public int id;
        //ギミック描画時のX位置
        public float x;
        //ギミック描画時のＹ位置
        public float y;
        //ギミック描画時の横幅
        public float w;
        //ギミック描画時の高さ
        public float h;
        //ギミック描画時のX位置補正
        public float xAdd;
        //ギミック描画時のＹ位置補正
        public float yAdd;
        //ギミック描画時の横幅補正
        public float wAdd;
        //ギミック描画時の高さ補正
        public float hAdd;
        
        //ギミック種別時用パラメータ０
        public float value0;
        
        //ギミック種別時用パラメータ１
        public float value1;
        
        //ギミック種別時用パラメータ２
        public float value2;
        
        //ギミック種別時用パラメータ３
        public float value3;
        
        //ギミック種別時用パラメータ４
        public float value4;
        
        //ギミック種別時用パラメータ５
        public float value5;
        
        //ギミック種別時用パラメータ６
        public float value6;
        
        //ギミック種別時用パラメータ７
        public float value7;
	};

	//オブジェクト一個生成する予定
	public static GimmicDataTable instance;
	//全部ロード終わってるか？
	private bool isTableLoad;
	//ギミックデータテーブルの内容を管理
	private List<GimmicData> gimmicDataList = new List<GimmicData>();

	//スイッチＩＤの最大値
	private int switchIDMax = 0;
	//スイッチＩＤの数
	private int switchIDNum = 0;
    //アメーバＩＤの最大値
    private int amebaIDMax = 0;

    //初期化処理
    private void Awake() {
		//インスタンスがある場合
		if(instance != null) {
			//モードバトル用とストーリーモードで多重生成を回避する
			Destroy(gameObject);
		}
		//インスタンスがない場合、インスタンス作成
		else {
			// Unlike the other tables, Awake neither persists the object nor starts a load;
			// nothing is read until Load is called.
			instance = this;
		}
	}

	//ロードが完了しているか
	public static bool check() {
		//戻り地の初期化
		bool ret = false;

		//インスタンスが存在してるかつ、ロードが終わっている場合
		if(instance != null && instance.isTableLoad == true) {
			//戻り値をトゥルーにする
			ret = true;
		}

		//戻り値を返す
		return ret;
	}


	//ギミックデータテーブルをロードする
	public void Load(string fname) {

		//ロードが終わっている場合
		if(instance.isTableLoad == true) {
			//リストをクリア
			instance.gimmicDataList.Clear();
		}

		//ロードフラグを落とす
		instance.isTableLoad = false;

		//ロード開始
		StartCoroutine(IELoadTable(fname));

	}


	//ギミックデータテーブルをロードする
	private System.Collections.IEnumerator IELoadTable(string fname) {

		//ロードが終わっていない場合
		if(isTableLoad == false) {

			//戻り値用文字列を初期化
			string text = string.Empty;

			//ギミックデータテーブルのロード
			TextAsset ta = Resources.Load(fname) as TextAsset;

			//nullの場合
			if(ta == null) {
				//エラー扱いでテーブルのロードを終了する
				isTableLoad = true;
			}
			//ロードしたデータが入っている場合
			else {

				// The text is copied before the asset is unloaded.
				text = ta.text;
				Resources.UnloadAsset(ta);
				ta = null;

				//ロードしたデータが存在しない場合
				if(string.IsNullOrEmpty(text) == true) {
					//テーブルロードを終了する
					isTableLoad = true;
				}
				//ロードしたデータが入っている場合
				else {

					//ロードしたデータが正常かチェック
					JsonParseClass.JsonGimmicDataTableParams checkData = JsonUtility.FromJson<JsonParseClass.JsonGimmicDataTableParams>(text);

					//要素数確保
					int stLength = int.Parse(checkData.mainParam[0].key_0);

					//扱いやすい変数に格納
					instance.switchIDMax = int.Parse(checkData.mainParam[0].key_1);
					// Header columns key_1 to key_3 only fill these three ints; the loader doesn't
					// check them against the entry rows.
					instance.switchIDNum = int.Parse(checkData.mainParam[0].key_2);
                    // These keep their previous values when a later Load finds a missing or empty
                    // asset, since that path never reaches this header.
                    instance.amebaIDMax = int.Parse(checkData.mainParam[0].key_3);

					//先頭の要素は特殊なので、１番目から計算する
					int sIdx = 1;
					
					//パラメータ走査
					for(int i = sIdx; i < sIdx + stLength; i++) {

						//仮の構造体
						GimmicData tempData;

						// Entry rows run from index 1 to stLength; for example, stLength 3 reads
						// rows 1, 2 and 3, and any further row is ignored.
						tempData.id = int.Parse(checkData.mainParam[i].key_0);
						// The float columns parse with InvariantCulture, so the period is the
						// decimal separator on any locale.
						tempData.x = float.Parse(checkData.mainParam[i].key_1, CultureInfo.InvariantCulture);
						tempData.y = float.Parse(checkData.mainParam[i].key_2, CultureInfo.InvariantCulture);
						tempData.w = float.Parse(checkData.mainParam[i].key_3, CultureInfo.InvariantCulture);
						tempData.h = float.Parse(checkData.mainParam[i].key_4, CultureInfo.InvariantCulture);
						tempData.xAdd = float.Parse(checkData.mainParam[i].key_5, CultureInfo.InvariantCulture);
						tempData.yAdd = float.Parse(checkData.mainParam[i].key_6, CultureInfo.InvariantCulture);
						tempData.wAdd = float.Parse(checkData.mainParam[i].key_7, CultureInfo.InvariantCulture);
						tempData.hAdd = float.Parse(checkData.mainParam[i].key_8, CultureInfo.InvariantCulture);

						// key_9 to key_16 fill value0 to value7 in order.
						tempData.value0 = float.Parse(checkData.mainParam[i].key_9, CultureInfo.InvariantCulture);
						tempData.value1 = float.Parse(checkData.mainParam[i].key_10, CultureInfo.InvariantCulture);
						tempData.value2 = float.Parse(checkData.mainParam[i].key_11, CultureInfo.InvariantCulture);
						tempData.value3 = float.Parse(checkData.mainParam[i].key_12, CultureInfo.InvariantCulture);
						tempData.value4 = float.Parse(checkData.mainParam[i].key_13, CultureInfo.InvariantCulture);
						tempData.value5 = float.Parse(checkData.mainParam[i].key_14, CultureInfo.InvariantCulture);
						tempData.value6 = float.Parse(checkData.mainParam[i].key_15, CultureInfo.InvariantCulture);
						tempData.value7 = float.Parse(checkData.mainParam[i].key_16, CultureInfo.InvariantCulture);

						//取ってきた初期状態を加える
						instance.gimmicDataList.Add(tempData);
					}

					//テーブルロードを終了する
					isTableLoad = true;
				}
			}
		}

		// A parse exception before this point leaves isTableLoad false, so check and IsLoad keep
		// returning false after a bad file.
		yield break;
	}


	//ロードが終わっているか呼ぶ
	public static bool IsLoad() {
		// Unlike check, this assumes an instance exists.
		return instance.isTableLoad;
	}

	//特定のＩＤの構造体を呼ぶ
	public static GimmicData Get(int idx) {

		//戻り値用構造体を作る
		GimmicData ret = instance.gimmicDataList[idx];

		//戻り値を返す
		return ret;
	}

	//構造体の個数を呼ぶ
	public static int GetNum() {
		// Zero when the named asset was missing or empty, since the list was cleared and nothing
		// was added.
		int ret = instance.gimmicDataList.Count;

		return ret;
	}

	//スイッチＩＤの最大値呼ぶ
	public static int GetSwitchIDMax() {
		// Header values come from the last file whose text was parsed.
		int ret = instance.switchIDMax;

		return ret;
	}

	//スイッチＩＤの数呼ぶ
	public static int GetSwitchIDNum() {
		// Read from key_2 of the header row.
		int ret = instance.switchIDNum;

		return ret;
	}

	//アメーバＩＤの最大値呼ぶ
	public static int GetAmebaIDMax() {
		// Read from key_3 of the header row.
		int ret = instance.amebaIDMax;

		return ret;
	}
}
