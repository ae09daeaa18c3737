/*
 * Drives a child enemy of Boss_04 that starts at the boss's mirrored position, takes the boss's HP
 * maximum and passes ball hits to the boss. Each public setPop/setPattern method clears the
 * inherited moveSequence, appends DOTween steps and callbacks with every duration scaled by
 * actionRate, and then plays it. Patterns B, C, E and F also rebuild atkList. setup(Boss_04,
 * Material) must run first, because colliedBall and copyBossHp both dereference the stored boss.
 */
using UnityEngine;
using DG.Tweening;

public class Boss_04Child_0 : BossStageEnemyBase {

	/// <summary>
	/// Index of the only animator this class uses in the inherited animators array.
	/// </summary>
	private const int MAIN = 0;

	[Header ("Boss_04Child_0")]
	/* BossStageEnemyBase継承子 */
	private Boss_04 boss;

	[SerializeField]
	GameObject deadBarningPrefab;

	/// <summary>
	/// Released in OnDestroy if it is non-null.
	/// </summary>
	GameObject deadBarningObj;

	/* セットアップ */
	public void setup (Boss_04 boss, Material flashMat) {
		this.boss = boss;

		/* ボスのHp上限を設定 */
		hpMax = boss.HpMax;

		/* 衝突時にメソッドを実行するためのUnityActionのセット */
		colliedBallFunc = new UnityEngine.Events.UnityAction (colliedBall);

		/* ローカル座標設定 */
		transform.position = boss.transform.position;
		// Mirrors the boss on x and flattens z. For example, a boss at (0.8, 1.1, 2) puts the
		// child at (-0.8, 1.1, 0).
		Vector3 pos = transform.position;
		pos.x *= -1;
		pos.z = 0;
		transform.position = pos;

		/* ダメージを受けたときに点滅するためのマテリアル */
		flashMaterial = flashMat;

		// Runs after hpMax, colliedBallFunc and flashMaterial are assigned, so the base setup
		// already sees them.
		setup ();

		/* 共通関数を使わない */
		updateFlashFunc = null;
		// Cleared after setup(), so these flash delegates stay null even if the base setup assigns
		// them.
		startFlashFunc = null;
	}

	/* Update is called once per frame */
	void Update () {

		/* ボスが死亡したら悪あがきを停止 */
		if (pause ()) {
			// While pause() is true, the base Update is skipped entirely for that frame.
			return;
		}
		base.Update ();
	}

    /* 破壊された時 */
    void OnDestroy () {
        // The base cleanup runs first; the extra object is destroyed only if one exists.
        base.OnDestroy ();

        if (deadBarningObj != null) {
            Destroy (deadBarningObj);
        }
    }

	/* 出現行動 */
	public void setPop () {
		// Every pattern starts with this call, so steps from an earlier pattern are never appended
		// onto the new one.
		resetMoveSequence ();

		// With actionRate 0.5 these two steps last 0.5 s and 0.375 s. The linear path then runs
		// through the three points of getPopPath.
		moveSequence.Append (getMoveXTweener (1.3f, 1f * actionRate));
		moveSequence.Append (getPathTweener (getPopPath (), 0.75f * actionRate, PathType.Linear));

		moveSequence.Play ();
	}

	/* 出現時の右軌道 */
	Vector3[] getPopPath () {

		// z is read when the path is built, not when the step plays. The same holds for every path
		// builder and for getMoveTweener targets below.
		float pz = transform.position.z;

		Vector3[] path = new Vector3[]{ 
			new Vector3 ( 1.3f, 2f, pz ),
			new Vector3 (1f, 1.8f, pz),
			new Vector3 (1f, 1.3f, pz)
		};

		return path;
	}

