using UnityEngine;

public class BlockList {

	public static BlockList instance = new BlockList();

	public void Init() {} // TODO fill
	public void Setup(int num) {} // TODO fill
	public void Set(GameObject block, int idx) {} // TODO fill
	public int SearchBlank() { return 0; } // TODO fill
	public void Broken(GameObject block) {} // TODO fill
	public int GetLiveBlokeNum() { return 0; } // TODO fill
	public GameObject GetLastBlockObj() { return null; } // TODO fill
	public GameObject GetLastEfcObj() { return null; } // TODO fill
	public void SetLastEfcObj(GameObject efcObj) {} // TODO fill
	public void Term() {} // TODO fill
}
