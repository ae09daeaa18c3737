/*
 * Manages one medium-rectangle banner ad at the top of the screen and tracks it through none,
 * requested and loaded states. Start requests a banner that hides itself once loaded, so it is
 * ready but unseen. ShowAdmobMiddleBanner shows it only once loaded. HideAdmobMIddleBanner
 * destroys it and at once requests another hidden one. DestroyAdmobMIddleBanner drops it without a
 * new request.
 */
using UnityEngine;


public class MiddleBanner : MonoBehaviour
{
	private GoogleMobileAds.Api.BannerView MiddleBannerView;
	
	private bool bMiddleHide;
	
	private AdsManager.AD_STATE eMiddleBannerLoad;
	
	// Use this for initialization
	void Start()
	{
		bMiddleHide = false;
		eMiddleBannerLoad = AdsManager.AD_STATE.AD_STATE_NONE;
		RequestMiddleBannerAd();
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	
	public void RequestMiddleBannerAd(bool bHideOnLoad = true)
	{
		// Only one request at a time: any state other than NONE makes this call do nothing.
		if(eMiddleBannerLoad != AdsManager.AD_STATE.AD_STATE_NONE)
		{
			return;
		}
		bMiddleHide = bHideOnLoad;
		MiddleBannerView = new GoogleMobileAds.Api.BannerView(GlobalSingleton<AdsManager>.Instance.GetMiddleBannerID(), GoogleMobileAds.Api.AdSize.MediumRectangle, GoogleMobileAds.Api.AdPosition.Top);
		GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
		MiddleBannerView.LoadAd (request);
		
		eMiddleBannerLoad = AdsManager.AD_STATE.AD_STATE_REQUEST;
		MiddleBannerView.OnAdLoaded += MiddleBannerView_OnAdLoaded;
	}
	
	void MiddleBannerView_OnAdLoaded(object sender, System.EventArgs e)
	{
		// A banner requested with hide-on-load is hidden as soon as it arrives; clearing the flag
		// lets later shows stay visible.
		if(bMiddleHide)
		{
			MiddleBannerView.Hide();
			bMiddleHide = false;
		}
		eMiddleBannerLoad = AdsManager.AD_STATE.AD_STATE_LOAD;
	}
	
	public bool ShowAdmobMiddleBanner()
	{
		if(MiddleBannerView == null)
		{
			return false;
		}
		
		if(eMiddleBannerLoad == AdsManager.AD_STATE.AD_STATE_NONE)
		{
			RequestMiddleBannerAd(false);
			return false;
		}
		else if(eMiddleBannerLoad == AdsManager.AD_STATE.AD_STATE_REQUEST)
		{
			// While the banner is still loading, clearing the flag makes the load callback leave
			// it visible, so it appears once it arrives.
			bMiddleHide = false;
			return false;
		}
		MiddleBannerView.Show();
		return true;
	}
	
	
	
	public void HideAdmobMIddleBanner()
	{
		if(MiddleBannerView == null)
		{
			return;
		}
		MiddleBannerView.Hide();
		// Destroying the view sets the state back to NONE, so the request below is not blocked by
		// the guard in RequestMiddleBannerAd.
		MiddleBannerView.Destroy();
		eMiddleBannerLoad = AdsManager.AD_STATE.AD_STATE_NONE;
		
		RequestMiddleBannerAd();
	}
	
	public void DestroyAdmobMIddleBanner()
	{
		if(MiddleBannerView == null)
		{
			return;
		}
		
		eMiddleBannerLoad = AdsManager.AD_STATE.AD_STATE_NONE;
		MiddleBannerView.Hide();
		MiddleBannerView.Destroy();
		MiddleBannerView = null;
	}
}
