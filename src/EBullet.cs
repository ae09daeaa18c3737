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
	private UnityEngine.Events.UnityAction updateAnimFunc;
    
	private int animStateStep;
    
	private float animTime;
    
	private float timer;
    
	[SerializeField]
	private CircleCollider2D burnCircleCol;
    
	[SerializeField]
	private Sprite EballImageAfter;
    
	private EBullet.EBulletState state;
    
	private bool isReflectFlipper;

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
    
    private Vector2 initDir = Vector2.down;

	public bool IsReflectFlipperCheck
	{
		get
		{
			return isReflectFlipper;
		}
	}
    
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
		int num = this.animStateStep;
		if (num != 0)
		{

		}
		else
		{
			if (this.timer >= 1f)
			{
				this.setState(EBullet.EBulletState.StunEnd);
			}
		}
	}
    
	private void updateStunEndAnimation()
	{
		int num = this.animStateStep;
		if (num != 0)
		{
			if (num == 1)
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
			if (this.IsPlayAnimationByName("StunEnd"))
			{
				this.animTime = this.getAnimationLength();
    
				++this.animStateStep;
			}
		}
	}
    
	private void updateDeadAnimation()
	{
		int num = this.animStateStep;
		if (num != 0)
		{
			if (num == 1)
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
			if (this.IsPlayAnimationByName("Dead"))
			{
				this.animTime = this.getAnimationLength();
    
				++this.animStateStep;
			}
		}
	}
    
	private void updateDisappearAnimation()
	{
		int num = this.animStateStep;
		if (num != 0)
		{
			if (num == 1)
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
			if (this.IsPlayAnimationByName("Disappear"))
			{
				this.animTime = this.getAnimationLength();
    
				++this.animStateStep;
			}
		}
	}
    
	public void bulletInit(Vector2 startPos, float angle = 0f, bool isAim = false, float initVelocity = 5f)
	{
		Vector3 position = base.transform.position;
		position.x = startPos.x;
		position.y = startPos.y;
		base.transform.position = position;
		float d = angle;
		Vector2 vector = Vector2.down;
		if (isAim)
		{
			Transform player = Camera.main.transform.Find("Player");
			if (player != null)
			{
				GameObject gameObject = player.gameObject;
				Vector2 vector2 = gameObject.transform.position;
				float aimDeg = this.GetAimDeg(startPos, vector2);
				d += aimDeg;
				vector = (vector2 - startPos).normalized;
			}
		}
		Debug.DrawRay(startPos, vector * 2f, Color.green, 1.5f);
		Quaternion rotation = Quaternion.AngleAxis(d, Vector3.forward);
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
		if (velocity.y < 0f)
		{
			this.isFlipper = false;
			base.afterImage.setCreate(false);
		}
		bool flag = true;
		bool flag2 = false;
		bool flag3 = false;
		bool flag4 = false;
		bool flag5 = false;
		this.isFlipper = false;
		int layer = other.gameObject.layer;
		if (layer == 11)
		{
			flag2 = true;
		}
		else
		{
			if (other.gameObject.name.Contains("Flipper"))
			{
				if (this.gameObject.layer == 20)
				{
					this.gameObject.layer = 19;
					foreach (Transform current in (from transform in base.GetComponentsInChildren<Transform>(true)
					select transform).ToList<Transform>())
					{
						current.gameObject.layer = 19;
					}
				}
				this.isReflectFlipper = true;
				velocity = this.colliedFlipper(velocity, other);
				AudioManager.playSe("Effect1");
				flag3 = true;
				flag = false;
			}
			else
			{
				if (layer == 18 || layer == 10)
				{
					flag5 = true;
					flag2 = true;
				}
				else
				{
					if (layer == 23)
					{
						GMSwitch component = other.gameObject.GetComponent<GMSwitch>();
						if (component != null)
						{
							flag2 = true;
						}
						MovingWall component2 = other.gameObject.GetComponent<MovingWall>();
						if (component2 != null)
						{
							flag2 = true;
						}
						Bumper component3 = other.gameObject.GetComponent<Bumper>();
						if (component3 != null)
						{
							flag2 = true;
						}
						GMTreBase component4 = other.gameObject.GetComponent<GMTreBase>();
						if (component4 != null)
						{
							flag2 = true;
						}
					}
					else
					{
						if (layer == 13)
						{
							flag2 = true;
						}
						else
						{
							if (layer == 0 || layer == 12)
							{
								flag2 = true;
							}
						}
					}
				}
			}
		}
		if (!this.IsReflectFlipperCheck && !flag5)
		{
			return;
		}
		if (this.state != EBullet.EBulletState.Dead)
		{
			if (flag2)
			{
				flag4 = true;
				flag = false;
				if (flag5)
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
		if (flag)
		{
			velocity = this.CalcVecChange(velocity);
		}
		velocity = this.adjustVelocityDefault(velocity);
		if (flag3)
		{
			bool flipperMoveState = GamePlayer.getFlipperMoveState();
			this.flipCnt = 5;
			velocity = this.adjustVelocityHitFlipper(velocity, base.oldVelocity, other, flipperMoveState);
		}
		if (flag4)
		{
			velocity = Vector2.zero;
		}
		base.Velocity = velocity;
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
	
	public float GetAimDeg(Vector2 myPos, Vector2 targetPos)
	{
		Vector2 vector = targetPos - myPos;
		float num = Mathf.Atan2(vector.y, vector.x);
		return 57.29578f * num + 90f;
	}
    
	private float getAnimationLength()
	{
		int layerIndex = this.mainAnim.GetLayerIndex("Base Layer");
		return this.mainAnim.GetCurrentAnimatorStateInfo(layerIndex).length;
	}
    
	private bool IsPlayAnimationByName(string animationName)
	{
		int layerIndex = this.mainAnim.GetLayerIndex("Base Layer");
		return this.mainAnim.GetCurrentAnimatorStateInfo(layerIndex).IsName(animationName);
	}

}
