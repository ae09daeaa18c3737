/// <summary>
/// Flipper penetration levels from NONE to SUPER, as returned by GetFlipperPenetationType.
/// </summary>
public class PENETRATION_TYPE {
	public enum Type {
		NONE,
		NORMAL,
		SUPER,
	}
}
