/*
 * Drives one corner minion of a Boss_05 fight: it spawns offset from the parent boss, runs
 * scripted DOTween moves and dies with a burn effect once hits from a ball leave it dead. The
 * serialized index (0 to 3) picks the corner, so every position helper and pattern switches on it.
 * init must run first, because it stores the boss that getPopPos reads. After that, each public
 * setPatternX call resets moveSequence, appends this corner's steps through a private Tween helper
 * and plays it. Death runs through setDead and updateDead, which share deadTimer, burnObj and
 * updateDeadFunc.
 */
using UnityEngine;
using DG.Tweening;

public class Boss_05Child : BossStageEnemyBase
{
	/// <summary>
	/// Index into animators for the animator that every Play call in this class uses.
	/// </summary>
	private const int MAIN = 0;

	private Boss_05 boss;//親ボス

	[Header ("Boss_05Child")]
	[SerializeField]
	private PolygonCollider2D col;
	/// <summary>
	/// Collider outline used in the Pop pose; setAnimationPop writes it into path 0 of col.
	/// </summary>
	[SerializeField]
	private Vector2[] colPopPoint;
	/// <summary>
	/// Collider outline used in the Wait pose; setAnimationWait writes it into path 0 of col.
	/// </summary>
	[SerializeField]
	private Vector2[] colWaitPoint;

	private float deadTime = 0.6f;//死亡から消えるまでの時間
	[SerializeField]
	private GameObject burnPrefab;
	/// <summary>
	/// Created from burnPrefab on the first death, then reused on later deaths. It has no parent,
	/// so OnDisable and OnDestroy must hide or destroy it separately.
	/// </summary>
	private GameObject burnObj;
	private float deadTimer = 0;

	/// <summary>
	/// All the bound properties below are offsets from this point. With (0, 0.5): Normal gives x
	/// ±1.25 and y 1.75 / -0.75; InSide gives x ±1.0 and y 1.5 / -0.5; OutSide gives x ±1.5 and y
	/// 2.0 / -1.0; Contact gives x ±0.6 and y 1.1 / -0.1.
	/// </summary>
	private Vector2 defaultPos = new Vector2(0.0f, 0.5f);

	private float NormalLeft{get{return defaultPos.x - 1.25f;}}
	private float NormalTop{get{return defaultPos.y + 1.25f;}}
	private float NormalRight{get{return defaultPos.x + 1.25f;}}
	private float NormalBottom{get{return defaultPos.y - 1.25f;}}
	private float InSideLeft{get{return defaultPos.x - 1.0f;}}
	private float InSideTop{get{return defaultPos.y + 1.0f;}}
	private float InSideRight{get{return defaultPos.x + 1.0f;}}
	private float InSideBottom{get{return defaultPos.y - 1.0f;}}
	private float OutSideLeft{get{return defaultPos.x - 1.5f;}}
	private float OutSideTop{get{return defaultPos.y + 1.5f;}}
	private float OutSideRight{get{return defaultPos.x + 1.5f;}}
	private float OutSideBottom{get{return defaultPos.y - 1.5f;}}
	private float ContactLeft{get{return defaultPos.x - 0.6f;}}
	private float ContactTop{get{return defaultPos.y + 0.6f;}}
	private float ContactRight{get{return defaultPos.x + 0.6f;}}
	private float ContactBottom{get{return defaultPos.y - 0.6f;}}
	/// <summary>
	/// UnderTop works out to 0.5 - 0.25 = 0.25 and UnderBottom to 0.5 + 0.25 = 0.75, so UnderTop
	/// lies below UnderBottom.
	/// </summary>
	private float UnderTop{get{return defaultPos.y + -0.25f;}}
	private float UnderBottom{get{return defaultPos.y - -0.25f;}}

	[SerializeField]
	private int index;

	void Update()
	{
		// While paused, base.Update is skipped entirely, so nothing the base class does per frame
		// runs.
		if( pause() ) return;

		base.Update ();
	}

