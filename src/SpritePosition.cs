using UnityEngine;

// 224x320 の仮想ピクセル (左上原点, y 下向き) -> ワールド (画面中央原点, y 上向き)
public static class SpritePosition {

	const float SCREEN_W = 224.0f;
	const float SCREEN_H = 320.0f;

	public static float pixelPerWorld;	// 1px のワールド長 (拡大前)
	public static float scale;			// スプライト拡大率

	public static void Init() {
		pixelPerWorld = 0.01f;
		scale = 2.8f;
	}

	// 拡大前の座標 (呼び出し側で GetScale を掛ける)
	public static Vector2 ScreenToWorld(Vector2 screenPos) {
		return new Vector2((screenPos.x - SCREEN_W / 2) * pixelPerWorld, (SCREEN_H / 2 - screenPos.y) * pixelPerWorld);
	}

	public static Vector3 GetScale() { return new Vector3(scale, scale, 1.0f); }
}
