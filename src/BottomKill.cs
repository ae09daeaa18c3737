/*
 * Handles collisions at the bottom: extra balls are destroyed, an enemy bullet is stunned, and
 * losing the main ball puts the game in the dead state.
 */
using UnityEngine;

public class BottomKill : MonoBehaviour {

	void OnCollisionEnter2D( Collision2D col ) {
		// Stun layers revert first so the checks below also catch stunned objects.
		if( col.gameObject.layer == LayerMask.NameToLayer("BallStun") ) {
			col.gameObject.layer = LayerMask.NameToLayer("Ball");
		}
		else if( col.gameObject.layer == LayerMask.NameToLayer("EBulletStun") ) {
			col.gameObject.layer = LayerMask.NameToLayer("EBullet");
		}

		if( col.gameObject.layer != LayerMask.NameToLayer("Ball") && col.gameObject.layer != LayerMask.NameToLayer("EBullet") ) {
			return;
		}

		if( col.gameObject.layer == LayerMask.NameToLayer("EBullet")) {
			var e = col.gameObject.GetComponent<EBullet>();
			e.Stun();
			return;
		}

		var b = col.gameObject.GetComponent<Ball>();
		if( b.isMain == false ) {
			Destroy(col.gameObject);
			return;
		}
		GameSystem.instance.SetGameStatus(GameSystem.GameState.DEAD);
	}
}
