public class CExtend {

	// data: type, val0, val1 の並び
	public void Init(int[] data) {} // TODO fill
	public int CheckWorld(int worldId, int areaId) { return 0; } // TODO fill
}