	/* パターンA */
	public void setPatternA () {

		// Pattern A sets no attack list, so atkList keeps whatever the previous pattern left in
		// it.
		resetMoveSequence ();

		/* 画面右へ移動 */
		moveSequence.Append (
			getMoveXTweener (0f, 1f * actionRate, true)
		);

		/* 畳む */
		moveSequence.Append (getMoveXTweener (1.6f, 1f * actionRate));

		/* 画面左へ移動 */
		moveSequence.Append (
			getMoveXTweener (0f, 2.5f * actionRate, true)
		);

		/* 内側への移動 */
		moveSequence.Append (
			getPathTweener (getMoveInsidePathPatternA (), 1f * actionRate, PathType.CatmullRom)
		);

		/* 上へ移動 */
		moveSequence.Append (
			getMoveYTweener (1.9f, 1.5f * actionRate)
		);

		/* 画面右へ移動 */
		moveSequence.Append (
			getMoveXTweener (0f, 1.5f * actionRate, true)
		);

		/* 外側への移動 */
		moveSequence.Append (
			getPathTweener (getMoveOutsidePathPatternA (), 1f * actionRate, PathType.CatmullRom)
		);

		/* 待機位置へ */
		moveSequence.Append (
			getMoveYTweener (1.1f, 1f * actionRate)
		);

		moveSequence.Play ();
	}

	/* 中への移動パス */
	Vector3[] getMoveInsidePathPatternA () {

		/* Zの数値は固定 */
		float pz = transform.gameObject.transform.position.z;

		Vector3[] path = new Vector3[]{
			new Vector3 (1.6f, 0.35f, pz),
			new Vector3 (1.3f, -0.15f, pz),
			new Vector3 (0.85f, -0.25f, pz)
		};

		return path;
	}

	/* 外への移動パス */
	Vector3[] getMoveOutsidePathPatternA () {

		/* Zの数値は固定 */
		float pz = transform.gameObject.transform.position.z;

		Vector3[] path = new Vector3[]{
			new Vector3 (0.85f, 0.95f, pz),
			new Vector3 (1.1f, 0.45f, pz),
			new Vector3 (1.6f, 0.25f, pz)
		};

		return path;
	}

	/* パターンB */
	public void setPatternB () {

		resetMoveSequence ();

		// Both orbits are built before any step is appended. They share the arguments 315 and 45
		// but differ in x center, radius (1.2 vs 1.35) and count (8 vs 4).
		Vector3[] pathA = getCircleMotion (new Vector3 (0.25f, 1.1f, 0f), 1.2f, 8, 315f, 45f, true);
		Vector3[] pathB = getCircleMotion (new Vector3 (0.0f, 1.1f, 0f), 1.35f, 4, 315f, 45f, true);

		/* 待機状態 左に移動 */
		moveSequence.AppendCallback (setLeftAnimation);
		moveSequence.Append (
			getMoveXTweener (0f, 0.5f * actionRate, true)
		);

		/* 高速状態へ */
		moveSequence.AppendCallback (setColStateFast);

		/* クルクル */
		moveSequence.Append (
			getPathTweener (pathA, 3.5f * actionRate, PathType.CatmullRom)
		);
			
		/* 通常状態へ */
		moveSequence.AppendCallback (setColStateNormal);

		/* 待機状態 右に移動 */
		moveSequence.AppendCallback (setRightAnimation);
		moveSequence.Append (
			getMoveXTweener (0f, 0.25f * actionRate, true)
		);

		/* 高速状態へ */
		moveSequence.AppendCallback (setColStateFast);

		/* クルクル */
		moveSequence.Append (
			getPathTweener (pathB, 3f * actionRate, PathType.CatmullRom)
		);
			
		/* 通常状態へ */
		moveSequence.AppendCallback (setColStateNormal);

		/* 画面中心へ移動 */
		moveSequence.Append (
			getMoveXTweener (0f, 0.25f * actionRate, true)
		);

		/* 攻撃パターンセット */
		setAttackPatternB ();

		// Callbacks fire in sequence order, so the Fast collision state spans exactly each
		// circling path tween and Normal is restored after it.
		moveSequence.Play ();

	}

