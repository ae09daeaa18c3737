using UnityEngine;

public class WorldNo : MonoBehaviour {

	public void Set(int worldId, int areaId) {} // TODO fill
}
