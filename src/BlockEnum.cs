/// <summary>
/// Lists the block kinds and the HP type that marks eternal blocks.
/// </summary>
public class BlockEnum {
	public enum BlockType {
		NORMAL,
		ETERNAL,
		HIGH_HP,
		BIG,
	}
	public enum HPType {
		ETERNAL = 1,	// 0: 通常
	}
}
