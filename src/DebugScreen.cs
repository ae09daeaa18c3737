/*
 * Keeps a static list of debug text rows that any code can set by index, and draws each row as a
 * GUI label 20 pixels below the previous one while this component exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugScreen : MonoBehaviour {

	public static List<string> rows = new List<string>();	// 行ごとの表示文字列

	public static void setText(int row, string text) {
		// Pads with empty rows so any index can be written. Writing row 3 on an empty list adds
		// four entries.
		while( rows.Count <= row ) { rows.Add(""); }
		rows[row] = text;
	}

	void OnDestroy() {
		rows.Clear();
	}

	void OnGUI() {
		for( int i = 0; i < rows.Count; ++i ) {
			GUI.Label(new Rect(10, 10 + i * 20, Screen.width, 20), rows[i]);
		}
	}
}
