// 物理レイヤー番号
public static class SceneLayer {
	public const int DEFAULT_BALL = 10;
	/// <summary>
	/// Same number as SortingLayerName.WARP_AREA.
	/// </summary>
	public const int REFLECTABLEBULLET = 21;
}
