/*
 * Loads a per-boss HP table from a JSON text asset under Resources and serves HP lookups through
 * static methods on a single scene instance. loadHpTable clears any previous table and starts a
 * coroutine that reads "Table/Boss/BossHp_" plus the given name, parses it with JsonUtility and
 * stores eight ints per row key. The coroutine does not yield until its end, so the table is
 * filled during the loadHpTable call itself. Callers can use checkHpTable to see whether loading
 * finished, and getHp returns 0 until it has.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class BossTable : MonoBehaviour {

	/// <summary>
	/// シングルトン
	/// </summary>
	private static BossTable instance;

	public static BossTable Instance
	{
		get
		{
			return instance;
		}
	}

	/// <summary>
	/// Maps key_0 of each JSON row to its key_1 to key_8 values in that order; null until a load
	/// starts.
	/// </summary>
	private Dictionary<int, List<int>> hpInfoList;

	// 読み込み完了フラグ
	private bool isHpTableLoad;

	// 読み込み中フラグ
	private bool isHpTableLoadWait;

	//---------------------------------------------
	// シングルトン対応
	//---------------------------------------------
	void Awake() {
		// 復活しなかったら消す
		if(null != instance){	
			// A later copy removes its own GameObject, so the first instance stays the one every
			// static method uses.
			Destroy( this.gameObject );
			return;
		}
		
		instance = this;		
	}

	/// <summary>
	/// 生成完了チェック
	/// </summary>
	/// <returns></returns>
	public static bool check(){
		bool ret = false;
		if(null != instance){
			ret = true;
		}
		return ret;
	}

	/// <summary>
	/// リセット
	/// </summary>
	public static void resetBossTable() {
		if(!check()){
			return;
		}

		instance.resetHpList();
	}

	/// <summary>
	/// 読み込みチェック(Hp)
	/// </summary>
	public static bool checkHpTable() {
		bool ret = false;
		// チェック
		if(!check()){ return ret;}

		if(instance.isHpTableLoad)
		{
			ret = true;
		}
		return ret;
	}

	//---------------------------------------------
	// ロード
	//---------------------------------------------
	/// <summary>
	/// ステージの設定をリセット
	/// </summary>
	void resetHpList() {
		if(hpInfoList != null){
			for (int i= 0; i < hpInfoList.Count; ++i)
			{
				if(hpInfoList.ContainsKey(i) && hpInfoList[i] != null){
					hpInfoList[i].Clear();
					hpInfoList[i] = null;
				}
			}
			
			hpInfoList.Clear();
			hpInfoList = null;
			
		}

		// Clearing the flag makes getHp return 0 and lets the coroutine load again.
		isHpTableLoad = false;
	}





	/// <summary>
	/// テーブルロード呼び出し
	/// </summary>
	public static void loadHpTable(string name){
		if(!check()){
			return;
		}
		instance.resetHpList();
		// Calling resetHpList first clears isHpTableLoad, so a reload with a new name passes the
		// coroutine's guard.
		instance.callLoadHpTable(name);
	}
	
	/// <summary>
	/// ステージの情報をReadFileからkey、値ベースで取得
	/// </summary>
	private void callLoadHpTable(string name) {
		
		// ステージ読み込みコルーチンを起動させる
		StartCoroutine( "IELoadHpTable",name);
	}
	
	/// <summary>
	/// ステージ情報の読み込みを実行するコルーチン
	/// </summary>
	private IEnumerator IELoadHpTable(string name) {

		// Skips the load when a table is already marked loaded or a load is in progress.
		if(!isHpTableLoad 
		   && isHpTableLoadWait == false){	// 読んでいなかったら
			this.resetHpList();
			hpInfoList = new Dictionary<int, List<int>>();
			isHpTableLoadWait = true;
			string tableText = string.Empty;

			// テキスト取得
			TextAsset loadAsset = Resources.Load("Table/Boss/BossHp_" + name, typeof(TextAsset)) as TextAsset;

			// A missing asset leaves the text empty, so the table stays empty but is still marked
			// loaded below, and every lookup then returns 0.
			if(loadAsset != null){
				tableText = loadAsset.text;
				Resources.UnloadAsset(loadAsset);        
				loadAsset = null;
			}

			if(!string.IsNullOrEmpty(tableText)){
				JsonParseClass.JsonBossHpTableParams jsonPrams = JsonUtility.FromJson<JsonParseClass.JsonBossHpTableParams> (tableText);

				for(int i = 0; i < jsonPrams.mainParam.Length; ++i){
					int key_0 = jsonPrams.mainParam[i].key_0;
					// When a key_0 value repeats, only its first row is kept.
					if(!hpInfoList.ContainsKey(key_0)){
						hpInfoList.Add(key_0,new List<int>());
						hpInfoList[key_0].Add(jsonPrams.mainParam[i].key_1);
						hpInfoList[key_0].Add(jsonPrams.mainParam[i].key_2);
						hpInfoList[key_0].Add(jsonPrams.mainParam[i].key_3);
						hpInfoList[key_0].Add(jsonPrams.mainParam[i].key_4);
						hpInfoList[key_0].Add(jsonPrams.mainParam[i].key_5);
						hpInfoList[key_0].Add(jsonPrams.mainParam[i].key_6);
						hpInfoList[key_0].Add(jsonPrams.mainParam[i].key_7);
						hpInfoList[key_0].Add(jsonPrams.mainParam[i].key_8);
					}
				}
			}		
			isHpTableLoad = true;
			isHpTableLoadWait = false;
		}
		yield break;
	}
	/// <summary>
	///  ボスのHP取得
	/// </summary>
	public static float getHp(int worldId,int bossStatageEnemyId){
		float result = 0.0f;
		
		// チェック
		if(!check()){ return result;}
		if(!instance.isHpTableLoad){ return result;}

		// worldId is 1-based and picks one of key_1 to key_8: worldId 3 reads index 2, which holds
		// key_3, and worldId 9 or more is past the eight values and returns 0.
		if(instance.hpInfoList.ContainsKey(bossStatageEnemyId)){
			if(worldId - 1 < instance.hpInfoList[bossStatageEnemyId].Count){
				result = instance.hpInfoList[bossStatageEnemyId][worldId - 1];
			}
		}

		return result;
		
	}
}
