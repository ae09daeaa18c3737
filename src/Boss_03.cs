/*
 * Boss enemy that puts itself on screen, then runs an endless chain of DOTween move sequences,
 * each with its own per-world attack list. Every pattern method clears moveSequence, appends moves
 * and animation callbacks, and appends a callback that starts the next pattern before playing.
 * After the pop-in, expansion and patterns A, B and C, the chain loops D, E, F, G and back to D.
 * In worlds 3 and 4 it passes through player-tracking runs on the way to D, counted by
 * D_track_count. Ball hits update the HP gauge; on death a burning effect is spawned, and the boss
 * destroys itself once that effect is gone.
 */
using UnityEngine;
using DG.Tweening;

public class Boss_03 : BossStageEnemyBase
{
	/// <summary>
	/// Index of the body animator in animators. CHILD (1) is the second animator, so animators
	/// needs at least two entries for the speed and Speed-parameter calls below.
	/// </summary>
	private const int MAIN = 0;
	private const int CHILD = 1;
	
	/// <summary>
	/// Prefab spawned at the boss's position on death. The copy is kept in deadBarningObj, and the
	/// boss destroys itself only once that copy is gone.
	/// </summary>
	[SerializeField][Header("Boss_03")] private GameObject deadBarningPrefab;
	private GameObject deadBarningObj;
	/// <summary>
	/// Prefab that setBit instantiates at each drop point. gm12TimerPlateObj holds only the most
	/// recent copy, and earlier copies are not tracked.
	/// </summary>
	[SerializeField] private GameObject gm12TimerPlatePrefab;
	private GameObject gm12TimerPlateObj;
	/// <summary>
	/// Holds the prefab reference until Start replaces it with a clone parented to the UI. From
	/// then on, OnDestroy destroys that clone.
	/// </summary>
	[SerializeField] private BossHPGauge bossHpGauge;
	private Beam beam;
	/// <summary>
	/// World number, cached once in Start. Every pattern method branches on it to pick move
	/// targets, the follow-up pattern and the attack list.
	/// </summary>
	private int world_no;
	/// <summary>
	/// Remaining repeats of setPatternD_track before it hands over to setPatternD. It is set by
	/// setPatternC and setPatternG.
	/// </summary>
	private int D_track_count;
	/// <summary>
	/// Sprite renderer of the main animator. Update reads it each frame to track the body's height.
	/// </summary>
	private SpriteRenderer spmain;
	/// <summary>
	/// Sprite height seen on the previous frame. It starts at 0, so the first Update with a visible
	/// sprite always applies an offset.
	/// </summary>
	private float old_size_y;

	/// <summary>
	/// Places the boss, makes per-instance copies of shared assets, then starts the intro chain.
	/// spmain and playStrat come after setup and the animator settings because they rely on
	/// animators.
	/// </summary>
	void Start ()
	{
		transform.position = new Vector3(0.0f, 3.5f, 0.0f);
		// Cloning the material means flash effects on this boss do not change the shared asset
		// used by other renderers.
		flashMaterial = Instantiate(flashMaterial);
		colliedBallFunc = colliedBall;
		bossHpGauge = Instantiate(bossHpGauge);
		bossHpGauge.transform.SetParent(UICameraHub.getUiParent());
		bossHpGauge.transform.localScale = Vector3.one;
		bossHpGauge.transform.localPosition = Vector3.zero;
		// Under a Canvas parent, the first sibling is drawn first, so other UI under the same
		// parent renders over the gauge.
		bossHpGauge.transform.SetAsFirstSibling();
		colState = CollisionState.Bumper;
		
		// Gives the child animator a positive Speed, the same state that later pattern callbacks
		// restore with setAnimationClockwise.
		setAnimationClockwise();
		
		
		// 初期設定
		setup();
		world_no = worldId;
  
 		// The main animator's sprite is fetched here so that Update can compare heights from its
 		// first frame.
 		spmain = animators[MAIN].GetComponent<SpriteRenderer>();
		playStrat();
	}
	
	/// <summary>
	/// Starts the pop-in chain and shows the gauge. Start calls it once, and it is public so it can
	/// be triggered from outside.
	/// </summary>
	public void playStrat()
	{
		setPop();
		bossHpGauge.showGauge();
	}
	
	/// <summary>
	/// Does nothing while paused, base.Update included. After the base logic, it shifts the body
	/// down by 0.2 when its sprite is taller than 2 units. For example, a frame of height 2.3 sets
	/// local y to -0.2, and a later frame of 1.8 returns it to 0. The position is rewritten only
	/// when the height has changed since the previous frame.
	/// </summary>
	void Update () {
		if (pause())
			return;
		
		base.Update();
		float size = spmain.bounds.size.y;
		if (old_size_y != size)
		{
			if (2f < size)
			{
				animators[MAIN].transform.localPosition = new Vector3(0f, -0.2f, 0f);
			}
			else
			{
				animators[MAIN].transform.localPosition = new Vector3(0f, 0f, 0f);
			}
		}
		old_size_y = size;
	}

