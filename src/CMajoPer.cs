/// <summary>
/// One row of the witch spawn-chance table: MajoMgr rolls per out of 100 when rangeType matches its
/// start type and the remaining seconds lie within rangeMin..rangeMax, both ends included.
/// </summary>
public struct CMajoPer {
	public int rangeType;
	public int rangeMin;
	public int rangeMax;
	public int per;
}
