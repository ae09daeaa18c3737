/// <summary>
/// Four directions in clockwise order starting from north; NUM is the count of directions.
/// </summary>
public class Dir4Type {
	public enum Type {
		DIR_N = 0,
		DIR_E,
		DIR_S,
		DIR_W,
		NUM,
	}
}
