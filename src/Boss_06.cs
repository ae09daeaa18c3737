/*
 * Runs the Boss_06 fight as a looping chain of movement patterns. Start builds the helper objects
 * and calls playStart, which runs the entry sequence (setPop, then setExpansion). Each setPatternX
 * rebuilds the shared moveSequence with resetMoveSequence(false), appends tweens, beams and child
 * spawns, and ends with a callback that starts the next pattern, so the chain runs A through N and
 * then back to A until death. Some patterns also fill atkList with bullet entries. Collisions go
 * through colliedBall, which updates the HP gauge and, once getDead() is true, calls setDead and
 * marks the stage cleared.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class Boss_06 : BossStageEnemyBase {
    /// <summary>
    /// Index of the animator in the inherited animators array that every animation helper below
    /// plays on.
    /// </summary>
    private const int MAIN = 0;
    [Header("Boss_06")]
	[SerializeField] private GameObject deadBarningPrefab;
	/// <summary>
	/// Burning object spawned in setDead. The boss keeps running updateDead until this object is
	/// gone, and only then destroys itself.
	/// </summary>
	private GameObject deadBarningObj;
	/// <summary>
	/// Holds the gauge prefab from the inspector until Start replaces it with the spawned instance.
	/// Every later call uses that instance.
	/// </summary>
	[SerializeField] BossHPGauge bossHpGauge;

	/// <summary>
	/// Movement bounds exposed through the read-only properties below. sideDown is never assigned
	/// in this class, so it reads as 0.
	/// </summary>
	private float sideLeft = -1.15f;
	private float sideRight = 1.15f;
	private float sideUp = 2;
	private float sideDown;

	/// <summary>
	/// Offset along y handed to the beam in Start. As a public field, Unity serializes it, so an
	/// inspector value takes the place of 0.8.
	/// </summary>
	public float beamStartDistance = 0.8f;

	#region access method
	public float SideLeft {
		get { return sideLeft; }
	}
	public float SideRight {
		get { return sideRight; }
	}
	public float SideUp {
		get { return sideUp; }
	}
	public float SideDown {
		get { return sideDown; }
	}

	/// <summary>
	/// Exposed only through DefaultPos. No code in this class reads it.
	/// </summary>
	private Vector3 defaultPos = new Vector3(0, 0.92f, 0);
	public Vector3 DefaultPos {
		get { return defaultPos; }
	}
	#endregion //access method
	// Use this for initialization
	void Start () {
		// Forces the boss to the world origin before the entry sequence. setPop moves relative to
		// this point.
		transform.position = new Vector3(0,0,0);

		// Swaps the shared material for a per-boss copy, so changes made to it affect only this
		// boss and not the asset.
		flashMaterial = Instantiate(flashMaterial);

		// Registers colliedBall as the collision handler the base class calls when a ball hits.
		colliedBallFunc = colliedBall;

		// Replaces the prefab reference with a live instance. OnDestroy destroys this instance
		// because it is not a child of the boss.
		bossHpGauge = Instantiate(bossHpGauge);
		bossHpGauge.transform.SetParent(UICameraHub.getUiParent());
		bossHpGauge.transform.localScale = Vector3.one;
		bossHpGauge.transform.localPosition =Vector3.zero;
		// Moves the gauge to the top of its UI parent's child list, so Unity's UI draws it before,
		// and therefore behind, its siblings.
		bossHpGauge.transform.SetAsFirstSibling();

		// hpMax is assigned before setup() runs. colliedBall later divides hp by it for the gauge
		// fill.
		hpMax = 100;
		setup();

		createEffect();

		// The beam is loaded and spawned once here and reused by every setBeam call. It is set up
		// with this transform and an offset of (0, beamStartDistance).
		Beam beamPrefab = Resources.Load<Beam>("Prefabs/Main/Enemy/Boss/Boss_06_Beam");
		beam = Instantiate<Beam>(beamPrefab);
		beam.setup(transform, new Vector2(0, beamStartDistance));
		beamPrefab = null;

		// Starts the entry sequence. Every later pattern is reached through moveSequence
		// callbacks.
		playStart();
	}

	/// <summary>
	/// Two independent sets of spawned Boss_06Child objects. childList is refilled by
	/// createChildren in several patterns, and subchildList only by createSubChildren in pattern G.
	/// </summary>
	Boss_06Child[] childList;
	Boss_06Child[] subchildList;

	/// <summary>
	/// Destroys any previous set first, so at most six children from this list exist at once. Each
	/// new child gets its slot index 0 to 5 and a reference to this boss through init.
	/// </summary>
	void createChildren() {
		resetChildList();
		childList = new Boss_06Child[6];
		for(int i = 0 ; i<childList.Length ; i++) {
			Boss_06Child childPrefab = Resources.Load<Boss_06Child>("Prefabs/Main/Enemy/Boss/Boss_06_Sub");
			Boss_06Child child = Instantiate(childPrefab);
			// ChildIndex is set before init(this), so init can already read the slot index.
			child.ChildIndex = i;	
			childPrefab = null;

			child.init(this);

			this.childList[i] = child;
		}

		AudioManager.playSe("Effect86");
	}
	/// <summary>
	/// Same as createChildren but fills subchildList. It does not touch childList, so in pattern G
	/// both sets of six exist together.
	/// </summary>
	void createSubChildren() {
		resetSubChildList();
		subchildList = new Boss_06Child[6];
		for(int i = 0 ; i<subchildList.Length ; i++) {
			Boss_06Child childPrefab = Resources.Load<Boss_06Child>("Prefabs/Main/Enemy/Boss/Boss_06_Sub");
			Boss_06Child child = Instantiate(childPrefab);
			child.ChildIndex = i;	
			childPrefab = null;

			child.init(this);

			this.subchildList[i] = child;
		}

		AudioManager.playSe("Effect86");
	}

	Beam beam;

	Boss_06Effect bossEffect;
	/// <summary>
	/// Spawns the pop effect at the boss position, which is the origin after Start. setPop
	/// repositions it before use.
	/// </summary>
	void createEffect() {
		Boss_06Effect bossEffectPrefab = Resources.Load<Boss_06Effect>("Prefabs/Main/Enemy/Boss/Boss_06_Effect");
		bossEffect = Instantiate(bossEffectPrefab, transform.position, Quaternion.identity);
	
	}

	/// <summary>
	/// Starts the entry movement and shows the HP gauge. Start calls it once, and it is public so
	/// it can be called from elsewhere too.
	/// </summary>
	public void playStart() {
		setPop();

		bossHpGauge.showGauge();
	}

	void resetEffect() {
		bossEffect.gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update () {
		// While pause() is true, the base update is skipped. Any logic in base.Update stops for
		// that frame.
		if (pause()) return;
		base.Update();
	}

	/// <summary>
	/// Cleans up every object this boss spawned as a separate scene object: both child sets, the
	/// beam, the effect and the gauge. Unity's == null check skips any that are already destroyed.
	/// </summary>
	private void OnDestroy() {
		base.OnDestroy();
		resetChildList();
		resetSubChildList();

		if (beam != null) Destroy(beam.gameObject);
		if(bossEffect != null) Destroy(bossEffect.gameObject);
		if (bossHpGauge != null) Destroy(bossHpGauge.gameObject);
	}
	/// <summary>
	/// Destroys each non-null child and nulls the array. A later createChildren, or a second call
	/// here, then starts from empty.
	/// </summary>
	void resetChildList() {
		//No,1 child
		if( childList != null) {
			for(int i=0 ; i<childList.Length ; i++) {
				// The null check covers slots whose objects were destroyed elsewhere, because
				// Unity reports destroyed objects as null.
				if(childList[i] != null) {
					Destroy(childList[i].gameObject);
					childList[i] = null;
				}
			}
			childList = null;
		}
	
	}
	void resetSubChildList() {
		if (subchildList != null) {
			for(int i=0 ; i<subchildList.Length ; i++) {
				if(subchildList[i] != null) {
					Destroy(subchildList[i].gameObject);
					subchildList[i] = null;
				}
			}
			subchildList = null;
		}
	}

	/// <summary>
	/// Entry sequence with fixed durations that are not scaled by actionRate. It first runs a
	/// 3-second y tween with target 0. A callback then shows the pop effect, plays the Pop
	/// animation and sound, and a joined y tween (3, 0.4 s) starts at that moment. It is followed
	/// by -2.5 over 0.5 s and 1 over 1 s.
	/// </summary>
	void setPop() {
		resetMoveSequence(false);

		// The empty OnComplete has no effect. The next step starts when this 3-second tween ends.
		this.moveSequence.Append( getMoveYTweener(0f, 3, true).OnComplete(()=> {}) );
		// The effect is enlarged three times and played at double speed at the boss's current
		// position. The pop sound and animation start in the same frame.
		this.moveSequence.AppendCallback( ()=> {
			bossEffect.transform.position = transform.position;
			bossEffect.transform.localScale = Vector3.one * 3;
			bossEffect.Anim.speed = 2f;
			bossEffect.Anim.Play("pop_effect");

			//back off
			bossEffect.backObj.SetActive(false);


			setPopAnimation();

			AudioManager.playSe("Effect83");
		});

		// Join attaches this tween to the zero-length callback just appended, so it begins
		// together with the pop effect instead of after it.
		this.moveSequence.Join( getMoveYTweener(3, 0.4f, true) );
		this.moveSequence.Append( getMoveYTweener(-2.5f, 0.5f, true) );

		// The last step hides the pop effect and hands control to setExpansion, which builds a new
		// sequence.
		this.moveSequence.Append( getMoveYTweener(1, 1, false).OnComplete(()=> {
			setExpansion();
			bossEffect.gameObject.SetActive(false);
		}) );

		this.moveSequence.Play();
	}

	/// <summary>
	/// One more y tween of 1 second, then the first attack pattern. Pattern N later loops back to
	/// setPatternA, not here, so this runs only once.
	/// </summary>
	void setExpansion() {
		resetMoveSequence(false);

		this.moveSequence.Append( getMoveYTweener(0, 1, true));

		this.moveSequence.AppendCallback(setPatternA);

		this.moveSequence.Play();
	}

	#region Pattern A
	/// <summary>
	/// Moves the boss around a full clockwise circle of radius 1 about the origin for 4*actionRate.
	/// The bullet pattern starts when the path tween starts.
	/// </summary>
	void setPatternA() {
		resetMoveSequence(false);

		Vector3[] wayPoints = new Vector3[36];
		Vector2 pos = new Vector2(0, 0);
		
		double radius = 1;
		int size = wayPoints.Length ;
		for (int i = 0; i < wayPoints.Length; i++) {
			// Integer arithmetic: -i*360/36 gives exactly -10*i degrees. For example, i=9 gives
			// -90, which rotates (1,0) to (0,-1), so the points run clockwise from (1,0).
			Vector3 tmp = Quaternion.AngleAxis(-i * 360 / size, Vector3.forward) * Vector3.right;
			
			wayPoints[i] = pos + new Vector2(tmp.x, tmp.y) * (float)radius;
		}

		// The index>=0 filter keeps every point, so Items is a copy of all 36 waypoints.
		var Items = wayPoints.Where((p, index) => index>=0).ToArray();
		this.moveSequence.Append( getPathTweener(Items, 4 * actionRate, PathType.Linear, true)
			.OnStart(()=> {
			setAtackPatternA();
		}));

        // The callback is the link in the pattern chain. Removing it stops the boss after this
        // pattern.
        this.moveSequence.AppendCallback(setPatternB);

        this.moveSequence.Play();
    }

	/// <summary>
	/// Calls setPatternA on every entry of childList, so childList must already be filled.
	/// </summary>
	void setChildPatternA() {		
		for (int i = 0; i < childList.Length; i++) {
			childList[i].setPatternA();
		}
	}

	/// <summary>
	/// Clears atkList and queues ten bullets at speed 5. Five use offset (0.1,0.3) with angles 60,
	/// 45, 30, 15 and 0, and five use offset (-0.1,0.3) with angles -150 to -110 in steps of 10.
	/// </summary>
	void setAtackPatternA() {
		resetAtkList();

		// Spawn offsets passed into each AttackInfo together with this gameObject.
		Vector2[] posList = { new Vector2(0.1f, 0.3f),
			new Vector2(-0.1f, 0.3f),
		};
		float speed = 5;
		UnityAction[] acts = AttackInfo.getAttackSetupActList(2, null);

		float interval = 0.12f;

		// The first entry of each five-shot group passes 1 as its last argument. The following
		// four pass interval (0.12).
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {60})
			, speed
			, false
			, false
			, acts
			, 1));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {45})
			, speed
			, false
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {30})
			, speed
			, false
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {15})
			, speed
			, false
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {0})
			, speed
			, false
			, false
			, acts
			, interval));

		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-150})
			, speed
			, false
			, false
			, acts
			, 1));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-140})
			, speed
			, false
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-130})
			, speed
			, false
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-120})
			, speed
			, false
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-110})
			, speed
			, false
			, false
			, acts
			, interval));
	}

    #endregion //Pattern A

    #region Pattern B
    /// <summary>
    /// Settles y with a 0.5-second tween, fires one beam cycle and waits 1*actionRate before
    /// pattern C.
    /// </summary>
    void setPatternB() {
		resetMoveSequence(false);

        
        this.moveSequence.Append( getMoveYTweener(0, 0.5f ,true));

        // setBeam appends its steps to the current moveSequence, so it runs after the y tween and
        // must be called after resetMoveSequence and before Play.
        setBeam();

        this.moveSequence.AppendInterval(1 * actionRate);
        this.moveSequence.AppendCallback(setPatternC);

        // Runs at build time, not inside the sequence, so atkList is cleared as soon as pattern B
        // begins.
        setAtackPatternB();
        this.moveSequence.Play();
    }

    void setChildPatternB() {
        for (int i = 0; i < childList.Length; i++) {
            childList[i].setPatternB();
        }
    }

    /// <summary>
    /// Only clears atkList, so no bullets come from the boss itself during pattern B.
    /// </summary>
    void setAtackPatternB() {
        resetAtkList();
    }

	#endregion //Pattern B

	#region Pattern C
    /// <summary>
    /// Follows a half circle of radius 1 about (0,1), plays the attack animation, spawns six
    /// children with pattern C and ends the animation 0.2*actionRate later.
    /// </summary>
    void setPatternC() {
		resetMoveSequence(false);

		Vector3[] wayPoints = new Vector3[36];
		Vector2 pos = new Vector2(0, 1);

		double radius = 1;
		int size = wayPoints.Length ;
		for (int i = 0; i < wayPoints.Length; i++) {
			// i*180/36 is exactly 5*i degrees. i=0 gives (1,1), i=18 gives the top point (0,2),
			// and i=35 (175°) ends near (-1,1.09).
			Vector3 tmp = Quaternion.AngleAxis(i * 180 / size, Vector3.forward) * Vector3.right;

			wayPoints[i] = pos + new Vector2(tmp.x, tmp.y) * (float)radius;
		}

		var Items = wayPoints.Where((p, index) => index>=0).ToArray();
		this.moveSequence.Append( getPathTweener(Items, 2 * actionRate, PathType.Linear, false)
			.OnComplete(()=> {
			setAttackAnimation();
		}));

		// The spawn runs 0.8*actionRate after the attack animation starts. setChildPatternC must
		// follow createChildren because it reads the new childList.
		this.moveSequence.Append( DOVirtual.DelayedCall(0.8f * actionRate, ()=> {
			createChildren();
			setChildPatternC();
		} ) );
		// This wait, together with the 0.8 delay, puts the end animation 1*actionRate after the
		// start animation.
		this.moveSequence.AppendInterval(0.2f * actionRate);
		this.moveSequence.AppendCallback(()=> {
			setAttackEndAnimation();
		});

        this.moveSequence.AppendInterval(1 * actionRate);
		this.moveSequence.AppendCallback(setPatternD);

		this.moveSequence.Play();
    }

    /// <summary>
    /// Assumes childList is filled. In pattern C, createChildren runs just before this call.
    /// </summary>
    void setChildPatternC() {
        for (int i = 0; i < childList.Length; i++) {
            childList[i].setPatternC();
        }
    }

    void setAtackPatternC() {
        resetAtkList();
    }
	#endregion //Pattern C

	#region Pattern D
    /// <summary>
    /// Follows a 270° arc about the origin, then a y tween to 2.5 delayed by 0.5 s, starting the
    /// pattern D bullets when that tween starts.
    /// </summary>
    void setPatternD() {
		resetMoveSequence(false);

		Vector3[] wayPoints = new Vector3[36];
		Vector2 pos = new Vector2(0, 0);

		double radius = 1;
		int size = wayPoints.Length ;
		for (int i = 0; i < wayPoints.Length; i++) {
			// Integer division truncates, so the steps are not equal. For i=1, -270/36 gives -7,
			// not -7.5. Rotating (-1,0) by -75° at i=10 gives about (-0.26,0.97).
			Vector3 tmp = Quaternion.AngleAxis(-i * 270 / size, Vector3.forward) * Vector3.left;

			wayPoints[i] = pos + new Vector2(tmp.x, tmp.y) * (float)radius;
		}

		// Drops waypoints 0 to 9, so the path starts at the i=10 point instead of at (-1,0).
		var Items = wayPoints.Where((p, index) => index>=10).ToArray();
		this.moveSequence.Append( getPathTweener(Items, 3 * actionRate, PathType.Linear, false));
		// The 0.5 delay is not multiplied by actionRate, unlike the tween duration.
		this.moveSequence.Append(  getMoveYTweener(2.5f,3 * actionRate, false).SetDelay(0.5f).OnStart(()=>{
			setAtackPatternD();
		}) );

        this.moveSequence.AppendInterval(1 * actionRate);
		this.moveSequence.AppendCallback(setPatternE);

		this.moveSequence.Play();
    }

    void setChildPatternD() {
        for (int i = 0; i < childList.Length; i++) {
            childList[i].setPatternD();
        }
    }

    /// <summary>
    /// Queues four pairs of shots at speed 5: +45° from (0.2,0.5) and -45° from (-0.2,0.5). The
    /// first pair starts with 1 as its last argument, and later pairs with interval (0.12).
    /// </summary>
    void setAtackPatternD() {
        resetAtkList();

		Vector2[] posList = { new Vector2(0.2f, 0.5f),
			new Vector2(-0.2f, 0.5f),
		};
		float speed = 5;
		UnityAction[] acts = AttackInfo.getAttackSetupActList(2, null);

		float interval = 0.12f;

		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {45})
			, speed
			, false
			, false
			, acts
			, 1));
		// The second shot of each pair passes 0 as its last argument, while the first shot of each
		// pair passes 1 or interval.
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-45})
			, speed
			, false
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {45})
			, speed
			, false
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-45})
			, speed
			, false
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {45})
			, speed
			, false
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-45})
			, speed
			, false
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {45})
			, speed
			, false
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-45})
			, speed
			, false
			, false
			, acts
			, 0));
    }
	#endregion //Pattern D

	#region Pattern E
    /// <summary>
    /// Moves x to -1, spawns six children with pattern E after the attack animation, moves x to 1
    /// over 2*actionRate, fires a beam and continues to F.
    /// </summary>
    void setPatternE() {
		resetMoveSequence(false);

		this.moveSequence.Append(getMoveXTweener(-1, 1 * actionRate, false)
			.OnComplete(()=> {
			setAttackAnimation();
		}));

		this.moveSequence.Append( DOVirtual.DelayedCall(0.8f * actionRate, ()=> {
			createChildren();
			setChildPatternE();
		} ) );
		this.moveSequence.AppendInterval(0.2f * actionRate);
		this.moveSequence.AppendCallback(()=> {
			setAttackEndAnimation();
		});

		// Appended after the end-animation callback, so the move starts only after the children
		// are spawned.
		this.moveSequence.Append(getMoveXTweener(1, 2 * actionRate, false));

		// The beam is appended after the x move, so it fires once the boss reaches the x target of
		// 1.
		setBeam();
        this.moveSequence.AppendInterval(1 * actionRate);
		this.moveSequence.AppendCallback(setPatternF);

		this.moveSequence.Play();
    }

    void setChildPatternE() {
        for (int i = 0; i < childList.Length; i++) {
            childList[i].setPatternE();
        }
    }

    void setAtackPatternE() {
        resetAtkList();
    }

	#endregion //Pattern E

	#region Pattern F
    /// <summary>
    /// Moves x to 0 and spawns six children with pattern F. After a y tween, the last callback
    /// builds a second sequence that moves to the player's x, fires a beam and continues to G.
    /// </summary>
    void setPatternF() {
		resetMoveSequence(false);

		this.moveSequence.Append(getMoveXTweener(0, 1 * actionRate, false)
			.OnComplete(()=> {
			setAttackAnimation();
		}));

		// These two waits use fixed 0.8 and 0.2 values instead of actionRate multiples like the
		// other patterns.
		this.moveSequence.Append( DOVirtual.DelayedCall(0.8f, ()=> {
			createChildren();
			setChildPatternF();
		} ) );
		this.moveSequence.AppendInterval(0.2f);
		this.moveSequence.AppendCallback(()=> {
			setAttackEndAnimation();
		});

		this.moveSequence.AppendInterval(1 * actionRate);
		this.moveSequence.Append(getMoveYTweener(0.5f, 2* actionRate, false));
		// Rebuilds moveSequence from inside its own callback, so the player position is read when
		// this step is reached, not when pattern F was built.
		this.moveSequence.AppendCallback(()=> {
			resetMoveSequence(false);

			// The player is looked up as a child named "Player" under the main camera. If Find
			// returns null, reading .gameObject throws and the chain to G never runs.
			GameObject playerObj =  Camera.main.transform.Find("Player").gameObject;
			Vector3 playerPos = playerObj.transform.position;

			// Only x follows the player, so the boss stays at the y reached by the preceding 0.5
			// tween.
			this.moveSequence.Append(getMoveXTweener(playerPos.x, 1 * actionRate, false));

			setBeam();

			this.moveSequence.AppendInterval(1 * actionRate);
			this.moveSequence.AppendCallback(setPatternG);

			this.moveSequence.Play();
		});

		this.moveSequence.Play();
    }

    void setChildPatternF() {
        for (int i = 0; i < childList.Length; i++) {
            childList[i].setPatternF();
        }
    }

    void setAtackPatternF() {
        resetAtkList();
    }
	#endregion //Pattern F

	#region Pattern G
    /// <summary>
    /// Two spawn rounds. It moves to (0,2) and spawns childList with pattern G, then follows a
    /// quarter arc and spawns subchildList with pattern G2, before H.
    /// </summary>
    void setPatternG() {
		resetMoveSequence(false);

		this.moveSequence.Append(getMoveTweener(new Vector3(0, 2, 0), 1 * actionRate, false)
			.OnComplete(()=> {
			setAttackAnimation();
		}));
		this.moveSequence.Append( DOVirtual.DelayedCall(0.8f * actionRate, ()=> {
			createChildren();
			setChildPatternG();
		} ) );
		this.moveSequence.AppendInterval(0.2f * actionRate);
		this.moveSequence.AppendCallback(()=> {
			setAttackEndAnimation();
		});
        this.moveSequence.AppendInterval(1 * actionRate);

		Vector3[] wayPoints = new Vector3[36];
		Vector2 pos = new Vector2(0, 1);

		double radius = 1;
		int size = wayPoints.Length ;
		for (int i = 0; i < wayPoints.Length; i++) {
			// -i*90/36 truncates, for example -2 at i=1. Rotating (0,1) about (0,1) gives a
			// clockwise arc from (0,2) to about (1,1.05) at i=35 (-87°).
			Vector3 tmp = Quaternion.AngleAxis(-i * 90 / size, Vector3.forward) * Vector3.up;

			wayPoints[i] = pos + new Vector2(tmp.x, tmp.y) * (float)radius;
		}

		var Items = wayPoints.Where((p, index) => index>=0).ToArray();
		this.moveSequence.Append( getPathTweener(Items, 1.2f * actionRate, PathType.Linear, false)
			.OnComplete(()=> {
			setAttackAnimation();
		}));

		// createSubChildren leaves childList alone, so the pattern G children spawned earlier stay
		// alive alongside the new six.
		this.moveSequence.Append( DOVirtual.DelayedCall(0.8f * actionRate, ()=> {
			createSubChildren();
			setChildPatternG2();
		} ) );
		this.moveSequence.AppendInterval(0.2f * actionRate);
		this.moveSequence.AppendCallback(()=> {
			setAttackEndAnimation();
		});
        this.moveSequence.AppendInterval(1 * actionRate);
		this.moveSequence.AppendCallback(setPatternH);

		this.moveSequence.Play();
    }

    void setChildPatternG() {
        for (int i = 0; i < childList.Length; i++) {
            childList[i].setPatternG();
        }
    }
    /// <summary>
    /// Drives subchildList, not childList. It requires createSubChildren to have run first.
    /// </summary>
    void setChildPatternG2() {
        for (int i = 0; i < subchildList.Length; i++) {
            subchildList[i].setPatternG2();
        }
    }

	#endregion //Pattern G

	#region Pattern H
    /// <summary>
    /// Follows a half circle about (0,0.5) from the i=10 point, about (0.64,1.27). It fires a beam,
    /// moves to (0,2.5) and fires a second beam before I.
    /// </summary>
    void setPatternH() {
		resetMoveSequence(false);

		Vector3[] wayPoints = new Vector3[36];
		Vector2 pos = new Vector2(0, 0.5f);

		double radius = 1;
		int size = wayPoints.Length ;
		for (int i = 0; i < wayPoints.Length; i++) {
			Vector3 tmp = Quaternion.AngleAxis(i * 180 / size, Vector3.forward) * Vector3.right;

			wayPoints[i] = pos + new Vector2(tmp.x, tmp.y) * (float)radius;
		}

		// Skips the first ten points, so the path starts at 50° instead of 0°.
		var Items = wayPoints.Where((p, index) => index>=10).ToArray();
		this.moveSequence.Append( getPathTweener(Items, 1.5f * actionRate, PathType.Linear, false));

		// The two setBeam calls sit on both sides of the move, so one beam fires before it and one
		// after.
		setBeam();
		this.moveSequence.Append(getMoveTweener(new Vector3(0, 2.5f, 0),2 * actionRate, false));
		setBeam();
		this.moveSequence.AppendInterval(1 * actionRate);
        this.moveSequence.AppendCallback(setPatternI);

		this.moveSequence.Play();
    }

    void setChildPatternH() {
        for (int i = 0; i < childList.Length; i++) {
            childList[i].setPatternH();
        }
    }

    void setAtackPatternH() {
        resetAtkList();
    }

	#endregion //Pattern H

	#region Pattern I
    void setPatternI() {
		resetMoveSequence(false);

		this.moveSequence.Append(getMoveYTweener(1.3f, 1 * actionRate, false)
			.OnComplete(()=> {
			setAttackAnimation();
		}));
		this.moveSequence.Append( DOVirtual.DelayedCall(0.8f * actionRate, ()=> {
			createChildren();
			setChildPatternI();
		} ) );
		this.moveSequence.AppendInterval(0.2f * actionRate);
		this.moveSequence.AppendCallback(()=> {
			setAttackEndAnimation();
		});
        this.moveSequence.AppendInterval(1 * actionRate);

        this.moveSequence.AppendCallback(setPatternJ);

		this.moveSequence.Play();
    }

    void setChildPatternI() {
        for (int i = 0; i < childList.Length; i++) {
            childList[i].setPatternI();
        }
    }

    void setAtackPatternI() {
        resetAtkList();
    }
	#endregion //Pattern I

	#region Pattern J
    /// <summary>
    /// Follows more than a full clockwise turn about (0,0.5) for 3.5*actionRate. The pattern J
    /// bullets are queued at build time, so they start with the path.
    /// </summary>
    void setPatternJ() {
		resetMoveSequence(false);

		Vector3[] wayPoints = new Vector3[36];
		Vector2 pos = new Vector2(0, 0.5f);

		double radius = 1;
		int size = wayPoints.Length ;
		for (int i = 0; i < wayPoints.Length; i++) {
			// -i*420/36 truncates. i=10 gives -116°, about (0.90,0.06). i=35 gives -408°, the same
			// as -48°, about (0.74,1.17). The path therefore wraps past its own start.
			Vector3 tmp = Quaternion.AngleAxis(-i * 420 / size, Vector3.forward) * Vector3.up;

			wayPoints[i] = pos + new Vector2(tmp.x, tmp.y) * (float)radius;
		}

		var Items = wayPoints.Where((p, index) => index>=10).ToArray();

		this.moveSequence.Append( getPathTweener(Items, 3.5f * actionRate, PathType.Linear, false));

		this.moveSequence.AppendInterval(1 * actionRate);
		this.moveSequence.AppendCallback(setPatternK);

		// Called directly, not from a callback, so atkList is refilled before the sequence plays.
		setAtackPatternJ();

		this.moveSequence.Play();
    }

    void setChildPatternJ() {
        for (int i = 0; i < childList.Length; i++) {
            childList[i].setPatternJ();
        }
    }

    /// <summary>
    /// Queues two bursts of five shots at speed 5.3 from (0,0.5). The first burst is at 45° and the
    /// second at -135°, exactly opposite. Each burst's first shot passes 0.5 or 1.5 as its last
    /// argument, and the rest pass interval (0.1).
    /// </summary>
    void setAtackPatternJ() {
        resetAtkList();

		Vector2[] posList = { new Vector2(0, 0.5f),
		};
		float speed = 5.3f;
		UnityAction[] acts = AttackInfo.getAttackSetupActList(2, null);

		float interval = 0.1f;

		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {45})
			, speed
			, false
			, false
			, acts
			, 0.5f));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {45})
			, speed
			, false
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {45})
			, speed
			, false
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {45})
			, speed
			, false
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {45})
			, speed
			, false
			, false
			, acts
			, interval));
		// 1.5 here, against the 0.1 interval of the other shots in the burst.
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {-135})
			, speed
			, false
			, false
			, acts
			, 1.5f));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {-135})
			, speed
			, false
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {-135})
			, speed
			, false
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {-135})
			, speed
			, false
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {-135})
			, speed
			, false
			, false
			, acts
			, interval));
    }
	#endregion //Pattern J

	#region Pattern K
    /// <summary>
    /// Fires a beam first, then follows a radius-1.2 arc about (0,0.8), spawns six children with
    /// pattern K and continues to L.
    /// </summary>
    void setPatternK() {
		resetMoveSequence(false);

		// setBeam is appended before the path, so the beam fires where the boss stands when
		// pattern K begins.
		setBeam();

		Vector3[] wayPoints = new Vector3[36];
		Vector2 pos = new Vector2(0, 0.8f);

		double radius = 1.2f;
		int size = wayPoints.Length ;
		for (int i = 0; i < wayPoints.Length; i++) {
			// i*160/36 truncates. The kept points start at i=13 (57°), about (0.65,1.81), and end
			// at i=35 (155°), about (-1.09,1.31).
			Vector3 tmp = Quaternion.AngleAxis(i * 160 / size, Vector3.forward) * Vector3.right;

			wayPoints[i] = pos + new Vector2(tmp.x, tmp.y) * (float)radius;
		}

		var Items = wayPoints.Where((p, index) => index>=13).ToArray();
		this.moveSequence.Append( getPathTweener(Items, 2.5f * actionRate, PathType.Linear, false)
			.OnComplete(()=> {
			setAttackAnimation();
		}));
		this.moveSequence.Append( DOVirtual.DelayedCall(0.8f * actionRate, ()=> {
			createChildren();
			setChildPatternK();
		} ) );
		this.moveSequence.AppendInterval(0.2f * actionRate);
		this.moveSequence.AppendCallback(()=> {
			setAttackEndAnimation();
		});

        this.moveSequence.AppendInterval(1 * actionRate);
		this.moveSequence.AppendCallback(setPatternL);

		this.moveSequence.Play();
    }

    void setChildPatternK() {
        for (int i = 0; i < childList.Length; i++) {
            childList[i].setPatternK();
        }
    }

    void setAtackPatternK() {
        resetAtkList();
    }

	#endregion //Pattern K

	#region Pattern L
    /// <summary>
    /// Follows a radius-1.2 arc about (0,0.5), then moves to (-1.3,2.3), starting the pattern L
    /// bullets 0.5 s into that move. It then moves to (-0.4,0.7) and continues to M.
    /// </summary>
    void setPatternL() {
		resetMoveSequence(false);

		Vector3[] wayPoints = new Vector3[36];
		Vector2 pos = new Vector2(0, 0.5f);

		double radius = 1.2f;
		int size = wayPoints.Length ;
		for (int i = 0; i < wayPoints.Length; i++) {
			// Same truncating angle formula as pattern D. With radius 1.2 and the kept start at
			// i=9 (-67°), the path begins at about (-0.47,1.61).
			Vector3 tmp = Quaternion.AngleAxis(-i * 270 / size, Vector3.forward) * Vector3.left;


			wayPoints[i] = pos + new Vector2(tmp.x, tmp.y) * (float)radius;
		}

		var Items = wayPoints.Where((p, index) => index>=9).ToArray();
		this.moveSequence.Append( getPathTweener(Items, 2.5f * actionRate, PathType.Linear, false));

		this.moveSequence.Append(getMoveTweener(new Vector3(-1.3f, 2.3f, 0), 2.5f * actionRate, false));
		// Join runs this delayed call alongside the (-1.3,2.3) move. The 0.5 is not scaled by
		// actionRate.
		this.moveSequence.Join( DOVirtual.DelayedCall(0.5f, ()=> {
			setAtackPatternL();
		} ) );

		this.moveSequence.Append(getMoveTweener(new Vector3(-0.4f, 0.7f, 0), 1 * actionRate, false));

		this.moveSequence.AppendInterval(1 * actionRate);
		this.moveSequence.AppendCallback(setPatternM);

		this.moveSequence.Play();
    }

    /// <summary>
    /// Calls the children's setPatternK, not a pattern L method.
    /// </summary>
    void setChildPatternL() {
        for (int i = 0; i < childList.Length; i++) {
            childList[i].setPatternK();
        }
    }

    /// <summary>
    /// Queues eleven mirrored pairs at speed 5. Each pair shoots from (-0.5,0.5) at +deg and from
    /// (0.5,0.5) at -deg. deg cycles 20, 10, 5, 10 through degValueList, so the pairs run 20, 10,
    /// 5, 10, 20, 10, 5, 10, 20, 10, 5.
    /// </summary>
    void setAtackPatternL() {
        resetAtkList();

		Vector2[] posList = { new Vector2(-0.5f, 0.5f),
			new Vector2(0.5f, 0.5f),
		};
		float speed = 5;
		UnityAction[] acts = AttackInfo.getAttackSetupActList(2, null);

		float interval = 0.15f;
		float[] degValueList = new float[]{ 20, 10 ,5};

		// The fifth argument is true for every entry in patterns L, M and N, and false in A, D and
		// J.
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[0]})
			, speed
			, true
			, false
			, acts
			, 0));
		// The first shot of each pair passes interval, except the very first pair, which passes 0.
		// The second shot always passes 0.
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[0]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[1]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[1]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[2]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[2]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[1]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[1]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[0]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[0]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[1]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[1]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[2]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[2]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[1]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[1]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[0]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[0]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[1]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[1]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[2]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[2]})
			, speed
			, true
			, false
			, acts
			, 0));
    }
	#endregion //Pattern L

	#region Pattern M
    /// <summary>
    /// Fires a beam, then runs three moves, (-1.5,0), (1.3,2.3) and (0.3,2), before N. The pattern
    /// M bullets start with the first move.
    /// </summary>
    void setPatternM() {
		resetMoveSequence(false);

		setBeam();

		this.moveSequence.Append( getMoveTweener(new Vector3(-1.5f, 0, 0), 1 * actionRate, false)
			.OnStart(()=> {
			setAtackPatternM();
		}));
		this.moveSequence.Append(getMoveTweener(new Vector3(1.3f, 2.3f, 0), 2.5f * actionRate, false));
		this.moveSequence.Append( getMoveTweener(new Vector3(0.3f, 2, 0), 1.5f * actionRate, false));
		this.moveSequence.AppendInterval(1 * actionRate);
		this.moveSequence.AppendCallback(setPatternN);

		this.moveSequence.Play();
    }

    /// <summary>
    /// Like setChildPatternL, it calls setPatternK on the children.
    /// </summary>
    void setChildPatternM() {
        for (int i = 0; i < childList.Length; i++) {
            childList[i].setPatternK();
        }
    }

    /// <summary>
    /// Same layout as setAtackPatternL but with 25 pairs. The 20, 10, 5, 10 cycle repeats six times
    /// and ends with a pair at 20.
    /// </summary>
    void setAtackPatternM() {
        resetAtkList();

		Vector2[] posList = { new Vector2(-0.5f, 0.5f),
			new Vector2(0.5f, 0.5f),
		};
		float speed = 5;
		UnityAction[] acts = AttackInfo.getAttackSetupActList(2, null);

		float interval = 0.15f;
		float[] degValueList = new float[]{ 20, 10 ,5};

		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[0]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[0]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[1]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[1]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[2]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[2]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[1]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[1]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[0]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[0]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[1]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[1]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[2]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[2]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[1]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[1]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[0]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[0]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[1]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[1]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[2]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[2]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[1]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[1]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[0]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[0]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[1]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[1]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[2]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[2]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[1]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[1]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[0]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[0]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[1]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[1]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[2]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[2]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[1]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[1]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[0]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[0]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[1]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[1]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[2]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[2]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[1]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[1]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[0]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[0]})
			, speed
			, true
			, false
			, acts
			, 0));
    }
	#endregion //Pattern M


	#region Pattern N
    /// <summary>
    /// Fires a beam, starts the pattern N bullets, waits 2.5*actionRate and fires a second beam. It
    /// then returns to the origin, spawns six children with pattern N and loops back to A.
    /// </summary>
    void setPatternN() {
		resetMoveSequence(false);

		setBeam();

		// Wrapped in a callback so atkList is refilled after the first beam finishes, not at build
		// time.
		this.moveSequence.AppendCallback( ()=> {
			setAtackPatternN();
		});
        this.moveSequence.AppendInterval(2.5f * actionRate);
		// Appended after the 2.5 wait, so the second beam fires while those bullets may still be
		// queued.
		setBeam();

		this.moveSequence.Append( getMoveTweener(new Vector3(0, 0, 0), 1.5f * actionRate, false)
			.OnComplete(()=> {
			setAttackAnimation();
		}));
		this.moveSequence.Append( DOVirtual.DelayedCall(0.8f * actionRate, ()=> {
			createChildren();
			setChildPatternN();
		} ) );
		this.moveSequence.AppendInterval(0.2f * actionRate);
		this.moveSequence.AppendCallback(()=> {
			setAttackEndAnimation();
		});

		this.moveSequence.AppendInterval(1 * actionRate);
        // Closes the loop. After N the chain restarts at setPatternA, skipping the entry sequence.
        this.moveSequence.AppendCallback(setPatternA);

		this.moveSequence.Play();
    }

    void setChildPatternN() {
        for (int i = 0; i < childList.Length; i++) {
            childList[i].setPatternN();
        }
    }

    /// <summary>
    /// Same layout as setAtackPatternL but with eight pairs: 20, 10, 5, 10, 20, 10, 5, 10.
    /// </summary>
    void setAtackPatternN() {
        resetAtkList();

		Vector2[] posList = { new Vector2(-0.5f, 0.5f),
			new Vector2(0.5f, 0.5f),
		};
		float speed = 5;
		UnityAction[] acts = AttackInfo.getAttackSetupActList(2, null);

		float interval = 0.15f;
		float[] degValueList = new float[]{ 20, 10 ,5};

		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[0]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[0]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[1]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[1]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[2]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[2]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[1]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[1]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[0]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[0]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[1]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[1]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[2]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[2]})
			, speed
			, true
			, false
			, acts
			, 0));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[0]
			, AttackInfo.getAttackAngleList(new float[] {degValueList[1]})
			, speed
			, true
			, false
			, acts
			, interval));
		atkList.Add(new AttackInfo(this.gameObject
			, posList[1]
			, AttackInfo.getAttackAngleList(new float[] {-degValueList[1]})
			, speed
			, true
			, false
			, acts
			, 0));
    }
	#endregion //Pattern N

	/// <summary>
	/// Appends one beam cycle to the current moveSequence instead of building its own, so callers
	/// must call it after resetMoveSequence and before Play. It plays Atk2_Start, waits
	/// 0.2*actionRate, fires the beam for 0.7*actionRate, stops it and plays Atk2_End.
	/// </summary>
	void setBeam() {
		this.moveSequence.AppendCallback( ()=> {
			setAttack2Animation();
		});
		// This wait lets the attack animation lead the beam by 0.2*actionRate.
		this.moveSequence.AppendInterval(0.2f * actionRate);
		this.moveSequence.AppendCallback( ()=> {
			beam.playBeam();
		});
		// Join attaches to the zero-length playBeam callback, so the sound plays 0.1 s after the
		// beam starts and does not delay the sequence.
		this.moveSequence.Join(DOVirtual.DelayedCall(0.1f, ()=> {
			AudioManager.playSe("Effect100");
		} ) );
		this.moveSequence.AppendInterval(0.7f * actionRate);
		this.moveSequence.AppendCallback( ()=> {
			beam.endBeam();
		});
		this.moveSequence.AppendCallback( ()=> {
			setAttack2EndAnimation();
		});

		// A getMoveXTweener call with target 0 over 0.05*actionRate. Every beam cycle ends with
		// this step before the caller's next appended step.
		this.moveSequence.Append(getMoveXTweener(0, 0.05f * actionRate, true));
	}


	#region animation
	/// <summary>
	/// Each helper jumps the main animator straight to a named state with Play. Wait and Spawn_Wait
	/// are not used anywhere in this class.
	/// </summary>
	void setWaitAnimation() {
		animators[MAIN].Play("Wait");
	}
	void setAttackAnimation() {
		animators[MAIN].Play("Atk_Start");
	}
	void setAttackEndAnimation() {
		animators[MAIN].Play("Atk_End");
	}
	void setAttack2Animation() {
		animators[MAIN].Play("Atk2_Start");
	}
	void setAttack2EndAnimation() {
		animators[MAIN].Play("Atk2_End");
	}

	void setPopAnimation() {
		animators[MAIN].Play("Pop");
	}

	void setSpawnWaitAnimation() {
		animators[MAIN].Play("Spawn_Wait");
	}
	#endregion //animation

	#region dead
	/// <summary>
	/// Runs the death once. It stops the beam, destroys both child sets, plays Dead, spawns the
	/// burning object and hides the gauge. Setting updateDeadFunc last marks the boss as dying.
	/// </summary>
	void setDead() {

		// A non-null updateDeadFunc means death already ran, so repeat calls from colliedBall or
		// SetDebugDead do nothing.
		if(updateDeadFunc != null ){
			return;
		}

		base.setDead();
		// Stops a beam that may be mid-cycle, because the sequence callback that would call
		// endBeam no longer drives the fight.
		beam.endBeam();

		resetChildList();
		resetSubChildList();

		animators[MAIN].Play("Dead");


		// Spawned at the boss's current position, not at the origin.
		deadBarningObj = Instantiate(deadBarningPrefab);
		deadBarningObj.transform.position = transform.position;
		// Hands the burning object to the global enemy manager through bossBurningObj.
		GameEnemyMgr.Instance.bossBurningObj = deadBarningObj;

		bossHpGauge.hideGauge();

		// From now on updateDead is the per-frame dead handler.
		updateDeadFunc = updateDead;
	}

	/// <summary>
	/// The boss stays alive until the burning object is destroyed. Unity's == null also counts a
	/// destroyed object, so this catches it on the next frame.
	/// </summary>
	void updateDead() {
		if( deadBarningObj == null) {
			Destroy(this.gameObject);
		}
	}

	#endregion //dead

    /// <summary>
    /// Handler stored in colliedBallFunc in Start. It refreshes the gauge with hp divided by hpMax
    /// (100) on each hit.
    /// </summary>
    void colliedBall() {
	
        bossHpGauge.updateGauge(hp / hpMax);

        // STAGE_CLEAR is set every time getDead() is true here, even on a later call where setDead
        // returns early.
        if (getDead()) {
            setDead();

			GameSystem.instance.SetGameStatus(GameSystem.GameState.STAGE_CLEAR);
        }
	}

	/// <summary>
	/// Forces the death and stage clear without checking hp. The same repeat guard in setDead
	/// applies.
	/// </summary>
	public void SetDebugDead() {
		setDead();
		GameSystem.instance.SetGameStatus(GameSystem.GameState.STAGE_CLEAR);
	}
}
