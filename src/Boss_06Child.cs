/*
 * Drives one bubble child of the Boss_06 boss. init links the parent boss and the hit callback,
 * and setup places the bubble beside the boss and restarts its animation. Each setPatternX clears
 * the inherited moveSequence, adds a fan-out move to a per-index slot and plays it; most patterns
 * then chain an endless vertical bob whose start arms a burst timer. Update counts that timer, and
 * when it runs out setBurstEnd queues bullets into atkList and hands frames to updateDead. A
 * lethal hit goes through colliedBall and setDead to the same timed destruction.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Boss_06の子
/// </summary>
public class Boss_06Child : BossStageEnemyBase
{
	/// <summary>
	/// Index into the inherited animators array; every Play call in this class goes through
	/// animators[0].
	/// </summary>
	const int MAIN = 0;	//メインのアニメーションレイヤー

	#region メンバ変数
	/// <summary>
	/// Origin for both the pop position and the fan-out target, so it has to be assigned before
	/// setup or any pattern runs.
	/// </summary>
	private Boss_06 boss;	//ボス

	[HeaderAttribute("Boss_06Child")]
	[SerializeField]
	private CircleCollider2D col;	//コライダー
	[SerializeField]
	private GameObject burnPrefab;	//焼かれるエフェクト
	private GameObject burnObj;	//焼かれるエフェクト
	/// <summary>
	/// updateDead adds Time.deltaTime here each frame and destroys the bubble once it passes
	/// deadTime (0.5 s), which gives the Dead animation that long to play.
	/// </summary>
	private float deadTimer = 0;
	private float deadTime = 0.5f;

	[SerializeField]
	private int index;	//インデックス

	[SerializeField]
	private CustomEaisingSet customEasingSet;	//カスタムイージングセット

	private float burstTime = 0;	//泡の破裂を始めてからの時間
	/// <summary>
	/// The default of 3 only lasts until a bob starts, which overwrites it with the row entry for
	/// this index.
	/// </summary>
	public float burstTimeLimit = 3f;	//泡の破裂してしまうまでの制限時間
	/// <summary>
	/// The usable inner edges are rightWallPos - wallWidth = 2.13 and leftWallPos + wallWidth =
	/// -2.13 with the defaults.
	/// </summary>
	public float leftWallPos = -2.63f;
	public float rightWallPos = 2.63f;
	public float wallWidth = 0.5f;

	/// <summary>
	/// Amount handed to getMoveYTweener for each leg of the yoyo bob.
	/// </summary>
	public float verticalWaitMoveAmout = -0.5f;
	/// <summary>
	/// Patterns E to N use verticalMoveTime * 2 * actionRate per bob leg; pattern C uses a fixed 2
	/// * actionRate.
	/// </summary>
	public float verticalMoveTime = 1f;

	/// <summary>
	/// Only pattern N inserts this pause before its bob tween.
	/// </summary>
	public float bubbleFirstWaitTime = 0.2f;

	/// <summary>
	/// Set only by startBurstCountProc; until then updateBurstCountProc returns without counting.
	/// </summary>
	private bool isBurstTimeStart = false;	//破裂してしまうまでのタイマー開始判定

	/// <summary>
	/// Non-null means the bubble has already burst; setBurstEnd checks it so the burst runs at most
	/// once.
	/// </summary>
	private UnityAction updateBurstEndFunc; //破裂終了時更新処理
	/// <summary>
	/// Set to updateBurstCountProc when a bob starts; Update calls it every unpaused frame.
	/// </summary>
	private UnityAction updateBurstProcFunc; //破裂中の更新処理
	/// <summary>
	/// setBurstEnd invokes it once; the bob OnStart handlers add setAtackPatternC to it.
	/// </summary>
	private UnityAction burstEndAttackFunc; //破裂終了時の攻撃
	public UnityAction expansionEndAttackFunc; //広がり終了時の攻撃
	#endregion	//メンバ変数

	#region プロパティ
	public int ChildIndex
	{
		get { return index; }
		set { index = value; }
	}
	#endregion	//プロパティ

	/// <summary>
	/// The order matters: the burst counter runs before the post-burst updater, so on the frame the
	/// limit is reached updateDead also gets its first tick.
	/// </summary>
	void Update()
	{
		//ポーズ中か判定
		if (pause())
			return;

		base.Update();

		//泡が割れる前の更新
		if (updateBurstProcFunc != null)
		{
			updateBurstProcFunc();
		}

		//泡が割れた後の更新
		if (updateBurstEndFunc != null)
		{
			updateBurstEndFunc();
		}
	}

	/// <summary>
	/// 破棄時処理
	/// </summary>
	void OnDestroy()
	{
		base.OnDestroy();

		if(burnObj != null)
		{
			Destroy(burnObj);
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void init(Boss_06 boss)
	{
		//下地セットアップ
		base.setup();

		colState = CollisionState.Fast;	//衝突しない設定

		// Routes ball hits from the base class into colliedBall, which alone decides whether the
		// bubble dies.
		colliedBallFunc = colliedBall;	//衝突関数設定

		//パラメータ初期化
		hpMax = 1;

		//親セット
		this.boss = boss;

		// Runs only after this.boss is set, because getPopPos reads the boss position.
		setup();
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	public void setup()
	{
		//座標
		transform.position = getPopPos();

		//ヒットポイント
		hp = hpMax;

		//アニメーション
		if (ChildIndex == 1 || ChildIndex == 4)
		{
			// Indices 1 and 4 start the default state halfway through its normalized time (0.5),
			// the others at 0, so neighbouring bubbles animate out of phase.
			animators[MAIN].Play("default", -1, 0.5f);
		}
		else
		{
			animators[MAIN].Play("default", -1, 0);
		}

		// Pattern tweens return early on an inactive object, so setup has to come before
		// setPatternX.
		gameObject.SetActive(true);
	}

	/// <summary>
	/// 出現座標取得
	/// </summary>
	/// <returns></returns>
	private Vector3 getPopPos()
	{
		// Indices 0 to 2 start 0.25 to the right of the boss and 3 to 5 start 0.25 to the left. z
		// is taken from this bubble so its depth is unchanged.
		Vector3 pos = boss.transform.position;
		pos.z = transform.position.z;	//z座標は同一にしておく

		if (index >= 0 && index <= 2)
		{
			pos.x += 0.25f;
		}
		else
		{
			pos.x += -0.25f;
		}

		return pos;
	}

	/// <summary>
	/// ポップ移動セット
	/// </summary>
	public void setPop()
	{
		resetMoveSequence();	//以前のやつを消しておく

		moveSequence.Play();
	}

	/// <summary>
	/// 広がり移動セット
	/// </summary>
	public void setExpansion()
	{
		resetMoveSequence();	//以前のやつを消しておく

		// The move lasts 0.5 * actionRate. Outer bubbles 0 and 5 wait 0.2 s, 1 and 4 wait 0.1 s,
		// and 2 and 3 leave at once. The tween is only appended here; the calling setPatternX
		// plays the sequence.
		Tween tween = getMoveTweener(getExpansionTargetPos(), 0.5f * actionRate, false);

		//ディレイ
		if (ChildIndex == 1 || ChildIndex == 4)
		{
			tween.SetDelay(0.1f);
		}
		else if(ChildIndex == 0 || ChildIndex == 5)
		{
			tween.SetDelay(0.2f);
		}

		moveSequence.Append(tween);

		//アニメーション切り替え
		moveSequence.AppendCallback(setAnimationPop);
	}

	/// <summary>
	/// 広がり移動目標座標取得
	/// </summary>
	/// <returns></returns>
	private Vector3 getExpansionTargetPos()
	{
		// The angle is 90 plus a per-index offset: 105, 130, 160, 200, 230 and 255 for indices 0
		// to 5. Pairs 0/5, 1/4 and 2/3 sum to 360. Sine drives x and cosine drives y, each scaled
		// by 1.7, then 0.5 is added to y. Any other index keeps 90.
		Vector3 target = boss.transform.position;	//ボス座標

		float distance = 1.7f;	//距離
		float degree = 90;	//角度
		Vector3 offsetPos = new Vector3(0, 0.5f, 0);	//オフセット座標

		//インデックス別に設定
		switch (ChildIndex)
		{
			case 0:
				degree += 15;
				break;
			case 1:
				degree += 40;
				break;
			case 2:
				degree += 70;
				break;
			case 3:
				degree += 110;
				break;
			case 4:
				degree += 140;
				break;
			case 5:
				degree += 165;
				break;
		}

		//弾移動ベクトルを計算
		target.x += Mathf.Sin(Deg * degree) * distance;
		target.y += Mathf.Cos(Deg * degree) * distance;

		//オフセット座標を加える
		target += offsetPos;

		// Example: with radius 0.3 and target.x 2.0, 2.0 + 0.3 > 2.13, so x moves left by 0.3 +
		// 0.1 to 1.6. Only one side is adjusted, and the right wall is tested first.
		float bias = 0.1f;
		float hitRadius = col.radius;
		//壁に配置するかどうか
		if(target.x + hitRadius > rightWallPos - wallWidth)
		{
			target.x -= hitRadius + bias;
		}
		else if(target.x - hitRadius < leftWallPos + wallWidth)
		{
			target.x += hitRadius + bias;
		}
		

		return target;
	}

	/// <summary>
	/// パターンAモード設定
	/// </summary>
	public void setPatternA()
	{
		resetMoveSequence();	//以前のやつを消しておく

		setPatternATween();

		moveSequence.Play();
	}
	/// <summary>
	/// パターンAトゥイーン設定
	/// </summary>
	private void setPatternATween()
	{
		//非アクティブなら送らない
		if (gameObject.activeSelf == false)
			return;

	}

	/// <summary>
	/// 攻撃パターンA設定
	/// </summary>
	private void setAtackPatternA()
	{
		resetAtkList(); //攻撃リストクリア
	}

	/// <summary>
	/// パターンBモード設定
	/// </summary>
	public void setPatternB()
	{
		resetMoveSequence();	//以前のやつを消しておく

		setPatternBTween();

		moveSequence.Play();
	}
	/// <summary>
	/// パターンBトゥイーン設定
	/// </summary>
	private void setPatternBTween()
	{
		//非アクティブなら送らない
		if (gameObject.activeSelf == false)
			return;

		setExpansion();
	}

	/// <summary>
	/// パターンCモード設定
	/// </summary>
	public void setPatternC()
	{
		resetMoveSequence();	//以前のやつを消しておく

		setPatternCTween();

		moveSequence.Play();
	}
	/// <summary>
	/// パターンCトゥインー設定
	/// </summary>
	private void setPatternCTween()
	{
		//非アクティブなら送らない
		if (gameObject.activeSelf == false)
			return;

		// The bubble first fans out to its slot; the bob below is attached to that sequence's
		// completion.
		setExpansion();

		// After the fan-out ends, the sequence is rebuilt as one Y tween that yoyos forever. Its
		// OnStart fires when the loop begins, so the burst timer starts only once the bubble has
		// reached its slot. For example, in pattern C index 2 bursts after 1 s and index 0 after 2
		// s.
		moveSequence.OnComplete(() =>
		{
			resetMoveSequence(false);

			Tween tween = getMoveYTweener(verticalWaitMoveAmout, 2f * actionRate, true);

			moveSequence.Append(tween)
				.SetLoops(-1, LoopType.Yoyo)
				.SetEase(customEasingSet.easingList[0])
				.OnStart(() =>
				{
					float[] burstTimeLimits = getBubbleBurstLimitTimeArray("C");
					burstTimeLimit = burstTimeLimits[ChildIndex];
					burstEndAttackFunc += setAtackPatternC;
					startBurstCountProc();
				});

			moveSequence.Play();
		});
	}

	/// <summary>
	/// 攻撃パターンC設定
	/// </summary>
	private void setAtackPatternC()
	{
		// Fires five shots from the bubble's own position at ±13 degrees (speed 3 * 1.2 = 3.6), ±5
		// degrees (3.3) and 0 degrees (3). The third and fifth entries pass 0.07 as their final
		// argument and the rest pass 0.
		resetAtkList(); //攻撃リストクリア

		//弾発射
		Vector2[] posList = new Vector2[] {
			new Vector2(0, 0)
		};

		float bulletSpeed = 3f;
		// The five AttackInfo entries all share this one setup list.
		UnityAction[] setupActList = BossStageEnemyBase.AttackInfo.getAttackSetupActList(2);

		float interval = 0.07f;

		atkList.Add(new BossStageEnemyBase.AttackInfo(gameObject, posList[0], BossStageEnemyBase.AttackInfo.getAttackAngleList(13.0f), bulletSpeed * 1.2f, true, false, setupActList, 0));

		atkList.Add(new BossStageEnemyBase.AttackInfo(gameObject, posList[0], BossStageEnemyBase.AttackInfo.getAttackAngleList(-13.0f), bulletSpeed * 1.2f, true, false, setupActList, 0));

		atkList.Add(new BossStageEnemyBase.AttackInfo(gameObject, posList[0], BossStageEnemyBase.AttackInfo.getAttackAngleList(5.0f), bulletSpeed * 1.1f, true, false, setupActList, interval));

		atkList.Add(new BossStageEnemyBase.AttackInfo(gameObject, posList[0], BossStageEnemyBase.AttackInfo.getAttackAngleList(-5.0f), bulletSpeed * 1.1f, true, false, setupActList, 0));

		atkList.Add(new BossStageEnemyBase.AttackInfo(gameObject, posList[0], BossStageEnemyBase.AttackInfo.getAttackAngleList(0), bulletSpeed, true, false, setupActList, interval));
	}

	/// <summary>
	/// パターンDモード設定
	/// </summary>
	public void setPatternD()
	{
		resetMoveSequence();	//以前のやつを消しておく

		setPatternDTween();

		moveSequence.Play();
	}
	/// <summary>
	/// パターンDトゥインー設定
	/// </summary>
	private void setPatternDTween()
	{
		//非アクティブなら送らない
		if (gameObject.activeSelf == false)
			return;

		setExpansion();
	}

	/// <summary>
	/// パターンEモード設定
	/// </summary>
	public void setPatternE()
	{
		resetMoveSequence();	//以前のやつを消しておく

		setPatternETween();

		moveSequence.Play();
	}
	/// <summary>
	/// パターンEトゥインー設定
	/// </summary>
	private void setPatternETween()
	{
		//非アクティブなら送らない
		if (gameObject.activeSelf == false)
			return;

		setExpansion();

		moveSequence.OnComplete(() =>
		{
			resetMoveSequence(false);

			// Same chain as pattern C, but each bob leg lasts verticalMoveTime * 2 * actionRate,
			// which is 2 s with the defaults and an actionRate of 1. The limits come from the E
			// row.
			Tween tween = getMoveYTweener(verticalWaitMoveAmout, verticalMoveTime * 2 * actionRate, true);

			moveSequence.Append(tween)
				.SetLoops(-1, LoopType.Yoyo)
				.SetEase(customEasingSet.easingList[0])
				.OnStart(() =>
				{
					float[] burstTimeLimits = getBubbleBurstLimitTimeArray("E");
					burstTimeLimit = burstTimeLimits[ChildIndex];
					burstEndAttackFunc += setAtackPatternC;
					startBurstCountProc();
				});

			moveSequence.Play();
		});
	}

	/// <summary>
	/// パターンFモード設定
	/// </summary>
	public void setPatternF()
	{
		resetMoveSequence();	//以前のやつを消しておく

		setPatternFTween();

		moveSequence.Play();
	}
	/// <summary>
	/// パターンFトゥインー設定
	/// </summary>
	private void setPatternFTween()
	{
		//非アクティブなら送らない
		if (gameObject.activeSelf == false)
			return;

		setExpansion();

		moveSequence.OnComplete(() =>
		{
			resetMoveSequence(false);

			Tween tween = getMoveYTweener(verticalWaitMoveAmout, verticalMoveTime * 2 * actionRate, true);

			moveSequence.Append(tween)
				.SetLoops(-1, LoopType.Yoyo)
				.SetEase(customEasingSet.easingList[0])
				.OnStart(() =>
				{
					float[] burstTimeLimits = getBubbleBurstLimitTimeArray("F");
					burstTimeLimit = burstTimeLimits[ChildIndex];
					burstEndAttackFunc += setAtackPatternC;
					startBurstCountProc();
				});

			moveSequence.Play();
		});
	}

	/// <summary>
	/// パターンGモード設定
	/// </summary>
	public void setPatternG()
	{
		resetMoveSequence();	//以前のやつを消しておく

		setPatternGTween();

		moveSequence.Play();
	}
	/// <summary>
	/// パターンGトゥインー設定
	/// </summary>
	private void setPatternGTween()
	{
		//非アクティブなら送らない
		if (gameObject.activeSelf == false)
			return;

		setExpansion();

		moveSequence.OnComplete(() =>
		{
			resetMoveSequence(false);

			Tween tween = getMoveYTweener(verticalWaitMoveAmout, verticalMoveTime * 2 * actionRate, true);

			moveSequence.Append(tween)
				.SetLoops(-1, LoopType.Yoyo)
				.SetEase(customEasingSet.easingList[0])
				.OnStart(() =>
				{
					float[] burstTimeLimits = getBubbleBurstLimitTimeArray("G");
					burstTimeLimit = burstTimeLimits[ChildIndex];
					burstEndAttackFunc += setAtackPatternC;
					startBurstCountProc();
				});

			moveSequence.Play();
		});
	}

	/// <summary>
	/// パターンG2モード設定
	/// </summary>
	public void setPatternG2()
	{
		resetMoveSequence();	//以前のやつを消しておく

		setPatternG2Tween();

		moveSequence.Play();
	}
	/// <summary>
	/// パターンG2トゥインー設定
	/// </summary>
	private void setPatternG2Tween()
	{
		//非アクティブなら送らない
		if (gameObject.activeSelf == false)
			return;

		setExpansion();

		moveSequence.OnComplete(() =>
		{
			resetMoveSequence(false);

			Tween tween = getMoveYTweener(verticalWaitMoveAmout, verticalMoveTime * 2 * actionRate, true);

			moveSequence.Append(tween)
				.SetLoops(-1, LoopType.Yoyo)
				.SetEase(customEasingSet.easingList[0])
				.OnStart(() =>
				{
					float[] burstTimeLimits = getBubbleBurstLimitTimeArray("G2");
					burstTimeLimit = burstTimeLimits[ChildIndex];
					burstEndAttackFunc += setAtackPatternC;
					startBurstCountProc();
				});

			moveSequence.Play();
		});
	}

	/// <summary>
	/// パターンHモード設定
	/// </summary>
	public void setPatternH()
	{
		resetMoveSequence();	//以前のやつを消しておく

		setPatternHTween();

		moveSequence.Play();
	}
	/// <summary>
	/// パターンHトゥインー設定
	/// </summary>
	private void setPatternHTween()
	{
		//非アクティブなら送らない
		if (gameObject.activeSelf == false)
			return;
	}

	/// <summary>
	/// パターンIモード設定
	/// </summary>
	public void setPatternI()
	{
		resetMoveSequence();	//以前のやつを消しておく

		setPatternITween();

		moveSequence.Play();
	}
	/// <summary>
	/// パターンITween設定
	/// </summary>
	private void setPatternITween()
	{
		//非アクティブなら送らない
		if (gameObject.activeSelf == false)
			return;

		setExpansion();

		moveSequence.OnComplete(() =>
		{
			resetMoveSequence(false);

			Tween tween = getMoveYTweener(verticalWaitMoveAmout, verticalMoveTime * 2 * actionRate, true);

			moveSequence.Append(tween)
				.SetLoops(-1, LoopType.Yoyo)
				.SetEase(customEasingSet.easingList[0])
				.OnStart(() =>
				{
					float[] burstTimeLimits = getBubbleBurstLimitTimeArray("I");
					burstTimeLimit = burstTimeLimits[ChildIndex];
					burstEndAttackFunc += setAtackPatternC;
					startBurstCountProc();
				});

			moveSequence.Play();
		});
	}

	/// <summary>
	/// パターンJモード設定
	/// </summary>
	public void setPatternJ()
	{
		resetMoveSequence();	//以前のやつを消しておく

		setPatternJTween();

		moveSequence.Play();
	}
	/// <summary>
	/// パターンJトゥインー設定
	/// </summary>
	private void setPatternJTween()
	{
		//非アクティブなら送らない
		if (gameObject.activeSelf == false)
			return;
	}

	/// <summary>
	/// パターンKモード設定
	/// </summary>
	public void setPatternK()
	{
		resetMoveSequence();	//以前のやつを消しておく

		setPatternKTween();

		moveSequence.Play();
	}
	/// <summary>
	/// パターンKトゥインー設定
	/// </summary>
	private void setPatternKTween()
	{
		//非アクティブなら送らない
		if (gameObject.activeSelf == false)
			return;

		setExpansion();

		moveSequence.OnComplete(() =>
		{
			resetMoveSequence(false);

			Tween tween = getMoveYTweener(verticalWaitMoveAmout, verticalMoveTime * 2 * actionRate, true);

			moveSequence.Append(tween)
				.SetLoops(-1, LoopType.Yoyo)
				.SetEase(customEasingSet.easingList[0])
				.OnStart(() =>
				{
					float[] burstTimeLimits = getBubbleBurstLimitTimeArray("K");
					burstTimeLimit = burstTimeLimits[ChildIndex];
					burstEndAttackFunc += setAtackPatternC;
					startBurstCountProc();
				});

			moveSequence.Play();
		});
	}

	/// <summary>
	/// パターンLモード設定
	/// </summary>
	public void setPatternL()
	{
		resetMoveSequence();	//以前のやつを消しておく

		setPatternLTween();

		moveSequence.Play();
	}
	/// <summary>
	/// パターンLトゥインー設定
	/// </summary>
	private void setPatternLTween()
	{
		//非アクティブなら送らない
		if (gameObject.activeSelf == false)
			return;
	}

	/// <summary>
	/// パターンMモード設定
	/// </summary>
	public void setPatternM()
	{
		resetMoveSequence();	//以前のやつを消しておく

		setPatternMTween();

		moveSequence.Play();
	}
	/// <summary>
	/// パターンMトゥインー設定
	/// </summary>
	private void setPatternMTween()
	{
		//非アクティブなら送らない
		if (gameObject.activeSelf == false)
			return;

	}

	/// <summary>
	/// パターンNモード設定
	/// </summary>
	public void setPatternN()
	{
		resetMoveSequence();	//以前のやつを消しておく

		setPatternNTween();

		moveSequence.Play();
	}
	/// <summary>
	/// パターンNトゥインー設定
	/// </summary>
	private void setPatternNTween()
	{
		//非アクティブなら送らない
		if (gameObject.activeSelf == false)
			return;

		setExpansion();

		moveSequence.OnComplete(() =>
		{
			resetMoveSequence(false);

			// Pattern N's sequence opens with this interval, placed before the bob tween in the
			// looping sequence.
			moveSequence.AppendInterval(bubbleFirstWaitTime);

			Tween tween = getMoveYTweener(verticalWaitMoveAmout, verticalMoveTime*2*actionRate, true);

			moveSequence.Append(tween)
				.SetLoops(-1, LoopType.Yoyo)
				.SetEase(customEasingSet.easingList[0])
				.OnStart(() =>
				{
					float[] burstTimeLimits = getBubbleBurstLimitTimeArray("N");
					burstTimeLimit = burstTimeLimits[ChildIndex];
					burstEndAttackFunc += setAtackPatternC;
					startBurstCountProc();
				});

			moveSequence.Play();
		});
	}

	/// <summary>
	/// 泡の破裂してしまうまでの時間を計測する処理を開始する
	/// </summary>
	private void startBurstCountProc()
	{
		// Called from the bob OnStart. It restarts the count from zero and installs the per-frame
		// counter.
		burstTime = 0;
		isBurstTimeStart = true;
		updateBurstProcFunc = updateBurstCountProc;
	}

	/// <summary>
	/// 泡の破裂してしまうまでの時間を計測する処理の更新処理
	/// </summary>
	private void updateBurstCountProc()
	{
		//判定がtrueかどうか
		if (isBurstTimeStart == false)
		{
			return;
		}

		burstTime += Time.deltaTime;

		// The test uses <=, so reaching the limit exactly triggers the burst. Example: a 1.5 s
		// limit at 60 fps bursts after about 90 frames.
		if (burstTimeLimit <= burstTime)
		{
			setBurstEnd();
		}
	}

	/// <summary>
	/// Burstの終了時処理を設定する
	/// </summary>
	public void setBurstEnd()
	{
		// Public so it can be triggered from outside as well as by the timer. It refuses to run
		// after a burst or a death so the two end paths never both fire.
		if (updateBurstEndFunc != null || updateDeadFunc != null)
			return;

		//当たり判定消す
		col.enabled = false;

		//移動止める
		moveSequence.Pause();

		//消えているはずの攻撃をAppendしたりするのできれいにしておく
		resetMoveSequence(false);

		//攻撃
		if (burstEndAttackFunc != null)
		{
			// Queues the burst bullets into atkList before the Dead animation starts.
			burstEndAttackFunc();
		}

		AudioManager.playSe("Effect88");
		animators[MAIN].Play("Dead");
		// From here updateDead runs through this class's own Update rather than through
		// updateDeadFunc.
		updateBurstEndFunc = updateDead;
	}

	/// <summary>
	/// バブルの設置位置のバリエーションごとに破裂するまでの時間を取得する
	/// </summary>
	/// <param name="pattern"></param>
	/// <returns></returns>
	private float[] getBubbleBurstLimitTimeArray(string pattern)
	{
		float[] timeArray = new float[6];
		
		switch(pattern)
		{
			case "C":
				timeArray = new float[] { 2, 2, 1, 1, 2, 2 };
				break;
			case "E":
				timeArray = new float[] { 2.6f, 1.9f, 1.2f, 1f, 1.7f, 2.4f };
				break;
			case "F":
				timeArray = new float[] { 3, 2, 1, 1.5f, 2.5f, 3.5f };
				break;
			case "G":
				timeArray = new float[] { 3, 2, 1, 1.5f, 2.5f, 3.5f };
				break;
			case "G2":
				timeArray = new float[] { 2.9f, 1.8f, 1, 1.5f, 2.8f, 3f };
				break;
			case "I":
				timeArray = new float[] { 3, 2, 1, 1.5f, 2.5f, 3.5f };
				break;
			case "K":
				timeArray = new float[] { 2.2f, 1.6f, 1, 1.3f, 1.7f, 2.3f };
				break;
			case "N":
				timeArray = new float[] { 3, 2, 1, 1.5f, 2.5f, 3.5f };
				break;
		}

		return timeArray;
	}

	/// <summary>
	/// 死亡処理設定
	/// </summary>
	private void setDead()
	{
		// Runs at most once per bubble; a second lethal hit returns here.
		if (updateDeadFunc != null)
			return;

		base.setDead();

		//当たり判定消す
		col.enabled = false;

		animators[MAIN].Play("Dead");

		// The hit death plays a different sound from the timed burst in setBurstEnd.
		AudioManager.playSe("Effect112");

		updateDeadFunc = updateDead;
	}

	/// <summary>
	/// 死亡処理アップデート
	/// </summary>
	private void updateDead()
	{
		// Unity defers Destroy until the end of the frame, so clearing updateDeadFunc afterwards
		// still runs.
		deadTimer += Time.deltaTime;
		if(deadTimer > deadTime)
		{
			Destroy(gameObject);
			updateDeadFunc = null;
		}
	}

	/// <summary>
	/// ポップ状態アニメーション設定
	/// </summary>
	private void setAnimationPop()
	{
	}
	/// <summary>
	/// 待機状態アニメーション設定
	/// </summary>
	private void setAnimationWait()
	{
		animators[MAIN].Play("Wait");
	}

	/// <summary>
	/// 移動を開始する
	/// </summary>
	public void playMove()
	{
		// Plays the current moveSequence without rebuilding it, unlike the setPatternX methods.
		moveSequence.Play();
	}

	/// <summary>
	/// 衝突関数
	/// </summary>
	private void colliedBall()
	{
		//死判定なら
		if (getDead() == true)
		{
			//死亡処理設定
			setDead();
		}
	}
}
