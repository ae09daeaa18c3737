public static class SinCosTbl {

	public static void Init() {} // TODO fill
	public static float GetSin(int deg) { return 0.0f; } // TODO fill
	public static float GetCos(int deg) { return 0.0f; } // TODO fill
}
