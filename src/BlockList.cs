/*
 * Keeps stage blocks by slot index in one shared instance. Null entries are free slots that
 * SearchBlank hands out again, and Broken clears a slot without shrinking the list. Live counts
 * include only blocks whose Block component has isStageClear set. Term destroys the remaining
 * blocks and the last effect, then clears.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlockList {

	public static BlockList instance = new BlockList();

	List<GameObject> blockList = new List<GameObject>();
	GameObject lastEfcObj = null;	// 最後の1個のエフェクト

	public void Init() {
		blockList.Clear();
		lastEfcObj = null;
	}

	public void Setup(int num) {
		blockList.Clear();
		for( int i = 0; i < num; ++i ) { blockList.Add(null); }
	}

	public void Set(GameObject block, int idx) {
		// Pads with nulls so any index can be set; e.g. Set at 5 on an empty list adds six
		// entries.
		while( blockList.Count <= idx ) { blockList.Add(null); }
		blockList[idx] = block;
	}

	// 空き番号 (なければ末尾)
	public int SearchBlank() {
		int idx = blockList.IndexOf(null);
		return ( idx < 0 ) ? blockList.Count : idx;
	}

	public void Broken(GameObject block) {
		int idx = blockList.IndexOf(block);
		if( idx >= 0 ) { blockList[idx] = null; }
	}

	// クリアに必要なブロック (BlockInfo.flgStageClear) だけ数える
	bool IsLive(GameObject block) {
		return block != null && block.GetComponent<Block>().isStageClear;
	}

	public int GetLiveBlokeNum() {
		return blockList.FindAll(IsLive).Count;
	}

	public GameObject GetLastBlockObj() {
		return blockList.Find(IsLive);
	}

	public GameObject GetLastEfcObj() { return lastEfcObj; }
	public void SetLastEfcObj(GameObject efcObj) { lastEfcObj = efcObj; }

	// ステージ終了: 残りを消す
	public void Term() {
		foreach( GameObject block in blockList ) {
			if( block != null ) { Object.Destroy(block); }
		}
		if( lastEfcObj != null ) { Object.Destroy(lastEfcObj); }
		Init();
	}
}
