using UnityEngine;

public class GameEnemyMgr : MonoBehaviour {

	public static GameEnemyMgr Instance = null;

	public bool IsInit { get { return false; } } // TODO fill
	public GameObject bossBurningObj = null;

	void Awake() {
		Instance = this;
	}

	public void SetBoss(GameObject boss) {} // TODO fill
	public GameObject GetBoss() { return null; } // TODO fill
	public void ClearBossList() {} // TODO fill
	public void RemoveEnemyList(GameObject enemy) {} // TODO fill
	public void AllEnemyDestory() {} // TODO fill
	public void AddBulletList(GameObject bullet) {} // TODO fill
	public void RemoveBulletList(GameObject bullet) {} // TODO fill
	public void AllBulletDestory(bool flg) {} // TODO fill
	public void SpawnEnemyFromTreasureBox(int enemyId, Vector3 pos) {} // TODO fill
	public void AddKillsCount(int num) {} // TODO fill
	public void AddPlayerHitsCount(int num) {} // TODO fill
}