	/* パターンBの攻撃パターンをセット */
	void setAttackPatternB () {

		// Clears the list before refilling it, so entries never stack across patterns.
		resetAtkList ();

		/* 上方向 */
		Vector2 dir = new Vector2 (-0.036f, 0.246f);
		// Twelve entries in total. The last argument goes 0.50, 0.25, 0.70, 0.25, 0.70, 0.25, then
		// 1.85, 0.25, 0.70, 0.25, 0.70, 0.25.
		atkList.Add (new AttackInfo (gameObject, dir, 0f, 2.5f, true, false, null, null, 0.50f));

		atkList.Add (new AttackInfo (gameObject, dir, 0f, 2.5f, true, false, null, null, 0.25f));

		atkList.Add (new AttackInfo (gameObject, dir, 0f, 2.5f, true, false, null, null, 0.70f));
		atkList.Add (new AttackInfo (gameObject, dir, 0f, 2.5f, true, false, null, null, 0.25f));

		atkList.Add (new AttackInfo (gameObject, dir, 0f, 2.5f, true, false, null, null, 0.70f));
		// The sixth and twelfth entries carry returnWaitAnimation as their callback argument; all
		// others pass null.
		atkList.Add (new AttackInfo (gameObject, dir, 0f, 2.5f, true, false, null, returnWaitAnimation, 0.25f));

		atkList.Add (new AttackInfo (gameObject, dir, 0f, 2.5f, true, false, null, null, 1.85f));
		atkList.Add (new AttackInfo (gameObject, dir, 0f, 2.5f, true, false, null, null, 0.25f));

		atkList.Add (new AttackInfo (gameObject, dir, 0f, 2.5f, true, false, null, null, 0.70f));
		atkList.Add (new AttackInfo (gameObject, dir, 0f, 2.5f, true, false, null, null, 0.25f));

		atkList.Add (new AttackInfo (gameObject, dir, 0f, 2.5f, true, false, null, null, 0.70f));
		atkList.Add (new AttackInfo (gameObject, dir, 0f, 2.5f, true, false, null, returnWaitAnimation, 0.25f));
	}

	/* パターンC */
	public void setPatternC () {

		resetMoveSequence ();

		Vector3[] pathA = getCircleMotion (new Vector3 (0.0f, 1.1f, 0f), 1.35f, 8, 135f, 45f, true);

		/* 画面中心へ移動 */
		moveSequence.Append (
			getMoveXTweener (0f, 1.50f * actionRate, true)
		);

		/* 右下へ移動 */
		moveSequence.Append (
			getMoveXTweener (0.4f, 1.25f * actionRate)
		);

		/* 画面中心へ移動 */
		moveSequence.Append (
			getMoveXTweener (0f, 0.75f * actionRate, true)
		);

		/* 左下へ移動 */
		moveSequence.Append (
			getMoveXTweener (-1.35f, 1.25f * actionRate)
		);

		/* 待機位置 左に移動 */
		moveSequence.AppendCallback (setLeftAnimation);
		moveSequence.Append (
			getMoveXTweener (0f, 0.25f * actionRate, true)
		);

		/* 高速状態へ */
		moveSequence.AppendCallback (setColStateFast);

		/* クルクル */
		moveSequence.Append (
			getPathTweener (pathA, 3.45f * actionRate, PathType.CatmullRom)
		);

		/* 通常状態へ */
		moveSequence.AppendCallback (setColStateNormal);

		/* 画面中心へ移動 */
		moveSequence.Append (
			getMoveXTweener (0f, 0.75f * actionRate, true)
		);

		/* 上に移動 */
		moveSequence.Append (
			getMoveYTweener (1.81f, 1f * actionRate)
		);

		/* 画面中心へ移動 */
		moveSequence.Append (
			getMoveXTweener (0f, 0.75f * actionRate, true)
		);

		/* 待機位置へ */
		moveSequence.Append (
			getMoveYTweener (1.1f, 1f * actionRate)
		);

		setAttackPatternC ();

		moveSequence.Play ();

	}

	/* パターンCの攻撃パターンをセット */
	void setAttackPatternC () {

		resetAtkList ();

		/* 上方向 */
		Vector2 dir = new Vector2 (-0.036f, 0.246f);
		// One entry with 4.50, then the loop adds six with 0.38 and one final entry with the
		// callback, making eight in all.
		atkList.Add (new AttackInfo (gameObject, dir, 0f, 4f, true, false, null, null, 4.50f));

		int count = 6;
		for (int i = 0; i < count; i++) {
			atkList.Add (new AttackInfo (gameObject, dir, 0f, 4f, true, false, null, null, 0.38f));
		}

		atkList.Add (new AttackInfo (gameObject, dir, 0f, 4f, true, false, null, returnWaitAnimation, 0.38f));
	}

