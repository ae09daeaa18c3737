public class CExtend {

	int[] data = new int[0];

	// data: type, val0, val1 の並び
	public void Init(int[] data) { this.data = data; }

	// STAGE_START: val0 = world, val1 = area (1 始まり) に合う数
	public int CheckWorld(int worldId, int areaId) {
		int count = 0;
		// Steps by whole triples; one or two leftover values at the end are ignored.
		for( int i = 0; i + 2 < data.Length; i += 3 ) {
			if( data[i] == (int)ConfigTable.ExtType.STAGE_START && data[i+1] == worldId && data[i+2] == areaId ) { count++; }
		}
		return count;
	}
}
