using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

// 敵テーブル: Table/Enemy/<encFName> (マスター), Table/Enemy/Act/act<ID:D3>, Table/Enemy/Shot/shot<ID:D3>
public class EnemyDataTable : MonoBehaviour {

	[Serializable]
	public class EnemyMasterData {
		public int u_id;
		public int type;
		public int actId;
		public int shotId;
		public float hp;
		public Vector2 startPos;
		public float spawnTime;			// 負なら時間では出さない(宝箱・復活用)
		public float respawnInterval;	// 倒されてから復活までの秒
		public int respawnCount;		// 復活回数
	}

	[Serializable]
	public class EnemyActData {
		public string commandName;
		public string param_1;
		public string param_2;
		public string param_3;
		public string param_4;
		public string param_5;
		public string param_6;
		public string param_7;
	}

	[Serializable]
	public class EnemyShotData {
		public string commandName;
		public string param_1;
		public string param_2;
		public string param_3;
	}

	public static EnemyDataTable Instance = null;

	bool isTableLoad = false;
	List<EnemyMasterData> masterList = new List<EnemyMasterData>();
	Dictionary<int, List<EnemyActData>> actDic = new Dictionary<int, List<EnemyActData>>();
	Dictionary<int, List<EnemyShotData>> shotDic = new Dictionary<int, List<EnemyShotData>>();

	public bool IsLoadCheck { get { return isTableLoad; } }

	void Awake() {
		Instance = this;
	}

	/// <summary>
	/// Strips ".txt" because Resources.Load takes a path without the file extension; a name without
	/// it works too.
	/// </summary>
	public void Load(string fname) {
		isTableLoad = false;
		StartCoroutine(IELoadTable("Table/Enemy/" + fname.Replace(".txt", string.Empty)));
	}

	/// <summary>
	/// No yield comes before the end, so StartCoroutine runs this to completion inside Load, and
	/// IsLoadCheck is already true when Load returns.
	/// </summary>
	IEnumerator IELoadTable(string fname) {
		masterList.Clear();
		actDic.Clear();
		shotDic.Clear();

		TextAsset textAsset = Resources.Load<TextAsset>(fname);
		// A missing master file still ends as loaded, with all lists empty.
		if (textAsset != null) {
			var loadParam = JsonUtility.FromJson<JsonParseClass.JsonEnemyMasterObjectTableParams>(textAsset.text);
			foreach (var p in loadParam.mainParam) {
				EnemyMasterData md = new EnemyMasterData();
				// A field that is not a number throws here, which stops the coroutine and leaves
				// IsLoadCheck false.
				md.u_id = int.Parse(p.u_id);
				md.type = int.Parse(p.type);
				md.actId = int.Parse(p.act_id);
				md.shotId = int.Parse(p.shot_id);
				// InvariantCulture keeps "1.5" reading as 1.5 on devices whose locale uses a
				// decimal comma.
				md.hp = float.Parse(p.hp, CultureInfo.InvariantCulture);
				md.startPos = new Vector2(float.Parse(p.pos_x, CultureInfo.InvariantCulture), float.Parse(p.pos_y, CultureInfo.InvariantCulture));
				md.spawnTime = float.Parse(p.spawn_time, CultureInfo.InvariantCulture);
				md.respawnInterval = float.Parse(p.respawn_interval, CultureInfo.InvariantCulture);
				md.respawnCount = int.Parse(p.respawn_count);
				masterList.Add(md);

				// Each act or shot file is read once and shared by every enemy with that id; a
				// missing file is stored as null.
				if (!actDic.ContainsKey(md.actId)) {
					actDic.Add(md.actId, LoadAct(md.actId));
				}
				if (!shotDic.ContainsKey(md.shotId)) {
					shotDic.Add(md.shotId, LoadShot(md.shotId));
				}
			}
		}
		isTableLoad = true;
		yield break;
	}

	List<EnemyActData> LoadAct(int actId) {
		// D3 pads to three digits: id 7 gives act007, while 1234 stays act1234.
		TextAsset textAsset = Resources.Load<TextAsset>(string.Format("Table/Enemy/Act/act{0:D3}", actId));
		if (textAsset == null) { return null; }
		List<EnemyActData> list = new List<EnemyActData>();
		var loadParam = JsonUtility.FromJson<JsonParseClass.JsonEnemyActObjectTableParams>(textAsset.text);
		foreach (var p in loadParam.mainParam) {
			EnemyActData d = new EnemyActData();
			d.commandName = p.commandName;
			d.param_1 = p.value;
			d.param_2 = p.value2;
			d.param_3 = p.value3;
			d.param_4 = p.value4;
			d.param_5 = p.value5;
			d.param_6 = p.value6;
			d.param_7 = p.value7;
			list.Add(d);
		}
		return list;
	}

	List<EnemyShotData> LoadShot(int shotId) {
		TextAsset textAsset = Resources.Load<TextAsset>(string.Format("Table/Enemy/Shot/shot{0:D3}", shotId));
		if (textAsset == null) { return null; }
		List<EnemyShotData> list = new List<EnemyShotData>();
		var loadParam = JsonUtility.FromJson<JsonParseClass.JsonEnemyShotObjectTableParams>(textAsset.text);
		foreach (var p in loadParam.mainParam) {
			EnemyShotData d = new EnemyShotData();
			d.commandName = p.commandName;
			d.param_1 = p.value;
			d.param_2 = p.value2;
			d.param_3 = p.value3;
			list.Add(d);
		}
		return list;
	}

	/// <summary>
	/// Instance is set in Awake, so these getters throw before that. The list returned is the live
	/// one and is cleared by the next Load.
	/// </summary>
	public static List<EnemyMasterData> GetEnemyMasterList() { return Instance.masterList; }

	public static EnemyMasterData GetEnemyMasterData(int enemyId) {
		// First entry with that u_id, or null when there is none.
		return Instance.masterList.Find(d => d.u_id == enemyId);
	}

	public static List<EnemyActData> GetEnemyActData(int actId) {
		List<EnemyActData> list;
		// An unknown id leaves list null.
		Instance.actDic.TryGetValue(actId, out list);
		return list;
	}

	public static List<EnemyShotData> GetEnemyShotData(int shotId) {
		List<EnemyShotData> list;
		Instance.shotDic.TryGetValue(shotId, out list);
		return list;
	}
}
