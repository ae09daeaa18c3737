using UnityEngine;

public class ScoreManagement {

	public static ScoreManagement Instance = new ScoreManagement();

	public bool tebleFlag;		// false: ブロックは下の値 / true: scoreOrBlock に従う
	public bool scoreOrBlock;	// true: 下の値 / false: BlockInfo の hitScore
	public int block;
	public int blockSpecial;
	public int blockUnbreakable;
	public int boss;
	public int item;
	public int gimmick;

	// key_0 = フィールド名, key_1 = 値
	ScoreManagement() {
		TextAsset ta = Resources.Load<TextAsset>("Table/Table_Score");
		var json = JsonUtility.FromJson<JsonParseClass.JsonScoreManagementParams>(ta.text);
		foreach( var p in json.mainParam ) {
			var f = GetType().GetField(p.key_0);
			f.SetValue(this, System.Convert.ChangeType(p.key_1, f.FieldType));
		}
	}
}
