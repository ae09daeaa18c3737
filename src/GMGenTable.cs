/*
 * Loads every JSON text asset under the generator folder in Resources into a dictionary keyed by
 * asset name, each value holding that file's GenData entries in row order. Awake keeps the first
 * instance and runs the loader, which finishes within that call because it never yields. Get
 * builds an asset name from a numeric id, logs it and returns the matching list. As with the
 * action table, the object isn't marked DontDestroyOnLoad.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;


public class GMGenTable : MonoBehaviour {

	//オブジェクト一個生成する予定
	private static GMGenTable instance;
	//全部ロード終わってるか？
	private bool isTableLoad;
	//データパス管理変数
	[SerializeField] private string path = "Table/StageGimmic/Generator";
	//データ管理用辞書
	private Dictionary<string, List<GenData>> dataList = new Dictionary<string, List<GenData>>();



	//初期化処理
	private void Awake() {
		//インスタンスがある場合
		if(instance != null) {
			//モードバトル用とストーリーモードで多重生成を回避する
			Destroy(gameObject);
		}
		//インスタンスがない場合、インスタンス作成
		else {
			// Only the first instance survives; it alone runs the loader.
			instance = this;
			//テーブルのロードを開始する
			StartCoroutine("IELoadTable");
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




	//ギミック生成テーブルをロードする
	private System.Collections.IEnumerator IELoadTable() {

		//ロードが終わっていない場合
		if(isTableLoad == false) {

			//指定したディレクトリ内のテキストファイル一覧を全て読み取る
			TextAsset[] dataFileList = Resources.LoadAll<TextAsset>(path);

			//データファイルが一つも存在しない場合
			if(dataFileList.Length == 0) {
				//エラー扱いでテーブルのロードを終了する
				isTableLoad = true;
			}
			//ロードしたデータが入っている場合
			else {
				//辞書内をクリア
				dataList.Clear();

				// Files with empty text are skipped; Dictionary.Add throws if two assets share a
				// name.
				for(int i = 0; i < dataFileList.Length; i++) {

					//半時データ用文字列を初期化
					string text = string.Empty;
					//ロードしたファイル名を取る
					string fname = dataFileList[i].name;

					//テキストデータを読み込む
					text = dataFileList[i].text;
					//メモリキャッシュ削除
					Resources.UnloadAsset(dataFileList[i]);
					//ロードしたファイルのキャッシュ削除
					dataFileList[i] = null;

					//ロードしたデータが存在しない場合
					if(string.IsNullOrEmpty(text) == true) {
						//データ名を確保できない場合は、読み込みを何もしない
						continue;
					}
					//ロードしたデータが入っている場合
					else {

						//ロードしたデータが正常かチェック
						JsonParseClass.JsonGimScrParams checkData = JsonUtility.FromJson<JsonParseClass.JsonGimScrParams>(text);

						//仮の管理用リスト
						List<GenData> genList = new List<GenData>();

						//ギミックデータ数分ぬるぬるループ
						int num = int.Parse(checkData.mainParam[0].key_0);
						// Row 0 holds the entry count, so the entries are rows 1 to num.
						int idx = 1;
						for(int j = 0; j < num; j++) {

							//仮のデータ
							GenData temp;

							// InvariantCulture keeps the period as the decimal separator on any
							// locale.
							temp.time = float.Parse(checkData.mainParam[idx].key_0, CultureInfo.InvariantCulture);
							temp.cmd = (GMScrCmd.Type)int.Parse(checkData.mainParam[idx].key_1);
							// The integer is cast straight to the enum, so the cast itself accepts
							// any int.
							temp.type = (GMGenType.Type)int.Parse(checkData.mainParam[idx].key_2);
                            
							// id is the only integer field after the enums; key_4 to key_7 fill
							// val0 to val3 as floats.
							temp.id = int.Parse(checkData.mainParam[idx].key_3);
                            temp.val0 = float.Parse(checkData.mainParam[idx].key_4, CultureInfo.InvariantCulture);
                            temp.val1 = float.Parse(checkData.mainParam[idx].key_5, CultureInfo.InvariantCulture);
                            temp.val2 = float.Parse(checkData.mainParam[idx].key_6, CultureInfo.InvariantCulture);
                            temp.val3 = float.Parse(checkData.mainParam[idx].key_7, CultureInfo.InvariantCulture);

							//リストに加える
							genList.Add(temp);
							// One row per entry; rows beyond num are never read.
							idx++;

						}


						//辞書に加える
						dataList.Add(fname, genList);
					}
				}
				//テーブルロードを終了する
				isTableLoad = true;
			}
		}

		// Nothing yields before this point, so the load ends before Awake returns.
		yield break;
	}

	//特定のＩＤのリストを呼ぶ
	public static List<GenData> Get(int id) {
		//文字列作る
		string keyName = string.Format("gm{0:D5}", id);
        // Logs the key before the lookup; for example, id 7 becomes "gm00007", and a key that
        // isn't in the dictionary makes the indexer throw KeyNotFoundException.
        Debug.Log(keyName);

		//戻り値用のリストを取る
		List<GenData> ret = instance.dataList[keyName];

		//戻り値を返す
		return ret;
	}
}
