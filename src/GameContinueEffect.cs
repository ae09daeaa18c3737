using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameContinueEffect : MonoBehaviour{

	public GameObject continueObj;
	public GameObject majoriaObj;

	private bool push_y;
	private bool push_n;
	private int gameflag;
	private float timeElapsed;

	void Awake(){
		NoVideoAdPopup.gameObject.SetActive (false);
		gameflag = 0;
		timeElapsed = 0.0f;
		color1 = continueObj.GetComponent< Image >();
		color2 = majoriaObj.GetComponent< Image >();
		color3 = continueObj.transform.Find( "Continue" ).gameObject.GetComponent< Image >();
		color4 = continueObj.transform.Find( "Yes" ).gameObject.GetComponent< Image >();
		color5 = continueObj.transform.Find( "No" ).gameObject.GetComponent< Image >();
		button_y = continueObj.transform.Find( "Yes" ).gameObject.GetComponent< ScaleAnimationButton >();
		button_n = continueObj.transform.Find( "No" ).gameObject.GetComponent< ScaleAnimationButton >();
	}

	public void Update (){
		if (gameflag == 1) {
			timeElapsed += Time.deltaTime;
			float alpha = timeElapsed * 5;
			if (alpha < 1.0f) {
				SetColorAlpha (alpha);
			} else if (alpha >= 1.0f) {
				SetColorAlpha (1.0f);
				button_y.enabled = true;
				button_n.enabled = true;
				timeElapsed = 0.0f;
				gameflag = 2;
			}
		} else if (gameflag == 2) {
			//中間フラグ
		} else if (gameflag == 3) {
			timeElapsed += Time.deltaTime;
			float alpha = 1 - (timeElapsed * 5);
			if (alpha > 0.0f) {
				SetColorAlpha (alpha);
			} else if (alpha <= 0.0f) {
				SetColorAlpha (0.0f);
				continueObj.SetActive (false);
				majoriaObj.SetActive (false);
				timeElapsed = 0.0f;
				gameflag = 0;
			}
		}
	}

	Image color1;
	Image color2;
	Image color3;
	Image color4;
	Image color5;

	void SetColorAlpha(float set_alpha){
		color1.color = new Color( 1.0f, 1.0f, 1.0f, set_alpha );
		color2.color = new Color( 1.0f, 1.0f, 1.0f, set_alpha );
		color3.color = new Color( 1.0f, 1.0f, 1.0f, set_alpha );
		color4.color = new Color( 1.0f, 1.0f, 1.0f, set_alpha );
		color5.color = new Color( 1.0f, 1.0f, 1.0f, set_alpha );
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
		gameflag = 1;
		push_y = false;
		push_n = false;
	}

	public void EndEffect(){
		button_y.enabled = false;
		button_n.enabled = false;
		gameflag = 3;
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
