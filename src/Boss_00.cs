/*
 * Drives the first boss through a cycle of pop, pattern B and pattern C, chained by moveSequence
 * callbacks. Four children act alongside it, and an HP gauge sits in the UI. Each pattern rebuilds
 * the sequence and the attack list. B and C both step every child's slot through NEXT_SLOT, so the
 * children change positions. A ball hit updates the gauge; on death the boss starts the burning
 * effect and sets stage clear, and it is destroyed once that effect has gone.
 */
using UnityEngine;
using DG.Tweening;

public class Boss_00 : BossStageEnemyBase
{
	private const int MAIN = 0;
	// 子の行動時間(Boss_00Child の各パターンの最長)
	private const float POP_TIME = 2f;
	private const float PATTERN_B_TIME = 33f;
	private const float PATTERN_C_TIME = 48.35f;
	// パターン終了時の子の配置入れ替え(Boss_00Child.moveEnd)
	private static readonly int[] NEXT_SLOT = { 0, 2, 3, 1 };

	[SerializeField][Header("Boss_00")] private GameObject deadBarningPrefab;
	private GameObject deadBarningObj;
	[SerializeField] private Boss_00Child childPrefab;
	[SerializeField] private BossHPGauge bossHpGauge;
	private Boss_00Child[] childList;
	/// <summary>
	/// slot[i] is the position child i takes when it pops; it starts as the identity.
	/// </summary>
	private int[] slot = { 0, 1, 2, 3 };

	void Start()
	{
		transform.position = new Vector3(0f, 3.5f, 1f);
		// Using a copy of the material means changes to flashMaterial apply to this boss only.
		flashMaterial = Instantiate(flashMaterial);
		colliedBallFunc = colliedBall;
		// When pause ends, the children's movement resumes.
		pauseReleaseCallBackFunc = playChildMove;
		bossHpGauge = Instantiate(bossHpGauge);
		bossHpGauge.transform.SetParent(UICameraHub.getUiParent());
		bossHpGauge.transform.localScale = Vector3.one;
		bossHpGauge.transform.localPosition = Vector3.zero;
		bossHpGauge.transform.SetAsFirstSibling();
		setup();
		// Children start hidden; popChild sets up and pops only those whose objects are inactive.
		childList = new Boss_00Child[4];
		for (int i = 0; i < childList.Length; i++)
		{
			childList[i] = Instantiate(childPrefab);
			childList[i].transform.localScale = Vector3.one;
			childList[i].gameObject.SetActive(false);
		}
		setPop();
		bossHpGauge.showGauge();
	}

	void Update()
	{
		if (pause())
			return;
		// The base update runs only while not paused.
		base.Update();
	}

	void OnDestroy()
	{
		base.OnDestroy();
		// Destroys the children and nulls the array, so a second call returns at once.
		resetChild();
		if (deadBarningObj != null)
		{
			Destroy(deadBarningObj);
		}
		if (bossHpGauge != null)
		{
			Destroy(bossHpGauge.gameObject);
		}
	}

	private void resetChild()
	{
		if (childList == null)
			return;
		for (int i = 0; i < childList.Length; i++)
		{
			if (childList[i] != null)
			{
				Destroy(childList[i].gameObject);
			}
		}
		childList = null;
	}

	// 登場(死んだ子は配置を合わせて復活)
	private void setPop()
	{
		resetMoveSequence(false);
		// Descends to y 2.2 in 1 s, pops the children, then runs a POP_TIME x tween to 0 before
		// pattern B, all scaled by actionRate.
		moveSequence.Append(getMoveYTweener(2.2f, 1f * actionRate, false));
		moveSequence.AppendCallback(popChild);
		moveSequence.Append(getMoveXTweener(0f, POP_TIME * actionRate, true));
		moveSequence.AppendCallback(setPatternB);
		moveSequence.Play();
	}

	private void popChild()
	{
		for (int i = 0; i < childList.Length; i++)
		{
			if (!childList[i].gameObject.activeSelf)
			{
				// A revived child takes its current slot; e.g. after one B and one C, child 1 has
				// moved from 1 to 2 to 3, while child 0 stays at 0.
				childList[i].setup(this, slot[i]);
				childList[i].setPop();
			}
		}
	}

