/// <summary>
/// Command kinds for a gimmick movement script, numbered from zero.
/// </summary>
public class GMScrCmd {
	public enum Type {
		LOOP_START = 0,
		WAIT,
		MOVE,
		END,
		LOOP_END,
	}
}
