/*
 * Shows a timed item meter. Set swaps the visible icon to the given index and restarts a
 * countdown. Update then drains the meter's fill each frame, except while the game is paused, and
 * MeterOff hides the icon and the meter when the time runs out. Term, which Start and Init call,
 * hides every icon and the meter. SetPlayerID swaps the bar sprite by character number.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ItemBar : MonoBehaviour
{
	[SerializeField]
	private Image imgMeter;

	[SerializeField]
	private Image imgItemBar;

	[SerializeField]
	private Image[] imgIcon;

	// マルチカメラでキャラが分かれるので、Awake()化し、DontDestroyはしない
	public static ItemBar instance = null;

    private float	beginTimer;
	private int		itemId = 0;
	private float	timer = 0;
	private float	endTimer = 5.0f;
	private float	endTime = 5.0f;

	//--------------------------------------
	// 初期化(Monobehaviorルール)
	//--------------------------------------
	void Awake () 
	{
        // Only the first ItemBar to wake becomes instance; any later one destroys its own
        // GameObject.
        if (instance == null) { instance = this; }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }

    }

    void Start()
	{
        Term();
    }

    //--------------------------------------
    // プレイヤーID反映
    //--------------------------------------
    public void SetPlayerID( int charaId)
    {
        string nm = "Texture/ItemBar/ItemBar";
        // "D02" pads to two digits, so charaId 3 loads "Texture/ItemBar/ItemBar03".
        string id = charaId.ToString("D02");

        Sprite spr = Resources.Load<Sprite>(nm + id);
        imgItemBar.sprite = spr;
    }

    // アイテムバーを回復
    public void Set( int itemId, float time)
	{
		// アイテムID・持続時間取得
		if (time == 0.0f)
		{
			// A zero duration is ignored, leaving any running meter unchanged.
			return;
		}
		endTimer = time;
		timer = 0.0f;
		// 古いアイテムアイコンを消す
		imgIcon[this.itemId].gameObject.SetActive(false);

		// 新しいアイテムアイコンを出す
		imgIcon[itemId].gameObject.SetActive(true);
        imgMeter.gameObject.SetActive(true);
		this.itemId = itemId;
	}

	// アイテムバーの初期化
	public void Init()
	{
        Term();
    }

    // 画像が全て非表示
    public void Term()
	{
		itemId = 0;
		endTimer = 0;

        // アイテムアイコンを消す
        for ( int i = 0; i < imgIcon.Length; i++)
		{
            imgIcon[i].gameObject.SetActive( false);
        }
   
        // グリーンバーを非表示化して修了
        imgMeter.gameObject.SetActive(false);
	}

	// アイテムバー非表示化＋残時間を
	private void MeterOff()
	{
		endTimer = 0;

        // アイテムアイコンを消す
        imgIcon[itemId].gameObject.SetActive(false);
		itemId = 0;

		imgMeter.gameObject.SetActive(false);
	}

	// 有効時間が終った場合
	void EndTime()
	{
	}

	void Update()
	{
		// An endTimer of zero or less means no meter is running; Term and MeterOff set it to zero.
		if (endTimer <= 0.0f)
		{
			return;
		}

		// ポーズ中は処理しない
		if (GameSystem.instance.GetGameStatus() == GameSystem.GameState.PAUSE)
		{
			return;
		}

		// タイマー加算
		timer += Time.deltaTime;
		if (timer >= endTimer)
		{
			MeterOff();
			endTimer = 0;
			timer = 0;
		}
		else
		{
			// Fill falls linearly from 1 to 0; timer 1.25 of endTimer 5 gives 0.75.
			imgMeter.fillAmount = (1.0f - (timer / endTimer));
		}
	}
}
