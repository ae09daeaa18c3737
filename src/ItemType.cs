/// <summary>
/// Item kinds. The numeric value indexes ItemMgr's prefab list, and CalcType never picks NONE at 0.
/// </summary>
public class ItemType {
	public enum Type {
		NONE,
		WIDE,
		HYPER,
		BALL_SPD_DOWN,
		MULTI_BALL,
		EXTENED,
		EX_WIDE,
		EX_SHOT,
		EX_MULTI_BALL,
	}
}