	// 攻撃パターンB(子:フェイザー)
	private void setPatternB()
	{
		resetMoveSequence(false);
		for (int i = 0; i < childList.Length; i++)
		{
			childList[i].setPatternB();
			slot[i] = NEXT_SLOT[slot[i]];
		}
		// The x moves split PATTERN_B_TIME into a quarter, a half and a quarter: to -0.5 in 8.25
		// s, to 0.5 in 16.5 s, back to 0 in 8.25 s, before actionRate.
		moveSequence.Append(getMoveXTweener(-0.5f, PATTERN_B_TIME / 4f * actionRate, false));
		moveSequence.Append(getMoveXTweener(0.5f, PATTERN_B_TIME / 2f * actionRate, false));
		moveSequence.Append(getMoveXTweener(0f, PATTERN_B_TIME / 4f * actionRate, false));
		moveSequence.AppendCallback(setPatternC);
		setAttackPattern(PATTERN_B_TIME);
		moveSequence.Play();
	}

	// 攻撃パターンC(子:セル)
	private void setPatternC()
	{
		resetMoveSequence(false);
		for (int i = 0; i < childList.Length; i++)
		{
			childList[i].setPatternC();
			slot[i] = NEXT_SLOT[slot[i]];
		}
		// Rises to y 2.5, then returns to 2.2, each over half of PATTERN_C_TIME (24.175 s before
		// actionRate).
		moveSequence.Append(getMoveYTweener(2.5f, PATTERN_C_TIME / 2f * actionRate, false));
		moveSequence.Append(getMoveYTweener(2.2f, PATTERN_C_TIME / 2f * actionRate, false));
		moveSequence.AppendCallback(setPop);
		setAttackPattern(PATTERN_C_TIME);
		moveSequence.Play();
	}

	// 8秒毎に3連射
	private void setAttackPattern(float time)
	{
		resetAtkList();
		Vector2 pos = new Vector2(0f, -0.3f);
		// For B (33 s) t runs 8, 16, 24, 32, giving four bursts of three entries. For C (48.35 s)
		// t runs 8 to 48, giving six bursts. In a burst the last arguments are 7.5, 0.25 and 0.25,
		// summing to 8, the same value the first burst opens with.
		for (float t = 8f; t < time; t += 8f)
		{
			// Within a burst the first entry carries the children's attack-animation action and
			// the third the wait-animation action.
			atkList.Add(new AttackInfo(gameObject, pos, 0f, 2.5f, true, false, setChildAttackAnimation, null, atkList.Count == 0 ? 8f : 7.5f));
			atkList.Add(new AttackInfo(gameObject, pos, 0f, 2.5f, true, false, null, null, 0.25f));
			atkList.Add(new AttackInfo(gameObject, pos, 0f, 2.5f, true, false, null, setChildWaitAnimation, 0.25f));
		}
	}

	private void setChildAttackAnimation()
	{
		for (int i = 0; i < childList.Length; i++)
		{
			// Only children with HP left are animated.
			if (childList[i].Hp > 0)
			{
				childList[i].setAttackAnimation();
			}
		}
	}

	private void setChildWaitAnimation()
	{
		for (int i = 0; i < childList.Length; i++)
		{
			if (childList[i].Hp > 0)
			{
				childList[i].setWaitAnimation();
			}
		}
	}

	private void playChildMove()
	{
		for (int i = 0; i < childList.Length; i++)
		{
			childList[i].playMove();
		}
	}

	private void setDead()
	{
		// A set updateDeadFunc marks the boss as already dead, so repeat calls return early.
		if (updateDeadFunc != null)
		{
			return;
		}
		base.setDead();
		animators[MAIN].Play("Dead");
		// The pause callback is cleared because resetChild is about to null childList, which
		// playChildMove reads.
		pauseReleaseCallBackFunc = null;
		resetChild();
		deadBarningObj = Instantiate(deadBarningPrefab);
		deadBarningObj.transform.position = transform.position;
		deadBarningObj.transform.localScale = Vector3.one;
		// updateDead destroys the boss once this burning object is gone.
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
