public class Dir4Type {
	public enum Type {
		DIR_N = 0,	// 1..3: 他の3方向
		NUM = 4,
	}
}
