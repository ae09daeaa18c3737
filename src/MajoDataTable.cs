/*
 * Loads the witch table from a Resources TextAsset into three in-memory lists and exposes them
 * through static getters on a single scene instance. Awake keeps the first instance and destroys
 * later ones. Load clears any finished data and starts IELoadTable. That coroutine parses the JSON
 * and walks mainParam with one running index through SetupStartList, the
 * createMax/noCreateTimeCountMax row, SetupMajoPer and SetupItemPer, in that order. check reports
 * whether loading has finished, and callers should wait for it before using the getters. A missing
 * or empty asset still marks the table loaded without filling the lists.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

//==============================================================================
/**
 * @file	MajoDataTable.cs
 * @brief	魔女テーブル
*/
//==============================================================================




/// @class CMajoStartList
/// <summary>
/// 魔女に依存する出現アイテム群のデータ
/// </summary>
public class CMajoStartList
{
	/// <summary>
	/// SetupStartList fills this with exactly nine ids, taken from key_0 to key_8 of one row.
	/// </summary>
	public System.Collections.Generic.List<int> itemIdList = new System.Collections.Generic.List<int>();

	public int num {get; set;}

	/// <summary>
	/// Resets num and empties the list in place, keeping the same List object.
	/// </summary>
	public void Init(){
		num = 0;
		itemIdList.Clear();
		return;
	}
}

/// <summary>
/// Holds one range entry built by SetupItemPer. rangeType, rangeMin and rangeMax come from one row,
/// and perList gets nine values from the row after it.
/// </summary>
public class CMajoItemPer
{
	public System.Collections.Generic.List<int> perList = new System.Collections.Generic.List<int>();

	public int rangeType {get; set;}
	public int rangeMin {get; set;}
	public int rangeMax {get; set;}

	public void Init(){
		rangeType = 0;
		rangeMin = 0;
		rangeMax = 0;
		perList.Clear();
		return;
	}
}


public class MajoDataTable : MonoBehaviour {
	/// <summary>
	/// Set in Awake. check tolerates null here, but the other static members need an awake instance
	/// with a finished load.
	/// </summary>
	public static MajoDataTable instance;
	/// <summary>
	/// Stays false while a load is in progress. It becomes true when parsing ends or when the asset
	/// is missing or empty.
	/// </summary>
	private bool isTableLoad = false;
	private List<CMajoStartList> startList = new List<CMajoStartList>();
	private List<CMajoPer> majoPerList = new List<CMajoPer>();
	private List<CMajoItemPer> itemPerList = new List<CMajoItemPer>();

	//アイテム生成の最大数
	public int createMax{get; set;}

	//アイテム生成ルーチンを回す最大回数
	public int noCreateTimeCountMax{get; set;}


	private void Awake()
	{
		//システムを１つに保つ
		if(instance != null){
			// A later copy destroys its whole GameObject, not just this component.
			Destroy(gameObject);
			return;
		}
		instance = this;
	}

	/// <summary>
	/// Returns true only when an instance exists and its load has finished.
	/// </summary>
	public static bool check()
	{
		bool result = false;
		//MajoDataTableが生成されていなければ、無視
		if ((instance != null) && (instance.isTableLoad == true))
				result = true;
		return(result);
	}

	/// <summary>
	/// Load reads and writes instance's flag, but starts the coroutine on this object, which checks
	/// its own flag. The two agree when this object is the instance. Clearing the flag makes check
	/// report false until the coroutine completes.
	/// </summary>
	public void Load(string fname){
		if(instance.isTableLoad == true){
			Term();
		}
		instance.isTableLoad = false;
		StartCoroutine(IELoadTable(fname));
	}

	/// <summary>
	/// Resets each item list, then empties all three lists. Elements of majoPerList get no Init
	/// call.
	/// </summary>
	public static void Term(){
		int num = instance.startList.Count;

		for(int idx = 0; idx < num;idx++){
			CMajoStartList work = instance.startList[idx];
			work.Init();
		}
		instance.startList.Clear();
		instance.majoPerList.Clear();

		num = instance.itemPerList.Count;
		for(int idx = 0; idx < num;idx++){
			CMajoItemPer work = instance.itemPerList[idx];
			work.Init();
		}
		instance.itemPerList.Clear();
	}

	IEnumerator IELoadTable(string fname){
		string gotString = string.Empty;
		JsonParseClass.JsonMajoDataTableParams loadParam;
		int paramIdx = 0;

		// Load clears the flag first, so when called through Load this only stops a run on an
		// object whose flag is still set.
		if(isTableLoad == true)
			yield break;

		//ローカルから取得 
		TextAsset textAsset = Resources.Load<TextAsset> (fname);
		
		//存在しなかった場合
		if (textAsset == null) {
			isTableLoad = true;
			yield break;
		}
		//中身を取得
		gotString = textAsset.text;
		// The text is copied out first, so the asset can be unloaded before parsing.
		Resources.UnloadAsset(textAsset);
		textAsset = null;

		//ロードテキストがなかった場合 
		if (string.IsNullOrEmpty (gotString)) {
			isTableLoad = true;
			yield break;
		}

		//Jsonデータを変換（型押し）
		loadParam = JsonUtility.FromJson<JsonParseClass.JsonMajoDataTableParams>(gotString);

		// SetupStartList consumes eight rows, two per entry, so paramIdx returns as 8.
		// mainParam[8] then supplies createMax from key_0 and noCreateTimeCountMax from key_1.
		paramIdx = SetupStartList(loadParam, paramIdx);
		createMax = int.Parse(loadParam.mainParam[paramIdx].key_0);
		noCreateTimeCountMax = int.Parse(loadParam.mainParam[paramIdx].key_1);
		paramIdx++;

		// Each setup returns the index of the first unread row, so these calls must follow the row
		// order of the file.
		paramIdx = SetupMajoPer(loadParam, paramIdx);
		paramIdx = SetupItemPer(loadParam, paramIdx);

		//ロード完了
		isTableLoad = true;


	}

