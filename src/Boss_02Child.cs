/*
 * Runs one body part of a boss that circles the boss's center on a 1.5-unit radius. setPop resets
 * health and position, then tweens the part out to its slot and starts an endless orbit. The slot
 * angle comes from index and worldId: eight slots 45° apart for worlds 01, 02 and 04, and six
 * slots 60° apart for world 03. setHide tweens the part back to the center and deactivates it.
 * setRevolveLoopFast restarts the orbit from the part's current angle. When a ball hit leaves the
 * part dead, setDead plays a death animation and a burn effect, and updateDead hides both after
 * deadTime; while updateDeadFunc is set, setPop, setHide and setDead return early.
 */
using UnityEngine;
using DG.Tweening;

/**
*
* Boss_02 body part
*
*/
public class Boss_02Child : BossStageEnemyBase
{

	#region properties
	//static constant
	private const int MAIN = 0;

	//reference
	private Boss_02 boss;

	[SerializeField]
	[Header("Boss_02Child")]
	private PolygonCollider2D col;
	[SerializeField]
	private GameObject burnPrefab;
	/// <summary>
	/// Created on the first death and reused for later deaths.
	/// </summary>
	private GameObject burnObj;
	/// <summary>
	/// Seconds from death until the part and its burn effect are hidden.
	/// </summary>
	private float deadTime = 1f;
	private float deadTimer;

