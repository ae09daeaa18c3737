/*
 * Component whose GetRelease returns true for every object carrying it.
 */
using UnityEngine;

public class PenetReleaseObj : MonoBehaviour {
	
	public bool GetRelease() {
		return true;
	}
}
