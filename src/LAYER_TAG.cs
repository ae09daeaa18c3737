// 物理レイヤー番号
public enum LAYER_TAG {
	PLAYER = 9,
	/// <summary>
	/// Same number as SceneLayer.DEFAULT_BALL and SortingLayerName.BALL.
	/// </summary>
	BALL = 10,
	PLAYERINSIDE = 18,
}
