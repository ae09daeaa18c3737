/*
 * At Setup, writes its switch slot in GimmicMgr from the table values. After that, it flips that
 * slot each time a ball, under-ball or warp-area object collides with it. GimmicMgr.InitSwitch
 * must first size the switch array beyond this switch id.
 */
using UnityEngine;

// スイッチ: ボールが当たると自分のスイッチ番号を ON/OFF する
public class GMSwitch : GMBase {

	int switchId;

	// v0: スイッチ番号, v1: 0 = OFF / それ以外 ON
	public override void Setup(float v0, float v1, float v2, float v3, float v4, float v5, float v6, float v7) {
		base.Setup(0, 0, 0, 0, 0, 0, 0, 0);
		switchId = (int)v0;
		GimmicMgr.instance.SetSwitch(switchId, v1 != 0.0f);
	}

	public override void Term() {
		base.Term();
		Destroy(gameObject);
	}

	void OnCollisionEnter2D(Collision2D col) {
		int layer = col.gameObject.layer;
		if( layer != (int)SortingLayerName.BALL && layer != (int)SortingLayerName.UNDERBALL && layer != (int)SortingLayerName.WARP_AREA ) {
			return;
		}
		GimmicMgr.instance.SetSwitch(switchId, !GimmicMgr.instance.IsSwitch(switchId));
	}
}
