/*
 * Plays two nine-frame sprite animations, advancing one sprite per unpaused Update, and reports
 * progress through hit_flag. startAnimSet sets it to 1, which becomes 2 when the animation ends.
 * endAnimSet sets it to 3, which becomes 4. Callers poll getHitFlag.
 */
using UnityEngine;

public class StopWatchSub : MonoBehaviour
{
	[SerializeField]
	int hit_flag;		//１・・・当たったことを検知
						//２・・・アニメーションが終わったことを検知
						//３・・・消失処理を検知
						//４・・・消失処理が終わったことを検知
	SpriteRenderer sr;
	public Sprite[] animStart;
	public Sprite[] animEnd;
	int anim_count;
	// ゲームステートの比較用
	GameSystem.GameState oldState;

	// Use this for initialization
	void Awake ()
	{
		sr = GetComponent<SpriteRenderer>();
		sr.sprite = null;
		anim_count = 0;
		hit_flag = 0;
	}

	// Update is called once per frame
	void Update ()
	{
		if( pause() ){
			return ;
		}
		//ヒットアニメーション再生
		if(hit_flag == 1)
		{
        	anim_count++;
			// anim_count is incremented first, so frames 0 to 8 are shown and both arrays need at
			// least nine sprites. On the tenth step the sprite is cleared.
			int frame = anim_count - 1;
			if(frame >= 0 && frame < 9)
			{
				sr.sprite = animStart[frame];
			}
			else
			{
            	hit_flag = 2;
				sr.sprite = null;
			}
        }
		//消失アニメーション再生
		if(hit_flag == 3)
		{
        	anim_count++;
			int frame = anim_count - 1;
			if(frame >= 0 && frame < 9)
			{
				sr.sprite = animEnd[frame];
			}
			else
			{
            	hit_flag = 4;
				sr.sprite = null;
			}
        }
    }
	public void startAnimSet()
	{
		hit_flag = 1;
		anim_count = 0;
	}
	public void endAnimSet()
	{
		hit_flag = 3;
		anim_count = 0;
	}
	public int getHitFlag()
	{
		return hit_flag;
	}
	// ポーズ処理中
	protected bool pause()
	{
		bool ret = false;

		GameSystem.GameState newState = GameSystem.instance.GetGameStatus();
		if( newState == GameSystem.GameState.PAUSE )
		{
			ret = true;
		}
		oldState = newState;

		return ret;
	}
}
