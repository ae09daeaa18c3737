/*
 * Drives the third boss. Start spawns its children under it, six in WORLD_ID_03 and eight
 * otherwise. A cycle of pop, A, B and C then runs, chained by moveSequence callbacks. B spins the
 * living children and dives for a burst at eight angles; C stops and hides them while the body
 * charges side to side alone. Pause release resumes child movement. Death hides the children,
 * starts the burning effect and sets stage clear, and the boss is destroyed once that effect is
 * gone.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Boss_02 : BossStageEnemyBase
{
	private const int MAIN = 0;
	// 子の登場時間(Boss_02Child: 0.75秒で展開、1秒待機)
	private const float POP_TIME = 1.75f;

	[SerializeField][Header("Boss_02")] private GameObject deadBarningPrefab;
	private GameObject deadBarningObj;
	[SerializeField] private Boss_02Child childPrefab;
	[SerializeField] private RuntimeAnimatorController[] controllers;
	[SerializeField] private BossHPGauge bossHpGauge;
	private List<Boss_02Child> childList = new List<Boss_02Child>();

	void Start()
	{
		transform.position = new Vector3(0f, 4f, 0f);
		// Using a copy of the material means changes to flashMaterial apply to this boss only.
		flashMaterial = Instantiate(flashMaterial);
		colliedBallFunc = colliedBall;
		pauseReleaseCallBackFunc = playChildMove;
		bossHpGauge = Instantiate(bossHpGauge);
		bossHpGauge.transform.SetParent(UICameraHub.getUiParent());
		bossHpGauge.transform.localScale = Vector3.one;
		bossHpGauge.transform.localPosition = Vector3.zero;
		bossHpGauge.transform.SetAsFirstSibling();
		setup();
		int childCount = worldId == GameDataManager.WORLD_ID_03 ? 6 : 8;
		for (int i = 0; i < childCount; i++)
		{
			// Parented to the boss so the children follow its moves; local position zero puts them
			// at its centre.
			Boss_02Child child = Instantiate(childPrefab, transform);
			child.transform.localScale = Vector3.one;
			child.transform.localPosition = Vector3.zero;
			// Child i takes controllers[i], so the array needs at least as many entries as there
			// are children.
			child.setup(this, controllers[i], i);
			// Children stay inactive until the first pop.
			child.gameObject.SetActive(false);
			childList.Add(child);
		}
		setPop();
		bossHpGauge.showGauge();
	}

	void Update()
	{
		if (pause())
			return;
		base.Update();
	}

	void OnDestroy()
	{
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

	// 登場(子を展開、死んだ子も復活)
	private void setPop()
	{
		resetMoveSequence(false);
		// Descends to y 1.5 in 1.5 s, pops every child, then runs a POP_TIME x tween to 0 before
		// pattern A, all scaled by actionRate.
		moveSequence.Append(getMoveYTweener(1.5f, 1.5f * actionRate, false));
		moveSequence.AppendCallback(popChild);
		moveSequence.Append(getMoveXTweener(0f, POP_TIME * actionRate, true));
		moveSequence.AppendCallback(setPatternA);
		moveSequence.Play();
	}

	private void popChild()
	{
		for (int i = 0; i < childList.Count; i++)
		{
			childList[i].setPop();
		}
	}

	// 攻撃パターンA 左右移動、狙い撃ち
	private void setPatternA()
	{
		resetMoveSequence(false);
		// Sways to -1 in 1.5 s, to 1 in 3 s and back to 0 in 1.5 s: 6 s at actionRate 1, with four
		// attacks queued.
		moveSequence.Append(getMoveXTweener(-1f, 1.5f * actionRate, false));
		moveSequence.Append(getMoveXTweener(1f, 3f * actionRate, false));
		moveSequence.Append(getMoveXTweener(0f, 1.5f * actionRate, false));
		moveSequence.AppendCallback(setPatternB);
		resetAtkList();
		for (int i = 0; i < 4; i++)
		{
			atkList.Add(new AttackInfo(gameObject, Vector2.zero, 0f, 2.5f, true, false, null, null, 1.5f));
		}
		moveSequence.Play();
	}

	// 攻撃パターンB 子の高速回転、下降して全方位弾
	private void setPatternB()
	{
		resetMoveSequence(false);
		for (int i = 0; i < childList.Count; i++)
		{
			// Children with no HP left are skipped.
			if (childList[i].Hp > 0)
			{
				childList[i].setRevolveLoopFast();
			}
		}
		// Dives to y 0.5 in 2 s, holds through a 1 s x tween to 0, then climbs back to y 1.5 in 2
		// s.
		moveSequence.Append(getMoveYTweener(0.5f, 2f * actionRate, false));
		moveSequence.Append(getMoveXTweener(0f, 1f * actionRate, true));
		moveSequence.Append(getMoveYTweener(1.5f, 2f * actionRate, false));
		moveSequence.AppendCallback(setPatternC);
		resetAtkList();
		// One attack entry carries all eight angles, 45° apart around the full circle, each with
		// its own setup action.
		float[] angle = AttackInfo.getAttackAngleList(0f, 45f, 90f, 135f, 180f, 225f, 270f, 315f);
		atkList.Add(new AttackInfo(gameObject, Vector2.zero, angle, 2f, false, false, AttackInfo.getAttackSetupActList(angle.Length), 2.5f));
		moveSequence.Play();
	}

	// 攻撃パターンC 子を止めて収納、本体のみで突進、再展開
	private void setPatternC()
	{
		resetMoveSequence(false);
		for (int i = 0; i < childList.Count; i++)
		{
			if (childList[i].Hp > 0)
			{
				childList[i].stopMove();
			}
		}
		moveSequence.Append(getMoveXTweener(0f, 1f * actionRate, true));
		// Children are hidden after 1 s, then a further 0.75 s passes before the charge.
		moveSequence.AppendCallback(hideChild);
		moveSequence.Append(getMoveXTweener(0f, 0.75f * actionRate, true));
		// The charge points keep the z read when C starts: (-1, 0.3), then (1, 0.3), then back to
		// (0, 1.5), 1.5 s each.
		moveSequence.Append(getMoveTweener(new Vector3(-1f, 0.3f, transform.position.z), 1.5f * actionRate, false));
		moveSequence.Append(getMoveTweener(new Vector3(1f, 0.3f, transform.position.z), 1.5f * actionRate, false));
		moveSequence.Append(getMoveTweener(new Vector3(0f, 1.5f, transform.position.z), 1.5f * actionRate, false));
		moveSequence.AppendCallback(setPop);
		resetAtkList();
		for (int i = 0; i < 3; i++)
		{
			// Three attacks are queued; the first has the value 2 and the others 1.5.
			atkList.Add(new AttackInfo(gameObject, Vector2.zero, 0f, 3f, true, false, null, null, i == 0 ? 2f : 1.5f));
		}
		moveSequence.Play();
	}

	private void hideChild()
	{
		for (int i = 0; i < childList.Count; i++)
		{
			childList[i].setHide();
		}
	}

	private void playChildMove()
	{
		for (int i = 0; i < childList.Count; i++)
		{
			childList[i].playMove();
		}
	}

	private void setDead()
	{
		if (updateDeadFunc != null)
		{
			// A set updateDeadFunc marks the boss as already dead, so repeat calls return early.
			return;
		}
		base.setDead();
		animators[MAIN].Play("Dead");
		// The children are hidden, not destroyed, so they stay in childList.
		hideChild();
		deadBarningObj = Instantiate(deadBarningPrefab);
		deadBarningObj.transform.position = transform.position;
		deadBarningObj.transform.localScale = Vector3.one;
		GameEnemyMgr.Instance.bossBurningObj = deadBarningObj;
		bossHpGauge.hideGauge();
		updateDeadFunc = updateDead;
	}

	private void updateDead()
	{
		if (deadBarningObj == null)
		{
			Destroy(gameObject);
		}
	}

	private void colliedBall()
	{
		// The gauge gets the HP fraction on every hit, before the death check.
		bossHpGauge.updateGauge(hp / hpMax);
		if (getDead())
		{
			setDead();
			GameSystem.instance.SetGameStatus(GameSystem.GameState.STAGE_CLEAR);
		}
	}

	public void SetDebugDead()
	{
		// Takes the same death and stage-clear steps without an HP check.
		setDead();
		GameSystem.instance.SetGameStatus(GameSystem.GameState.STAGE_CLEAR);
	}
}