	void OnDestroy()
	{
		// Base cleanup runs first, then the clones this boss owns (the burning effect and the HP
		// gauge) are destroyed so they do not outlive it.
		base.OnDestroy();
		if (deadBarningObj != null)
		{
			Destroy(deadBarningObj);
		}
		if (bossHpGauge != null)
		{
			Destroy(bossHpGauge.gameObject);
		}
	}

	// ポップ演出
	private void setPop()
	{
		// Entry of the pattern chain: two vertical tweens bring the boss onto the screen, then
		// setExpansion takes over. Without the appended callback the boss would stop after this
		// sequence.
		resetMoveSequence(false);	// 移動シーケンスの初期化
		// 画面外から画面内
		moveSequence.Append(getMoveYTweener(1f, 1f, false));
		moveSequence.Append(getMoveYTweener(0f, 4f, true));
		moveSequence.AppendCallback(setExpansion);
		moveSequence.Play();
	}

	// 膨らむ演出
	private void setExpansion()
	{
		// A single short vertical tween that hands control to setPatternA; it runs once per fight.
		resetMoveSequence(false);	// 移動シーケンスの初期化
		moveSequence.Append(getMoveYTweener(0.0f, 0.1f, true));
		moveSequence.AppendCallback(setPatternA);
		moveSequence.Play();
	}

	// 攻撃パターンA
	private void setPatternA()
	{
		// Durations here and in later patterns are multiplied by actionRate, so a rate of 0.5
		// turns the 1.5 legs into 0.75. The pattern flips the child animator to negative Speed
		// midway and ends by chaining to setPatternB.
		resetMoveSequence(false);	// 移動シーケンスの初期化
		Vector3 moveposition = new Vector3(1.05f, 1.3f, 0.0f);
		moveSequence.Append(getMoveTweener(moveposition, 0.5f * actionRate, false));
		moveSequence.Append(getMoveTweener(moveposition, 0.5f * actionRate, false));
		moveSequence.AppendCallback(setAnimationAnticlockwise);
		moveposition.Set(-1.03f, 0.3f,0.0f);
		moveSequence.Append(getMoveTweener(moveposition, 1.5f * actionRate, false));
		moveposition.Set(1.05f, 0.3f, 0.0f);
		moveSequence.Append(getMoveTweener(moveposition, 1.5f * actionRate, false));
		moveSequence.Append(getMoveTweener(moveposition, 0.2f * actionRate, false));
		moveSequence.AppendCallback(setPatternB);

		// Worlds 2 to 4 each get their own attack list. For world 1 no branch runs, so atkList is
		// not rebuilt in this pattern.
		if (world_no == 2)
		{
			setAtackPatternA_2w();
		}
		if (world_no == 3)
		{
			setAtackPatternA_3w();
		}
		if (world_no == 4)
		{
			setAtackPatternA_4w();
		}
		moveSequence.Play();
	}