	/* パターンD */
	public void setPatternD () {

		// The three short Y steps (1.4, 1.7, 2.0, each 0.1 × actionRate) alternate with X steps to
		// 0, so the rise happens in stages.
		resetMoveSequence ();

		/* 画面中心へ移動 */
		moveSequence.Append (
			getMoveXTweener (0f, 0.75f * actionRate, true)
		);

		/* 左下へ移動 */
		moveSequence.Append (
			getMoveXTweener (-0.8f, 1f * actionRate)
		);

		/* 画面中心へ移動 */
		moveSequence.Append (
			getMoveXTweener (0f, 1.75f * actionRate, true)
		);

		/* 少しだけ上へ移動 */
		moveSequence.Append (
			getMoveYTweener (1.4f, 0.1f * actionRate)
		);

		/* 画面中心へ移動 */
		moveSequence.Append (
			getMoveXTweener (0f, 0.1f * actionRate, true)
		);

		/* 少しだけ上へ移動 */
		moveSequence.Append (
			getMoveYTweener (1.7f, 0.1f * actionRate)
		);

		/* 画面中心へ移動 */
		moveSequence.Append (
			getMoveXTweener (0f, 0.1f * actionRate, true)
		);

		/* 少しだけ上へ移動 */
		moveSequence.Append (
			getMoveYTweener (2f, 0.1f * actionRate)
		);

		/* 画面中心へ移動 */
		moveSequence.Append (
			getMoveXTweener (0f, 0.1f * actionRate, true)
		);

        /* 画面中心へ移動 */
        moveSequence.Append (
            getMoveXTweener (0f, 1f * actionRate, true)
        );

		/* 外へ移動 */
		moveSequence.Append (
			getPathTweener (getMoveOutsidePathPatternD (), 1f * actionRate, PathType.CatmullRom)
		);


		/* 待機位置へ移動 */
		moveSequence.Append (
			getMoveTweener (new Vector3 (-0.8f, 1.1f, transform.position.z), 1f * actionRate)
		);

		/* 画面中心へ移動 */
		moveSequence.Append (
			getMoveXTweener (0f, 0.25f * actionRate, true)
		);
        
        /* 画面中心へ移動 */
        moveSequence.Append (
            getMoveXTweener (0f, 2.5f * actionRate, true)
        );

        /* 左寄りに移動 */
        moveSequence.Append (
            getMoveXTweener (-1.6f, 0.5f * actionRate)
        );

		/* 動く */
		moveSequence.Play ();

	}

	/* パターンDの外へ */
	Vector3[] getMoveOutsidePathPatternD () {

		/* Zの数値は固定 */
		float pz = transform.gameObject.transform.position.z;

		Vector3[] path = new Vector3[]{
			new Vector3 (-0.8f, 1.1f, pz),
			new Vector3 (-1.1f, 0.6f, pz),
			new Vector3 (-1.6f, 0.4f, pz)
		};

		return path;
	}

	/* パターンE */
	public void setPatternE () {

		resetMoveSequence ();


		// The fifth boolean is false here, unlike patterns B and C.
		Vector3[] pathA = getCircleMotion (new Vector3 (0f, 1.1f, 0f), 1.35f, 14, 225f, 45f, false);
		// Only the final point is replaced, using the same center and radius at angle 440 (360 +
		// 80).
		pathA [pathA.Length - 1] = getCircleAnglePos (new Vector3 (0f, 1.1f, 0f), 1.35f, 360f + 80f);

		/* 画面中心へ移動 */
		moveSequence.Append (
			getMoveXTweener (0f, 1f * actionRate, true)
		);

		/* 攻撃状態 */
		moveSequence.AppendCallback (setRightAnimation);

		/* 画面中心へ移動 */
		moveSequence.Append (
			getMoveXTweener (0f, 0.25f * actionRate, true)
		);

		/* 高速状態へ */
		moveSequence.AppendCallback (setColStateFast);

		/* クルクル */
		moveSequence.Append (
			getPathTweener (pathA, 7.25f * actionRate, PathType.CatmullRom)
		);
			
		/* 通常状態へ */
		moveSequence.AppendCallback (setColStateNormal);

		/* 攻撃パターンセット */
		setAttackPatternE ();

		moveSequence.Play ();

	}

