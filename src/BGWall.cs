/*
 * Destroys layer-14 and reflectable-bullet objects that hit this wall, and plays a sound for
 * ball-layer or layer-20 hits.
 */
using UnityEngine;

public class BGWall : MonoBehaviour {

	void OnCollisionEnter2D( Collision2D col ) {
		if( col.gameObject.layer == 14 || col.gameObject.layer == SceneLayer.REFLECTABLEBULLET ) {
			Destroy(col.gameObject);
		}
		if (col.gameObject.layer == SceneLayer.DEFAULT_BALL ||
			col.gameObject.layer == 20
		) {
			AudioManager.playSe ("Effect4");
			return;
		}
	}
}
