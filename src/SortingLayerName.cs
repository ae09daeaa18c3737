// 名前に反して物理レイヤー番号 (gameObject.layer と比較)
public enum SortingLayerName {
	BALL = 10,
	UNDERBALL = 19,
	WARP_AREA = 21,
}