	/* パターンEの攻撃パターンをセット */
	void setAttackPatternE () {

		resetAtkList ();

		/* 上方向 */
		Vector2 dir = new Vector2 (-0.036f, 0.246f);
		// From pattern E on, the fifth AttackInfo boolean is false, where patterns B and C pass
		// true.
		atkList.Add (new AttackInfo (gameObject, dir, 0f, 3.5f, false, false, null, null, 1.50f));

		// i only counts. It takes 0.25, 0.73, … 5.53, which is twelve passes, because 6.01 exceeds
		// 6. With the first and last entries that makes 14.
		for (float i = 0.25f; i <= 6f; i += 0.48f) {
			atkList.Add (new AttackInfo (gameObject, dir, 0f, 3.5f, false, false, null, null, 0.48f));
		}

		atkList.Add (new AttackInfo (gameObject, dir, 0f, 3.5f, false, false, null, returnWaitAnimation, 0.48f));

	}

	/* パターンF */
	public void setPatternF () {

		resetMoveSequence ();

		// Built before the sequence, so its z values come from the position at call time.
		Vector3[] path = getPathPAtternF ();

		/* 画面中心へ移動 */
		moveSequence.Append (
			getMoveXTweener (0f, 1f * actionRate, true)
		);

		/* 攻撃状態 */
		moveSequence.AppendCallback (setLeftAnimation);

		/* 画面中心へ移動 */
		moveSequence.Append (
			getMoveXTweener (0f, 0.25f * actionRate, true)
		);

		/* 高速状態へ */
		moveSequence.AppendCallback (setColStateFast);

		/* クルクル */
		moveSequence.Append (
			getPathTweener (path, 4f * actionRate, PathType.CatmullRom)
		);

		/* 通常状態へ */
		moveSequence.AppendCallback (setColStateNormal);

		/* 攻撃パターンセット */
		setAttackPatternF ();

		moveSequence.Play ();

	}

	/* パターンFでの動く道を取得 */
	Vector3[] getPathPAtternF () {

		// Traces a spiral in the order the points are filled. The distance from (0, 1.1, 0)
		// shrinks from 1.35 to 0.675 and then grows to 1.6875.
		Vector3[] path = new Vector3[8];
		Vector3 center = new Vector3 (0f, 1.1f, 0f);
		// Three subtractions give 1.125, 0.9 and about 0.675, at angles 0, -45 and -90 from 90 -
		// (i + 1) * 45.
		float adjust = 0.22500001f;
		float length = 1.35f;

		path [0] = getCircleAnglePos (center, length, 45f);

		for (int i = 1; i < 4; i++) {
			length -= adjust;
			path [i] = getCircleAnglePos (center, length, (90 - (i + 1) * 45));
		}

		// Reset to exactly 0.675, which discards the float drift from the slightly larger adjust.
		length = 0.675f;
		path [4] = getCircleAnglePos (center, length, -135f);

		// Two additions give 1.0125 at -180 and 1.35 at -225; the final addition gives 1.6875 at
		// -250.
		adjust = 0.3375f;
		for (int i = 5; i < 7; i++) {
			length += adjust;
			path [i] = getCircleAnglePos (center, length, (90 - (i + 1) * 45));
		}
		length += adjust;
		path [7] = getCircleAnglePos (center, length, -250f);

		return path;
	}