	[SerializeField]
	private int index;
	#endregion
	// =========================================
	// public
	// =========================================
	/*
	* update
	*/
	new void Update ()
	{
		//ポーズ中は更新しない
		if ( pause() )
		{
			return;
		} 
		//body update
		base.Update();
	}
	/**
	* OnDestroy
	*/
	void OnDestroy()
	{
		//base destroy
		base.OnDestroy();

		//DeadEffect破棄
		if (burnObj != null)
		{
			// burnObj is instantiated with no parent, so it is destroyed here on its own.
			Destroy(burnObj);
		}
	}
	/*
	*	setup
	*/
	public void setup(Boss_02 boss, RuntimeAnimatorController anim, int index)
	{
		//create flash material
		this.boss = boss;
		// index must be set before any pop, because it selects the slot angle.
		this.index = index;
		animators[MAIN].runtimeAnimatorController = anim;
		// The part uses its own copy of flashMaterial, so changes made through it stay on this
		// part.
		setFlashMaterial( Material.Instantiate(this.flashMaterial) );

		//set func
		this.colliedBallFunc = colliedBall;
		// The collider starts disabled; setPop enables it again.
		collisionOff();

		//setup base
		setup();
	}
	/**
	* setPop
	*/
	public void setPop()
	{
		//death confirm
		if (updateDeadFunc != null)
		{
			// A dying part ignores pop requests until updateDead clears updateDeadFunc.
			return;
		}

		//reset param
		stopFlash();
		hp = hpMax;
		transform.localPosition = Vector3.zero;

		//reset setting sequence
		gameObject.SetActive(true);
		col.enabled = true;
		resetMoveSequence(false);

		//set move tween
		setPopTween();

		//play move
		this.moveSequence.Play();
	}
	/**
	*	setPopTween
	*/
	private void setPopTween()
	{
		// Worlds not listed get no tween, so the played sequence has nothing in it.
		switch (worldId)
		{
			case GameDataManager.WORLD_ID_01:
			case GameDataManager.WORLD_ID_02:
			case GameDataManager.WORLD_ID_04:
				setPopTweenPartsEight();
				break;
			case GameDataManager.WORLD_ID_03:
				setPopTweenPartsSix();
				break;
		}
	}
	/**
	*	setPopTweenPartsEight
	*/
	private void setPopTweenPartsEight()
	{
		// For example, index 0 in world 01 gives 45°, so the part first moves to about (1.06,
		// 1.06) before the callback hands it to the orbit.
		moveSequence.Append(getLocalMoveTweener(getCircleAnglePos(Vector3.zero, 1.5f, getAnglePartsEight()), 0.75f * actionRate,false));
		moveSequence.Append(getLocalMoveXTweener(0f, 1f * actionRate, true));
		moveSequence.AppendCallback(setRevolveLoop);
	}
	/**
	*	setPopTweenPartsSix
	*/
	private void setPopTweenPartsSix()
	{
		moveSequence.Append(getLocalMoveTweener(getCircleAnglePos(Vector3.zero, 1.5f, getAnglePartsSix()), 0.75f * actionRate,false));
		moveSequence.Append(getLocalMoveXTweener(0f, 1f * actionRate, true));
		moveSequence.AppendCallback(setRevolveLoop);
	}
	/**
	*	setRevolveLoop
	*/
	private void setRevolveLoop()
	{
		// The pop sequence is replaced by a looping orbit that takes 5 seconds per loop.
		resetMoveSequence(false);
		setRevolveLoopTween(5f);
		moveSequence.Play();
	}
	/**
	*	setRevolveLoopFast
	*/
	public void setRevolveLoopFast()
	{
		resetMoveSequence(false);
		// Gives the angle of the part around the boss in degrees, in the range -180 to 180. For
		// example, vec (0, -1.5) gives -90°. The orbit then restarts at 2.5 seconds per loop
		// instead of 5.
		Vector2 vec = transform.position - boss.transform.position;
		float rad = Mathf.Atan2(vec.y, vec.x);
		float angle = Mathf.Rad2Deg * rad;
		setRevolveLoopTween(angle, 2.5f);
		moveSequence.Play();
	}
	/**
	*	setRevolveLoopTween
	*/
	private void setRevolveLoopTween(float time)
	{
		// Worlds not listed start the orbit at 0°.
		float angle = 0;
		switch (worldId)
		{
			case GameDataManager.WORLD_ID_01:
			case GameDataManager.WORLD_ID_02:
			case GameDataManager.WORLD_ID_04:
				angle = getAnglePartsEight();
				break;
			case GameDataManager.WORLD_ID_03:
				angle = getAnglePartsSix();
				break;
		}
		setRevolveLoopTweenParts(angle,time);
	}
	private void setRevolveLoopTween(float angle, float time)
	{
		// Both branches run the same call; worlds that are not listed get no orbit.
		switch (worldId)
		{
			case GameDataManager.WORLD_ID_01:
			case GameDataManager.WORLD_ID_02:
			case GameDataManager.WORLD_ID_04:
				setRevolveLoopTweenParts(angle, time);
				break;
			case GameDataManager.WORLD_ID_03:
				setRevolveLoopTweenParts(angle, time);
				break;
		}
	}
	/**
	*	setRevolveLoopTweenParts
	*/
	private void setRevolveLoopTweenParts(float startAngle, float time)
	{
		// The part snaps to the start point. SetLoops(-1) applies to the whole sequence, so it
		// repeats until the next resetMoveSequence.
		transform.localPosition = getCircleAnglePos(Vector3.zero, 1.5f, startAngle);
		moveSequence.Append(getLocalPathTweener(getCircleMotion(Vector3.zero, 1.5f, 8, startAngle - 45, 45,true),time,PathType.CatmullRom,false))
			.SetLoops(-1);
	}
	/**
	*	getAnglePartsEight
	*/
	private float getAnglePartsEight()
	{
		float angle = 0;
		// An index outside 0–7 gives 0°, the same slot as index 4.
		switch(index)
		{
			case 0:
				angle = 45f;//右上
				break;
			case 1:
				angle = 315f;//右下
				break;
			case 2:
				angle = 225f;//左下
				break;
			case 3:
				angle = 135f;//左上
				break;
			case 4:
				angle = 0f;//右
				break;
			case 5:
				angle = 180f;//左
				break;
			case 6:
				angle = 90f;//上
				break;
			case 7:
				angle = 270f;//下
				break;
		}
		return angle;
	}
	/**
	*	getAnglePartsSix
	*/
	private float getAnglePartsSix()
	{
		float angle = 0;
		// An index outside 0–5, including 6 and 7, gives 0°.
		switch(index)
		{
			case 0:
				angle = 60f;//右上
				break;
			case 1:
				angle = 300f;//右下
				break;
			case 2:
				angle = 240f;//左下
				break;
			case 3:
				angle = 120f;//左上
				break;
			case 4:
				angle = 0f;//右
				break;
			case 5:
				angle = 180f;//左
				break;
		}
		return angle;
	}
	/**
	*	playPresetnSe
	*/
	private void playPresetnSe()
	{
		AudioManager.playSe("Effect68");

	}
	/**
	* setHide
	*/
	public void setHide()
	{
		//death confirm
		if ( updateDeadFunc != null )
		{
			return;
		}
		//reset setting sequence
		resetMoveSequence(false);

		//set move tween
		setHideTween();

		//play move
		moveSequence.Play();
	}
	/**
	*	setHideTween
	*/
	private void setHideTween()
	{
		// The part returns to the center first, and only then is it deactivated.
		moveSequence.Append(getLocalMoveTweener(Vector3.zero, 0.75f * actionRate,false));
		moveSequence.AppendCallback(activeOff);
	}
	/**
	* stopMove
	*/
	public void stopMove()
	{
		resetMoveSequence(false);
	}
	/**
	* setDead
	*/
	private void setDead()
	{
		//death confirm
		if (updateDeadFunc != null)
		{
			return;
		}
		//base
		base.setDead();
		// With the collider off, a dying part can take no more ball hits.
		collisionOff();

		//extend animation
		animators[MAIN].Play( "Dead" );

		//burn off effect
		if (burnObj == null)
		{
			burnObj = Instantiate(burnPrefab);
		}
		// The shared burn object is moved to this part's current world position on each death.
		burnObj.transform.position = this.transform.position;
		burnObj.SetActive(true);

		//play se
		AudioManager.playSe( "Effect112" );

		//start timer
		deadTimer = 0;

		//set func
		updateDeadFunc = this.updateDead;
	}
	/**
	*	updateDead
	*/
	private void updateDead()
	{
		deadTimer += Time.deltaTime;
		// With deadTime 1 and frames of 0.016 s, the timer first passes 1 on frame 63 (1.008).
		if (deadTimer > deadTime)
		{
			//death effect off
			burnObj.SetActive(false);

			//inactive
			gameObject.SetActive(false);

			//remove func
			updateDeadFunc = null;
		} 

	}
	/**
	*	activeOn
	*/
	private void activeOn()
	{
		gameObject.SetActive(true);
	}
	/**
	*	activeOff
	*/
	private void activeOff()
	{
		gameObject.SetActive(false);
	}
	/**
	*	collisionOn
	*/
	private void collisionOn()
	{
		col.enabled = true;
	}
	/**
	*	collisionOff
	*/
	private void collisionOff()
	{
		col.enabled = false;
	}
	/**
	*	playMove
	*/
	public void playMove()
	{
		this.moveSequence.Play();
	}

	// =========================================
	// delegate function
	// =========================================
	/**
	*	colliedBall
	*/
	private void colliedBall()
	{
		//ボールに衝突時に体力０なら死亡処理
		if ( getDead() )
		{
			// Death runs only when getDead reports true after a ball hit.
			setDead();
		}
	} 

}
