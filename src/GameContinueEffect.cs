/*
 * Fades a continue prompt and a second image in and out over 0.2 seconds and records which button
 * was pressed. StartEffect begins the fade-in at step 1. Update then enables the buttons and idles
 * at step 2 until EndEffect starts the fade-out at step 3, which hides both objects and returns to
 * step 0. ShowMessage shows a popup for a set time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameContinueEffect : MonoBehaviour{

	public GameObject continueObj;
	public GameObject majoriaObj;

	private bool push_y;
	private bool push_n;
	private int effectStep;
	private float timeElapsed;

	void Awake(){
		NoVideoAdPopup.gameObject.SetActive (false);
		effectStep = 0;
		timeElapsed = 0.0f;
		continueImage = continueObj.GetComponent< Image >();
		majoriaImage = majoriaObj.GetComponent< Image >();
		continueTextImage = continueObj.transform.Find( "Continue" ).gameObject.GetComponent< Image >();
		yesImage = continueObj.transform.Find( "Yes" ).gameObject.GetComponent< Image >();
		noImage = continueObj.transform.Find( "No" ).gameObject.GetComponent< Image >();
		button_y = continueObj.transform.Find( "Yes" ).gameObject.GetComponent< ScaleAnimationButton >();
		button_n = continueObj.transform.Find( "No" ).gameObject.GetComponent< ScaleAnimationButton >();
	}

	public void Update (){
		if (effectStep == 1) {
			timeElapsed += Time.deltaTime;
			// Alpha reaches 1 after 0.2 s; at 0.1 s it is 0.5.
			float alpha = timeElapsed * 5;
			if (alpha < 1.0f) {
				SetColorAlpha (alpha);
			} else if (alpha >= 1.0f) {
				SetColorAlpha (1.0f);
				// Buttons respond only once the prompt is fully opaque.
				button_y.enabled = true;
				button_n.enabled = true;
				timeElapsed = 0.0f;
				effectStep = 2;
			}
		} else if (effectStep == 2) {
			//中間フラグ
		} else if (effectStep == 3) {
			timeElapsed += Time.deltaTime;
			float alpha = 1 - (timeElapsed * 5);
			if (alpha > 0.0f) {
				SetColorAlpha (alpha);
			} else if (alpha <= 0.0f) {
				SetColorAlpha (0.0f);
				// Hiding happens only after alpha hits 0, so the fade-out stays visible.
				continueObj.SetActive (false);
				majoriaObj.SetActive (false);
				timeElapsed = 0.0f;
				effectStep = 0;
			}
		}
	}

	Image continueImage;
	Image majoriaImage;
	Image continueTextImage;
	Image yesImage;
	Image noImage;

	void SetColorAlpha(float set_alpha){
		continueImage.color = new Color( 1.0f, 1.0f, 1.0f, set_alpha );
		majoriaImage.color = new Color( 1.0f, 1.0f, 1.0f, set_alpha );
		continueTextImage.color = new Color( 1.0f, 1.0f, 1.0f, set_alpha );
		yesImage.color = new Color( 1.0f, 1.0f, 1.0f, set_alpha );
		noImage.color = new Color( 1.0f, 1.0f, 1.0f, set_alpha );
	}

	ScaleAnimationButton button_y;
	ScaleAnimationButton button_n;

	public void StartEffect(){
		SetColorAlpha (0.0f);
		button_y.enabled = false;
		button_n.enabled = false;
		continueObj.SetActive (true);
		majoriaObj.SetActive (true);
		timeElapsed = 0.0f;
		effectStep = 1;
		push_y = false;
		push_n = false;
	}

	public void EndEffect(){
		button_y.enabled = false;
		button_n.enabled = false;
		effectStep = 3;
	}

	public void InitButtonState(){
		push_y = false;
		push_n = false;
	}

	public void setYesPush(){
		push_y = true;
	}
	public bool getYesPush(){
		return push_y;
	}
	public void setNoPush(){
		push_n = true;
	}
	public bool getNoPush(){
		return push_n;
	}
	public Image NoVideoAdPopup;
	public Text NoVideoAdPopupMessage;
	private bool bShowMessge;
	private Coroutine cCoroutine;
	public void ShowMessage(string message, float delay)
	{
		// Stopping the earlier popup keeps it from hiding the new message early.
		if(cCoroutine != null)
		{
			StopCoroutine(cCoroutine);
		}
		cCoroutine = StartCoroutine(IEShowMessage(message, delay));
	}

	private IEnumerator IEShowMessage(string message, float delay)
	{
		NoVideoAdPopup.gameObject.SetActive (true);
		NoVideoAdPopupMessage.text = message;

		yield return new WaitForSeconds(delay);
		NoVideoAdPopup.gameObject.SetActive (false);
	}
}