	/* パターンFの攻撃パターンをセット */
	void setAttackPatternF () {

		resetAtkList ();

		/* 上方向 */
		Vector2 dir = new Vector2 (-0.036f, 0.246f);
		atkList.Add (new AttackInfo (gameObject, dir, 0f, 3.5f, false, false, null, null, 1.25f));

		// Passes at 0.25, 0.60, … 2.70 make eight loop entries, because 3.05 exceeds 3. The total
		// is ten entries.
		for (float i = 0.25f; i <= 3f; i += 0.35f) {
			atkList.Add (new AttackInfo (gameObject, dir, 0f, 3.5f, false, false, null, null, 0.35f));
		}

		atkList.Add (new AttackInfo (gameObject, dir, 0f, 3.5f, false, false, null, returnWaitAnimation, 0.35f));
	}

	/* パターンG */
	public void setPatternG () {

		resetMoveSequence ();

		// The three lengths are about 1.4917, 1.2958 and 1.1. Angle 110 equals -250 + 360, so
		// these steps move inward along the same ray as the last point of pattern F's path.
		float adjust = 0.19583333f;
		float length = 1.6875f - adjust;
		Vector3 center = new Vector3 (0f, 1.1f, 0f);

		moveSequence.Append (
			getMoveTweener (getCircleAnglePos (center, length, 110f), 0.25f * actionRate)
		);

		moveSequence.Append (
			getMoveXTweener (0f, 0.75f * actionRate, true)
		);

		length -= adjust;
		moveSequence.Append (
			getMoveTweener (getCircleAnglePos (center, length, 110f), 0.25f * actionRate)
		);

		moveSequence.Append (
			getMoveXTweener (0f, 0.75f * actionRate, true)
		);

		length -= adjust;
		moveSequence.Append (
			getMoveTweener (getCircleAnglePos (center, length, 110f), 0.25f * actionRate)
		);
			
		moveSequence.Append (
			getMoveXTweener (0f, 2f * actionRate, true)
		);

		// Two-point path from (-0.7, 1.7) to (-0.85, 1.1), with z taken from the current position.
		moveSequence.Append (
			getPathTweener (getPathPatternG (), 0.75f * actionRate, PathType.CatmullRom)
		);

		moveSequence.Append (
			getMoveXTweener (0f, 1f * actionRate, true)
		);

		// Pattern G, like D, leaves atkList as the previous pattern set it.
		moveSequence.Append (
			getMoveXTweener (-1.35f, 0.5f * actionRate)
		);

		moveSequence.Play ();

	}

	/* パターンGでの左下から中心へ移動用の経路 */
	Vector3[] getPathPatternG () {

		Vector3[] path = new Vector3[2];

		float pz = transform.position.z;

		path [0] = new Vector3 (-0.7f, 1.7f, pz);
		path [1] = new Vector3 (-0.85f, 1.1f, pz);

		return path;
	}

	/* 左アニメーション */
	void setLeftAnimation () {
		// Jumps straight to the named state; returnWaitAnimation instead sets a trigger and leaves
		// the transition to the controller.
		animators [MAIN].Play ("Left");
	}

	/* 右アニメーション */
	void setRightAnimation () {
		animators [MAIN].Play ("Right");
	}

	/* 待機へ戻る */
	void returnWaitAnimation () {
		animators [MAIN].SetTrigger ("GoWait");
	}

	/* 死亡時 */
	public void setDead () {
		// The base death handling runs before the Dead animation state is played.
		base.setDead ();
		animators [MAIN].Play ("Dead");
	}

	/* 高速状態にセット */
	void setColStateFast () {
		// Used only as sequence callbacks, in pairs with setColStateNormal.
		colState = CollisionState.Fast;
	}

	/* 通常状態にセット */
	void setColStateNormal () {
		colState = CollisionState.Normal;
	}

	/* ユニットに当たった時 */
	void colliedBall () {

		// The boss flag is cleared before copyPartnerHp and colliedBallCommon run, so both see it
		// as false.
		boss.IsColliederMain = false;
		boss.copyPartnerHp ();

		boss.colliedBallCommon ();
	}

	/* Bossから体力をコピー */
	public void copyBossHp () {
		// Overwrites this child's hp with the boss's current value; it does not change hpMax.
		hp = boss.Hp;
	}

}
