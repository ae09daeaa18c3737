using UnityEngine;

public static class SpritePosition {

	public static float pixelPerWorld;
	public static float scale;

	public static void Init() {} // TODO fill
	public static Vector2 ScreenToWorld(Vector2 screenPos) { return Vector2.zero; } // TODO fill
	public static Vector3 GetScale() { return Vector3.one; } // TODO fill
}
