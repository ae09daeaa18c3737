/*
 * Holds item prefabs indexed by item type, the chance that a block drops an item, and a count of
 * used items. Example: with nine prefabs, CalcType returns 1 through 8, because Random.Range
 * excludes its int maximum.
 */
using UnityEngine;

public class ItemMgr : MonoBehaviour {

	public static ItemMgr instance = null;

	public int blockItemPer;	// ブロックからアイテムが出る確率

	[SerializeField] GameObject[] itemPrefabList = null;	// ItemType.Type 番 (0: NONE は空)

	int useItemCount;

	void Awake() {
		instance = this;
	}

	public void ResetUseItemCount() { useItemCount = 0; }
	public void AddUseItemCount(int num) { useItemCount += num; }

	// NONE 以外からランダム
	public int CalcType() { return Random.Range((int)ItemType.Type.WIDE, itemPrefabList.Length); }
	public GameObject GetPrefab(int type) { return itemPrefabList[type]; }
}
