public static class Dir4 {

	// N=0, E=-90, S=-180, W=-270 (右回り)
	public static float GetDegZ(Dir4Type.Type type) { return (int)type * -90.0f; }
}
