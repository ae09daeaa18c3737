/*
 * Loads the block table JSON from Resources once into a persistent singleton and serves its rows
 * through static accessors. Awake keeps the first instance, marks it to survive scene loads and
 * runs the loader, which turns each JSON row into a BlockInfo struct in file order. Callers should
 * wait for check to return true before calling Get or GetNum, which read the shared instance
 * directly.
 */
using UnityEngine;
using System.Collections.Generic;


public class BlockInfoTable : MonoBehaviour {

	//ブロックデータテーブル用の構造体
	public struct BlockInfo {
		//ブロック種別
		public int type;

		//ブロック耐久の設定値
		public int hpType;

		//初期ＨＰ
		public int hp;

		//ヒット時のスコア数
		public int hitScore;

		//破壊時のスコア数
		public int brokenScore;

		//破壊時に生成されるアイテムid
		public int brokenCreateId;

		//ステージクリアに必要なブロック
		public bool flgStageClear;

		//ヒット時の効果音
		public string hitSEName;

		//破壊時の効果音
		public string brokenSEName;
	};

	//オブジェクト一個生成する予定
	private static BlockInfoTable instance;
	//全部ロード終わってるか？
	private bool isTableLoad;
	//ブロックテーブルの内容を管理
	private List<BlockInfo> blockInfoList = new List<BlockInfo>();



	//初期化処理
	private void Awake() {
		//インスタンスがある場合
		if(instance != null) {
			//モードバトル用とストーリーモードで多重生成を回避する
			Destroy(gameObject);
		}
		//インスタンスがない場合、インスタンス作成
		else {
			// The static field is the only route the static accessors have to the loaded list.
			instance = this;
			// Keeps this object, and its list, alive across scene changes so the table is read
			// only once.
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




	//ブロックテーブルをロードする
	private System.Collections.IEnumerator IELoadTable() {

		//ロードが終わっていない場合
		if(isTableLoad == false) {

			//戻り値用文字列を初期化
			string text = string.Empty;

			//ブロックテーブルのロード
			TextAsset ta = Resources.Load("Table/Table_BlockInfo") as TextAsset;

			//nullの場合
			if(ta == null) {
				//エラー扱いでテーブルのロードを終了する
				isTableLoad = true;
			}
			//ロードしたデータが入っている場合
			else {

				// The string is taken before UnloadAsset releases the asset, so the parsed rows
				// don't depend on it.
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
					JsonParseClass.JsonBlockInfoTableParams checkData = JsonUtility.FromJson<JsonParseClass.JsonBlockInfoTableParams>(text);
					//パラメータ走査
					for(int i = 0; i < checkData.mainParam.Length; i++) {
						//構造体に入れて配列に格納
						BlockInfo temp;
						// The columns key_0 to key_8 map one to one onto the struct fields in
						// declaration order.
						temp.type = int.Parse(checkData.mainParam[i].key_0);
						temp.hpType = int.Parse(checkData.mainParam[i].key_1);
						temp.hp = int.Parse(checkData.mainParam[i].key_2);
						temp.hitScore = int.Parse(checkData.mainParam[i].key_3);
						temp.brokenScore = int.Parse(checkData.mainParam[i].key_4);
						temp.brokenCreateId = int.Parse(checkData.mainParam[i].key_5);
						// bool.Parse accepts "true" or "false" in any letter case; other text
						// throws and stops the load before isTableLoad is set.
						temp.flgStageClear = bool.Parse(checkData.mainParam[i].key_6);
						temp.hitSEName = checkData.mainParam[i].key_7;
						temp.brokenSEName = checkData.mainParam[i].key_8;

						// Row order becomes list order, so Get(n) returns the n-th JSON row.
						instance.blockInfoList.Add(temp);
					}

					//テーブルロードを終了する
					isTableLoad = true;
				}
			}
		}

		// There is no earlier yield, so StartCoroutine runs the whole load inside Awake and the
		// flag is already set when Awake returns.
		yield break;
	}

	//特定のＩＤの構造体を呼ぶ
	public static BlockInfo Get(int idx) {

		//数オーバーの場合
		if(idx >= GetNum()) {
			//安全な値に初期化する
			idx = 0;
		}
		//戻り値用構造体を作る
		BlockInfo ret = instance.blockInfoList[idx];

		//戻り値を返す
		return ret;
	}

	//構造体の個数を呼ぶ
	public static int GetNum() {
		// Zero when the asset was missing or empty, since the loader then adds no rows.
		return instance.blockInfoList.Count;
	}

	//テーブルローディングが終わっているか呼ぶ
	public static bool isLoadEnd() {
		// Unlike check, this assumes an instance exists.
		return instance.isTableLoad;
	}
}