	// 攻撃パターンA1w
	private void setAtackPatternA_2w()
	{
		// Two multi-element entries from the boss's own position, with zero angles and one
		// velocity per element. The world 3 and 4 versions add elements with velocities 2.3 and
		// 2.0 to the same layout. Only the trailing value differs between the two entries (1.0 and
		// 1.5).
		resetAtkList();
		Vector2 pos = new Vector2(0.0f, 0.0f);
		float[] angles = new float[2];
		float[] velocities = new float[2]{2.9f, 2.6f};
		UnityEngine.Events.UnityAction[] func = new UnityEngine.Events.UnityAction[2];
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, false, false, func, func, 1.0f));
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, false, false, func, func, 1.5f));
	}
	// 攻撃パターンA2w
	private void setAtackPatternA_3w()
	{
		resetAtkList();
		Vector2 pos = new Vector2(0.0f, 0.0f);
		float[] angles = new float[3];
		float[] velocities = new float[3]{2.9f, 2.6f, 2.3f};
		UnityEngine.Events.UnityAction[] func = new UnityEngine.Events.UnityAction[4];
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, false, false, func, func, 1.0f));
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, false, false, func, func, 1.5f));
	}
	// 攻撃パターンA3w
	private void setAtackPatternA_4w()
	{
		resetAtkList();
		Vector2 pos = new Vector2(0.0f, 0.0f);
		float[] angles = new float[4];
		float[] velocities = new float[4]{2.9f, 2.6f, 2.3f, 2f};
		UnityEngine.Events.UnityAction[] func = new UnityEngine.Events.UnityAction[4];
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, false, false, func, func, 1.0f));
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, false, false, func, func, 1.5f));
	}

	// 攻撃パターンB
	private void setPatternB()
	{
		// Starts in the attack animation, switches back to the wait animation after the climb to
		// (0, 1.1), then chains to setPatternC.
		resetMoveSequence(false);	// 移動シーケンスの初期化
		moveSequence.AppendCallback(setAttackAnimationFirst);

		Vector3 moveposition = new Vector3(-1.02f, -0.3f, 0.0f);
		moveSequence.Append(getMoveTweener(moveposition, 0.8f * actionRate, false));
		moveSequence.Append(getMoveTweener(moveposition, 0.2f * actionRate, false));

		moveposition.Set(0.0f, 1.1f, 0.0f);
		moveSequence.Append(getMoveTweener(moveposition, 1.0f * actionRate, false));
		moveSequence.AppendCallback(setWaitAnimationFirst);
		moveSequence.Append(getMoveTweener(moveposition, 0.5f * actionRate, false));
		moveSequence.AppendCallback(setPatternC);

		if (world_no == 2)
		{
			setAtackPatternB_2w();
		}
		if (world_no == 3)
		{
			setAtackPatternB_3w();
		}
		if (world_no == 4)
		{
			setAtackPatternB_4w();
		}
		moveSequence.Play();
	}

	// 攻撃パターンB1w
	private void setAtackPatternB_2w()
	{
		// World 2 uses two single-angle entries (angle 0, velocity 3), with trailing values 0 and
		// 1.0.
		resetAtkList();
		Vector2 pos = new Vector2(0.0f, 0.0f);
		atkList.Add(new AttackInfo(gameObject, pos, 0.0f, 3.0f, true, false, null, null, 0.0f));
		atkList.Add(new AttackInfo(gameObject, pos, 0.0f, 3.0f, true, false, null, null, 1.0f));
	}

	// 攻撃パターンB2w
	private void setAtackPatternB_3w()
	{
		// World 3 interleaves single entries with ±10 angle pairs at velocity 3. Both pair entries
		// share the same arrays and the same null-filled callback array.
		resetAtkList();
		Vector2 pos = new Vector2(0.0f, 0.0f);
		float[] angles = {10.0f, -10.0f};
		float[] velocities = {3.0f, 3.0f};
		UnityEngine.Events.UnityAction[] func = {null, null};
		atkList.Add(new AttackInfo(gameObject, pos, 0.0f, 3.0f, true, false, null, null, 0.0f));
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, true, false, func, func, 0.1f));
		atkList.Add(new AttackInfo(gameObject, pos, 0.0f, 3.0f, true, false, null, null, 0.9f));
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, true, false, func, func, 0.1f));
	}

	// 攻撃パターンB3w
	private void setAtackPatternB_4w()
	{
		// Same interleaving as world 3, but with six entries: two more single entries sit between
		// the pairs.
		resetAtkList();
		Vector2 pos = new Vector2(0.0f, 0.0f);
		float[] angles = {10.0f, -10.0f};
		float[] velocities = {3.0f, 3.0f};
		UnityEngine.Events.UnityAction[] func = {null, null};
		atkList.Add(new AttackInfo(gameObject, pos, 0.0f, 3.0f, true, false, null, null, 0.0f));
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, true, false, func, func, 0.1f));
		atkList.Add(new AttackInfo(gameObject, pos, 0.0f, 3.0f, true, false, null, null, 0.3f));
		atkList.Add(new AttackInfo(gameObject, pos, 0.0f, 3.0f, true, false, null, null, 0.6f));
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, true, false, func, func, 0.1f));
		atkList.Add(new AttackInfo(gameObject, pos, 0.0f, 3.0f, true, false, null, null, 0.3f));
	}

	// 攻撃パターンC
	private void setPatternC()
	{
		// Drops a timer plate (setBit) at each side stop while flipping the child animator's
		// direction. It then descends to a world-dependent height: y is -0.2, -0.3, -0.4 or -0.5
		// for worlds 1 to 4, lower in each later world.
		resetMoveSequence(false);	// 移動シーケンスの初期化
		Vector3 moveposition = new Vector3(0.0f, 1.1f, 0.0f);
		moveSequence.Append(getMoveTweener(moveposition, 0.5f * actionRate, false));
		moveposition.Set(1.05f, 1.0f, 0.0f);
		moveSequence.Append(getMoveTweener(moveposition, 1.5f * actionRate, false));
		moveSequence.Append(getMoveTweener(moveposition, 0.5f * actionRate, false));
		moveSequence.AppendCallback(setBit);
		moveSequence.AppendCallback(setAnimationClockwise);
		moveposition.Set(-1.05f, -0.2f, 0.0f);
		moveSequence.Append(getMoveTweener(moveposition, 1.5f * actionRate, false));
		moveSequence.Append(getMoveTweener(moveposition, 0.5f * actionRate, false));
		moveSequence.AppendCallback(setBit);
		moveSequence.AppendCallback(setAnimationAnticlockwise);
		// For a world outside 1 to 4, none of these branches runs and the target stays (-1.05,
		// -0.2). No next pattern is queued below either, so the chain stops after this sequence.
		if (world_no == 1)
		{
			moveposition.Set(0.0f, -0.2f, 0.0f);
		}
		else if (world_no == 2)
		{
			moveposition.Set(0.0f, -0.3f, 0.0f);
		}
		else if (world_no == 3)
		{
			moveposition.Set(0.0f, -0.4f, 0.0f);
		}
		else if (world_no == 4)
		{
			moveposition.Set(0.0f, -0.5f, 0.0f);
		}
		moveSequence.Append(getMoveTweener(moveposition, 1.5f * actionRate, false));
		moveSequence.Append(getMoveTweener(moveposition, 0.5f * actionRate, false));
		// Worlds 3 and 4 pass through the player-tracking pattern first. D_track_count is set
		// here, before the callback fires, because setPatternD_track reads it.
		if (world_no == 1||world_no == 2)
		{
			D_track_count = 0;
			moveSequence.AppendCallback(setPatternD);
		}
		if (world_no == 3)
		{
			D_track_count = 2;
			moveSequence.AppendCallback(setPatternD_track);
		}
		if (world_no == 4)
		{
			D_track_count = 3;
			moveSequence.AppendCallback(setPatternD_track);
		}
			
		if (world_no == 2)
		{
			setAtackPatternC_2w();
		}
		if (world_no == 3)
		{
			setAtackPatternC_3w();
		}
		if (world_no == 4)
		{
			setAtackPatternC_4w();
		}
		moveSequence.Play();
	}

	// 攻撃パターンC1w
	private void setAtackPatternC_2w()
	{
		// Same layout as pattern A's lists, except that the second entry's trailing value is 2.0.
		resetAtkList();
		Vector2 pos = new Vector2(0.0f, 0.0f);
		float[] angles = new float[2];
		float[] velocities = new float[2]{2.9f, 2.6f};
		UnityEngine.Events.UnityAction[] func = new UnityEngine.Events.UnityAction[2];
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, false, false, func, func, 1.0f));
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, false, false, func, func, 2.0f));
	}

	// 攻撃パターンC2w
	private void setAtackPatternC_3w()
	{
		resetAtkList();
		Vector2 pos = new Vector2(0.0f, 0.0f);
		float[] angles = new float[3];
		float[] velocities = new float[3]{2.9f, 2.6f, 2.3f};
		UnityEngine.Events.UnityAction[] func = new UnityEngine.Events.UnityAction[3];
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, false, false, func, func, 1.0f));
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, false, false, func, func, 2.0f));
	}

	// 攻撃パターンC3w
	private void setAtackPatternC_4w()
	{
		resetAtkList();
		Vector2 pos = new Vector2(0.0f, 0.0f);
		float[] angles = new float[4];
		float[] velocities = new float[4]{2.9f, 2.6f, 2.3f, 2f};
		UnityEngine.Events.UnityAction[] func = new UnityEngine.Events.UnityAction[4];
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, false, false, func, func, 1.0f));
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, false, false, func, func, 2.0f));
	}

	// 攻撃パターンDその2_1
	private void setPatternD_track()
	{
		// Tweens only X, toward the player's X as sampled once when the pattern starts; the player
		// is not followed during the tween.
		resetMoveSequence(false);	// 移動シーケンスの初期化
		Vector3 hero = GamePlayer.Instatns.transform.position;
		float x = hero.x;							// ワールドポジションから自キャラのｘを所得
		// The clamp to [-1.2, 1.2] bounds the target: a player at x 2.0 gives 1.2, and one at -0.5
		// keeps -0.5.
		if (x > 1.2f)										// ｘが1.2より大きいなら
		{
			x = 1.2f;
		}
		else if (x < -1.2f)								// ｘが-1.2より小さいなら
		{
			x = -1.2f;
		}
		moveSequence.Append(getMoveXTweener(x, 1.0f * actionRate, false));
		moveSequence.AppendCallback(setAnimationClockwise);
		// Counts down while chaining to itself. With D_track_count 2 (world 3) the runs see 2, 1
		// and 0, so the pattern plays three times before setPatternD; world 4's count of 3 gives
		// four runs.
		if (0 < D_track_count)
		{
			D_track_count-=1;
			moveSequence.AppendCallback(setPatternD_track);
		}
		else
		{
			moveSequence.AppendCallback(setPatternD);
		}
		// The attack list is rebuilt on every tracking run, so each run gets the single entry
		// below.
		setAtackPatternD_track();
		moveSequence.Play();
	}

	// 攻撃パターンDその2_2
	private void setAtackPatternD_track()
	{
		resetAtkList();
		Vector2 pos = new Vector2(0.0f, 0.0f);
		atkList.Add(new AttackInfo(gameObject, pos, 0.0f, 3.0f, true, false, null, null, 0.3f));
	}

	
	// 攻撃パターンD
	private void setPatternD()
	{
		// Rises to (0, 1.5) in the attack animation, then switches to the wait animation and moves
		// on to setPatternE. From here the chain loops D, E, F, G and back to D, or to the
		// tracking runs.
		resetMoveSequence(false);	// 移動シーケンスの初期化
		moveSequence.AppendCallback(setAnimationAnticlockwise);
		moveSequence.AppendCallback(setAttackAnimationFirst);
		Vector3 moveposition = new Vector3(0f, 1.5f, 0f);
		moveSequence.Append(getMoveTweener(moveposition, 1.0f * actionRate, false));
		moveSequence.AppendCallback(setWaitAnimationFirst);
		moveSequence.AppendCallback(setPatternE);

		if (world_no == 2)
		{
			setAtackPatternD_2w();
		}
		if (world_no == 3)
		{
			setAtackPatternD_3w();
		}
		if (world_no == 4)
		{
			setAtackPatternD_4w();
		}
		moveSequence.Play();
	}

	// 攻撃パターンD1w
	private void setAtackPatternD_2w()
	{
		// Three single entries with trailing values 0, 0.24 and 0.48.
		resetAtkList();
		Vector2 pos = new Vector2(0.0f, 0.0f);
		atkList.Add(new AttackInfo(gameObject, pos, 0.0f, 3.0f, true, false, null, null, 0.0f));
		atkList.Add(new AttackInfo(gameObject, pos, 0.0f, 3.0f, true, false, null, null, 0.24f));
		atkList.Add(new AttackInfo(gameObject, pos, 0.0f, 3.0f, true, false, null, null, 0.48f));
	}

	// 攻撃パターンD2w
	private void setAtackPatternD_3w()
	{
		// Two single entries, each followed by a ±10 pair, as in pattern B's world 3 list, but
		// with 0.14 in place of 0.9.
		resetAtkList();
		Vector2 pos = new Vector2(0.0f, 0.0f);
		float[] angles = {10.0f, -10.0f};
		float[] velocities = {3.0f, 3.0f};
		UnityEngine.Events.UnityAction[] func = {null, null};
		atkList.Add(new AttackInfo(gameObject, pos, 0.0f, 3.0f, true, false, null, null, 0.0f));
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, true, false, func, func, 0.1f));
		atkList.Add(new AttackInfo(gameObject, pos, 0.0f, 3.0f, true, false, null, null, 0.14f));
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, true, false, func, func, 0.1f));
	}


	// 攻撃パターンD3w
	private void setAtackPatternD_4w()
	{
		// Six entries laid out like pattern B's world 4 list, with 0.2 in place of 0.6 for the
		// fourth entry.
		resetAtkList();
		Vector2 pos = new Vector2(0.0f, 0.0f);
		float[] angles = {10.0f, -10.0f};
		float[] velocities = {3.0f, 3.0f};
		UnityEngine.Events.UnityAction[] func = {null, null};
		atkList.Add(new AttackInfo(gameObject, pos, 0.0f, 3.0f, true, false, null, null, 0.0f));
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, true, false, func, func, 0.1f));
		atkList.Add(new AttackInfo(gameObject, pos, 0.0f, 3.0f, true, false, null, null, 0.3f));
		atkList.Add(new AttackInfo(gameObject, pos, 0.0f, 3.0f, true, false, null, null, 0.2f));
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, true, false, func, func, 0.1f));
		atkList.Add(new AttackInfo(gameObject, pos, 0.0f, 3.0f, true, false, null, null, 0.3f));
	}

	// 攻撃パターンE
	private void setPatternE()
	{
		// Zig-zags across the upper area, then sets the child animator to negative Speed and moves
		// to setPatternF. setAtackPatternE has an empty body, so this pattern does not touch
		// atkList.
		resetMoveSequence(false);	// 移動シーケンスの初期化
		Vector3 moveposition = new Vector3(0f, 1.5f, 0f);
		moveSequence.Append(getMoveTweener(moveposition, 0.5f * actionRate, false));
		moveSequence.Append(getMoveTweener(moveposition, 0.5f * actionRate, false));
		moveposition.Set(-1.05f, 1.5f, 0f);
		moveSequence.Append(getMoveTweener(moveposition, 0.5f * actionRate, false));
		moveSequence.Append(getMoveTweener(moveposition, 0.5f * actionRate, false));
		moveSequence.AppendCallback(setWaitAnimationFirst);
		moveposition.Set(0f, 1.0f, 0f);
		moveSequence.Append(getMoveTweener(moveposition, 0.5f * actionRate, false));
		moveSequence.Append(getMoveTweener(moveposition, 0.5f * actionRate, false));
		moveposition.Set(1.05f, 1.5f, 0f);
		moveSequence.Append(getMoveTweener(moveposition, 0.5f * actionRate, false));
		moveSequence.AppendCallback(setAnimationAnticlockwise);
		moveSequence.AppendCallback(setPatternF);
		setAtackPatternE();
		moveSequence.Play();
	}

	// 攻撃パターンE
	private void setAtackPatternE()
	{
	}

	// 攻撃パターンF
	private void setPatternF()
	{
		// Sweeps across the middle, plays the attack animation on the dive to (-1, -0.5), then
		// descends to the same world-dependent heights as setPatternC. setPatternG is appended for
		// every world.
		resetMoveSequence(false);	// 移動シーケンスの初期化
		Vector3 moveposition = new Vector3(1.05f, 1.5f, 0.0f);
		moveSequence.Append(getMoveTweener(moveposition, 1.0f * actionRate, false));
		moveposition.Set(-1.0f, 0.2f, 0.0f);
		moveSequence.Append(getMoveTweener(moveposition, 1.0f * actionRate, false));
		moveposition.Set(1.0f, 0.2f, 0.0f);
		moveSequence.Append(getMoveTweener(moveposition, 1.0f * actionRate, false));
		moveSequence.Append(getMoveTweener(moveposition, 0.5f * actionRate, false));
		moveSequence.AppendCallback(setAttackAnimationFirst);
		moveposition.Set(-1.0f, -0.5f, 0.0f);
		moveSequence.Append(getMoveTweener(moveposition, 0.8f * actionRate, false));
		moveposition.Set(0.0f, 1.0f, 0.0f);
		moveSequence.Append(getMoveTweener(moveposition, 0.8f * actionRate, false));
		moveSequence.Append(getMoveTweener(moveposition, 0.2f * actionRate, false));
		moveSequence.AppendCallback(setWaitAnimationFirst);

		// For a world outside 1 to 4, the target stays (0, 1.0), so the final tween keeps the boss
		// at that point.
		if (world_no == 1)
		{
			moveposition.Set(0.0f, -0.2f, 0.0f);
		}
		else if (world_no == 2)
		{
			moveposition.Set(0.0f, -0.3f, 0.0f);
		}
		else if (world_no == 3)
		{
			moveposition.Set(0.0f, -0.4f, 0.0f);
		}
		else if (world_no == 4)
		{
			moveposition.Set(0.0f, -0.5f, 0.0f);
		}
		moveSequence.Append(getMoveTweener(moveposition, 1.0f * actionRate, false));

		moveSequence.AppendCallback(setPatternG);
		if (world_no == 2)
		{
			setAtackPatternF_2w();
		}
		if (world_no == 3)
		{
			setAtackPatternF_3w();
		}
		if (world_no == 4)
		{
			setAtackPatternF_4w();
		}
		moveSequence.Play();
	}

	// 攻撃パターンF1w
	private void setAtackPatternF_2w()
	{
		// World 2 mixes both entry forms: two multi-element entries, then two single entries.
		resetAtkList();
		Vector2 pos = new Vector2(0.0f, 0.0f);
		float[] angles = new float[2];
		float[] velocities = new float[2]{2.9f, 2.6f};
		UnityEngine.Events.UnityAction[] func = new UnityEngine.Events.UnityAction[2];
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, false, false, func, func, 1.0f));
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, false, false, func, func, 1.0f));
		atkList.Add(new AttackInfo(gameObject, pos, 0.0f, 3.0f, true, false, null, null, 1.0f));
		atkList.Add(new AttackInfo(gameObject, pos, 0.0f, 3.0f, true, false, null, null, 0.6f));
	}
	// 攻撃パターンF2w
	private void setAtackPatternF_3w()
	{
		// World 3 follows each of the two single entries with a ±10 pair. angles_B lists -10
		// first, the reverse of the pair order in the B and D lists.
		resetAtkList();
		Vector2 pos = new Vector2(0.0f, 0.0f);
		float[] angles = new float[3];
		float[] velocities = new float[3]{2.9f, 2.6f, 2.3f};
		UnityEngine.Events.UnityAction[] func = new UnityEngine.Events.UnityAction[3];
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, false, false, func, func, 1.0f));
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, false, false, func, func, 1.0f));
		
		float[] angles_B = {-10.0f, 10.0f};
		float[] velocities_B = {3.0f, 3.0f};
		UnityEngine.Events.UnityAction[] func_B = {null, null};
		atkList.Add(new AttackInfo(gameObject, pos, 0.0f, 3.0f, true, false, null, null, 1.0f));
		atkList.Add(new AttackInfo(gameObject, pos, angles_B, velocities_B, true, false, func_B, func_B, 0.1f));
		atkList.Add(new AttackInfo(gameObject, pos, 0.0f, 3.0f, true, false, null, null, 0.5f));
		atkList.Add(new AttackInfo(gameObject, pos, angles_B, velocities_B, true, false, func_B, func_B, 0.1f));
	}
		
		// 攻撃パターンF3w
	private void setAtackPatternF_4w()
	{
		resetAtkList();
		Vector2 pos = new Vector2(0.0f, 0.0f);
		float[] angles = new float[4];
		float[] velocities = new float[4]{2.9f, 2.6f, 2.3f, 2f};
		UnityEngine.Events.UnityAction[] func = new UnityEngine.Events.UnityAction[4];
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, false, false, func, func, 1.0f));
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, false, false, func, func, 1.0f));
		
		float[] angles_B = {-10.0f, 10.0f};
		float[] velocities_B = {3.0f, 3.0f};
		UnityEngine.Events.UnityAction[] func_B = {null, null};
		atkList.Add(new AttackInfo(gameObject, pos, 0.0f, 3.0f, true, false, null, null, 1.0f));
		atkList.Add(new AttackInfo(gameObject, pos, angles_B, velocities_B, true, false, func_B, func_B, 0.1f));
		atkList.Add(new AttackInfo(gameObject, pos, 0.0f, 3.0f, true, false, null, null, 0.3f));
		atkList.Add(new AttackInfo(gameObject, pos, 0.0f, 3.0f, true, false, null, null, 0.3f));
		atkList.Add(new AttackInfo(gameObject, pos, angles_B, velocities_B, true, false, func_B, func_B, 0.1f));
		atkList.Add(new AttackInfo(gameObject, pos, 0.0f, 3.0f, true, false, null, null, 0.3f));
	}

	// 攻撃パターンG
	private void setPatternG()
	{
		// Three side-to-side stops climbing from y 0.45 to 1.65, each followed by a timer plate
		// drop. Then comes the world-dependent descent and the same choice between D and tracking
		// as in setPatternC. Because of the else-if chain, a world outside 1 to 4 queues nothing
		// and the chain ends.
		resetMoveSequence(false);	// 移動シーケンスの初期化
		moveSequence.AppendCallback(setAnimationAnticlockwise);
		Vector3 moveposition = new Vector3(1.2f, 0.45f, 0f);
		moveSequence.Append(getMoveTweener(moveposition, 1.0f * actionRate, false));
		moveSequence.Append(getMoveTweener(moveposition, 0.2f * actionRate, false));
		moveSequence.AppendCallback(setBit);
		moveposition.Set(-1.2f, 1.0f, 0.0f);
		moveSequence.Append(getMoveTweener(moveposition, 0.8f * actionRate, false));
		moveSequence.Append(getMoveTweener(moveposition, 0.2f * actionRate, false));
		moveSequence.AppendCallback(setBit);
		moveposition.Set(1.2f, 1.65f, 0.0f);
		moveSequence.Append(getMoveTweener(moveposition, 0.6f * actionRate, false));
		moveSequence.Append(getMoveTweener(moveposition, 0.2f * actionRate, false));
		moveSequence.AppendCallback(setBit);
		if (world_no == 1)
		{
			moveposition.Set(0.0f, -0.2f, 0.0f);
		}
		else if (world_no == 2)
		{
			moveposition.Set(0.0f, -0.3f, 0.0f);
		}
		else if (world_no == 3)
		{
			moveposition.Set(0.0f, -0.4f, 0.0f);
		}
		else if (world_no == 4)
		{
			moveposition.Set(0.0f, -0.5f, 0.0f);
		}
		moveSequence.Append(getMoveTweener(moveposition, 1.0f * actionRate, false));
		if (world_no == 1||world_no == 2)
		{
			D_track_count = 0;
			moveSequence.AppendCallback(setPatternD);
		}
		else if (world_no == 3)
		{
			D_track_count = 2;
			moveSequence.AppendCallback(setPatternD_track);
		}
		else if (world_no == 4)
		{
			D_track_count = 3;
			moveSequence.AppendCallback(setPatternD_track);
		}
		
		if (world_no == 2)
		{
			setAtackPatternG_2w();
		}
		if (world_no == 3)
		{
			setAtackPatternG_3w();
		}
		if (world_no == 4)
		{
			setAtackPatternG_4w();
		}
		moveSequence.Play();
	}

	// 攻撃パターンG1w
	private void setAtackPatternG_2w()
	{
		// Trailing values here are 1.2 and 2.2. The element count grows with the world number, as
		// in the other multi-element lists.
		resetAtkList();
		Vector2 pos = new Vector2(0.0f, 0.0f);
		float[] angles = new float[2];
		float[] velocities = new float[2]{2.9f, 2.6f};
		UnityEngine.Events.UnityAction[] func = new UnityEngine.Events.UnityAction[2];
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, false, false, func, func, 1.2f));
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, false, false, func, func, 2.2f));
	}
	// 攻撃パターンG2w
	private void setAtackPatternG_3w()
	{
		resetAtkList();
		Vector2 pos = new Vector2(0.0f, 0.0f);
		float[] angles = new float[3];
		float[] velocities = new float[3]{2.9f, 2.6f, 2.3f};
		UnityEngine.Events.UnityAction[] func = new UnityEngine.Events.UnityAction[3];
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, false, false, func, func, 1.2f));
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, false, false, func, func, 2.2f));
	}
	
		// 攻撃パターンG3w
	private void setAtackPatternG_4w()
	{
		resetAtkList();
		Vector2 pos = new Vector2(0.0f, 0.0f);
		float[] angles = new float[4];
		float[] velocities = new float[4]{2.9f, 2.6f, 2.3f, 2f};
		UnityEngine.Events.UnityAction[] func = new UnityEngine.Events.UnityAction[4];
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, false, false, func, func, 1.2f));
		atkList.Add(new AttackInfo(gameObject, pos, angles, velocities, false, false, func, func, 2.2f));
	}

	private void setBeam()
	{
	}


	/// <summary>
	/// Spawns a timer plate at the boss's current position, at the scale from SpritePosition, and
	/// runs its setup. The prefab must carry a BossStageEnemyBase component, or GetComponent
	/// returns null and the setup call throws.
	/// </summary>
	private void setBit()
	{
		gm12TimerPlateObj = Instantiate(gm12TimerPlatePrefab);
		gm12TimerPlateObj.transform.position = transform.position;
		gm12TimerPlateObj.transform.localScale = SpritePosition.GetScale();
		gm12TimerPlateObj.GetComponent<BossStageEnemyBase>().setup();
	}

	/// <summary>
	/// Plays Wait0 with both animators at normal speed. setAttackAnimation instead plays Wait1 with
	/// the body at 3x and the child at 2x.
	/// </summary>
	private void setWaitAnimation()
	{
		animators[MAIN].Play("Wait0");
		animators[MAIN].speed = 1f;
		animators[CHILD].speed = 1f;
	}

	private void setAttackAnimation()
	{
		animators[MAIN].Play("Wait1");
		animators[MAIN].speed = 3f;
		animators[CHILD].speed = 2f;
	}

	/// <summary>
	/// The "first" variants play the Wait0first and Wait1first states at the same speeds; these are
	/// the ones the pattern callbacks use.
	/// </summary>
	private void setWaitAnimationFirst()
	{
		animators[MAIN].Play("Wait0first");
		animators[MAIN].speed = 1f;
		animators[CHILD].speed = 1f;
	}

	private void setAttackAnimationFirst()
	{
		animators[MAIN].Play("Wait1first");
		animators[MAIN].speed = 3f;
		animators[CHILD].speed = 2f;
	}

	/// <summary>
	/// The child animator's "Speed" parameter sets its direction: +1.5 here and -1.5 in
	/// setAnimationAnticlockwise.
	/// </summary>
	private void setAnimationClockwise()
	{
		animators[CHILD].SetFloat("Speed", 1.5f);
	}

	private void setAnimationAnticlockwise()
	{
		animators[CHILD].SetFloat("Speed", -1.5f);
	}

	private void setDead()
	{
		// Makes death one-shot. updateDeadFunc is set at the end, so a second call returns at once
		// and no second burning effect is spawned.
		if (updateDeadFunc != null)
		{
			return;
		}
		base.setDead();
		animators[MAIN].Play("Dead");
		// The child animator is stopped and its object hidden, leaving only the body playing its
		// Dead state.
		animators[CHILD].enabled = false;
		animators[CHILD].gameObject.SetActive(false);
		deadBarningObj = Instantiate(deadBarningPrefab);
		deadBarningObj.transform.position = transform.position;
		deadBarningObj.transform.localScale = Vector3.one;
		// The burning object is registered with GameEnemyMgr and also kept locally, since
		// updateDead polls the local reference.
		GameEnemyMgr.Instance.bossBurningObj = deadBarningObj;
		bossHpGauge.hideGauge();
		updateDeadFunc = updateDead;
	}

	private void updateDead()
	{
		// Unity's overloaded null check is true once the burning object has been destroyed. Only
		// then is the boss removed, so the boss stays until the effect is gone.
		if (deadBarningObj == null)
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Assigned to colliedBallFunc in Start. It refreshes the gauge with the ratio hp / hpMax, and
	/// once getDead reports death it starts the death sequence and sets the game to stage clear.
	/// </summary>
	private void colliedBall()
	{
		bossHpGauge.updateGauge(hp / hpMax);
		if (getDead())
		{
			setDead();
			GameSystem.instance.SetGameStatus(GameSystem.GameState.STAGE_CLEAR);
		}
	}
	
	/// <summary>
	/// Forces the same death path as a lethal hit, without changing hp or the gauge.
	/// </summary>
	public void SetDebugDead()
	{
		setDead();
		GameSystem.instance.SetGameStatus(GameSystem.GameState.STAGE_CLEAR);
	}
}
