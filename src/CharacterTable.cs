/*
 * Loads the character info table from a JSON text asset in Resources into a static list, then
 * looks entries up by list position or by character id. The getters read the list without a null
 * check, so loadCharaInfoTable must have succeeded before they are called. checkCharaTable only
 * reports whether a list is loaded and ignores its argument.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterTable : MonoBehaviour {

	public enum CharaTableType {
		Info,
	}

	static List<CharacterInfo> charaInfoList = null;

	public static bool checkCharaTable(CharaTableType type) { return charaInfoList != null; }

	// key_0: キャラクタ番号, key_1: 武力, key_2: 速度, key_3: 魔法
	public static void loadCharaInfoTable() {
		// A missing asset returns without touching the list, so it stays null or keeps the
		// previously loaded table.
		TextAsset textAsset = Resources.Load("Table/Table_CharacterInfo") as TextAsset;
		if (textAsset == null) {
			return;
		}
		// Each mainParam row maps key_0..key_3 by position onto the CharacterInfo constructor
		// arguments.
		JsonParseClass.JsonCharacterInfoTableParams json = JsonUtility.FromJson<JsonParseClass.JsonCharacterInfoTableParams>(textAsset.text);
		List<CharacterInfo> list = new List<CharacterInfo>();
		foreach (JsonParseClass.CharacterInfoTableParams p in json.mainParam) {
			list.Add(new CharacterInfo(p.key_0, p.key_1, p.key_2, p.key_3));
		}
		// The list is assigned only after it is fully built, so a parse that throws leaves the
		// previous list in place.
		charaInfoList = list;
	}

	public static int getCharaInfoCount() { return charaInfoList.Count; }

	public static CharacterInfo getCharaInfoIndex(int index) { return charaInfoList[index]; }

	public static CharacterInfo getCharaInfoCharaId(int charaId) {
		// Returns the first match; with no match, List.Find returns the default value of
		// CharacterInfo.
		return charaInfoList.Find(info => info.CharaId == charaId);
	}
}
