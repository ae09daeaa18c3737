public class ScoreManagement {

	public static ScoreManagement Instance = new ScoreManagement();

	// TODO fill (テーブルから読む)
	public bool tebleFlag;
	public bool scoreOrBlock;
	public int block;
	public int blockSpecial;
	public int blockUnbreakable;
	public int boss;
	public int item;
}
