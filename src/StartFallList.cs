/*
 * Drops objects from above into place at stage start. Set lifts each object and records its start
 * and target, Begin starts the clock, and Update lerps all of them over fallSec, paused during
 * PAUSE, until isEnd.
 */
using UnityEngine;
using System.Collections.Generic;

// ステージ開始時、ブロックとギミックを画面上から所定位置へ落とす
public class StartFallList : MonoBehaviour {

	public static StartFallList instance = null;

	[SerializeField] float fallSec = 0.5f;

	List<GameObject> objList = new List<GameObject>();
	List<Vector3> srcList = new List<Vector3>();
	List<Vector3> trgList = new List<Vector3>();
	bool flgBegin;
	bool flgEnd;
	float timer;

	void Awake() {
		instance = this;
	}

	public void Init() {
		objList.Clear();
		srcList.Clear();
		trgList.Clear();
		flgBegin = false;
		flgEnd = false;
	}

	// 画面上端の 16px 上から落とす
	public void Set(GameObject obj, int screenX, int screenY) {
		Vector3 trg = obj.transform.position;
		Vector3 src = trg;
		// The lift is (screenY+16) virtual pixels. With screenY 100 and Init's 0.01 and 2.8, that
		// is 116*0.028 = 3.248 world units.
		src.y += (screenY + 16) * SpritePosition.pixelPerWorld * SpritePosition.scale;
		obj.transform.position = src;
		objList.Add(obj);
		srcList.Add(src);
		trgList.Add(trg);
	}

	public void Begin(bool flgFall) {
		flgBegin = true;
		// Passing false skips the fall, because the first Update already lands every object at its
		// target.
		timer = flgFall ? 0.0f : fallSec;
	}

	public bool isEnd() { return flgEnd; }

	void Update() {
		if( !flgBegin || flgEnd ) { return; }
		if( GameSystem.instance.GetGameStatus() == GameSystem.GameState.PAUSE ) { return; }

		timer += Time.deltaTime;
		float rt = Mathf.Min(timer / fallSec, 1.0f);
		for( int i = 0; i < objList.Count; ++i ) {
			objList[i].transform.position = Vector3.Lerp(srcList[i], trgList[i], rt);
		}
		flgEnd = ( rt >= 1.0f );
	}
}
