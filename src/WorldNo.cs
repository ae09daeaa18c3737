/*
 * Shows world and area as text, so 2 and 3 give "2-3".
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldNo : MonoBehaviour {

	[SerializeField] Text txtWorldNo = null;

	// 1 始まり
	public void Set(int worldId, int areaId) { txtWorldNo.text = worldId + "-" + areaId; }
}
