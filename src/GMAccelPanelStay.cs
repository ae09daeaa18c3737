/*
 * Pushes the rigidbody of every collider staying in its trigger by forceVec2, a value that other
 * code sets.
 */
using UnityEngine;

public class GMAccelPanelStay : MonoBehaviour {

	public Vector2 forceVec2 {get;set;}


	void OnTriggerStay2D (Collider2D other) {

		other.attachedRigidbody.AddForce(forceVec2);
	}
}