	void OnDisable()
	{
		// The burn effect is a separate root object, so hiding this child does not hide it; it has
		// to be switched off here.
		if( burnObj != null )
		{
			burnObj.SetActive( false );
		}
	}

	void OnDestroy()
	{
		base.OnDestroy ();

		if( burnObj != null )
		{
			Destroy( burnObj );
		}
	}

	public void init( Boss_05 boss )
	{
		// Instantiating the material gives this child its own copy, so flashing one child does not
		// tint the others that share the asset.
		setFlashMaterial( Instantiate( flashMaterial ) );

		base.setup();

		// Ball hits reach colliedBall through this hook, and it is the only path into setDead.
		colliedBallFunc = colliedBall;

		hpMax = 10;

		transform.localScale = Vector3.one;

		// The boss must be stored before setup runs, because getPopPos reads boss.transform.
		this.boss = boss;

		setup();
	}
	public void setup()
	{
		// Respawns the child at its corner beside the boss with full hp and the PopWait animation.
		// It is safe to call again after death, since it reactivates the object.
		transform.position = getPopPos();

		hp = hpMax;

		animators[MAIN].Play( "PopWait" );

		gameObject.SetActive( true );
	}
	private Vector3 getPopPos()
	{
		// Keeps this object's own z so the child does not take on the boss's depth. Example: a
		// boss at (0, 2) with index 2 gives (0.75, 1.25).
		Vector3 result = boss.transform.position;
		result.z = transform.position.z;
		switch( index )
		{
		case 0:
			result.x -= 0.75f;
			result.y += 0.75f;
			break;
		case 1:
			result.x += 0.75f;
			result.y += 0.75f;
			break;
		case 2:
			result.x += 0.75f;
			result.y -= 0.75f;
			break;
		case 3:
			result.x -= 0.75f;
			result.y -= 0.75f;
			break;
		}
		return result;
	}
	//===============================================================
	//	各パターンの動き
	//===============================================================
	public void setPop()
	{
		resetMoveSequence();

		// Unlike the other moves, this duration is not multiplied by actionRate, so it always
		// lasts 1 second.
		moveSequence.Append( getMoveYTweener( -3.5f, 1.0f, true ) );
		moveSequence.Play ();
	}
	public void setExpansion()
	{
		resetMoveSequence();
		// Moves to the corner slot over 0.5 * actionRate seconds, then switches to the Pop pose
		// and collider shape only after the move has finished.
		moveSequence.Append( getMoveTweener( getExpansionTargetPos(), 0.5f * actionRate ) );
		moveSequence.AppendCallback( setAnimationPop );
		moveSequence.Play ();
	}
	private Vector3 getExpansionTargetPos()
	{
		// Only x and y are overwritten, so z stays at the current value. Results: index 0 gives
		// (-1.25, 2.25), index 1 gives (1.25, 2.25), index 2 gives (1.25, -0.25) and index 3 gives
		// (-1.25, -0.25).
		Vector3 result = transform.position;
		switch( index )
		{
		case 0:
			result.x = NormalLeft;
			result.y = NormalTop + 0.5f;
			break;
		case 1:
			result.x = NormalRight;
			result.y = NormalTop + 0.5f;
			break;
		case 2:
			result.x = NormalRight;
			result.y = NormalBottom + 0.5f;
			break;
		case 3:
			result.x = NormalLeft;
			result.y = NormalBottom + 0.5f;
			break;
		}
		return result;
	}
	public void setPatternA()
	{
		resetMoveSequence();

		// The Tween helpers only append to moveSequence, so they must run after resetMoveSequence
		// and before Play. Every step after the first waits for the one before it; for example,
		// index 0 takes 0.5 + 2.0 + 1.0 = 3.5 seconds at actionRate 1, or 7 seconds at actionRate
		// 2.
		setPatternATween();

		moveSequence.Play ();
	}
	private void setPatternATween()
	{
		// An inactive child (dead or never spawned) gets no steps, so Play runs on an empty
		// sequence. Every pattern helper except K's makes this same check.
		if( !gameObject.activeSelf ) return;

		switch( index )
		{
		case 0:
			moveSequence.Append( getMoveXTweener( InSideLeft, 0.5f * actionRate ) );
			moveSequence.Append( getMoveXTweener( 0.0f, 2.0f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( OutSideLeft, 1.0f * actionRate ) );
			break;
		case 1:
			moveSequence.Append( getMoveXTweener( InSideRight, 0.5f * actionRate ) );
			moveSequence.Append( getMoveXTweener( 0.0f, 2.0f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( OutSideRight, 1.0f * actionRate ) );
			break;
		case 2:
			moveSequence.Append( getMoveXTweener( OutSideRight, 0.5f * actionRate ) );
			moveSequence.Append( getMoveXTweener( 0.0f, 0.5f * actionRate, true ) );
			// The lower corners leave downward to OutSideBottom (y -1.0), while the upper corners
			// end at OutSideLeft or OutSideRight.
			moveSequence.Append( getMoveYTweener( OutSideBottom, 1.5f * actionRate ) );
			break;
		case 3:
			moveSequence.Append( getMoveXTweener( OutSideLeft, 0.5f * actionRate ) );
			moveSequence.Append( getMoveXTweener( 0.0f, 0.5f * actionRate, true ) );
			moveSequence.Append( getMoveYTweener( OutSideBottom, 1.5f * actionRate ) );
			break;
		}
	}

	public void setPatternB()
	{
		resetMoveSequence();

		setPatternBTween();

		moveSequence.Play ();
	}
	private void setPatternBTween()
	{
		if( !gameObject.activeSelf ) return;

		switch( index )
		{
		case 0:
			moveSequence.Append( getMoveXTweener( 0.0f, 2.0f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( OutSideLeft, 1.0f * actionRate ) );
			break;
		case 1:
			moveSequence.Append( getMoveXTweener( 0.0f, 2.0f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( OutSideRight, 1.0f * actionRate ) );
			break;
		case 2:
			// The lower corners have a shorter first step (1.0 s instead of 2.0 s) before they
			// drop to y -1.0.
			moveSequence.Append( getMoveXTweener( 0.0f, 1.0f * actionRate, true ) );
			moveSequence.Append( getMoveYTweener( OutSideBottom, 1.5f * actionRate ) );
			break;
		case 3:
			moveSequence.Append( getMoveXTweener( 0.0f, 1.0f * actionRate, true ) );
			moveSequence.Append( getMoveYTweener( OutSideBottom, 1.5f * actionRate ) );
			break;
		}
	}
	public void setPatternC()
	{
		resetMoveSequence();

		setPatternCTween();

		moveSequence.Play ();
	}
	private void setPatternCTween()
	{
		if( !gameObject.activeSelf ) return;

		switch( index )
		{
		case 0:
			moveSequence.Append( getMoveXTweener( 0.0f, 1.0f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( InSideLeft, 0.75f * actionRate ) );
			break;
		case 1:
			moveSequence.Append( getMoveXTweener( 0.0f, 1.0f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( InSideRight, 0.75f * actionRate ) );
			break;
		case 2:
			// The lower corners wait 1.3 s instead of 1.0 s before returning to InSide x (±1.0).
			moveSequence.Append( getMoveXTweener( 0.0f, 1.3f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( InSideRight, 0.75f * actionRate ) );
			break;
		case 3:
			moveSequence.Append( getMoveXTweener( 0.0f, 1.3f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( InSideLeft, 0.75f * actionRate ) );
			break;
		}
	}
	public void setPatternD()
	{
		resetMoveSequence();

		setPatternDTween();

		moveSequence.Play ();
	}
	private void setPatternDTween()
	{
		if( !gameObject.activeSelf ) return;

		switch( index )
		{
		case 0:
			moveSequence.Append( getMoveXTweener( OutSideLeft, 1.0f * actionRate ) );
			moveSequence.Append( getMoveXTweener( 0.0f, 3.0f * actionRate, true ) );
			// The upper corners sink to UnderTop, which is y 0.25.
			moveSequence.Append( getMoveYTweener( UnderTop, 3.0f * actionRate ) );
			break;
		case 1:
			moveSequence.Append( getMoveXTweener( OutSideRight, 1.0f * actionRate ) );
			moveSequence.Append( getMoveXTweener( 0.0f, 3.0f * actionRate, true ) );
			moveSequence.Append( getMoveYTweener( UnderTop, 3.0f * actionRate ) );
			break;
		case 2:
			// The lower corners swing between NormalRight (x 1.25) and InSideRight (x 1.0) twice,
			// finishing on the InSide column.
			moveSequence.Append( getMoveXTweener( NormalRight, 1.25f * actionRate ) );
			moveSequence.Append( getMoveXTweener( 0.0f, 0.25f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( InSideRight, 1.25f * actionRate ) );
			moveSequence.Append( getMoveXTweener( 0.0f, 0.75f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( NormalRight, 1.25f * actionRate ) );
			moveSequence.Append( getMoveXTweener( 0.0f, 0.75f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( InSideRight, 1.25f * actionRate ) );
			break;
		case 3:
			moveSequence.Append( getMoveXTweener( NormalLeft, 1.25f * actionRate ) );
			moveSequence.Append( getMoveXTweener( 0.0f, 0.25f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( InSideLeft, 1.25f * actionRate ) );
			moveSequence.Append( getMoveXTweener( 0.0f, 0.75f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( NormalLeft, 1.25f * actionRate ) );
			moveSequence.Append( getMoveXTweener( 0.0f, 0.75f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( InSideLeft, 1.25f * actionRate ) );
			break;
		}
	}
	public void setPatternE()
	{
		resetMoveSequence();

		setPatternETween();

		moveSequence.Play ();
	}
	private void setPatternETween()
	{
		if( !gameObject.activeSelf ) return;

		switch( index )
		{
		case 0:
			// Only the upper corners move, rising to InSideTop (y 1.5); indices 2 and 3 append
			// nothing, so their sequence is empty.
			moveSequence.Append( getMoveYTweener( InSideTop, 2.0f * actionRate ) );
			break;
		case 1:
			moveSequence.Append( getMoveYTweener( InSideTop, 2.0f * actionRate ) );
			break;
		case 2:
			break;
		case 3:
			break;
		}
	}
	public void setPatternF()
	{
		resetMoveSequence();

		setPatternFTween();

		moveSequence.Play ();
	}
	private void setPatternFTween()
	{
		if( !gameObject.activeSelf ) return;

		switch( index )
		{
		case 0:
			// The upper corners alternate InSide and OutSide x three times: four 0.75 s moves and
			// three 0.5 s steps, 4.5 s at actionRate 1. The lower corners add one more 0.5 s step,
			// for 5.0 s.
			moveSequence.Append( getMoveXTweener( InSideLeft, 0.75f * actionRate ) );
			moveSequence.Append( getMoveXTweener( 0.0f, 0.5f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( OutSideLeft, 0.75f * actionRate ) );
			moveSequence.Append( getMoveXTweener( 0.0f, 0.5f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( InSideLeft, 0.75f * actionRate ) );
			moveSequence.Append( getMoveXTweener( 0.0f, 0.5f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( OutSideLeft, 0.75f * actionRate ) );
			break;
		case 1:
			moveSequence.Append( getMoveXTweener( InSideRight, 0.75f * actionRate ) );
			moveSequence.Append( getMoveXTweener( 0.0f, 0.5f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( OutSideRight, 0.75f * actionRate ) );
			moveSequence.Append( getMoveXTweener( 0.0f, 0.5f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( InSideRight, 0.75f * actionRate ) );
			moveSequence.Append( getMoveXTweener( 0.0f, 0.5f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( OutSideRight, 0.75f * actionRate ) );
			break;
		case 2:
			moveSequence.Append( getMoveXTweener( 0.0f, 0.5f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( OutSideRight, 0.75f * actionRate ) );
			moveSequence.Append( getMoveXTweener( 0.0f, 0.5f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( InSideRight, 0.75f * actionRate ) );
			moveSequence.Append( getMoveXTweener( 0.0f, 0.5f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( OutSideRight, 0.75f * actionRate ) );
			moveSequence.Append( getMoveXTweener( 0.0f, 0.5f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( InSideRight, 0.75f * actionRate ) );
			break;
		case 3:
			moveSequence.Append( getMoveXTweener( 0.0f, 0.5f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( OutSideLeft, 0.75f * actionRate ) );
			moveSequence.Append( getMoveXTweener( 0.0f, 0.5f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( InSideLeft, 0.75f * actionRate ) );
			moveSequence.Append( getMoveXTweener( 0.0f, 0.5f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( OutSideLeft, 0.75f * actionRate ) );
			moveSequence.Append( getMoveXTweener( 0.0f, 0.5f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( InSideLeft, 0.75f * actionRate ) );
			break;
		}
	}
	public void setPatternG()
	{
		resetMoveSequence();

		setPatternGTween();

		moveSequence.Play ();
	}
	private void setPatternGTween()
	{
		if( !gameObject.activeSelf ) return;
		
		switch( index )
		{
		case 0:
			moveSequence.Append( getMoveXTweener( 0.0f, 1.5f * actionRate, true ) );
			// The upper corners rise to OutSideTop (y 2.0) and finish at Contact x (±0.6).
			moveSequence.Append( getMoveYTweener( OutSideTop, 2.5f * actionRate ) );
			moveSequence.Append( getMoveXTweener( ContactLeft, 1.5f * actionRate ) );
			break;
		case 1:
			moveSequence.Append( getMoveXTweener( 0.0f, 1.5f * actionRate, true ) );
			moveSequence.Append( getMoveYTweener( OutSideTop, 2.5f * actionRate ) );
			moveSequence.Append( getMoveXTweener( ContactRight, 1.5f * actionRate ) );
			break;
		case 2:
			moveSequence.Append( getMoveXTweener( 0.0f, 1.5f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( OutSideRight, 1.0f * actionRate ) );
			moveSequence.Append( getMoveXTweener( 0.0f, 1.0f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( ContactRight, 1.5f * actionRate ) );
			break;
		case 3:
			moveSequence.Append( getMoveXTweener( 0.0f, 1.5f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( OutSideLeft, 1.0f * actionRate ) );
			moveSequence.Append( getMoveXTweener( 0.0f, 1.0f * actionRate, true ) );
			moveSequence.Append( getMoveXTweener( ContactLeft, 1.5f * actionRate ) );
			break;
		}
	}
	public void setPatternH()
	{
		resetMoveSequence();

		setPatternHTween();
		
		moveSequence.Play ();
	}
	private void setPatternHTween()
	{
		if( !gameObject.activeSelf ) return;

		// These four steps are the same for every index and run before the corner-specific return
		// to the Normal column.
		moveSequence.Append( getMoveXTweener( -0.7f, 1.0f * actionRate, true ) );
		moveSequence.Append( getMoveXTweener( 0.0f, 0.5f * actionRate, true ) );
		moveSequence.Append( getMoveXTweener( 1.4f, 2.0f * actionRate, true ) );
		moveSequence.Append( getMoveXTweener( 0.0f, 0.5f * actionRate, true ) );

		switch( index )
		{
		case 0:
			moveSequence.Append( getMoveXTweener( NormalLeft, 1.0f * actionRate ) );
			break;
		case 1:
			moveSequence.Append( getMoveXTweener( NormalRight, 1.0f * actionRate ) );
			break;
		case 2:
			moveSequence.Append( getMoveXTweener( NormalRight, 1.0f * actionRate ) );
			break;
		case 3:
			moveSequence.Append( getMoveXTweener( NormalLeft, 1.0f * actionRate ) );
			break;
		}
	}
	/// <summary>
	/// Places the child at its Contact-x / OutSide-y corner, for example (-0.6, 2.0) for index 0,
	/// in the Wait pose, and activates it. Nothing is played here; playMove starts the cleared
	/// sequence later.
	/// </summary>
	public void debugRepeatPatternH()
	{
		setAnimationWait();

		resetMoveSequence();
		
		Vector3 pos = transform.position;
		switch( index )
		{
		case 0:
			pos.x = ContactLeft;
			pos.y = OutSideTop;
			break;
		case 1:
			pos.x = ContactRight;
			pos.y = OutSideTop;
			break;
		case 2:
			pos.x = ContactRight;
			pos.y = OutSideBottom;
			break;
		case 3:
			pos.x = ContactLeft;
			pos.y = OutSideBottom;
			break;
		}
		transform.position = pos;
		
		gameObject.SetActive( true );
	}
	public void setPatternI()
	{
		resetMoveSequence();

		setPatternITween();
		
		moveSequence.Play ();
	}
	private void setPatternITween()
	{
		if( !gameObject.activeSelf ) return;
		
		// This first step is added for every index; the switch then sends the upper corners to y
		// 1.1 and the lower corners to y -0.1.
		moveSequence.Append( getMoveXTweener( 0.0f, 0.5f * actionRate, true ) );

		switch( index )
		{
		case 0:
			moveSequence.Append( getMoveYTweener( ContactTop, 1.5f * actionRate ) );
			break;
		case 1:
			moveSequence.Append( getMoveYTweener( ContactTop, 1.5f * actionRate ) );
			break;
		case 3:
			moveSequence.Append( getMoveYTweener( ContactBottom, 1.5f * actionRate ) );
			break;
		case 2:
			moveSequence.Append( getMoveYTweener( ContactBottom, 1.5f * actionRate ) );
			break;
		}
	}
	public void setPatternJ()
	{
		resetMoveSequence();

		setPatternJTween();

		moveSequence.Play ();
	}
	private void setPatternJTween()
	{
		if( !gameObject.activeSelf ) return;

		moveSequence.Append( getMoveYTweener( -0.5f, 1.0f * actionRate, true ) );
		
		switch( index )
		{
		case 0:
			moveSequence.Append( getMoveXTweener( OutSideLeft, 0.5f * actionRate ) );
			// The upper corners end at y 2.25 and the lower ones at y -0.25, the same heights as
			// the expansion slots, but at OutSide x (±1.5) instead of Normal x.
			moveSequence.Append( getMoveYTweener( NormalTop + 0.5f, 2.5f * actionRate ) );
			break;
		case 1:
			moveSequence.Append( getMoveXTweener( OutSideRight, 0.5f * actionRate ) );
			moveSequence.Append( getMoveYTweener( NormalTop + 0.5f, 2.5f * actionRate ) );
			break;
		case 2:
			moveSequence.Append( getMoveXTweener( OutSideRight, 0.5f * actionRate ) );
			moveSequence.Append( getMoveYTweener( NormalBottom + 0.5f, 1.0f * actionRate ) );
			break;
		case 3:
			moveSequence.Append( getMoveXTweener( OutSideLeft, 0.5f * actionRate ) );
			moveSequence.Append( getMoveYTweener( NormalBottom + 0.5f, 1.0f * actionRate ) );
			break;
		}
	}
	public void setPatternK()
	{
		resetMoveSequence();

		setPatternKTween();
		
		moveSequence.Play ();
	}
	private void setPatternKTween()
	{
		// K is the only pattern that acts on an inactive child: it revives the child instead of
		// skipping it.
		if( !gameObject.activeSelf ) setPatternKTweenNotActive();
		else setPatternKTweenActive();
	}
	private void setPatternKTweenActive()
	{
		switch( index )
		{
		case 0:
			// Dips to InSide x (±1.0), then settles on Normal x (±1.25), 0.5 s per step.
			moveSequence.Append( getMoveXTweener( InSideLeft, 0.5f * actionRate ) );
			moveSequence.Append( getMoveXTweener( NormalLeft, 0.5f * actionRate ) );
			break;
		case 1:
			moveSequence.Append( getMoveXTweener( InSideRight, 0.5f * actionRate ) );
			moveSequence.Append( getMoveXTweener( NormalRight, 0.5f * actionRate ) );
			break;
		case 2:
			moveSequence.Append( getMoveXTweener( InSideRight, 0.5f * actionRate ) );
			moveSequence.Append( getMoveXTweener( NormalRight, 0.5f * actionRate ) );
			break;
		case 3:
			moveSequence.Append( getMoveXTweener( InSideLeft, 0.5f * actionRate ) );
			moveSequence.Append( getMoveXTweener( NormalLeft, 0.5f * actionRate ) );
			break;
		}
	}
	private void setPatternKTweenNotActive()
	{
		animators[MAIN].Play( "PopWait" );

		// The target is read before the transform jumps to the boss, so it keeps this object's z.
		// The child then starts from the boss centre rather than from the getPopPos offset.
		Vector3 pos = getExpansionTargetPos();
		transform.position = boss.transform.position;
		// Turns the collider back on, because setDead switched it off; hp is refilled below for
		// the same reason.
		col.enabled = true;
		moveSequence.Append( getMoveTweener( pos, 0.5f * actionRate ) );
		moveSequence.AppendCallback( setAnimationPop );

		hp = hpMax;

		gameObject.SetActive( true );
	}
	//===============================================================
	//	死亡処理
	//===============================================================
	private void setDead()
	{
		// updateDeadFunc is non-null only while the death timer runs, so repeated hits during the
		// fade cannot restart it.
		if( updateDeadFunc != null ) return;

		base.setDead();

		col.enabled = false;

		animators[MAIN].Play( "Dead" );

		// Creates the effect only once and reuses it afterwards, placing it where this child died.
		if( burnObj == null ) burnObj = Instantiate( burnPrefab );
		burnObj.transform.position = transform.position;
		burnObj.SetActive( true );

		AudioManager.playSe ("Effect112");

		deadTimer = 0;
		updateDeadFunc = updateDead;
	}
	private void updateDead()
	{
		deadTimer += Time.deltaTime;
		// Strictly greater than 0.6 s; at 60 fps that is about 37 frames. Clearing updateDeadFunc
		// afterwards lets setDead run again after a K revive or a setup.
		if( deadTimer > deadTime )
		{
			burnObj.SetActive( false );
			gameObject.SetActive( false );
			updateDeadFunc = null;
		}
	}


	private void setAnimationPop()
	{
		animators[MAIN].Play( "Pop" );
		// Swaps the hit shape so the collider matches the Pop pose.
		col.SetPath( 0, colPopPoint );
	}
	private void setAnimationWait()
	{
		animators[MAIN].Play( "Wait" );
		col.SetPath( 0, colWaitPoint );
	}
	public void playMove()
	{
		// Plays whatever moveSequence currently holds without resetting it, for example the empty
		// sequence left by debugRepeatPatternH.
		moveSequence.Play();
	}
	private void colliedBall()
	{
		// Death is checked only when a ball hits, so hp reaching zero by any other means does not
		// trigger setDead here.
		if( getDead() ) setDead();
	}
}
