/*
 * Drives the player sprite's look and status in a Unity scene: setup loads this character's
 * sprites and sorts them into six frame-list dictionaries by category and image id, then
 * resetState starts the idle animation. Each unpaused frame, Update runs an optional state routine
 * (only Slow sets one), shortens a running stun from touch drag, and then runs the current
 * animation routine. The animation routines form a small state machine, handing off to one another
 * by swapping animationUpdateFunc. setState and beam collisions switch the status, which also
 * locks or unlocks the flippers through GamePlayer and sets whether chackMove allows movement.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerCharacter : MonoBehaviour {

	#region SerializeField members.

	/// <summary>
	/// Scaled by getPlayerCharacterSize and read through colliderWidth.
	/// </summary>
	[SerializeField] private BoxCollider2D collider = null;
	public float colliderWidth { get { return collider.size.x; }}
	[SerializeField] private SpriteRenderer spriteRendere = null;
	[SerializeField] private Animator freezAnim = null;
	[SerializeField] private Animator charaEfc;

	#endregion

	#region Private members.

	/// <summary>
	/// Each dictionary maps an image id to that id's frames in display order; ids are read from
	/// sprite names in setup.
	/// </summary>
	private Dictionary<int, List<Sprite>> dirChangeSpritesDic = null;
	private Dictionary<int, List<Sprite>> centerSpritesDic = null;
	private Dictionary<int, List<Sprite>> rightSpritesDic = null;
	private Dictionary<int, List<Sprite>> leftSpritesDic = null;
	private Dictionary<int, List<Sprite>> deadSpritesDic = null;
	private Dictionary<int, List<Sprite>> stunSpritesDic = null;

	/// <summary>
	/// spriteIndex, timer and switchSpriteTime are shared by every animation routine, so each
	/// hand-off resets or repositions them for the next routine.
	/// </summary>
	private int spriteIndex = 0;
	private float timer = 0;
	private float switchSpriteTime = 0;
	/// <summary>
	/// The current stun and freeze end times are reset to their defaults on entry; only the stun
	/// time is later shortened by stunTimeCrunch.
	/// </summary>
	private float stunEndTime = 1;
	private float defaultStunEndTime = 1.0f;
	private float freezEndTime = 1;
	private float defaultfreezTime = 1.0f;
	private float stateTimer = 0;
	private float deadEndTime = 0.4f;
	private float defaultDeadTime = 0.4f;

	/// <summary>
	/// animationUpdateFunc is called every unpaused frame without a null check, so it must be set,
	/// by resetState in setup, before isInit becomes true.
	/// </summary>
	private UnityEngine.Events.UnityAction animationUpdateFunc = null;
	private UnityEngine.Events.UnityAction updateFunc = null;

	private PlayerState state;

	private CursorDirection cursorDirection = CursorDirection.None;

	/// <summary>
	/// Selects which frame set is drawn: Slow uses 1, while None, Stun and Dead use 0.
	/// </summary>
	private int imageId;
	private bool isInit = false;
	public bool IsInit{get{return this.isInit;}}

	#endregion


	#region PlayerCharacters's status

	public enum PlayerState
	{
		None,
		Slow,
		Stun,
		Freez,
		Dead,
	}

	/// <summary>
	/// Gets the state.
	/// </summary>
	/// <returns>The state.</returns>
	public PlayerState getState(){
		return this.state;
	}

	/// <summary>
	/// Sets the state.
	/// </summary>
	/// <param name="state">State.</param>
	public void setState( PlayerState state ){
		// Re-entering the current state does nothing, so a second freeze beam during a freeze does
		// not restart its timer.
		if( this.state == state ){
			return;
		}
		// Leaving Freez always releases the flipper lock before the new state is entered.
		if( this.state == PlayerState.Freez ){
			GamePlayer.setFilpperLock(false);
		}
		switch( state ){
		case PlayerState.None:
			this.setStateNone();
			break;
		case PlayerState.Dead:
			this.setStateDead();
			break;
		case PlayerState.Slow:
			this.setStateSlow();
			break;
		case PlayerState.Freez:
			this.setStateFreez();
			break;
		case PlayerState.Stun:
			this.setStateStun();
			break;
		}
	}

	/// <summary>
	/// Sets the state None.
	/// </summary>
	private void setStateNone(){
		this.imageId = 0;
		this.updateFunc = null;
		this.state = PlayerState.None;
	}

	/// <summary>
	/// Sets the state Slow.
	/// </summary>
	private void setStateSlow (){
		// Only the frame set changes here; the running movement animation continues with image id
		// 1 frames from its current index.
		this.imageId = 1;
		this.stateTimer = 0;
		this.charaEfc.Play ("Kame");
		this.updateFunc = this.updateSlow;
		this.state = PlayerState.Slow;
	}
		
	/// <summary>
	/// Sets the state Dead.
	/// </summary>
	private void setStateDead(){
		// state becomes Dead for good here, since the dead animation's end returns only the sprite
		// to idle and never calls setState.
		this.deadEndTime = this.defaultDeadTime;
		this.imageId = 0;
		this.freezAnim.gameObject.SetActive(false);
		this.timer = 0.0f;
		this.switchSpriteTime = 0f;
		this.spriteIndex = 0;
		this.imageId = 0;
		this.state = PlayerState.Dead;
		this.animationUpdateFunc = this.updateDeadAnimation;
		this.updateFunc = null;
	}

	/// <summary>
	/// Sets the state Stun.
	/// </summary>
	private void setStateStun (){
		this.stunEndTime = this.defaultStunEndTime;
		this.freezAnim.gameObject.SetActive(false);
		this.timer = 0.0f;
		this.switchSpriteTime = 0f;
		this.spriteIndex = 0;
		this.imageId = 0;
		// Counts a hit each time Stun is entered; because of the early return in setState,
		// repeated stun calls while stunned count once.
		GameEnemyMgr.Instance.AddPlayerHitsCount(1);
		this.state = PlayerState.Stun;
		this.animationUpdateFunc = this.updateStunAnimation;
		this.updateFunc = null;

		int charaId = UserData.PlayCharaInfo.CharaId;
		string se = "StunChr" + charaId;
		AudioManager.playSe ( se );
	}

	/// <summary>
	/// Sets the state Freez.
	/// </summary>
	private void setStateFreez (){
		this.freezEndTime = this.defaultfreezTime;
		this.freezAnim.gameObject.SetActive(true);
		// Picks the overlay animation trigger from whether the flippers are currently moving.
		if (GamePlayer.getFlipperMoveState () == false) {
			freezAnim.SetTrigger ("Close");
		} else {
			freezAnim.SetTrigger ("Open");
		}
		GamePlayer.setFilpperLock(true);
		this.timer = 0.0f;
		this.switchSpriteTime = 0f;
		this.spriteIndex = 0;
		this.state = PlayerState.Freez;
		this.animationUpdateFunc = this.updateFreezAnimation;
		this.updateFunc = null;
	}
	#endregion

	#region Animation status
	public enum CursorDirection{
		None,
		Left,
		Right,
	}
	#endregion

	/// <summary>
	/// Setup this instance.
	/// </summary>
	public void setup(){
		// The character id is zero-padded to two digits, so id 3 loads the folder ending in
		// player_03.
		Sprite[] sprites = Resources.LoadAll<Sprite>( "Texture/Charactor/Player/player_" +
		                                            (UserData.PlayCharaInfo.CharaId).ToString("D02") );

		// Replaces all six dictionaries with empty ones, so calling setup again does not append
		// duplicate frames.
		this.resetSprite();

		string[] spriteNames = null;
		for( int i = 0; i < sprites.Length; i ++ ){

			spriteNames = sprites[i].name.Split('_');

			// Each sprite name must have at least four underscore-separated parts: part 2 is the
			// image id, and part 3 (0 to 5) picks the category; any other category value is
			// ignored.
			int imageId = int.Parse(spriteNames[2]);
			if( spriteNames[3].Equals("0") ){	// DirChange++
				if( !this.dirChangeSpritesDic.ContainsKey(imageId) ){
					this.dirChangeSpritesDic.Add( imageId, new List<Sprite>() );
				}
				this.dirChangeSpritesDic[imageId].Add( sprites[i] );

			}else if( spriteNames[3].Equals("1") ){		// Center++
				if( !this.centerSpritesDic.ContainsKey(imageId) ){
					this.centerSpritesDic.Add( imageId, new List<Sprite>() );
				}
				this.centerSpritesDic[imageId].Add( sprites[i] );

			}else if( spriteNames[3].Equals("2") ){		// Left++
				if( !this.leftSpritesDic.ContainsKey(imageId) ){
					this.leftSpritesDic.Add( imageId, new List<Sprite>() );
				}
				this.leftSpritesDic[imageId].Add( sprites[i] );

			}else if( spriteNames[3].Equals("3") ){		// Right++
				if( !this.rightSpritesDic.ContainsKey(imageId) ){
					this.rightSpritesDic.Add( imageId, new List<Sprite>() );
				}
				this.rightSpritesDic[imageId].Add( sprites[i] );

			}else if( spriteNames[3].Equals("4") ){		// Dead++
				if( !this.deadSpritesDic.ContainsKey(imageId) ){
					this.deadSpritesDic.Add( imageId, new List<Sprite>() );
				}
				this.deadSpritesDic[imageId].Add( sprites[i] );

			}else if( spriteNames[3].Equals("5") ){		// Stun++
				if( !this.stunSpritesDic.ContainsKey(imageId) ){
					this.stunSpritesDic.Add( imageId, new List<Sprite>() );
				}
				this.stunSpritesDic[imageId].Add( sprites[i] );
			}
		}

		// Frames are added in load order, so they are sorted before the animations index them.
		this.sortSpriteDictionary ( ref this.dirChangeSpritesDic );
		this.sortSpriteDictionary ( ref this.centerSpritesDic );
		this.sortSpriteDictionary ( ref this.rightSpritesDic );
		this.sortSpriteDictionary ( ref this.leftSpritesDic );
		this.sortSpriteDictionary ( ref this.deadSpritesDic );
		this.sortSpriteDictionary ( ref this.stunSpritesDic );

		this.resetState();
		this.isInit = true;
	}

	/// <summary>
	/// Sorts the dictionary.
	/// </summary>
	/// <param name="dic">Dic.</param>
	private void sortSpriteDictionary( ref Dictionary<int, List<Sprite>> dic ){
		// Keys are looked up as 0 to Count-1, so image ids must run contiguously from 0, or the
		// lookup throws.
		for( int i = 0; i < dic.Count; i ++ ){
			dic[i].Sort( delegate( Sprite obj_1, Sprite obj_2){
				// Orders frames by the two-digit number at characters 14 and 15 of the sprite
				// name, so every name must be at least 16 characters long.
				return ( int.Parse(obj_1.name.Substring(14, 2)) - int.Parse(obj_2.name.Substring(14, 2)) ); 
			} );
		}
	}

	/// <summary>
	/// Resets the dictionary.
	/// </summary>
	/// <param name="dic">Dic.</param>
	private void resetSpriteDictionary( ref Dictionary<int, List<Sprite>> dic){
		if( dic != null ){	// NULLではなかったら解放する
			for( int i = 0; i < dic.Count; i ++ ){
				for( int c = 0; c < dic[i].Count; c ++ ){
					dic[i][c] = null;
				}
				dic[i].Clear();
				dic[i] = null;
			}
			dic.Clear();
			dic = null;
		}

		// Because dic is passed by ref, this new dictionary replaces the caller's field.
		dic = new Dictionary<int, List<Sprite>>();

	}

	/// <summary>
	/// Resets the sprite.
	/// </summary>
	private void resetSprite(){
		this.resetSpriteDictionary ( ref this.dirChangeSpritesDic );
		this.resetSpriteDictionary ( ref this.centerSpritesDic );
		this.resetSpriteDictionary ( ref this.rightSpritesDic );
		this.resetSpriteDictionary ( ref this.leftSpritesDic );
		this.resetSpriteDictionary ( ref this.deadSpritesDic );
		this.resetSpriteDictionary ( ref this.stunSpritesDic );
	}
		
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	private void OnDestroy(){
		this.resetSprite();
	}

	#region Update methodes.

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update(){
		if(!isInit){
			return;
		}
		// Stop.
		if( GameSystem.instance.GetGameStatus() == GameSystem.GameState.PAUSE ){
			return;
		}

		if( this.updateFunc != null ){
			this.updateFunc();
		}
		// The stun drag is applied before the animation routine, so a shortened end time takes
		// effect in the same frame.
		this.stunTimeCrunch ();
		this.animationUpdateFunc();
	}

	/// <summary>
	/// Updates the center animation.
	/// </summary>
	private void updateCenterAnimation(){
		float switchTime = 0.1f;
		// Frames advance once timer passes 0.1 seconds; timer is then zeroed and this frame's
		// delta is added.
		if( switchTime < this.timer ){
			bool playSpriteAnimation = true;

			switch( this.cursorDirection ){
			case CursorDirection.None:
				this.spriteIndex ++;
				if( this.spriteIndex >= this.centerSpritesDic[this.imageId].Count ){
					this.spriteIndex = 0;
				}
				break;
			case CursorDirection.Left:
				// Entering a turn starts at the middle direction-change frame: with 5 frames,
				// index 2, from which that routine steps down toward left or up toward right.
				this.spriteIndex = this.dirChangeSpritesDic[this.imageId].Count / 2;
				this.animationUpdateFunc = this.updateDirChangeAnimation;
				playSpriteAnimation = false;
				break;
			case CursorDirection.Right:
				this.spriteIndex = this.dirChangeSpritesDic[this.imageId].Count / 2;
				this.animationUpdateFunc = this.updateDirChangeAnimation;
				playSpriteAnimation = false;
				break;
			}

			if( playSpriteAnimation ){
				this.spriteRendere.sprite = this.centerSpritesDic[this.imageId][this.spriteIndex];
			}

			this.timer = 0.0f;
		}
		this.timer += Time.deltaTime;
	}

	/// <summary>
	/// Updates the left animation.
	/// </summary>
	private void updateLeftAnimation(){
		float switchTime = 0.1f;
		if( switchTime < this.timer ){
			bool playSpriteAnimation = true;

			switch( this.cursorDirection ){
			case CursorDirection.None:
				// From the left loop, the direction-change frames are replayed from index 0 back
				// up toward the middle or on to the right.
				this.spriteIndex = 0;
				this.animationUpdateFunc = this.updateDirChangeAnimation;
				playSpriteAnimation = false;
				break;
			case CursorDirection.Left:
				this.spriteIndex ++;
				if( this.spriteIndex >= this.leftSpritesDic[this.imageId].Count ){
					this.spriteIndex = 0;
				}
				break;
			case CursorDirection.Right:
				this.spriteIndex = 0;
				this.animationUpdateFunc = this.updateDirChangeAnimation;
				playSpriteAnimation = false;
				break;
			}

			if( playSpriteAnimation ){
				this.spriteRendere.sprite = this.leftSpritesDic[this.imageId][this.spriteIndex];
			}

			this.timer = 0.0f;
		}
		this.timer += Time.deltaTime;
	}

	/// <summary>
	/// Updates the right animation.
	/// </summary>
	private void updateRightAnimation(){
		float switchTime = 0.1f;
		if( switchTime < this.timer ){
			bool playSpriteAnimation = true;

			switch( this.cursorDirection ){
			case CursorDirection.None:
				// From the right loop, the direction-change frames start at the last index and
				// walk back down.
				this.spriteIndex = this.dirChangeSpritesDic[this.imageId].Count - 1;
				this.animationUpdateFunc = this.updateDirChangeAnimation;
				playSpriteAnimation = false;
				break;
			case CursorDirection.Left:
				this.spriteIndex = this.dirChangeSpritesDic[this.imageId].Count - 1;
				this.animationUpdateFunc = this.updateDirChangeAnimation;
				playSpriteAnimation = false;
				break;
			case CursorDirection.Right:
				this.spriteIndex ++;
				if( this.spriteIndex >= this.rightSpritesDic[this.imageId].Count ){
					this.spriteIndex = 0;
				}
				break;
			}

			if( playSpriteAnimation ){
				this.spriteRendere.sprite = this.rightSpritesDic[this.imageId][this.spriteIndex];
			}

			this.timer = 0.0f;
		}
		this.timer += Time.deltaTime;
	}

	/// <summary>
	/// Updates the dir change animation.
	/// </summary>
	private void updateDirChangeAnimation(){
		float switchTime = 0.1f;
		if( switchTime < this.timer ){
			bool playSpriteAnimation = true;

			switch( this.cursorDirection ){
			case CursorDirection.None:
				// With 5 frames and no cursor, index 0 steps to 1 and then 2; at 2 the centre loop
				// takes over without drawing a frame that tick.
				if( this.spriteIndex == this.dirChangeSpritesDic[this.imageId].Count / 2 ){
					this.spriteIndex = 0;
					this.animationUpdateFunc = this.updateCenterAnimation;
					playSpriteAnimation = false;
				}else if( this.spriteIndex < this.dirChangeSpritesDic[this.imageId].Count / 2 ){	// Left.
					this.spriteIndex ++;
				}else if( this.spriteIndex > this.dirChangeSpritesDic[this.imageId].Count / 2 ){	// Right.
					this.spriteIndex --;
				}
				break;
			case CursorDirection.Left:
				// Going left, index 0 drops to -1, which hands off to the left loop at frame 0;
				// going right, reaching Count hands off to the right loop.
				this.spriteIndex --;
				if( this.spriteIndex < 0){
					this.spriteIndex = 0;
					this.animationUpdateFunc = this.updateLeftAnimation;
					playSpriteAnimation = false;
				}
				break;
			case CursorDirection.Right:
				this.spriteIndex ++;
				if( this.spriteIndex >= this.dirChangeSpritesDic[this.imageId].Count ){
					this.spriteIndex = 0;
					this.animationUpdateFunc = this.updateRightAnimation;
					playSpriteAnimation = false;
				}
				break;
			}

			if( playSpriteAnimation ){
				this.spriteRendere.sprite = this.dirChangeSpritesDic[this.imageId][this.spriteIndex];
			}

			this.timer = 0.0f;
		}
		this.timer += Time.deltaTime;
	}

	/// <summary>
	/// Accelerates the endtime of the stun.
	/// </summary>
	private void stunTimeCrunch(){

		if( this.state == PlayerState.Stun ){
			Vector3 tapDistance = GameTouchPanel.getDistance();
			// Uses only x and y: a drag of (18, 24) gives 30, cutting 0.3 seconds, so a default
			// 1.0 stun ends at 0.7; the end time never drops below 0.5.
			float crunchDistance = Mathf.Sqrt( tapDistance.x * tapDistance.x + tapDistance.y * tapDistance.y );
			if( crunchDistance >= 1 ){
				this.stunEndTime -= crunchDistance / 100;
				if( this.stunEndTime <= 0.5f ){
					this.stunEndTime = 0.5f;
				}
			}
		}

	}

	/// <summary>
	/// Updates the slow.
	/// </summary>
	private void updateSlow(){

		float slowEndTimer = 5f;

		// Slow lasts just over 5 seconds of unpaused time, then plays the effect again and returns
		// to None.
		if( this.stateTimer > slowEndTimer ){
			this.stateTimer = 0f;

			this.charaEfc.Play( "Kame" );

			this.setState(PlayerState.None);
		}

		this.stateTimer += Time.deltaTime;

	}

	/// <summary>
	/// Updates the stun animation.
	/// </summary>
	private void updateStunAnimation(){
		float switchTime = 0.05f;

		if( this.timer < this.stunEndTime ){// before animation end.
			if( this.timer >= this.switchSpriteTime + switchTime ){
				this.spriteIndex ++;
				// Stun and dead frames always come from image id 0, whatever imageId holds.
				if( this.spriteIndex >= this.stunSpritesDic[0].Count ){
					this.spriteIndex = 0;
				}
				this.spriteRendere.sprite = this.stunSpritesDic[0][this.spriteIndex];
				this.switchSpriteTime = this.timer;
			}
		}else{	// animation end.

			// setState(None) here sets imageId to 0 before the idle frame is chosen.
			this.setState(PlayerState.None);
			this.timer = 0.0f;
			this.switchSpriteTime = 0f;
			this.spriteIndex = 0;
			this.spriteRendere.sprite = this.centerSpritesDic[this.imageId][0];
			this.animationUpdateFunc = this.updateCenterAnimation;
			return;
		}

		this.timer += Time.deltaTime;
	}

	/// <summary>
	/// Updates the freez animation.
	/// </summary>
	private void updateFreezAnimation(){
		float switchTime = 0.05f;

		if( this.timer < this.freezEndTime ){// before animation end.
			if( this.timer >= this.switchSpriteTime + switchTime ){
				// Only the index counts up here; the freeze visuals come from the freezAnim
				// overlay, which is hidden at the end.
				this.spriteIndex ++;
				this.switchSpriteTime = this.timer;
			}
		}else{	// animation end.

			this.setState(PlayerState.None);
			this.timer = 0.0f;
			this.switchSpriteTime = 0f;
			this.spriteIndex = 0;
			this.freezAnim.gameObject.SetActive(false);
			GamePlayer.setFilpperLock(false);
			this.spriteRendere.sprite = this.centerSpritesDic[this.imageId][0];
			this.animationUpdateFunc = this.updateCenterAnimation;
			return;
		}

		this.timer += Time.deltaTime;
	}

	/// <summary>
	/// Updates the dead animation.
	/// </summary>
	private void updateDeadAnimation(){
		float switchTime = 0.05f;

		if( this.timer < this.deadEndTime ){// before animation end.
			if( this.timer >= this.switchSpriteTime + switchTime ){
				this.spriteIndex ++;
				if( this.spriteIndex >= this.deadSpritesDic[0].Count ){
					this.spriteIndex = 0;
				}
				this.spriteRendere.sprite = this.deadSpritesDic[0][this.spriteIndex];
				this.switchSpriteTime = this.timer;
			}
		}else{	// animation end.

			// state is left as Dead, so chackMove keeps returning false after the sprite returns
			// to idle.
			this.timer = 0.0f;
			this.switchSpriteTime = 0f;
			this.spriteIndex = 0;
			this.spriteRendere.sprite = this.centerSpritesDic[this.imageId][0];
			this.animationUpdateFunc = this.updateCenterAnimation;
			return;
		}

		this.timer += Time.deltaTime;
	}

	#endregion

	#region Control public methodes.

	/// <summary>
	/// Chacks the move.
	/// </summary>
	/// <returns><c>true</c>, if move was chacked, <c>false</c> otherwise.</returns>
	public bool chackMove(){
		// Movement is allowed only in None and Slow.
		bool ret = false;
		switch( this.state ){
		case PlayerState.None:
			ret = true;
			break;
		case PlayerState.Slow:
			ret = true;
			break;
		case PlayerState.Stun:
			ret = false;
			break;
		case PlayerState.Freez:
			ret = false;
			break;
		case PlayerState.Dead:
			ret = false;
			break;
		}
		return ret;
	}

	/// <summary>
	/// Sets the cursor direction.
	/// </summary>
	/// <param name="tapDistance">Tap distance.</param>
	public void getCursorDirection( Vector3 tapDistance ){
		// Sets the field read by the movement animations from the sign of x alone; zero gives
		// None.
		if( tapDistance.x < 0 ){
			this.cursorDirection = CursorDirection.Left;
		}else if( tapDistance.x > 0 ){
			this.cursorDirection = CursorDirection.Right;
		}else{
			this.cursorDirection = CursorDirection.None;
		}
	}

	/// <summary>
	/// Gets the size of the player character.
	/// </summary>
	/// <returns>The player character size.</returns>
	public Vector2 getPlayerCharacterSize() {
		Vector2 playerSize = Vector2.zero;
		// A collider size of (1, 0.5) gives (2.8, 1.4).
		playerSize = (this.collider.size * 2.8f);
		return playerSize;
	}

	/// <summary>
	/// Sets this instance.
	/// </summary>
	public void resetState(){
		this.state = PlayerState.None;
		// Needs the centre frames for the current imageId, so it can only run after setup has
		// filled the dictionaries.
		this.spriteRendere.sprite = this.centerSpritesDic[this.imageId][0];
		this.animationUpdateFunc = this.updateCenterAnimation;
		this.freezAnim.gameObject.SetActive(false);
	}

	/// <summary>
	/// Playerの死亡時に呼び出されます。
	/// </summary>
	public void playerCharacterDead(){
		this.setState( PlayerState.Dead );
	}


	#endregion

	#region Collider methodes.

	/// <summary>
	/// Raises the trigger enter2 d event.
	/// </summary>
	/// <param name="other">Other.</param>
	private void OnTriggerEnter2D(Collider2D other){
		switch( other.gameObject.layer ){
		// The Beam component is read from the collider's parent, so the parent must carry one.
		case 22:	// Stun beam.
			Beam freezBeam = other.transform.parent.GetComponent<Beam>();
			switch( freezBeam.Type ){
			case Beam.BeamType.Freez:
				this.setState(PlayerState.Freez);
				break;
			case Beam.BeamType.Slow:
				this.setState(PlayerState.Slow);
				break;
			case Beam.BeamType.Minimam:
				// This beam type changes the flippers only and leaves the player state as it is.
				GamePlayer.setFlipperState( Flipper.FlipperState.Small, 2.5f );
				break;
			}
			break;
		}
	}
	#endregion
}
