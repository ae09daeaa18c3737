using UnityEngine;
using System;
using System.Collections.Generic;

public class EnemyDataTable : MonoBehaviour {

	[Serializable]
	public class EnemyMasterData {
		public int u_id;
		public int type;
		public int actId;
		public int shotId;
		public float hp;
		public Vector2 startPos;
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

	public bool IsLoadCheck { get { return false; } } // TODO fill

	void Awake() {
		Instance = this;
	}

	public void Load(string fname) {} // TODO fill

	public static EnemyMasterData GetEnemyMasterData(int enemyId) { return null; } // TODO fill
	public static List<EnemyActData> GetEnemyActData(int actId) { return null; } // TODO fill
	public static List<EnemyShotData> GetEnemyShotData(int shotId) { return null; } // TODO fill
}
