/*
 * Registry for stage gimmicks. It holds prefab lists indexed by gimmick id and by pot-bonus type,
 * the on/off state of numbered switches, an ameba array, and the gimmicks registered for the
 * stage. Init clears the registrations; Set adds one, and BeginAll calls Begin on each in
 * registration order. InitSwitch and InitAmeba replace their arrays with new zeroed ones, so
 * earlier states are lost.
 */
using UnityEngine;
using System.Collections.Generic;

public class GimmicMgr : MonoBehaviour {

	public static GimmicMgr instance = null;

	// id (= GMBase.GetType): 0 なし, 1 Bumper, 2 GMAccelPanel, 3 StopWatch, 4 GMSwitch, 5 GMTreasure(紫)
	[SerializeField] GameObject[] prefabList = null;
	[SerializeField] GameObject[] potBonusPrefabList = null;	// PotBonus.GetType() 番 (0: なし)

	bool[] switchList = new bool[0];
	int[] amebaList = new int[0];
	List<GMBase> gmList = new List<GMBase>();

	void Awake() {
		instance = this;
	}

	public void Init() { gmList.Clear(); }
	public void InitAmeba(int num) { amebaList = new int[num]; }
	public void InitSwitch(int num) { switchList = new bool[num]; }
	public void SetSwitch(int switchId, bool flgOn) { switchList[switchId] = flgOn; }
	public bool IsSwitch(int switchId) { return switchList[switchId]; }

	public GameObject GetPrefab(int gimmickId) {
		// Ids past the end of the list return null instead of failing.
		return ( gimmickId < prefabList.Length ) ? prefabList[gimmickId] : null;
	}
	public GameObject GetPotBonusPrefab(int type) {
		return ( type < potBonusPrefabList.Length ) ? potBonusPrefabList[type] : null;
	}

	public void Set(GMBase gm) { gmList.Add(gm); }

	public void BeginAll() {
		foreach( GMBase gm in gmList ) { gm.Begin(); }
	}
}
