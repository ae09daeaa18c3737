/*
 * Plays nine-frame sprite sequences on demand, one frame per unpaused Update, and reports progress
 * through a numeric flag that callers read with getHitFlag.
 */
using UnityEngine;

public class BumperSub : MonoBehaviour {
	private int hit_flag = 0;
	SpriteRenderer sr;
	public Sprite[] animStart;
	private int anim_count;

	GameSystem.GameState oldState;

	// Use this for initialization
	void Start () {
		sr = this.GetComponent<SpriteRenderer> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (pause() == true)
		{
			return;
		}

		// Flag 1 ends as 2 and flag 3 ends as 4, so a caller can tell which sequence finished;
		// frames 0 to 8 index animStart, so it needs at least nine sprites.
		if (hit_flag == 1) {
			anim_count += 1;
			int frame = anim_count - 1;

			if (0 <= frame && 9 > frame) {
				sr.sprite = animStart [frame];
			} else {
				hit_flag = 2;
				sr.sprite = null;
			}
		} else if (hit_flag == 3) {
			anim_count += 1;
			int frame = anim_count - 1;

			if (0 <= frame && 9 > frame) {
				sr.sprite = animStart [frame];
			} else {
				hit_flag = 4;
				sr.sprite = null;
			}
		}
	}

	//参照用
	public void startAnimSet(){
		hit_flag = 1;
		anim_count = 0;
	}
	public void endAnimSet(){
		hit_flag = 3;
		anim_count = 0;
	}

	public int getHitFlag(){
		return hit_flag;
	}

	protected bool	pause() {
		var ret = false;

		GameSystem.GameState	state = GameSystem.instance.GetGameStatus();
		if(state == GameSystem.GameState.PAUSE) {
			ret = true;
		}
		oldState = state;
		return ret;
	}


}
