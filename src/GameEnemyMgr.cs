/*
 * Spawns a stage's enemies on a timer. On enable, it reloads the enemy master list, records each
 * entry's respawn allowance, and queues a spawn for each entry with a non-negative spawn time.
 * Update advances its own clock only while the game is not paused and spawns every queued request
 * whose time has come. Enemies that still have respawns left get a destroy callback. That callback
 * lowers the allowance and queues another spawn after the entry's interval. The manager also
 * tracks live enemies, enemy bullets and bosses so GameDead can clear them, and it counts kills
 * and player hits.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameEnemyMgr : MonoBehaviour {

	/// <summary>
	/// A queued spawn: the master id and the stage clock time at which it becomes due.
	/// </summary>
	struct SpawnReq {
		public int id;
		public float time;
	}

	public static GameEnemyMgr Instance = null;

	/// <summary>
	/// Indexed by the master entry's type, not by its u_id.
	/// </summary>
	[SerializeField] GameObject[] enemyPrefabList = null;	// マスターの type 順 (Enemy.EnemyType)

	bool isInit = false;
	public bool IsInit { get { return isInit; } }
	public GameObject bossBurningObj = null;

	List<GameObject> enemyList = new List<GameObject>();
	List<GameObject> bulletList = new List<GameObject>();
	List<GameObject> bossList = new List<GameObject>();
	List<SpawnReq> spawnList = new List<SpawnReq>();
	Dictionary<int, int> respawnDic = new Dictionary<int, int>();	// 残り復活回数
	/// <summary>
	/// Stage clock in seconds since OnEnable, excluding paused frames; spawn and respawn times are
	/// compared against it.
	/// </summary>
	float elapsedTime;
	int killsCount;
	int playerHitsCount;

	void Awake() {
		Instance = this;
	}

	// ステージ開始 (GameInit が有効にする)
	void OnEnable() {
		enemyList.Clear();
		bulletList.Clear();
		spawnList.Clear();
		respawnDic.Clear();
		elapsedTime = 0.0f;
		foreach (EnemyDataTable.EnemyMasterData md in EnemyDataTable.GetEnemyMasterList()) {
			// If two entries share a u_id, the later entry's respawn count overwrites the earlier
			// one.
			respawnDic[md.u_id] = md.respawnCount;
			// A negative spawnTime means the entry never spawns on its own; it can still appear
			// through SpawnEnemyFromTreasureBox.
			if (md.spawnTime >= 0.0f) {
				AddSpawnReq(md.u_id, md.spawnTime);
			}
		}
		isInit = true;
	}

	void OnDisable() {
		isInit = false;
	}

	void Update() {
		if (GameSystem.instance.GetGameStatus() == GameSystem.GameState.PAUSE) {
			return;
		}
		elapsedTime += Time.deltaTime;
		// Iterating backwards keeps RemoveAt from skipping entries, so all requests due in the
		// same frame spawn. Spawn never adds to this list, so the indexes stay valid.
		for (int i = spawnList.Count - 1; i >= 0; --i) {
			if (spawnList[i].time > elapsedTime) { continue; }
			int id = spawnList[i].id;
			spawnList.RemoveAt(i);
			Spawn(id, EnemyDataTable.GetEnemyMasterData(id).startPos);
		}
	}

	void AddSpawnReq(int id, float time) {
		SpawnReq req;
		req.id = id;
		req.time = time;
		spawnList.Add(req);
	}

	void Spawn(int id, Vector3 pos) {
		EnemyDataTable.EnemyMasterData md = EnemyDataTable.GetEnemyMasterData(id);
		GameObject go = Instantiate(enemyPrefabList[md.type], pos, Quaternion.identity);
		Enemy enemy = go.GetComponent<Enemy>();
		enemy.SetMasterDataByID(id);
		// The id must be in the master list loaded at OnEnable, because the dictionary indexer
		// requires the key. Example: respawnCount 2 gives three spawns in total, the first one
		// plus two respawns, since the callback is set only while the count is above zero.
		if (respawnDic[id] > 0) {
			enemy.onDestorySpawnEnemyId = id;
			enemy.onDestoryCallBack = Respawn;
		}
		enemyList.Add(go);
	}

	// 倒された敵の復活予約
	void Respawn(int id) {
		respawnDic[id]--;
		// The due time is relative to the current clock. Example: an enemy defeated at 12.5 s with
		// an interval of 3 is due again at 15.5 s.
		AddSpawnReq(id, elapsedTime + EnemyDataTable.GetEnemyMasterData(id).respawnInterval);
	}

	/// <summary>
	/// Treasure-box spawns also get the respawn callback while that id's allowance remains.
	/// </summary>
	public void SpawnEnemyFromTreasureBox(int enemyId, Vector3 pos) {
		Spawn(enemyId, pos);
	}

	public void SetBoss(GameObject boss) {
		bossList.Add(boss);
	}

	public GameObject GetBoss() {
		// Returns the first boss registered, or null if there is none.
		return bossList.Count > 0 ? bossList[0] : null;
	}

	public void ClearBossList() {
		bossList.Clear();
	}

	public void RemoveEnemyList(GameObject enemy) {
		enemyList.Remove(enemy);
	}

	public void AllEnemyDestory() {
		foreach (GameObject go in enemyList) {
			// Clearing the callback before Destroy means no destroy-time callback can queue a
			// respawn.
			go.GetComponent<Enemy>().onDestoryCallBack = null;
			Destroy(go);
		}
		enemyList.Clear();
	}

	public void AddBulletList(GameObject bullet) {
		bulletList.Add(bullet);
	}

	public void RemoveBulletList(GameObject bullet) {
		bulletList.Remove(bullet);
	}

	// flg: 消滅演出をして消す
	public void AllBulletDestory(bool flg) {
		foreach (GameObject go in bulletList) {
			if (flg) {
				// With flg set, bullets are put into the Disapear state instead of being destroyed
				// at once.
				go.GetComponent<EBullet>().setState(EBullet.EBulletState.Disapear);
			} else {
				Destroy(go);
			}
		}
	}

	public void AddKillsCount(int num) {
		killsCount += num;
	}

	public void AddPlayerHitsCount(int num) {
		playerHitsCount += num;
	}
}
