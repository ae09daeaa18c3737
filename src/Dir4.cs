public static class Dir4 {

	public static float GetDegZ(Dir4Type.Type type) { return 0.0f; } // TODO fill
}
