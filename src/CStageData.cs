/*
 * Splits the flat StageDataTable into worlds, using each stage with flgEndArea set as the last
 * stage of a world. It then converts stage ids to zero-based world and area pairs and back.
 * InitDef must run before either conversion, because both read the list of world start ids that it
 * builds.
 */
using System.Collections.Generic;

public class CStageData {

	public static CStageData instance = new CStageData();

	List<int> worldTopList = new List<int>();	// ワールド先頭のステージID

	// flgShuffle は未対応 (GameSystemInit で常に false)
	public void InitDef(bool flgShuffle) {
		// Clearing first lets InitDef run again without adding the same world starts twice.
		worldTopList.Clear();
		int top = 0;
		for( int i = 0; i < StageDataTable.GetNum(); ++i ) {
			// Example: if stages 2 and 5 are end areas, the list becomes [0, 3]; stages after the
			// last end area start no new world entry.
			if( StageDataTable.Get(i).flgEndArea ) {
				worldTopList.Add(top);
				top = i + 1;
			}
		}
	}

	// stageId -> world, area (0 始まり)
	public void CalcStageID2WorldArea(int stageId, ref int worldId, ref int areaId) {
		worldId = 0;
		areaId = stageId;
		// The loop stops at the first world that starts after stageId. Example: tops [0, 3] and
		// stageId 4 give world 1, area 1. An empty list leaves world 0 with area equal to stageId.
		for( int w = 0; w < worldTopList.Count && worldTopList[w] <= stageId; ++w ) {
			worldId = w;
			areaId = stageId - worldTopList[w];
		}
	}

	// world, area -> StageDataTable の番号
	public int Get(int worldId, int areaId) { return worldTopList[worldId] + areaId; }
}
