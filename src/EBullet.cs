/*
 * Drives one enemy bullet, built on BallBase, through a state machine: setState swaps the
 * per-frame handler updateAnimFunc, plays the matching Animator state and resets the shared timer,
 * animTime and animStateStep. bulletInit places and aims the bullet and enters Pop, which launches
 * it on the second Update and moves to Default. Stun holds the bullet still for one second before
 * StunEnd, while StunEnd, Dead and Disappear each wait for their Animator clip to start, then for
 * its length, and destroy the GameObject. Collisions only end or bounce the bullet once a flipper
 * has reflected it or it hits a ball. The bullet registers with GameEnemyMgr in Start and
 * unregisters in OnDestroy.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;


public class EBullet : BallBase
{
	
    private static readonly int hashDefault = Animator.StringToHash("Defalut");
    private static readonly int hashDead = Animator.StringToHash("Dead");
    private static readonly int hashStun = Animator.StringToHash("Stun");
    private static readonly int hashStunEnd = Animator.StringToHash("StunEnd");
    private static readonly int hashReflected = Animator.StringToHash(" Reflected");
	
    private static readonly int hashDisappear = Animator.StringToHash("Disappear");
	
    public enum EBulletState {
       Default,
       Stun,
       StunEnd,
       Dead,
       Disapear,
        Pop,
	}
	/// <summary>
	/// Handler for the current state, invoked by Update each frame unless the game is paused.
	/// </summary>
	private UnityEngine.Events.UnityAction updateAnimFunc;
    
	/// <summary>
	/// Sub-step inside the current state; setState resets it to 0.
	/// </summary>
	private int animStateStep;
    
	/// <summary>
	/// Length in seconds of the end clip, read once the Animator has entered it.
	/// </summary>
	private float animTime;
    
	private float timer;
    
	[SerializeField]
	private CircleCollider2D burnCircleCol;
    
	[SerializeField]
	private Sprite EballImageAfter;
    
	private EBullet.EBulletState state;
    
	private bool isReflectFlipper;

	/// <summary>
	/// While true, Update forces the velocity to zero and OnTriggerStay2D stuns the player on
	/// contact.
	/// </summary>
	public bool isStunProc;    
	public Animator mainAnim
	{
		get
		{
			return m_animList[0];
		}
	}

	[SerializeField]
	private float m_initVelocity = 5f;

	public float InitVelocity
	{
		get
		{
			return m_initVelocity;
		}
		set
		{
			m_initVelocity = value;
		}
	}
    
    /// <summary>
    /// Launch direction applied at Pop step 1; bulletInit replaces it.
    /// </summary>
    private Vector2 initDir = Vector2.down;

	public bool IsReflectFlipperCheck
	{
		get
		{
			return isReflectFlipper;
		}
	}
    
	/// <summary>
	/// The bullet starts motionless, with its collider off and in the Pop state, so it cannot hit
	/// anything before it launches.
	/// </summary>
	private void Awake()
	{
		base.Awake();
		base.Velocity = Vector2.zero;
		base.oldVelocity = base.Velocity;
		if (this.burnCircleCol != null)
		{
			this.burnCircleCol.enabled = false;
			this.burnCircleCol.gameObject.SetActive(false);
		}
		this.isFlipper = false;
		this.isReflectFlipper = false;
		base.col2d.enabled = false;
		this.isStunProc = false;
		this.updateAnimFunc = new UnityEngine.Events.UnityAction(this.updatePopAnimation);
		this.animStateStep = 0;
		this.state = EBullet.EBulletState.Pop;
	}
    
	private void Start()
	{
		base.Start();
		GameEnemyMgr.Instance.AddBulletList(base.gameObject);
		base.afterImageSprite = this.EballImageAfter;
		if (null != base.afterImage)
		{
			base.afterImage.setSprite(2, base.afterImageSprite);
		}
	}
    
	/// <summary>
	/// Resetting timer, animTime and animStateStep here means every state handler starts from step
	/// 0 with a zero timer.
	/// </summary>
	public void setState(EBullet.EBulletState setState)
	{
		this.timer = 0f;
		this.animTime = 0f;
		this.animStateStep = 0;
		switch (setState)
		{
		case EBullet.EBulletState.Pop:
			this.setStatePop();
			break;
		case EBullet.EBulletState.Default:
			this.setStateDefault();
			break;
		case EBullet.EBulletState.Stun:
			this.setStateStun();
			break;
		case EBullet.EBulletState.StunEnd:
			this.setStateStunEnd();
			break;
		case EBullet.EBulletState.Dead:
			this.setStateDead();
			break;
		case EBullet.EBulletState.Disapear:
			this.setStateDisapper();
			break;
		}
	}
    
	private void setStatePop()
	{
		this.state = EBullet.EBulletState.Pop;
		this.updateAnimFunc = new UnityEngine.Events.UnityAction(this.updatePopAnimation);
	}
    
	private void setStateDefault()
	{
		this.state = EBullet.EBulletState.Default;
		this.mainAnim.Play(EBullet.hashDefault);
		this.updateAnimFunc = new UnityEngine.Events.UnityAction(this.updateDefaultAnimation);
	}
    
	private void setStateStun()
	{
		Velocity = (Vector3.zero);
		// Both the transform scale and the collider size grow by 1.3, so a size of 1 becomes 1.3,
		// and each further stun multiplies again.
		col2d.transform.localScale *= 1.3f ;
		col2d.size *= 1.3f;
		this.isStunProc = true;
		this.mainAnim.Play(EBullet.hashStun);
		base.afterImage.gameObject.SetActive(false);
		this.state = EBullet.EBulletState.Stun;
		this.updateAnimFunc = new UnityEngine.Events.UnityAction(this.updateStunAnimation);
	}
    
	private void setStateStunEnd()
	{
		base.Velocity = (Vector3.zero);
		base.col2d.enabled = false;
		this.mainAnim.Play(EBullet.hashStunEnd);
		base.afterImage.gameObject.SetActive(false);
		this.state = EBullet.EBulletState.StunEnd;
		this.updateAnimFunc = new UnityEngine.Events.UnityAction(this.updateStunEndAnimation);
	}
    
	private void setStateDead()
	{
		base.col2d.enabled = false;
		this.burnCircleCol.isTrigger = true;
		base.Velocity = (Vector3.zero);
		base.oldVelocity = base.Velocity;
		this.mainAnim.Play(EBullet.hashDead);
		base.afterImage.gameObject.SetActive(false);
		this.state = EBullet.EBulletState.Dead;
		this.updateAnimFunc = new UnityEngine.Events.UnityAction(this.updateDeadAnimation);
	}
    
	private void setStateDisapper()
	{
		base.col2d.enabled = false;
		base.Velocity = (Vector3.zero);
		base.oldVelocity = base.Velocity;
		this.mainAnim.Play(EBullet.hashDisappear);
		base.afterImage.gameObject.SetActive(false);
		this.state = EBullet.EBulletState.Disapear;
		this.updateAnimFunc = new UnityEngine.Events.UnityAction(this.updateDisappearAnimation);
	}
    
	private void OnDestroy()
	{
		base.OnDestroy();
		GameEnemyMgr.Instance.RemoveBulletList(base.gameObject);
	}
    
	private void Update()
	{
		this.isAlive = true;
		// The velocity is zeroed before the pause check, so a stunned or disappearing bullet stays
		// still even while paused; the handler is skipped when paused, so its timers do not
		// advance.
		base.Update();

		if (isStunProc || state == EBullet.EBulletState.Disapear)
		{
			Velocity = Vector2.zero;
		}
		if (GameSystem.instance.GetGameStatus() == GameSystem.GameState.PAUSE)
		{
			return;
		}
		this.updateAnimFunc.Invoke();
	}
    
	private void FixedUpdate()
	{
		this.isAlive = true;
		base.FixedUpdate();
	}
    
	/// <summary>
	/// Step 0 only advances, so the launch happens on the second Update after Pop; with initDir
	/// (0,-1) and InitVelocity 5 the bullet leaves at (0,-5).
	/// </summary>
	private void updatePopAnimation()
	{
		switch (this.animStateStep)
		{
		case 0:
			this.animStateStep++;
			break;
		case 1:
			this.Velocity = this.initDir * this.InitVelocity;
			this.oldVelocity = this.Velocity;
			this.col2d.enabled = true;
			this.animStateStep = 0;
			this.setState(EBullet.EBulletState.Default);
			break;
		}
	}
    
	private void updateDefaultAnimation()
	{
	}
    
	private void updateStunAnimation()
	{
		this.timer += Time.deltaTime;
		if (this.animStateStep != 0)
		{

		}
		else
		{
			// animStateStep stays 0 in this state, so only the one-second timer decides when
			// StunEnd begins.
			if (this.timer >= 1f)
			{
				this.setState(EBullet.EBulletState.StunEnd);
			}
		}
	}
    
	private void updateStunEndAnimation()
	{
		if (this.animStateStep != 0)
		{
			if (this.animStateStep == 1)
			{
    
				this.timer += Time.deltaTime;
				if (this.timer >= this.animTime)
				{
					UnityEngine.Object.Destroy(base.gameObject);
				}
			}
		}
		else
		{
			// Step 0 polls until the Animator reports the "StunEnd" state and then records its
			// length; step 1 adds deltaTime until that length is reached. The timer does not run
			// while polling, so the total wait is the polling frames plus the clip length.
			if (this.IsPlayAnimationByName("StunEnd"))
			{
				this.animTime = this.getAnimationLength();
    
				++this.animStateStep;
			}
		}
	}
    
	private void updateDeadAnimation()
	{
		if (this.animStateStep != 0)
		{
			if (this.animStateStep == 1)
			{
    
				this.timer += Time.deltaTime;
				if (this.timer >= this.animTime)
				{
					UnityEngine.Object.Destroy(base.gameObject);
				}
			}
		}
		else
		{
			// Same two steps as StunEnd, keyed to the "Dead" state.
			if (this.IsPlayAnimationByName("Dead"))
			{
				this.animTime = this.getAnimationLength();
    
				++this.animStateStep;
			}
		}
	}
    
	private void updateDisappearAnimation()
	{
		if (this.animStateStep != 0)
		{
			if (this.animStateStep == 1)
			{
    
				this.timer += Time.deltaTime;
				if (this.timer >= this.animTime)
				{
					UnityEngine.Object.Destroy(base.gameObject);
				}
			}
		}
		else
		{
			// Same two steps as StunEnd, keyed to the "Disappear" state.
			if (this.IsPlayAnimationByName("Disappear"))
			{
				this.animTime = this.getAnimationLength();
    
				++this.animStateStep;
			}
		}
	}
    
	/// <summary>
	/// angle is in degrees and rotates Vector2.down about Z, so angle 0 without aiming fires
	/// straight down. With isAim, the player is looked up as a child named "Player" of the main
	/// camera, and the angle toward it is added; if no such child exists, the aim is skipped.
	/// </summary>
	public void bulletInit(Vector2 startPos, float angle = 0f, bool isAim = false, float initVelocity = 5f)
	{
		Vector3 position = base.transform.position;
		position.x = startPos.x;
		position.y = startPos.y;
		base.transform.position = position;
		float deg = angle;
		Vector2 rayDir = Vector2.down;
		if (isAim)
		{
			Transform player = Camera.main.transform.Find("Player");
			if (player != null)
			{
				Vector2 playerPos = player.gameObject.transform.position;
				deg += this.GetAimDeg(startPos, playerPos);
				rayDir = (playerPos - startPos).normalized;
			}
		}
		// rayDir is used only for this debug ray, which shows in the Scene view for 1.5 seconds.
		Debug.DrawRay(startPos, rayDir * 2f, Color.green, 1.5f);
		Quaternion rotation = Quaternion.AngleAxis(deg, Vector3.forward);
		Vector2 initDir = rotation * Vector2.down;
		this.InitVelocity = initVelocity ;
		this.initDir = initDir;
		this.col2d.enabled = false;
		base.spriteRendere.color = Color.white;
		this.isReflectFlipper = false;
		this.col2d.enabled = true;
		this.isStunProc = false;
		this.setState(EBullet.EBulletState.Pop);
	}
    

	/// <summary>
	/// Only a stunned bullet reacts, and only to objects whose name contains "Character": it stuns
	/// the player and then plays its own end.
	/// </summary>
	private void OnTriggerStay2D(Collider2D other)
	{
		if (isStunProc &&
			other.gameObject.name.Contains("Character"))
		{
			GamePlayer.setPlayerState(PlayerCharacter.PlayerState.Stun);
			setState(EBullet.EBulletState.StunEnd);
		}
		
	}
	private void OnCollisionEnter2D(Collision2D other)
	{
		Vector2 velocity = base.Velocity;
		// A downward-moving bullet stops creating afterimages.
		if (velocity.y < 0f)
		{
			this.isFlipper = false;
			base.afterImage.setCreate(false);
		}
		bool isBounce = true;
		bool isFatalHit = false;
		bool isFlipperHit = false;
		bool isFinished = false;
		bool isBallHit = false;
		this.isFlipper = false;
		int layer = other.gameObject.layer;
		// A hit on layer 11 ends the bullet at once.
		if (layer == 11)
		{
			isFatalHit = true;
		}
		else
		{
			if (other.gameObject.name.Contains("Flipper"))
			{
				// On a flipper hit, the bullet moves from layer 20 to 19, together with every
				// child, including inactive ones, so later contacts use the new layer.
				if (this.gameObject.layer == 20)
				{
					this.gameObject.layer = 19;
					foreach (Transform child in (from transform in base.GetComponentsInChildren<Transform>(true)
					select transform).ToList<Transform>())
					{
						child.gameObject.layer = 19;
					}
				}
				// Once reflected, the bullet counts later fatal hits; before that it ends only on
				// balls.
				this.isReflectFlipper = true;
				velocity = this.colliedFlipper(velocity, other);
				AudioManager.playSe("Effect1");
				isFlipperHit = true;
				isBounce = false;
			}
			else
			{
				// Balls and the player's inner layer make the bullet disappear rather than die.
				if (layer == (int)LAYER_TAG.PLAYERINSIDE || layer == (int)LAYER_TAG.BALL)
				{
					isBallHit = true;
					isFatalHit = true;
				}
				else
				{
					// On layer 23, only objects carrying one of these four components are fatal;
					// anything else on that layer makes the bullet bounce.
					if (layer == 23)
					{
						if (other.gameObject.GetComponent<GMSwitch>() != null)
						{
							isFatalHit = true;
						}
						if (other.gameObject.GetComponent<MovingWall>() != null)
						{
							isFatalHit = true;
						}
						if (other.gameObject.GetComponent<Bumper>() != null)
						{
							isFatalHit = true;
						}
						if (other.gameObject.GetComponent<GMTreBase>() != null)
						{
							isFatalHit = true;
						}
					}
					else
					{
						if (layer == 13)
						{
							isFatalHit = true;
						}
						else
						{
							if (layer == 0 || layer == 12)
							{
								isFatalHit = true;
							}
						}
					}
				}
			}
		}
		// An unreflected bullet that has not hit a ball leaves this method without changing its
		// velocity.
		if (!this.IsReflectFlipperCheck && !isBallHit)
		{
			return;
		}
		// A bullet that is already Dead is not killed again, though its velocity is still zeroed
		// below.
		if (this.state != EBullet.EBulletState.Dead)
		{
			if (isFatalHit)
			{
				isFinished = true;
				isBounce = false;
				if (isBallHit)
				{
					this.Disappear();
				}
				else
				{
					AudioManager.playSe("Effect106");
					this.Dead();
				}
			}
		}
		if (isBounce)
		{
			// Only a non-fatal hit on something other than a flipper bounces.
			velocity = this.CalcVecChange(velocity);
		}
		velocity = this.adjustVelocityDefault(velocity);
		if (isFlipperHit)
		{
			bool flipperMoveState = GamePlayer.getFlipperMoveState();
			// flipCnt is set to 5 before the velocity is adjusted for the flipper's motion, using
			// the velocity from before the hit.
			this.flipCnt = 5;
			velocity = this.adjustVelocityHitFlipper(velocity, base.oldVelocity, other, flipperMoveState);
		}
		if (isFinished)
		{
			velocity = Vector2.zero;
		}
		base.Velocity = velocity;
		// oldVelocity is kept equal to the final velocity, so the next flipper hit adjusts from
		// it.
		base.oldVelocity = base.Velocity;
	}
	
	public void Dead()
	{
		this.setState(EBullet.EBulletState.Dead);
	}
    
	public void Disappear()
	{
		this.setState(EBullet.EBulletState.Disapear);
	}

	public void Stun()
	{
		this.setState(EBullet.EBulletState.Stun);
	}
	
	/// <summary>
	/// Atan2 gives radians, and 57.29578 converts them to degrees. The +90 offset is needed because
	/// rotation 0 points down: a target straight below gives -90 + 90 = 0, and one directly to the
	/// right gives 0 + 90 = 90, which turns down into right.
	/// </summary>
	public float GetAimDeg(Vector2 myPos, Vector2 targetPos)
	{
		Vector2 toTarget = targetPos - myPos;
		return 57.29578f * Mathf.Atan2(toTarget.y, toTarget.x) + 90f;
	}
    
	private float getAnimationLength()
	{
		int layerIndex = this.mainAnim.GetLayerIndex("Base Layer");
		// Reads the length of whatever state "Base Layer" is in, so callers check the state's name
		// first.
		return this.mainAnim.GetCurrentAnimatorStateInfo(layerIndex).length;
	}
    
	private bool IsPlayAnimationByName(string animationName)
	{
		int layerIndex = this.mainAnim.GetLayerIndex("Base Layer");
		return this.mainAnim.GetCurrentAnimatorStateInfo(layerIndex).IsName(animationName);
	}

}
