public class StartType {
	public enum Type {	// 魔女の開始アイテムリスト番号
		NORMAL,		// 通常ステージ開始
		END_AREA,	// ワールド最終エリア開始
		EXTEND,		// エクステンド付き開始
		CONTINUE,	// コンティニュー後
	}
}
