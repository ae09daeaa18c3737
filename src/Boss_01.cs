/*
 * Drives the second boss through a cycle of pop, A, B, C and back to A, chained by moveSequence
 * callbacks, with arm joints described by jointList. A spins the arms while the body sways and
 * queues four attacks. B stops the arms and queues three rounds from each unbroken hand. C
 * rebuilds broken arms that have been broken fewer than REPAIR_MAX times. Death hides every arm,
 * starts a burning effect and sets stage clear, and the boss is destroyed once that effect is
 * gone.
 */
using UnityEngine;
using DG.Tweening;

public class Boss_01 : BossStageEnemyBase
{
	private const int MAIN = 0;
	// この回数壊された腕は再生しない
	private const int REPAIR_MAX = 2;

	[SerializeField][Header("Boss_01")] private GameObject deadBarningPrefab;
	private GameObject deadBarningObj;
	[SerializeField] private JointInfo[] jointList;
	[SerializeField] private BossHPGauge bossHpGauge;

	void Start()
	{
		transform.position = new Vector3(0f, 3.5f, 0f);
		// Using a copy of the material means changes to flashMaterial apply to this boss only.
		flashMaterial = Instantiate(flashMaterial);
		colliedBallFunc = colliedBall;
		bossHpGauge = Instantiate(bossHpGauge);
		bossHpGauge.transform.SetParent(UICameraHub.getUiParent());
		bossHpGauge.transform.localScale = Vector3.one;
		bossHpGauge.transform.localPosition = Vector3.zero;
		bossHpGauge.transform.SetAsFirstSibling();
		setup();
		// 回転開始前に初期角度
		foreach (JointInfo info in jointList)
		{
			// Runs before setPop, whose first step stops rotation, so the arms hold these angles
			// during the entrance.
			getRotate(info).setInitAngle();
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

	private Boss_01RootJointRotate getRotate(JointInfo info)
	{
		return info.jointCtl.GetComponent<Boss_01RootJointRotate>();
	}

	// 登場 腕は初期角度で停止
	private void setPop()
	{
		resetMoveSequence(false);
		moveSequence.AppendCallback(stopRotate);
		// Descends to y 1.6 over 1.5 s times actionRate, then starts pattern A.
		moveSequence.Append(getMoveYTweener(1.6f, 1.5f * actionRate, false));
		moveSequence.AppendCallback(setPatternA);
		moveSequence.Play();
	}

	private void stopRotate()
	{
		foreach (JointInfo info in jointList)
		{
			getRotate(info).RotateStop();
		}
	}

	// 攻撃パターンA 腕を回して左右移動、狙い撃ち
	private void setPatternA()
	{
		resetMoveSequence(false);
		foreach (JointInfo info in jointList)
		{
			getRotate(info).RotateStart();
		}
		// Sways to -0.8 in 2 s, to 0.8 in 4 s and back to 0 in 2 s: 8 s at actionRate 1.
		moveSequence.Append(getMoveXTweener(-0.8f, 2f * actionRate, false));
		moveSequence.Append(getMoveXTweener(0.8f, 4f * actionRate, false));
		moveSequence.Append(getMoveXTweener(0f, 2f * actionRate, false));
		moveSequence.AppendCallback(setPatternB);
		resetAtkList();
		for (int i = 0; i < 4; i++)
		{
			atkList.Add(new AttackInfo(gameObject, Vector2.zero, 0f, 2.5f, true, false, null, null, 2f));
		}
		moveSequence.Play();
	}

	// 攻撃パターンB 腕を止め、残った手から撃つ
	private void setPatternB()
	{
		resetMoveSequence(false);
		stopRotate();
		resetAtkList();
		for (int n = 0; n < 3; n++)
		{
			// In each round only the first unbroken hand gets 1 and later ones 0; with three
			// unbroken hands the list reads 1, 0, 0 three times. With every arm broken the list
			// stays empty.
			float time = 1f;
			foreach (JointInfo info in jointList)
			{
				if (!info.IsBroken)
				{
					atkList.Add(new AttackInfo(info.handJoint.gameObject, Vector2.zero, 0f, 2.5f, true, false, null, null, time));
					time = 0f;
				}
			}
		}
		foreach (JointInfo info in jointList)
		{
			if (!info.IsBroken)
			{
				// Only unbroken arms play Attack.
				info.anim.Play("Attack");
			}
		}
		moveSequence.Append(getMoveXTweener(0f, 4f * actionRate, true));
		moveSequence.AppendCallback(setPatternC);
		moveSequence.Play();
	}

	// 攻撃パターンC 壊れた腕の再生
	private void setPatternC()
	{
		resetMoveSequence(false);
		foreach (JointInfo info in jointList)
		{
			// An arm broken twice stays down; one broken fewer times is set up again and shown.
			if (info.IsBroken && info.jointCtl.BrokenCount < REPAIR_MAX)
			{
				info.jointCtl.setUp();
				info.jointRoot.SetActive(true);
			}
			if (!info.IsBroken)
			{
				info.anim.Play("Wait");
			}
		}
		// C holds for only 1 s times actionRate before pattern A starts again.
		moveSequence.Append(getMoveXTweener(0f, 1f * actionRate, true));
		moveSequence.AppendCallback(setPatternA);
		moveSequence.Play();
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
		stopRotate();
		foreach (JointInfo info in jointList)
		{
			// Every arm root is hidden, broken or not.
			info.jointRoot.SetActive(false);
		}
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
