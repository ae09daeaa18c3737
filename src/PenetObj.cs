/*
 * Exposes the PENETRATION_TYPE.Type value set in the Inspector through GetType.
 */
using UnityEngine;

public class PenetObj : MonoBehaviour {

	[SerializeField]
	private PENETRATION_TYPE.Type type;

	public PENETRATION_TYPE.Type GetType() {
		return type;
	}
}
