/*
 * Runs a boss enemy made of one main body, four child parts and a beam, all created in Start and
 * driven by a chain of phases. Each phase rebuilds the shared moveSequence with movement tweens,
 * tells every child to enter the phase of the same name, refills atkList, and appends a callback
 * that starts the next phase. The chain goes pop, expansion, then A, C, D, F, G, H, I, J, K and
 * back to A, so it repeats until the boss dies. Hits arrive through colliedBall, which updates the
 * HP gauge and, once dead, runs setDead. setDead tears down the parts and waits for the burning
 * effect object to disappear before destroying the boss itself.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class Boss_05 : BossStageEnemyBase {
	/// <summary>
	/// Index into the inherited animators array for the body animator used by the Atk, AtkEnd and
	/// Dead states.
	/// </summary>
	const int MAIN = 0;
	[SerializeField]
	[Header("Boss_05")]
	private GameObject deadBarningPrefab = null;
	/// <summary>
	/// Instance created from deadBarningPrefab in setDead; updateDead polls it and destroys the
	/// boss once it is gone.
	/// </summary>
	private GameObject deadBarningObj = null;
	[SerializeField]
	private BossHPGauge bossHpGauge = null;

	/// <summary>
	/// Four parts created by createChilde; null when none exist, and every setChildPattern loop
	/// assumes it is filled.
	/// </summary>
	Boss_05Child[] childList = null;
	/// <summary>
	/// Created in Start before any phase runs, because setBeam binds its playBeam and endBeam
	/// methods as sequence callbacks.
	/// </summary>
	Beam beam = null;

	void Start () {
		transform.position = new Vector3(0f, 4.5f, 0f);

		// Instantiating a Material makes a per-boss copy, so flash changes do not alter the shared
		// asset.
		flashMaterial = Instantiate(flashMaterial);
		// Hands colliedBall to the base class so its collision handling reports hits back here.
		colliedBallFunc = colliedBall;

		bossHpGauge = Instantiate(bossHpGauge);
		bossHpGauge.transform.SetParent (UICameraHub.getUiParent ());
		bossHpGauge.transform.localScale = Vector3.one;
		bossHpGauge.transform.localPosition = Vector3.zero;
		// UGUI draws earlier siblings first, so the gauge renders behind other UI under the same
		// parent.
		bossHpGauge.transform.SetAsFirstSibling ();

		// Gauge ratio is hp / hpMax, so with 40 max and 10 left the gauge shows 0.25.
		hpMax = 40f;

		// Children must exist before playStrat, since setPop and every later phase loop over
		// childList without a null check.
		createChilde ();

		//--ビーム
		Beam beamPre = Resources.Load<Beam>("Prefabs/Main/Enemy/Boss/Boss_05_Beam");
		beam = Instantiate (beamPre);
		// Binds the beam to this transform with the given offset, so it follows the boss.
		beam.setup (transform, new Vector2 (0f, 0.3f));
		beamPre = null;


		// setup runs before playStrat so base-class state is ready before the first sequence
		// plays.
		setup();
		playStrat ();
	}


	private void createChilde(){
		// Destroys any existing set first, so a repeated call does not leave old parts in the
		// scene.
		resetChildList ();

		childList = new Boss_05Child[4];
		for (int i = 0; i < childList.Length; i++) {
			
			//--Load
			Boss_05Child prefab = Resources.Load<Boss_05Child> ("Prefabs/Main/Enemy/Boss/Boss_05_Sub_" + i);

			//--Instantiate
			Boss_05Child child = Instantiate<Boss_05Child> (prefab);
			prefab = null;


			// Gives each part a reference to this boss before it is stored and driven by the phase
			// calls.
			child.init (this);

			childList [i] = child;
		}
	}

	/// <summary>
	/// Entry point of the phase chain; also shows the HP gauge, which setDead later hides.
	/// </summary>
	public void playStrat(){
		setPop ();
		bossHpGauge.showGauge ();
	}


	void Update () {
		// While paused, the base update is skipped for the frame.
		if(pause()){
			return;
		}

		base.Update();
	}

	void OnDestroy(){
		// Children, beam and gauge are separate instantiated objects, so they are destroyed
		// explicitly here.
		base.OnDestroy ();

		resetChildList ();

		if(beam != null){
			Destroy (beam.gameObject);
		}

		if(bossHpGauge != null){
			Destroy (bossHpGauge.gameObject);
		}
	}

	private void resetChildList(){
		// Also called from setDead, so by the time OnDestroy runs the list is usually already null
		// and the loop is skipped.
		if(childList != null){
			for (int i = 0; i < childList.Length; i++) {
				if(childList[i] != null){
					Destroy (childList[i].gameObject);
					childList [i] = null;
				}
			}
			childList = null;
		}
	}

	//--出現演出
	private void setPop(){
		// Entry phase: Y tween to 1 over 1s, then to 0 over 4s with the flag set, then
		// setExpansion; children start their pop at the same moment.
		resetMoveSequence (false);
		moveSequence.Append (getMoveYTweener (1f, 1f, false));
		moveSequence.Append (getMoveYTweener (0f, 4f, true));
		moveSequence.AppendCallback (setExpansion);

		setChildPop ();

		moveSequence.Play ();
	}
	private void setChildPop(){
		for (int i = 0; i < childList.Length; i++) {
			childList [i].setPop ();
		}
	}


	//--開く演出
	private void setExpansion(){
		// One 1s Y tween with the flag set, then the chain moves to pattern A while children play
		// their expansion.
		resetMoveSequence (false);
		moveSequence.Append (getMoveYTweener (0f, 1f, true));
		moveSequence.AppendCallback (setPatternA);

		setChildExpansion ();

		moveSequence.Play ();
	}
	private void setChildExpansion(){
		for (int i = 0; i < childList.Length; i++) {
			childList [i].setExpansion ();
		}
	}


	//--攻撃パターンA
	private void setPatternA(){
		// The beam block from setBeam sits between the two Y tweens because Append order is play
		// order; with actionRate 1 the whole phase lasts 1 + 0.5 + 1.5 + 1.5 = 4.5s.
		resetMoveSequence (false);
		moveSequence.Append (getMoveYTweener (1.7f, 1f * actionRate, false));
		moveSequence.Append (getMoveXTweener (0f, 0.5f * actionRate, true));
		setBeam ();
		moveSequence.Append (getMoveYTweener (0.5f, 1.5f * actionRate, false));
		moveSequence.AppendCallback (setPatternC);

		setChildPatternA ();
		// The attack list is rebuilt after the sequence is built but before Play.
		setAtackPatternA ();

		moveSequence.Play ();
	}
	private void setChildPatternA(){
		for (int i = 0; i < childList.Length; i++) {
			childList [i].setPatternA ();
		}
	}

	private void setAtackPatternA(){
		resetAtkList ();

		// Two muzzle offsets, mirrored left and right; the two-slot setup array matches that
		// count.
		Vector2[] posArray = new Vector2[] { new Vector2 (-0.1f, 0.12f), new Vector2 (0.1f, 0.12f)};
		UnityAction[] setupArray = AttackInfo.getAttackSetupActList (2);

		// Three entries widening the angle pair from ±0.5 to ±5, fired from both muzzles.
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-0.5f, 0.5f), 5f, false, false, setupArray));
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-2.5f, 2.5f), 5f, false, false, setupArray, 0.2f));
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-5f, 5f), 5f, false, false, setupArray, 0.2f));
	}


	//--攻撃パターンB
	private void setPatternB(){
		// Same shape as pattern A without the X step, and it also continues to pattern C.
		resetMoveSequence (false);
		moveSequence.Append (getMoveYTweener (1.7f, 1f * actionRate, false));
		setBeam ();
		moveSequence.Append (getMoveYTweener (0.5f, 1.5f * actionRate, false));
		moveSequence.AppendCallback (setPatternC);

		setChildPatternB ();
		setAtackPatternB ();
		moveSequence.Play ();
	}
	private void setChildPatternB(){
		for (int i = 0; i < childList.Length; i++) {
			childList [i].setPatternB ();
		}
	}
	private void setAtackPatternB(){
		resetAtkList ();

		Vector2[] posArray = new Vector2[] { new Vector2 (-0.1f, 0.12f), new Vector2 (0.1f, 0.12f)};
		UnityAction[] setupArray = AttackInfo.getAttackSetupActList (2);

		// Same three entries as pattern A's list.
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-0.5f, 0.5f), 5f, false, false, setupArray));
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-2.5f, 2.5f), 5f, false, false, setupArray, 0.2f));
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-5f, 5f), 5f, false, false, setupArray, 0.2f));

	}



	//--攻撃パターンC
	private void setPatternC(){
		// One X step of 2.5 × actionRate, then pattern D.
		resetMoveSequence (false);
		moveSequence.Append (getMoveXTweener (0f, 2.5f * actionRate, true));
		moveSequence.AppendCallback (setPatternD);

		setChildPatternC ();
		setAtackPatternC ();

		moveSequence.Play ();
	}
	private void setChildPatternC(){
		for (int i = 0; i < childList.Length; i++) {
			childList [i].setPatternC ();
		}
	}
	private void setAtackPatternC(){
		resetAtkList ();

		Vector2[] posArray = new Vector2[] { new Vector2 (-0.1f, 0.12f), new Vector2 (0.1f, 0.12f)};
		UnityAction[] setupArray = AttackInfo.getAttackSetupActList (2);

		// Six entries widening the angle pair in steps of 10, from ±10 up to ±60.
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-10f, 10f), 5f, false, false, setupArray));
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-20f, 20f), 5f, false, false, setupArray, 0.2f));
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-30f, 30f), 5f, false, false, setupArray, 0.2f));
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-40f, 40f), 5f, false, false, setupArray, 0.2f));
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-50f, 50f), 5f, false, false, setupArray, 0.2f));
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-60f, 60f), 5f, false, false, setupArray, 0.2f));
	}

	//--攻撃パターンD
	private void setPatternD(){
		// Five moves, then the beam block at the end, then pattern F; with actionRate 1 the moves
		// alone take 6.75s before the 1.5s beam block.
		resetMoveSequence (false);
		moveSequence.Append (getMoveXTweener (1.25f, 1.5f * actionRate, true));
		moveSequence.Append (getMoveXTweener (0f, 1f * actionRate, true));
		moveSequence.Append (getMoveXTweener (0f, 1.5f * actionRate, false));
		moveSequence.Append (getMoveYTweener (2f, 2.5f * actionRate, false));
		moveSequence.Append (getMoveXTweener (0f, 0.25f * actionRate, true));
		setBeam ();
		moveSequence.AppendCallback (setPatternF);

		setChildPatternD ();
		setAtackPatternD ();

		moveSequence.Play ();
	}
	private void setChildPatternD(){
		for (int i = 0; i < childList.Length; i++) {
			childList [i].setPatternD ();
		}
	}
	private void setAtackPatternD(){
		resetAtkList ();

		Vector2[] posArray = new Vector2[] { new Vector2 (-0.1f, 0.12f), new Vector2 (0.1f, 0.12f)};

		// Six single-muzzle entries at angle 0, alternating left and right muzzle.
		atkList.Add (new AttackInfo(gameObject, posArray[0], 0f, 5f, false, false, null, 0f));
		atkList.Add (new AttackInfo(gameObject, posArray[1], 0f, 5f, false, false, null, 0.2f));
		atkList.Add (new AttackInfo(gameObject, posArray[0], 0f, 5f, false, false, null, 0.2f));
		atkList.Add (new AttackInfo(gameObject, posArray[1], 0f, 5f, false, false, null, 0.2f));
		atkList.Add (new AttackInfo(gameObject, posArray[0], 0f, 5f, false, false, null, 0.2f));
		atkList.Add (new AttackInfo(gameObject, posArray[1], 0f, 5f, false, false, null, 0.2f));

		UnityAction[] setupArray = AttackInfo.getAttackSetupActList (2);

		// Only the first spread entry is built with setAttackTargetPlayer in slot 0; the slot is
		// cleared before the next three are added.
		setupArray [0] = setAttackTargetPlayer;
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-5f, 5f), 5f, false, true, setupArray, 0.7f));

		setupArray [0] = null;
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-10f, 10f), 5f, false, true, setupArray, 0.1f));
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-15f, 15f), 5f, false, true, setupArray, 0.1f));
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-20f, 20f), 5f, false, true, setupArray, 0.1f));
	}


	//--攻撃パターンE
	private void setPatternE(){
		// Moves and fires the beam, then continues to pattern F; setAtackPatternE leaves atkList
		// empty after the reset.
		resetMoveSequence (false);
		moveSequence.Append (getMoveXTweener (0f, 1f * actionRate, false));
		moveSequence.Append (getMoveYTweener (2f, 1.75f * actionRate, false));
		setBeam ();
		moveSequence.AppendCallback (setPatternF);

		setChildPatternE ();
		setAtackPatternE ();

		moveSequence.Play ();
	}
	private void setChildPatternE(){
		for (int i = 0; i < childList.Length; i++) {
			childList [i].setPatternE ();
		}
	}
	private void setAtackPatternE(){
		resetAtkList ();

		Vector2[] posArray = new Vector2[] { new Vector2 (-0.1f, 0.12f), new Vector2 (0.1f, 0.12f)};

	}


	//--攻撃パターンF
	private void setPatternF(){
		// Swings to -1.25 and then 1.25 on X, each followed by a flagged step, before pattern G.
		resetMoveSequence (false);
		moveSequence.Append (getMoveXTweener (-1.25f, 1.5f * actionRate, false));
		moveSequence.Append (getMoveXTweener (0f, 0.5f * actionRate, true));
		moveSequence.Append (getMoveXTweener (1.25f, 3f * actionRate, false));
		moveSequence.Append (getMoveXTweener (0f, 1f * actionRate, true));
		moveSequence.AppendCallback (setPatternG);

		setChildPatternF ();
		setAtackPatternF ();

		moveSequence.Play ();
	}
	private void setChildPatternF(){
		for (int i = 0; i < childList.Length; i++) {
			childList [i].setPatternF ();
		}
	}
	private void setAtackPatternF(){
		resetAtkList ();

		Vector2[] posArray = new Vector2[] { new Vector2 (-0.1f, 0.12f), new Vector2 (0.1f, 0.12f)};
		UnityAction[] setupArray = AttackInfo.getAttackSetupActList (2);

		// Targeting setup is applied only to the first of the four spread entries, as in pattern
		// D.
		setupArray [0] = setAttackTargetPlayer;
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-5f, 5f), 5f, false, true, setupArray, 1.5f));

		setupArray [0] = null;
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-10f, 10f), 5f, false, true, setupArray, 0.1f));
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-15f, 15f), 5f, false, true, setupArray, 0.1f));
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-20f, 20f), 5f, false, true, setupArray, 0.1f));

		setupArray = null;
		// A fresh six-slot setup array for the fan volley below, sized to the largest angle list
		// it carries.
		setupArray = AttackInfo.getAttackSetupActList (6);

		// Six entries from the left muzzle whose angle lists shrink from six angles to one while
		// the speed-like value rises from 3 to 8, each following 0.05 after the last.
		atkList.Add (new AttackInfo (gameObject, posArray[0], AttackInfo.getAttackAngleList (-50f, -40f, -30f, -20f, -10f, 0f), 3f, false, false, setupArray, 3.5f));
		atkList.Add (new AttackInfo (gameObject, posArray[0], AttackInfo.getAttackAngleList (-45f, -35f, -25f, -15f, -5f), 4f, false, false, setupArray, 0.05f));
		atkList.Add (new AttackInfo (gameObject, posArray[0], AttackInfo.getAttackAngleList (-40f, -30f, -20f, -10f), 5f, false, false, setupArray, 0.05f));
		atkList.Add (new AttackInfo (gameObject, posArray[0], AttackInfo.getAttackAngleList (-35f, -25f, -15f), 6f, false, false, setupArray, 0.05f));
		atkList.Add (new AttackInfo (gameObject, posArray[0], AttackInfo.getAttackAngleList (-30f, -20f), 7f, false, false, setupArray, 0.05f));
		atkList.Add (new AttackInfo (gameObject, posArray[0], AttackInfo.getAttackAngleList (-25f), 8f, false, false, setupArray, 0.05f));

	}

	//--攻撃パターンG
	private void setPatternG(){
		// No setAtack call here, so atkList stays as pattern F left it while the beam block runs.
		resetMoveSequence (false);
		moveSequence.Append (getMoveXTweener (0f, 1.5f * actionRate, false));
		moveSequence.Append (getMoveYTweener (0.5f, 2f * actionRate, false));
		moveSequence.Append (getMoveXTweener (0f, 0.25f * actionRate, true));
		setBeam ();
		moveSequence.Append (getMoveXTweener (0f, 0.25f * actionRate, true));
		moveSequence.AppendCallback (setPatternH);

		setChildPatternG ();

		moveSequence.Play ();
	}
	private void setChildPatternG(){
		for (int i = 0; i < childList.Length; i++) {
			childList [i].setPatternG ();
		}
	}

	//--攻撃パターンH
	private void setPatternH(){
		// Five X steps, then pattern I.
		resetMoveSequence (false);
		moveSequence.Append (getMoveXTweener (-0.75f, 1f * actionRate, true));
		moveSequence.Append (getMoveXTweener (0f, 0.5f * actionRate, true));
		moveSequence.Append (getMoveXTweener (1.5f, 2f * actionRate, true));
		moveSequence.Append (getMoveXTweener (0f, 0.5f * actionRate, true));
		moveSequence.Append (getMoveXTweener (0f, 1f * actionRate, false));
		moveSequence.AppendCallback (setPatternI);

		setChildPatternH ();
		setAtackPatternH ();

		moveSequence.Play ();
	}
	private void setChildPatternH(){
		for (int i = 0; i < childList.Length; i++) {
			childList [i].setPatternH ();
		}
	}
	private void setAtackPatternH(){
		resetAtkList ();

		Vector2[] posArray = new Vector2[] { new Vector2 (-0.1f, 0.12f), new Vector2 (0.1f, 0.12f)};
		UnityAction[] setupArray = AttackInfo.getAttackSetupActList (2);

		// Six entries alternating between ±60 and ±120.
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-60f, 60f), 5f, false, false, setupArray));
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-120f, 120f), 5f, false, false, setupArray, 0.3f));
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-60f, 60f), 5f, false, false, setupArray, 0.3f));
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-120f, 120f), 5f, false, false, setupArray, 0.3f));
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-60f, 60f), 5f, false, false, setupArray, 0.3f));
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-120f, 120f), 5f, false, false, setupArray, 0.3f));
	}

	//--攻撃パターンI
	private void setPatternI(){
		// Two flagged X steps, then the beam block, then pattern J.
		resetMoveSequence (false);
		moveSequence.Append (getMoveXTweener (0f, 1.5f * actionRate, true));
		moveSequence.Append (getMoveXTweener (0f, 0.5f * actionRate, true));
		setBeam ();
		moveSequence.AppendCallback (setPatternJ);

		setChildPatternI ();
		setAtackPatternI ();

		moveSequence.Play ();
	}
	private void setChildPatternI(){
		for (int i = 0; i < childList.Length; i++) {
			childList [i].setPatternI ();
		}
	}
	private void setAtackPatternI(){
		resetAtkList ();

		Vector2[] posArray = new Vector2[] { new Vector2 (-0.1f, 0.12f), new Vector2 (0.1f, 0.12f)};
		UnityAction[] setupArray = AttackInfo.getAttackSetupActList (2);

		// Angle pair widens by 10 per entry while the value rises 2.5, 3.5, 4.5.
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-10f, 10f), 2.5f, false, false, setupArray, 0.2f));
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-20f, 20f), 3.5f, false, false, setupArray, 0.1f));
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-30f, 30f), 4.5f, false, false, setupArray, 0.1f));

	}

	//--攻撃パターンJ
	private void setPatternJ(){
		// Four moves, then the beam block, then pattern K.
		resetMoveSequence (false);
		moveSequence.Append (getMoveYTweener (-0.5f, 1f * actionRate, true));
		moveSequence.Append (getMoveXTweener (0f, 1.5f * actionRate, true));
		moveSequence.Append (getMoveYTweener (1f, 1.5f * actionRate, false));
		moveSequence.Append (getMoveXTweener (0f, 0.5f * actionRate, true));
		setBeam ();
		moveSequence.AppendCallback (setPatternK);

		setChildPatternJ ();
		setAtackPatternJ ();

		moveSequence.Play ();
	}
	private void setChildPatternJ(){
		for (int i = 0; i < childList.Length; i++) {
			childList [i].setPatternJ ();
		}
	}
	private void setAtackPatternJ(){
		resetAtkList ();

		Vector2[] posArray = new Vector2[] { new Vector2 (-0.1f, 0.12f), new Vector2 (0.1f, 0.12f)};

		// Sixteen single shots: the left muzzle sweeps -35 to 35 in steps of 10, then the right
		// muzzle sweeps back from 35 to -35, each 0.075 after the last.
		atkList.Add (new AttackInfo(gameObject, posArray[0], -35f, 5.5f, false, false, null, 2.5f));
		atkList.Add (new AttackInfo(gameObject, posArray[0], -25f, 5.5f, false, false, null, 0.075f));
		atkList.Add (new AttackInfo(gameObject, posArray[0], -15f, 5.5f, false, false, null, 0.075f));
		atkList.Add (new AttackInfo(gameObject, posArray[0], -5f, 5.5f, false, false, null, 0.075f));
		atkList.Add (new AttackInfo(gameObject, posArray[0], 5f, 5.5f, false, false, null, 0.075f));
		atkList.Add (new AttackInfo(gameObject, posArray[0], 15, 5.5f, false, false, null, 0.075f));
		atkList.Add (new AttackInfo(gameObject, posArray[0], 25f, 5.5f, false, false, null, 0.075f));
		atkList.Add (new AttackInfo(gameObject, posArray[0], 35f, 5.5f, false, false, null, 0.075f));

		atkList.Add (new AttackInfo(gameObject, posArray[1], 35f, 5.5f, false, false, null, 0.075f));
		atkList.Add (new AttackInfo(gameObject, posArray[1], 25f, 5.5f, false, false, null, 0.075f));
		atkList.Add (new AttackInfo(gameObject, posArray[1], 15, 5.5f, false, false, null, 0.075f));
		atkList.Add (new AttackInfo(gameObject, posArray[1], 5f, 5.5f, false, false, null, 0.075f));
		atkList.Add (new AttackInfo(gameObject, posArray[1], -5f, 5.5f, false, false, null, 0.075f));
		atkList.Add (new AttackInfo(gameObject, posArray[1], -15f, 5.5f, false, false, null, 0.075f));
		atkList.Add (new AttackInfo(gameObject, posArray[1], -25f, 5.5f, false, false, null, 0.075f));
		atkList.Add (new AttackInfo(gameObject, posArray[1], -35f, 5.5f, false, false, null, 0.075f));
	}

	//--攻撃パターンK
	private void setPatternK(){
		// Last phase; its callback goes back to pattern A, closing the loop.
		resetMoveSequence (false);
		moveSequence.Append (getMoveXTweener (0f, 1.5f * actionRate, true));
		moveSequence.AppendCallback (setPatternA);

		setChildPatternK ();
		setAtackPatternK ();

		moveSequence.Play ();
	}
	private void setChildPatternK(){
		for (int i = 0; i < childList.Length; i++) {
			childList [i].setPatternK ();
		}
	}
	private void setAtackPatternK(){
		resetAtkList ();

		Vector2[] posArray = new Vector2[] { new Vector2 (-0.1f, 0.12f), new Vector2 (0.1f, 0.12f)};
		UnityAction[] setupArray = AttackInfo.getAttackSetupActList (2);

		setupArray [0] = setAttackTargetPlayer;
		// First entry carries setAttackTargetPlayer and no trailing argument; the other three
		// follow at 0.1.
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-5f, 5f), 5f, false, true, setupArray));

		setupArray [0] = null;
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-10f, 10f), 5f, false, true, setupArray, 0.1f));
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-15f, 15f), 5f, false, true, setupArray, 0.1f));
		atkList.Add (new AttackInfo (gameObject, posArray, AttackInfo.getAttackAngleList (-20f, 20f), 5f, false, true, setupArray, 0.1f));

	}

	/// <summary>
	/// Appends, rather than replaces, so the beam block lands wherever the caller calls it among
	/// its own Appends. The flagged X steps of 0 space the callbacks: Atk animation, 0.25 later
	/// beam on, 0.75 later beam off, 0.25 later AtkEnd, then 0.25 more, 1.5 × actionRate in total.
	/// </summary>
	private void setBeam(){
		moveSequence.AppendCallback (setAttackAnimation);
		moveSequence.Append (getMoveXTweener (0f, 0.25f * actionRate, true));
		moveSequence.AppendCallback (beam.playBeam);
		moveSequence.Append (getMoveXTweener (0f, 0.75f * actionRate, true));
		moveSequence.AppendCallback (beam.endBeam);
		moveSequence.Append (getMoveXTweener (0f, 0.25f * actionRate, true));
		moveSequence.AppendCallback (setWaitAnimation);
		moveSequence.Append (getMoveXTweener (0f, 0.25f * actionRate, true));
	}

	private void setWaitAnimation(){
		// Returns the body animator from the attack state after the beam ends.
		animators [MAIN].Play ("AtkEnd");
	}

	private void setAttackAnimation(){
		animators [MAIN].Play ("Atk");
	}

	//--破壊
	private void setDead(){
		// updateDeadFunc is set only at the end of this method, so a second call returns here and
		// death setup runs once.
		if(updateDeadFunc != null){
			return;
		}

		base.setDead();

		// Children are destroyed now; the beam is only deactivated and is destroyed later in
		// OnDestroy.
		resetChildList ();

		beam.gameObject.SetActive (false);
		animators [MAIN].Play ("Dead");
		deadBarningObj = Instantiate(deadBarningPrefab);
		deadBarningObj.transform.position = transform.position;

		// Hands the burning object to the enemy manager, which can reach it from outside this
		// class.
		GameEnemyMgr.Instance.bossBurningObj = deadBarningObj;

		bossHpGauge.hideGauge ();

		// From here the base class presumably calls updateDead each frame.
		updateDeadFunc = updateDead;
	}

	/// <summary>
	/// Waits for the burning object to be destroyed elsewhere; Unity's null check then passes and
	/// the boss removes itself.
	/// </summary>
	private void updateDead(){
		if(deadBarningObj == null){
			Destroy (gameObject);
		}
	}

	//--弾と衝突
	void colliedBall(){
		// Gauge is updated on every hit, including the fatal one, before death is checked.
		bossHpGauge.updateGauge (hp / hpMax);

		if(getDead ()){
			setDead ();
			// Stage clear is reported right after death setup.
			GameSystem.instance.SetGameStatus(GameSystem.GameState.STAGE_CLEAR);
		}
	}

	//--デバッグ
	public void SetDebugDead(){
		// Forces the same death and stage-clear path without hp reaching zero.
		setDead ();
		GameSystem.instance.SetGameStatus(GameSystem.GameState.STAGE_CLEAR);
	}
}
