/*
 * Maps sound tags to Resources paths using a JSON table that is loaded on first access and cached
 * statically. If the asset is missing, the table stays null and loading is retried on the next
 * access; check reports whether loading succeeded. GetPath returns the path of the first entry
 * with a matching tag. The Dbg methods count, or index into, the entries of one sound type in
 * table order.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundTable : MonoBehaviour {

	public enum SoundType {
		E_SE = 1,
		E_BGM = 2,
		E_VOICE = 4,	// 3: JINGLE
	}

	// key_0: タグ, key_1: 種別(SoundType), key_2: Resourcesのパス
	struct SoundData {
		public string tag;
		public SoundType type;
		public string path;
	}

	static List<SoundData> soundList = null;

	static List<SoundData> table {
		get {
			if (soundList == null) {
				TextAsset textAsset = Resources.Load("Table/Table_Sound") as TextAsset;
				if (textAsset == null) {
					return null;
				}
				JsonParseClass.JsonSoundTableParams json = JsonUtility.FromJson<JsonParseClass.JsonSoundTableParams>(textAsset.text);
				List<SoundData> list = new List<SoundData>();
				foreach (JsonParseClass.SoundTableParams p in json.mainParam) {
					SoundData data;
					data.tag = p.key_0;
					// If key_1 is not an integer, int.Parse throws, the load stops, and soundList
					// stays null.
					data.type = (SoundType)int.Parse(p.key_1);
					data.path = p.key_2;
					list.Add(data);
				}
				soundList = list;
			}
			return soundList;
		}
	}

	public static bool check() { return table != null; }

	// タグからパスを引く(無ければnull)
	public static string GetPath(string tag) {
		// Call this only after check has succeeded; with a null table, the foreach throws.
		foreach (SoundData data in table) {
			if (data.tag == tag) {
				return data.path;
			}
		}
		return null;
	}

	public static int DbgGetNum(SoundType type) {
		return table.FindAll(d => d.type == type).Count;
	}

	public static string DbgGetTagName(SoundType type, int idx) {
		return table.FindAll(d => d.type == type)[idx].tag;
	}
}
