/*
 * Scripts a two-body boss: this object, a partner object loaded from Resources, and six child
 * objects, all moved by chained DOTween sequences. Start places everything, creates the HP gauge,
 * partner and children, then calls setup and playStrat. The pop sequence ends by calling
 * setPatternA, and each pattern's last callback starts the next one in the chain A, B, C, D, E, F,
 * G; G loops back to D. Each pattern also calls the partner's matching method, and from E on each
 * child's too, so all bodies stay in step. A hit on this body marks it as the main one and pushes
 * its HP to the partner; copyPartnerHp lets HP be taken from the partner instead. Both bodies
 * share one gauge, and on death the boss spawns burning effects and waits for the main one to
 * vanish before destroying itself.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Boss_04 : BossStageEnemyBase {
	/// <summary>
	/// Index into animators for this body's own animator; every animation call below goes through
	/// it.
	/// </summary>
	private const int MAIN = 0;

	[SerializeField][Header("Boss_04")]
	private GameObject deadBarningMainPrefab;
	/// <summary>
	/// Burning effect spawned by setDead, also registered with GameEnemyMgr. updateDead destroys
	/// the boss only after this object is gone.
	/// </summary>
	private GameObject deadBarningMainObj;
	[SerializeField]
	private GameObject deadBarningSubPrefab;
	private GameObject deadBarningSubObj;
	/// <summary>
	/// Start replaces this prefab reference with its own instance, so OnDestroy destroys the
	/// instance, not the prefab.
	/// </summary>
	[SerializeField]
	private BossHPGauge bossHpGauge;

	private Boss_04Child_0 partner;
	/// <summary>
	/// Six children made in Start. They stay inactive until popChildD calls their setPop, and from
	/// pattern E on they get pattern calls alongside the partner.
	/// </summary>
	private List<Boss_04Child_1> childList;

	/// <summary>
	/// Set only by colliedBall or the public setter. setDead reads it to decide which body gets the
	/// main burning effect.
	/// </summary>
	private bool isColliederMain = false;
	
	public bool IsColliederMain { 
	        get { return this.isColliederMain; }
	        set { isColliederMain = value; }
	}

	void Start() {
		//ポジション
		transform.localScale = Vector3.one;
		transform.position = new Vector3(-3.6f, 2f, -0.1f);
		// Copies the material so flash changes made on this boss don't alter the shared asset.
		flashMaterial = Material.Instantiate(flashMaterial);
		// Routes hits on this body to colliedBall.
		colliedBallFunc = colliedBall;
		//ゲージ
		bossHpGauge = Instantiate(bossHpGauge);
		bossHpGauge.transform.SetParent(UICameraHub.getUiParent());
		bossHpGauge.transform.localScale = Vector3.one;
		bossHpGauge.transform.localPosition = Vector3.zero;
		// As the first sibling, the gauge is drawn beneath the other UI children of the same
		// parent.
		bossHpGauge.transform.SetAsFirstSibling();
		//
		hpMax = 70f;
		//
		Boss_04Child_0 partnerPrefab = Resources.Load<Boss_04Child_0>("Prefabs/Main/Enemy/Boss/Boss_04_Sub_0");
		// The partner must exist before setup and playStrat run, because setPop and every pattern
		// call into it.
		partner = Instantiate(partnerPrefab);
		partner.transform.localScale = Vector3.one;
		partner.setup(this, flashMaterial);
		//
		createChild(6);
		//
		setup();
		// Starts the movement chain; nothing after this is needed to keep patterns running, since
		// each sequence schedules the next.
		playStrat();
	}
	public void playStrat() {
		setPop();
		//ゲージを表示
		bossHpGauge.showGauge();
	}
	void Update() {
		// While paused, base.Update is skipped, which freezes the boss's per-frame logic.
		if (pause()){
			return;
		}
		base.Update();
	}
	/// <summary>
	/// Can be called when childList is null (first createChild) or holds already-destroyed entries,
	/// which are skipped. It always leaves childList null.
	/// </summary>
	private void resetChild() {
		if(childList != null) {
			for(int i = 0; i < childList.Count; ++i) {
				if(childList[i] != null) {
					Destroy(childList[i].gameObject);
				}
			}
			childList.Clear();
		}
		childList = null;
	}
	/// <summary>
	/// Any existing children are destroyed first, so calling this again replaces the set instead of
	/// adding to it.
	/// </summary>
	private void createChild(int value) {
		resetChild();
		childList = new List<Boss_04Child_1>();
		//
		Vector3 createPos = new Vector3(0, 0, 0.1f);
		Boss_04Child_1 childPrefab = Resources.Load<Boss_04Child_1>("Prefabs/Main/Enemy/Boss/Boss_04_Sub_1");
		for(int i = 0; i < value; ++i) {
			Boss_04Child_1 child = Instantiate(childPrefab);
			child.name = "Sub_04_1_" + i;
			child.transform.localScale = Vector3.one;
			// Every child spawns at the same point, slightly behind z 0; their real placement
			// comes later from setPop.
			child.transform.position = createPos;
			child.setup(this, i);
			// Hidden until popChildD.
			child.gameObject.SetActive(false);
			childList.Add(child);
		}
	}
	private void setChildWaitAnimation() {
		for(int i = 0; i < childList.Count; ++i) {
			childList[i].returnWaitAnimation();
		}
	}
	private void setChildLeftAnimation() {
		for(int i = 0; i < childList.Count; ++i) {
			childList[i].setLeftAnimation();
		}
	}
	private void setChildRightAnimation() {
		for(int i = 0; i < childList.Count; ++i) {
			childList[i].setRightAnimation();
		}
	}
	/// <summary>
	/// The partner, children, effects and gauge were instantiated without a parent, so destroying
	/// this object would not remove them on its own.
	/// </summary>
	void OnDestroy() {
		base.OnDestroy();
		resetChild();
		if(partner != null) {
			Destroy(partner.gameObject);
		}
		if(deadBarningMainObj != null) {
			Destroy(deadBarningMainObj);
		}
		if(deadBarningSubObj != null) {
			Destroy(deadBarningSubObj);
		}
		if(bossHpGauge != null) {
			Destroy(bossHpGauge.gameObject);
		}
	}
	/// <summary>
	/// Slides along X to -1.3 over 1 second (times actionRate), then follows the short linear pop
	/// path, then hands off to pattern A.
	/// </summary>
	private void setPop() {
		resetMoveSequence();
		// actionRate scales every duration in these sequences, so a single value speeds up or
		// slows the whole choreography.
		moveSequence.Append(getMoveXTweener(-1.3f, 1f*actionRate));
		moveSequence.Append(getPathTweener(getPopPath(), 0.75f*actionRate, PathType.Linear));
		moveSequence.AppendCallback(setPatternA);
		//相方
		partner.setPop();
		moveSequence.Play();
	}
	private Vector3[] getPopPath() {
		float posZ = this.transform.position.z;
		return new Vector3[] {
			new Vector3(-1.3f, 2f, posZ),
			new Vector3(-1f, 1.8f, posZ),
			new Vector3(-1f, 1.3f, posZ)
		};
	}
	private void setPatternA() {
		resetMoveSequence();
		// Pattern A weaves inward along one curve and outward along another, with a Y move between
		// them, and ends at y 1.1, the height of the circle centre used by later patterns.
		moveSequence.Append(getMoveXTweener(0f, 1f*actionRate, true));
		moveSequence.Append(getMoveXTweener(-1.6f, 1f*actionRate));
		moveSequence.Append(getMoveXTweener(0f, 1.5f*actionRate, true));

		moveSequence.Append(getPathTweener(getMoveInsidePathPatternA(), 1f*actionRate, PathType.CatmullRom));
		moveSequence.Append(getMoveXTweener(0f, 1f*actionRate, true));
		moveSequence.Append(getMoveYTweener(1.9f, 1.5f*actionRate));
		moveSequence.Append(getMoveXTweener(0f, 0.5f*actionRate, true));
		moveSequence.Append(getPathTweener(getMoveOutsidePathPatternA(), 1f*actionRate, PathType.CatmullRom));
		moveSequence.Append(getMoveXTweener(0f, 1f*actionRate, true));
		moveSequence.Append(getMoveYTweener(1.1f, 1f*actionRate));
		moveSequence.AppendCallback(setPatternB);
		//相方
		partner.setPatternA();
		moveSequence.Play();
	}
	private Vector3[] getMoveInsidePathPatternA() {
		float posZ = this.gameObject.transform.position.z;
		return new Vector3[] {
			new Vector3(-1.6f, 0.35f, posZ),
			new Vector3(-1.3f, -0.15f, posZ),
			new Vector3(-0.85f, -0.25f, posZ)
		};
	}
	private Vector3[] getMoveOutsidePathPatternA() {
		float posZ = this.gameObject.transform.position.z;
		return new Vector3[] {
			new Vector3(-0.85f, 0.95f, posZ),
			new Vector3(-1.1f, 0.45f, posZ),
			new Vector3(-1.6f, 0.25f, posZ)
		};
	}
	/// <summary>
	/// Pattern B runs two laps around circles with slightly different centres and radii. It plays
	/// the right animation for the inner lap and the left for the outer.
	/// </summary>
	private void setPatternB() {
		resetMoveSequence();
		Vector3[] patternInside = getCircleMotion(new Vector3(-0.25f, 1.1f, 0), 1.2f, 8, 135, 45, true);
		Vector3[] patternOutside = getCircleMotion(new Vector3(0, 1.1f, 0), 1.35f, 4, 135, 45, true);
		//
		moveSequence.AppendCallback(setRightAnimation);
		moveSequence.Append(getMoveXTweener(0f, 0.5f*actionRate, true));
		//
		moveSequence.AppendCallback(setColStateFast);
		moveSequence.Append(getPathTweener(patternInside, 3.5f*actionRate, PathType.CatmullRom));
		moveSequence.AppendCallback(setColStateNormal);
		//
		moveSequence.AppendCallback(setLeftAnimation);
		moveSequence.Append(getMoveXTweener(0f, 0.25f*actionRate, true));
		//
		moveSequence.AppendCallback(setColStateFast);
		moveSequence.Append(getPathTweener(patternOutside, 3f*actionRate, PathType.CatmullRom));
		moveSequence.AppendCallback(setColStateNormal);
		//
		moveSequence.Append(getMoveXTweener(0f, 0.25f*actionRate, true));
		//
		moveSequence.AppendCallback(setPatternC);
		//攻撃設定
		setAttackPatternB();
		//
		partner.setPatternB();
		moveSequence.Play();
	}
	/// <summary>
	/// Twelve shots in two bursts of six. The sixth and twelfth carry returnWaitAnimation, so the
	/// animator returns to its wait state after each burst.
	/// </summary>
	private void setAttackPatternB() {
		resetAtkList();
		Vector2 positionOffset = new Vector2(-0.036f, 0.246f);
		atkList.Add(new BossStageEnemyBase.AttackInfo(this.gameObject, positionOffset, 0f, 2.5f, true, false, null, null, 0.5f));
		atkList.Add(new BossStageEnemyBase.AttackInfo(this.gameObject, positionOffset, 0f, 2.5f, true, false, null, null, 0.25f));
		atkList.Add(new BossStageEnemyBase.AttackInfo(this.gameObject, positionOffset, 0f, 2.5f, true, false, null, null, 0.7f));
		atkList.Add(new BossStageEnemyBase.AttackInfo(this.gameObject, positionOffset, 0f, 2.5f, true, false, null, null, 0.25f));
		atkList.Add(new BossStageEnemyBase.AttackInfo(this.gameObject, positionOffset, 0f, 2.5f, true, false, null, null, 0.7f));
		atkList.Add(new BossStageEnemyBase.AttackInfo(this.gameObject, positionOffset, 0f, 2.5f, true, false, null, returnWaitAnimation, 0.25f));
		//
		atkList.Add(new BossStageEnemyBase.AttackInfo(this.gameObject, positionOffset, 0f, 2.5f, true, false, null, null, 1.85f));
		atkList.Add(new BossStageEnemyBase.AttackInfo(this.gameObject, positionOffset, 0f, 2.5f, true, false, null, null, 0.25f));
		atkList.Add(new BossStageEnemyBase.AttackInfo(this.gameObject, positionOffset, 0f, 2.5f, true, false, null, null, 0.7f));
		atkList.Add(new BossStageEnemyBase.AttackInfo(this.gameObject, positionOffset, 0f, 2.5f, true, false, null, null, 0.25f));
		atkList.Add(new BossStageEnemyBase.AttackInfo(this.gameObject, positionOffset, 0f, 2.5f, true, false, null, null, 0.7f));
		atkList.Add(new BossStageEnemyBase.AttackInfo(this.gameObject, positionOffset, 0f, 2.5f, true, false, null, returnWaitAnimation, 0.25f));
	}
	/// <summary>
	/// A full circle lap, then X moves to -0.4 and 1.35 and a dip to y 0.39, ending back at y 1.1
	/// before pattern D.
	/// </summary>
	private void setPatternC() {
		resetMoveSequence();
		Vector3[] patternOutside = getCircleMotion(new Vector3(0, 1.1f, 0), 1.35f, 8, 45, 45, false);
		//
		moveSequence.Append(getMoveXTweener(0f, 1.5f*actionRate, true));
		moveSequence.AppendCallback(setRightAnimation);
		moveSequence.Append(getMoveXTweener(0f, 0.25f*actionRate, true));
		//
		moveSequence.AppendCallback(setColStateFast);
		moveSequence.Append(getPathTweener(patternOutside, 3.5f*actionRate, PathType.CatmullRom));
		moveSequence.AppendCallback(setColStateNormal);
		//
		moveSequence.Append(getMoveXTweener(-0.4f, 1.25f*actionRate));
		moveSequence.Append(getMoveXTweener(0f, 0.75f*actionRate, true));
		//
		moveSequence.Append(getMoveXTweener(1.35f, 1.25f*actionRate));
		moveSequence.Append(getMoveXTweener(0f, 0.75f*actionRate, true));
		//
		moveSequence.Append(getMoveYTweener(0.39f, 1f*actionRate));
		moveSequence.Append(getMoveXTweener(0f, 0.75f*actionRate, true));
		//
		moveSequence.Append(getMoveYTweener(1.1f, 1f*actionRate));
		moveSequence.AppendCallback(setPatternD);
		//攻撃設定
		setAttackPatternC();
		//
		partner.setPatternC();
		moveSequence.Play();
	}
	private void setAttackPatternC() {
		resetAtkList();
		Vector2 positionOffset = new Vector2(-0.036f, 0.246f);
		atkList.Add(new BossStageEnemyBase.AttackInfo(this.gameObject, positionOffset, 0f, 4f, true, false, null, null, 1.6f));
		// One lead entry, seven from this loop and one closing entry make nine shots. The last one
		// triggers the return to the wait animation.
		for(int setCount = 0; setCount < 7; ++setCount) {
			atkList.Add(new BossStageEnemyBase.AttackInfo(this.gameObject, positionOffset, 0f, 4f, true, false, null, null, 0.38f));
		}
		atkList.Add(new BossStageEnemyBase.AttackInfo(this.gameObject, positionOffset, 0f, 4f, true, false, null, returnWaitAnimation, 0.38f));
	}
	/// <summary>
	/// Pattern D climbs in three quick 0.3 steps from 1.1 to 2, curves out to (1.6, 0.4), returns
	/// to (0.8, 1.1), releases the children, then moves to x 1.6 and starts E.
	/// </summary>
	private void setPatternD() {
		resetMoveSequence();
		moveSequence.Append(getMoveXTweener(0f, 0.75f*actionRate, true));
		moveSequence.Append(getMoveXTweener(0.8f, 1f*actionRate));
		moveSequence.Append(getMoveXTweener(0f, 1.75f*actionRate, true));
		moveSequence.Append(getMoveYTweener(1.4f, 0.1f*actionRate));
		moveSequence.Append(getMoveXTweener(0f, 0.1f*actionRate, true));
		moveSequence.Append(getMoveYTweener(1.7f, 0.1f*actionRate));
		moveSequence.Append(getMoveXTweener(0f, 0.1f*actionRate, true));
		moveSequence.Append(getMoveYTweener(2f, 0.1f*actionRate));
		moveSequence.Append(getMoveXTweener(0f, 0.1f*actionRate, true));
		moveSequence.Append(getPathTweener(getMoveOutsidePathPatternD(), 1f*actionRate, PathType.CatmullRom));
		moveSequence.Append(getMoveXTweener(0f, 1f*actionRate, true));
		moveSequence.Append(getMoveTweener(new Vector3(0.8f, 1.1f, transform.position.z), 1f*actionRate));
		moveSequence.Append(getMoveXTweener(0f, 0.25f*actionRate, true));
		moveSequence.AppendCallback(popChildD);
		moveSequence.Append(getMoveXTweener(0f, 2.5f*actionRate, true));
		moveSequence.Append(getMoveXTweener(1.6f, 0.5f*actionRate));
		moveSequence.AppendCallback(setPatternE);
		//
		partner.setPatternD();
		moveSequence.Play();
	}
	private void setAttackPatternD() {
		resetAtkList();
		Vector2 positionOffset = new Vector2(-0.036f, 0.246f);
	}
	private Vector3[] getMoveOutsidePathPatternD() {
		float posZ = this.gameObject.transform.position.z;
		return new Vector3[] {
			new Vector3(0.8f, 1.1f, posZ),
			new Vector3(1.1f, 0.6f, posZ),
			new Vector3(1.6f, 0.4f, posZ)
		};
	}
	/// <summary>
	/// Children 0 to 2 pop toward this body and children from index 3 on pop toward the partner;
	/// with six children that makes three each. Both positions are read when the callback fires,
	/// not when D was built.
	/// </summary>
	private void popChildD() {
		Vector3 target = transform.position;
		for(int i = 0; i < childList.Count; ++i) {
			if( i == 3) {
				target = partner.transform.position;
			}
			childList[i].setPop(target);
		}
	} 
	private void setPatternE() {
		resetMoveSequence();
		// The fourteen-point lap's last point is replaced by the point at 260 on the same circle
		// (centre (0, 1.1), radius 1.35), which changes where the lap ends before F.
		Vector3[] circlePath = getCircleMotion(new Vector3(0, 1.1f, 0), 1.35f, 14, 45f, 45f, false);
		circlePath[circlePath.Length-1] = getCircleAnglePos (new Vector3(0, 1.1f, 0), 1.35f, 260f);
		//
		moveSequence.Append(getMoveXTweener(0f, 1f*actionRate, true));
		moveSequence.AppendCallback(setRightAnimation);
		moveSequence.Append(getMoveXTweener(0f, 0.25f*actionRate, true));
		//
		moveSequence.AppendCallback(setColStateFast);
		moveSequence.Append(getPathTweener(circlePath, 7.25f*actionRate, PathType.CatmullRom));
		moveSequence.AppendCallback(setColStateNormal);
		//
		moveSequence.AppendCallback(setPatternF);
		//攻撃設定
		setAttackPatternE();
		//
		partner.setPatternE();
		for(int i = 0; i < childList.Count; ++i) {
			childList[i].setPatternE();
		}
		moveSequence.Play();
	}
	private void setAttackPatternE() {
		resetAtkList();
		Vector2 positionOffset = new Vector2(-0.036f, 0.246f);
		atkList.Add(new BossStageEnemyBase.AttackInfo(this.gameObject, positionOffset, 0f, 3.5f, false, false, null, null, 1.5f));
		// time only counts iterations: 0.25, 0.60 and so on up to 5.85, because the next value,
		// 6.2, fails the test. That gives 17 entries, 19 with the first and last.
		for(float time = 0.25f; time <= 6f; time += 0.35f) {
			atkList.Add(new BossStageEnemyBase.AttackInfo(this.gameObject, positionOffset, 0f, 3.5f, false, false, null, null, 0.35f));
		}
		//
		atkList.Add(new BossStageEnemyBase.AttackInfo(this.gameObject, positionOffset, 0f, 3.5f, false, false, null, endAttackPatternE, 0.35f));
	}
	/// <summary>
	/// Returns both this body and every child to the wait animation, matching the children being
	/// put into pattern E alongside this body.
	/// </summary>
	private void endAttackPatternE() {
		returnWaitAnimation();
		setChildWaitAnimation();
	}
	private void setPatternF() {
		resetMoveSequence();
		Vector3[] circlePath = getPathPAtternF();
		//
		moveSequence.Append(getMoveXTweener(0f, 1f*actionRate, true));
		moveSequence.AppendCallback(setLeftAnimation);
		moveSequence.Append(getMoveXTweener(0f, 0.25f*actionRate, true));
		//
		moveSequence.AppendCallback(setColStateFast);
		moveSequence.Append(getPathTweener(circlePath, 4f*actionRate, PathType.CatmullRom));
		moveSequence.AppendCallback(setColStateNormal);
		//
		moveSequence.AppendCallback(setPatternG);
		//攻撃設定
		setAttackPatternF();
		//
		partner.setPatternF();
		for(int i = 0; i < childList.Count; ++i) {
			childList[i].setPatternF();
		}
		moveSequence.Play();
	}
	private void setAttackPatternF() {
		resetAtkList();
		Vector2 positionOffset = new Vector2(-0.036f, 0.246f);
		atkList.Add(new BossStageEnemyBase.AttackInfo(this.gameObject, positionOffset, 0f, 3.5f, false, false, null, null, 1.25f));
		// Runs for time 0.25 through 2.70, which is 8 iterations, for ten entries in total.
		for(float time = 0.25f; time <= 3f; time += 0.35f) {
			atkList.Add(new BossStageEnemyBase.AttackInfo(this.gameObject, positionOffset, 0f, 3.5f, false, false, null, null, 0.35f));
		}
		//
		atkList.Add(new BossStageEnemyBase.AttackInfo(this.gameObject, positionOffset, 0f, 3.5f, false, false, null, returnWaitAnimationWhitChild, 0.35f));
	}
	/// <summary>
	/// Builds a spiral around (0, 1.1). Radius goes 1.35 at 225, then 1.125 at 180, 0.9 at 135,
	/// 0.675 at 90, 0.675 at 45, 1.0125 at 0, 1.35 at -45, and finally 1.6875 at -70.
	/// </summary>
	private Vector3[] getPathPAtternF() {
		Vector3[] circlePath = new Vector3[8];
		Vector3 circleCenter = new Vector3(0f, 1.1f, 0f);
		float size = 0.22500001f;
		//
		float radius = 1.35f;
		circlePath[0] = getCircleAnglePos(circleCenter, radius, 225);
		for(int i = 1; i < 4; ++i) {
			radius -= size;
			circlePath[i] = getCircleAnglePos(circleCenter, radius, 270-(i+1)*45);
		}
		radius = 0.675f;
		circlePath[4] = getCircleAnglePos(circleCenter, radius, 45);
		size = 0.3375f;
		for(int i = 5; i < 7; ++i) {
			radius += size;
			circlePath[i] = getCircleAnglePos(circleCenter, radius, 270-(i+1)*45);
		}
		radius += size;
		circlePath[7] = getCircleAnglePos(circleCenter, radius, -70);
		//
		return circlePath;
	}
	/// <summary>
	/// Starting from the F spiral's end radius of 1.6875, three hops move inward along the ray at
	/// 290, the same direction as F's -70 end point. The radii are 1.49166667, about 1.2958 and
	/// about 1.1, with pauses between the hops.
	/// </summary>
	private void setPatternG() {
		resetMoveSequence();
		float size = 0.19583333f;
		float radius = 1.6875f-size;
		Vector3 circleCenter = new Vector3(0f, 1.1f, 0f);
		//
		moveSequence.Append(getMoveTweener(getCircleAnglePos(circleCenter, radius, 270+20), 0.25f*actionRate));
		moveSequence.Append(getMoveXTweener(0f, 0.75f*actionRate, true));
		radius -= size;
		moveSequence.Append(getMoveTweener(getCircleAnglePos(circleCenter, radius, 270+20), 0.25f*actionRate));
		moveSequence.Append(getMoveXTweener(0f, 0.75f*actionRate, true));
		radius -= size;
		moveSequence.Append(getMoveTweener(getCircleAnglePos(circleCenter, radius, 270+20), 0.25f*actionRate));
		moveSequence.Append(getMoveXTweener(0f, 2f*actionRate, true));
		moveSequence.Append(getPathTweener(getPathPatternG(), 0.75f*actionRate, PathType.CatmullRom));
		moveSequence.Append(getMoveXTweener(0f, 1f*actionRate, true));
		moveSequence.Append(getMoveXTweener(1.35f, 0.5f*actionRate));
		// Loops back to D rather than ending, so the boss cycles D, E, F and G until it dies.
		moveSequence.AppendCallback(setPatternD);
		//
		partner.setPatternG();
		for(int i = 0; i < childList.Count; ++i) {
			childList[i].setPatternG();
		}
		moveSequence.Play();
	}
	private Vector3[] getPathPatternG() {
		Vector3[] path = new Vector3[2];
		float posZ = transform.position.z;
		path[0] = new Vector3(0.7f, 0.5f, posZ);
		path[1] = new Vector3(0.85f, 1.1f, posZ);
		return path;
	}
	private void setLeftAnimation() {
		// Play switches state immediately. Returning to the idle state goes through the GoWait
		// trigger in returnWaitAnimation.
		animators[MAIN].Play("Left");
	}
	private void setRightAnimation() {
		animators[MAIN].Play("Right");
	}
	private void returnWaitAnimation() {
		animators[MAIN].SetTrigger("GoWait");
	}
	private void returnWaitAnimationWhitChild() {
		returnWaitAnimation();
		setChildWaitAnimation();
	}
	private void setDead() {
		// A non-null updateDeadFunc means death already started, so later hits don't spawn the
		// effects twice or restart the partner's and children's death.
		if(updateDeadFunc != null) {
			return;
		}
		base.setDead();
		//
		animators[MAIN].Play("Dead");
		partner.setDead();
		for(int i = 0; i < childList.Count; ++i) {
			childList[i].setDead();
		}
		//親子それぞれDEAD
		deadBarningMainObj = Instantiate(deadBarningMainPrefab);
		GameEnemyMgr.Instance.bossBurningObj = deadBarningMainObj;
		deadBarningSubObj = Instantiate(deadBarningSubPrefab);
		// The main effect goes on whichever body took the hit through colliedBall. If this body
		// was never hit that way, the partner gets it.
		if(!isColliederMain) {
			deadBarningMainObj.transform.position = partner.transform.position;
			deadBarningSubObj.transform.position = this.transform.position;
		} else {
			deadBarningMainObj.transform.position = this.transform.position;
			deadBarningSubObj.transform.position = partner.transform.position;
		}
		//ゲージを非表示
		bossHpGauge.hideGauge();
		//演出を更新
		updateDeadFunc = updateDead;
	}
	private void updateDead() {
		// Unity's null check turns true once the effect object is destroyed; until then the boss
		// stays alive for the effect.
		if(deadBarningMainObj == null) {
			Destroy(this.gameObject);
		}
	}
	private void setColStateFast() {
		colState = BossStageEnemyBase.CollisionState.Fast;
	}
	private void setColStateNormal() {
		colState = BossStageEnemyBase.CollisionState.Normal;
	}
	/// <summary>
	/// Public so the partner side can share it. The gauge gets the HP fraction, for example 35 of
	/// 70 gives 0.5, before the death check, so the gauge reaches its final value before it is
	/// hidden.
	/// </summary>
	public void colliedBallCommon() {
		//ゲージ
		bossHpGauge.updateGauge(hp/hpMax);
		startFlashFunc(flashDamage);
		//死亡
		if(getDead()) {
			setDead();
			GameSystem.instance.SetGameStatus(GameSystem.GameState.STAGE_CLEAR);
		}
	}
	private void colliedBall() {
		// HP is pushed to the partner before the gauge update, so both bodies hold the same value
		// when death is checked.
		isColliederMain = true;
		partner.copyBossHp();
		colliedBallCommon();
	}
	public void copyPartnerHp() {
		hp = partner.Hp;
	}
	/// <summary>
	/// Forces the same death and stage-clear path as a killing hit, without touching HP.
	/// </summary>
	public void SetDebugDead() {
		setDead();
		GameSystem.instance.SetGameStatus(GameSystem.GameState.STAGE_CLEAR);
	}
}
