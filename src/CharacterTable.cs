using UnityEngine;

public class CharacterTable : MonoBehaviour {

	public enum CharaTableType {
		Info,
	}

	public static bool checkCharaTable(CharaTableType type) { return false; } // TODO fill
	public static void loadCharaInfoTable() {} // TODO fill
	public static int getCharaInfoCount() { return 0; } // TODO fill
	public static CharacterInfo getCharaInfoIndex(int index) { return null; } // TODO fill
	public static CharacterInfo getCharaInfoCharaId(int charaId) { return null; } // TODO fill
}
