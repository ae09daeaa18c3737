/*
 * Runs the pause screen. clickPause sets the game to PAUSE, shows this menu and swaps the regular
 * banner for a middle banner. Continue hides the buttons and plays a countdown, one sprite per
 * second. When it ends, the banners are swapped back, the state returns to NORMAL and the menu
 * deactivates itself. reset restores the buttons and countdown whenever the menu is enabled or
 * disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PauseMenu : MonoBehaviour {

	[SerializeField] private GameObject btContinue;
	[SerializeField] private GameObject btGiveUp;
	[SerializeField] private GameObject OptionMain;
	[SerializeField] private Sprite[] timeCntSprites;
	[SerializeField] private Image timeCnt;
	[SerializeField] private RectTransform timerCntRect;

	private bool isTimeCnt = false;
	private int timeCntIndex;
	private float timer = 0.0f;
    /// <summary>
    /// Set at the end of Start. On the first activation OnEnable runs before Start, so this guard
    /// leaves that first reset to Start.
    /// </summary>
    private bool isInit;
    public MiddleBanner middleBanner;
    
    void Start () {
		reset();
        isInit = true;
    }

	void OnEnable() {
        if (!isInit)
        {
            return;
        }
        reset();
    }

	void OnDisable() {
		reset();
	}

	private void reset() {
		btContinue.SetActive(true);
		btGiveUp.SetActive(true);
		OptionMain.SetActive(false);
		timeCnt.gameObject.SetActive(false);

		// Shared vertical base: the countdown sits at -100, Continue 90 above it at -10, and Give
		// Up 90 below it at -190.
		float y = -100.0f;
		timeCnt.transform.localPosition = new Vector3(0.0f, y, 0.0f);
		btContinue.transform.localPosition = new Vector3(0.0f, 90.0f+y, 0.0f);
		btGiveUp.transform.localPosition = new Vector3(0.0f, -90.0f+y, 0.0f);

		isTimeCnt = false;
		timer = 0.0f;
		timeCntIndex = 0;
		// timeCntSprites needs at least one entry, since index 0 is read here.
		setTimeCntImage(timeCntIndex);
	}

	private void setTimeCntImage(int index) {
		timeCnt.sprite = timeCntSprites[index];
		Vector2 size = timerCntRect.sizeDelta;
		// Sizes the rect to the sprite's pixel size so that each countdown frame shows unscaled.
		size.x = timeCnt.sprite.rect.width;
		size.y = timeCnt.sprite.rect.height;
		timerCntRect.sizeDelta = size;
	}
	
	void Update () {
		if (isTimeCnt) {
			updateTimeCount();
		} else if (Input.GetKeyDown (KeyCode.Escape)) {
			clickContinue();
		}
	}

	private void updateTimeCount() {
		timer += Time.deltaTime;
		if (timer >= 1.0f) {
			timeCntIndex++;
			// With N sprites, the countdown lasts about N seconds, because the last sprite shows
			// for one second before the game resumes.
			if (timeCntIndex >= timeCntSprites.Length) {

                // バナー停止
                middleBanner.HideAdmobMIddleBanner();
                GlobalSingleton<AdsManager>.Instance.ShowAdmobBanner();

                GameSystem.instance.SetGameStatus(GameSystem.GameState.NORMAL);
				// Deactivating triggers OnDisable, which resets the menu for the next pause.
				this.gameObject.SetActive(false);
            } else {
				setTimeCntImage(timeCntIndex);
				// Subtracting one keeps the overshoot, so 1.02 becomes 0.02 and the ticks don't
				// drift with frame time.
				timer--;
			}
		}
	}

	public void clickPause() {
		GameSystem.instance.SetGameStatus(GameSystem.GameState.PAUSE);
		// Activation runs OnEnable, which resets the buttons before the menu is seen.
		this.gameObject.SetActive(true);

        GlobalSingleton<AdsManager>.Instance.HideAdmobBanner();
        middleBanner.ShowAdmobMiddleBanner();
    }

	public void clickContinue() {
		btContinue.SetActive(false);
		btGiveUp.SetActive(false);
		OptionMain.SetActive(false);
		timeCnt.gameObject.SetActive(true);
		isTimeCnt = true;
    }

	public void clickGiveUp() {
        middleBanner.DestroyAdmobMIddleBanner();
        // Destroys the middle banner before loading the Title scene.
        ScreenManager.changeScene("Title", false);
    }

	/// <summary>
	/// Coroutine forms of the banner calls. Each makes its ad calls at once and then yields for one
	/// frame.
	/// </summary>
	IEnumerator IEPause () {

        GlobalSingleton<AdsManager>.Instance.HideAdmobBanner();
        middleBanner.ShowAdmobMiddleBanner();

        yield return null;
    }

	IEnumerator IEResume () {

        middleBanner.HideAdmobMIddleBanner();
        GlobalSingleton<AdsManager>.Instance.ShowAdmobBanner();

        yield return null;
    }

    IEnumerator IEGiveUp () {

        middleBanner.DestroyAdmobMIddleBanner();

        yield return null;
    }
}
