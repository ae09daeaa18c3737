/*
 * Loads the config JSON once into a persistent singleton: a header row with the player number,
 * stage seconds and an extend-table id, then a run of per-level extend lists, then item effect
 * rows. The loader walks the rows with one running index, so where each section starts depends on
 * the counts read before it. Static getters read the shared instance and expect the load, which
 * finishes inside Awake, to be done. GetExtendListFromConfigData picks one of the extend lists by
 * the header's id.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConfigTable : MonoBehaviour {

	/// <summary>
	/// There is a single header row; it is held as a struct field and filled member by member
	/// through instance.config.
	/// </summary>
	public struct Config {
		//プレイヤータイプ
		public int playerNum;

		//ステージ時間
		public int stageSecTime;

		//アペンド用ID
		public int extendTblId;
	};

	//アペンドデータ用
	public enum ExtType {
		/// <summary>
		/// NONE is 0 and the others follow as 1, 2 and 3 in declaration order.
		/// </summary>
		NONE,
		//特定ブロック破壊時のスコア
		SCORE_ONCE,
		//特定ブロック何個か破壊時ごとのスコア
		SCORE_EVERY,
		//ステージ開始時
		STAGE_START,
	};
	/// <summary>
	/// Columns key_0 to key_2 of an entry row map onto type, val0 and val1.
	/// </summary>
	public struct ExtendData {
		//アペンドデータの種別
		public int type;

		//アペンドデータ項目０
		public int val0;

		//アペンドデータ項目１
		public int val1;
	};

	//アイテム効果データ
	public struct ItemEfcData {
		//アイテム時間
		public int time;

		//貫通アイテム数
		public int penetNum;
	};


	//オブジェクト一個生成する予定
	private static ConfigTable instance;
	//全部ロード終わってるか？
	private bool isTableLoad;
	//コンフィグデータの管理用
	private Config config;
	//アペンドデータ用のデータ管理
	private List<List<ExtendData>> extList = new List<List<ExtendData>>();
	//アイテム効果データ管理用
	private List<ItemEfcData> itemEfcList = new List<ItemEfcData>();



	//初期化処理
	private void Awake() {
		//インスタンスがある場合
		if(instance != null) {
			//モードバトル用とストーリーモードで多重生成を回避する
			Destroy(gameObject);
		}
		//インスタンスがない場合、インスタンス作成
		else {
			instance = this;
			// Persists across scenes so the lists are built only once.
			DontDestroyOnLoad(this.gameObject);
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




	//コンフィグテーブルをロードする
	private System.Collections.IEnumerator IELoadTable() {

		//ロードが終わっていない場合
		if(isTableLoad == false) {

			//戻り値用文字列を初期化
			string text = string.Empty;

			//コンフィグテーブルのロード
			TextAsset ta = Resources.Load("Table/Table_Config") as TextAsset;

			//nullの場合
			if(ta == null) {
				//エラー扱いでテーブルのロードを終了する
				isTableLoad = true;
			}
			//ロードしたデータが入っている場合
			else {

				// The text is copied out before the asset is unloaded.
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
					JsonParseClass.JsonStageDataTableParams checkData = JsonUtility.FromJson<JsonParseClass.JsonStageDataTableParams>(text);

					// Row 0 is the header; its key_2 later selects which extList entry
					// GetExtendListFromConfigData returns.
					instance.config.playerNum = int.Parse(checkData.mainParam[0].key_0);
					instance.config.stageSecTime = int.Parse(checkData.mainParam[0].key_1);
					instance.config.extendTblId = int.Parse(checkData.mainParam[0].key_2);


					//レベルアップ用アペンドの数
					int lvupEntryNum = int.Parse(checkData.mainParam[1].key_0);
					//パラメータ列挙用
					int idx = 2;

					//各レベルの項目数
					int[] lvupNum = new int[lvupEntryNum];

					//パラメータ走査
					for(int j = 0; j < lvupEntryNum; j++) {
						// Row 1 holds the level count N, and rows 2 to N+1 hold each level's entry
						// count; for example, with N = 2 and counts 3 and 1, the counts sit at
						// rows 2 and 3, and idx ends at 4.
						lvupNum[j] = int.Parse(checkData.mainParam[idx].key_0);
						idx++;
					}

					//パラメータ走査
					for(int i = 0; i < lvupEntryNum; i++) {
						//レベルごとのデータ管理用
						List<ExtendData> temp = new List<ExtendData>();

						//レベルごと項目数ループ
						int count = lvupNum[i];
						// Entries for all levels are packed back to back; in the example, level 0
						// reads rows 4 to 6 and level 1 reads row 7.
						for(int j = 0; j < count; j++) {
							int type = int.Parse(checkData.mainParam[idx].key_0);
							int val0 = int.Parse(checkData.mainParam[idx].key_1);
							int val1 = int.Parse(checkData.mainParam[idx].key_2);

							//構造体に入れて配列に格納
							ExtendData setData;
							setData.type = type;
							setData.val0 = val0;
							setData.val1 = val1;

							//取ってきた初期状態を加える
							temp.Add(setData);
							// idx keeps advancing across levels instead of restarting, which is
							// what lets the packed layout be read in one pass.
							idx++;
						}

						//パラメータ管理用構造体にｐｕｓｈ
						instance.extList.Add(temp);
					}


					//アイテム効果データ数列挙
					int itemEfcDataNum = int.Parse(checkData.mainParam[idx].key_0);
					// The item effect count sits right after the last level entry, at row 8 in the
					// example, with its rows starting at 9.
					idx++;
					//走査
					for(int i = 0; i < itemEfcDataNum; i++) {
						//仮の構造体
						ItemEfcData tempData;

						// The position in itemEfcList is the power value later passed to
						// GetItemEfcSec and GetPenetNum.
						tempData.time = int.Parse(checkData.mainParam[idx].key_0);
						tempData.penetNum = int.Parse(checkData.mainParam[idx].key_1);


						//取ってきた初期状態を加える
						instance.itemEfcList.Add(tempData);
						idx++;
					}


					//テーブルロードを終了する
					isTableLoad = true;
				}
			}
		}

		// With no earlier yield, the load completes synchronously inside Awake.
		yield break;
	}


	//プレイヤー数を返す
	public static int GetPlayerNum() {
		return instance.config.playerNum;
	}

	//ステージ時間を返す
	public static int GetStageSec() {
		return instance.config.stageSecTime;
	}

	//　拡張用データリスト返す
	public static List<ExtendData> GetExtendListFromConfigData() {
		//拡張用テーブルのＩＤを取る
		int id = instance.config.extendTblId;
		//拡張用データリストを取る
		List<ExtendData> ret = instance.extList[id];

		// Returns the stored list object itself, so changes made by the caller alter the table's
		// data.
		return ret;
	}

	//　アイテム効果時間を返す
	public static int GetItemEfcSec(int power) {
		//アイテム効果時間を取る
		int ret = instance.itemEfcList[power].time;

		// power must be a valid index into the item rows; the List indexer throws otherwise.
		return ret;
	}

	//　貫通数を返す
	public static int GetPenetNum(int power) {
		//貫通数を取る
		int ret = instance.itemEfcList[power].penetNum;

		// The same index rule as GetItemEfcSec applies; both read one ItemEfcData row.
		return ret;
	}

}
