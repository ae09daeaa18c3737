public class CStageData {

	public static CStageData instance = new CStageData();

	public void InitDef(bool flgShuffle) {} // TODO fill

	// stageId -> world, area (0 始まり)
	public void CalcStageID2WorldArea(int stageId, ref int worldId, ref int areaId) {} // TODO fill

	// world, area -> StageDataTable の番号
	public int Get(int worldId, int areaId) { return 0; } // TODO fill
}