	/// <summary>
	/// Builds four entries, each from a row whose key_0 is num followed by a row of nine item ids.
	/// A non-numeric cell makes int.Parse throw, ending the coroutine with isTableLoad still false.
	/// </summary>
	private int SetupStartList(JsonParseClass.JsonMajoDataTableParams loadParam, int paramIdx)
	{ //設定の保証
		startList.Clear();
		for(int idx = 0; idx < 4 ; idx++){
			CMajoStartList work = new CMajoStartList();
			work.Init();

			int workData = int.Parse(loadParam.mainParam[paramIdx].key_0);
			work.num = workData;
			paramIdx++;

			workData = int.Parse(loadParam.mainParam[paramIdx].key_0);
			work.itemIdList.Add (workData);
			workData = int.Parse(loadParam.mainParam[paramIdx].key_1);
			work.itemIdList.Add (workData);
			workData = int.Parse(loadParam.mainParam[paramIdx].key_2);
			work.itemIdList.Add (workData);
			workData = int.Parse(loadParam.mainParam[paramIdx].key_3);
			work.itemIdList.Add (workData);
			workData = int.Parse(loadParam.mainParam[paramIdx].key_4);
			work.itemIdList.Add (workData);
			workData = int.Parse(loadParam.mainParam[paramIdx].key_5);
			work.itemIdList.Add (workData);
			workData = int.Parse(loadParam.mainParam[paramIdx].key_6);
			work.itemIdList.Add (workData);
			workData = int.Parse(loadParam.mainParam[paramIdx].key_7);
			work.itemIdList.Add (workData);
			workData = int.Parse(loadParam.mainParam[paramIdx].key_8);
			work.itemIdList.Add (workData);

			paramIdx++;

			startList.Add (work);
		}
		return paramIdx;
	}  

	/// <summary>
	/// Reads a count row, then that many rows of rangeType, rangeMin, rangeMax and per from key_0
	/// to key_3. A count of 0 consumes only the count row. Example: a count of 2 at index 9 reads
	/// rows 10 and 11 and returns 12.
	/// </summary>
	private int SetupMajoPer(JsonParseClass.JsonMajoDataTableParams loadParam, int paramIdx)
	{ //ドロップ確率などのテーブル保証
		int total;
		majoPerList.Clear();

		total	= int.Parse(loadParam.mainParam[paramIdx].key_0);
		paramIdx++;
		for(int idx = 0; idx < total ; idx++){
			CMajoPer work = default(CMajoPer);

			work.rangeType	= int.Parse(loadParam.mainParam[paramIdx].key_0);
			work.rangeMin	= int.Parse(loadParam.mainParam[paramIdx].key_1);
			work.rangeMax	= int.Parse(loadParam.mainParam[paramIdx].key_2);
			work.per		= int.Parse(loadParam.mainParam[paramIdx].key_3);
			majoPerList.Add (work);

			paramIdx++;
		}
		return paramIdx;
	}  

	/// <summary>
	/// Like SetupMajoPer, but each entry takes two rows: a range row, then a row of nine per
	/// values. A count of 3 therefore consumes seven rows including the count.
	/// </summary>
	private int SetupItemPer(JsonParseClass.JsonMajoDataTableParams loadParam, int paramIdx)
	{ //ドロップ確率などのテーブル保証
		int total;
		itemPerList.Clear();

		total	= int.Parse(loadParam.mainParam[paramIdx].key_0);
		paramIdx++;
		for(int idx = 0; idx < total ; idx++){
			CMajoItemPer work = new CMajoItemPer();
			work.Init();

			work.rangeType = int.Parse(loadParam.mainParam[paramIdx].key_0);
			work.rangeMin	= int.Parse(loadParam.mainParam[paramIdx].key_1);
			work.rangeMax	= int.Parse(loadParam.mainParam[paramIdx].key_2);
			paramIdx++;

			int per = 0;
			per = int.Parse(loadParam.mainParam[paramIdx].key_0);
			work.perList.Add (per);
			per = int.Parse(loadParam.mainParam[paramIdx].key_1);
			work.perList.Add (per);
			per = int.Parse(loadParam.mainParam[paramIdx].key_2);
			work.perList.Add (per);
			per = int.Parse(loadParam.mainParam[paramIdx].key_3);
			work.perList.Add (per);
			per = int.Parse(loadParam.mainParam[paramIdx].key_4);
			work.perList.Add (per);
			per = int.Parse(loadParam.mainParam[paramIdx].key_5);
			work.perList.Add (per);
			per = int.Parse(loadParam.mainParam[paramIdx].key_6);
			work.perList.Add (per);
			per = int.Parse(loadParam.mainParam[paramIdx].key_7);
			work.perList.Add (per);
			per = int.Parse(loadParam.mainParam[paramIdx].key_8);
			work.perList.Add (per);


			itemPerList.Add (work);
			paramIdx++;
		}
		return paramIdx;
	}  


	/// <summary>
	/// The int value of type indexes the four entries built by SetupStartList, so it must be 0 to 3
	/// and the table must be loaded.
	/// </summary>
	public static CMajoStartList GetStartList(StartType.Type type){
		CMajoStartList list = instance.startList[(int)type];
		return(list);
	}

	/// <summary>
	/// Returns the held list itself, so Term or a reload clears it for every caller holding it.
	/// </summary>
	public static List<CMajoPer> GetMajoPerList(){
		return(instance.majoPerList);
	}

	public static List<CMajoItemPer> GetItemPerList(){
		return(instance.itemPerList);
	}

}
