using UnityEngine;

public class ItemMgr : MonoBehaviour {

	public static ItemMgr instance = null;

	public int blockItemPer;	// ブロックからアイテムが出る確率

	void Awake() {
		instance = this;
	}

	public void ResetUseItemCount() {} // TODO fill
	public void AddUseItemCount(int num) {} // TODO fill
	public int CalcType() { return 0; } // TODO fill
	public GameObject GetPrefab(int type) { return null; } // TODO fill
}
