using UnityEngine;

public class Hit2Fear : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		var scale = SpritePosition.GetScale();
		gameObject.transform.localScale = scale * 2; // 2Mag Fixed

		procFrameCnt = 0;
	}

	private int procFrameCnt;
	// Update is called once per frame
	void Update ()
	{
		if( procFrameCnt >= 1 ) {
			Destroy(gameObject);
		}
		procFrameCnt++;
	}
}
