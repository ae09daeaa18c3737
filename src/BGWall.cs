using UnityEngine;

public class BGWall : MonoBehaviour {

	void OnCollisionEnter2D( Collision2D col ) {
		if( col.gameObject.layer == 14 || col.gameObject.layer == 21 ) {
			Destroy(col.gameObject);
		}
		if (col.gameObject.layer == 10 ||
			col.gameObject.layer == 20
		) {
			AudioManager.playSe ("Effect4");
			return;
		}
	}
}
