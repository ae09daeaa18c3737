/*
 * Manages one bottom banner and one interstitial. The banner is created and loaded on first show.
 * The interstitial is requested on Awake and requested again each time it closes. The close
 * handler destroys the used ad, starts loading a new one, then runs the callback set by
 * SetCBCloseAd. bOnAd is only stored and returned here.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdsManager : GlobalSingleton<AdsManager> {

	public delegate void cbDelegate();
	cbDelegate m_delCloseAd;

	public enum AD_STATE {
		AD_STATE_NONE,
		AD_STATE_REQUEST,
		AD_STATE_LOAD,
	}

	bool bOnAd;

	BannerView bannerView;
	InterstitialAd interstitial;

	void Awake() {
		RequestInterstitial();
	}

	// 下部バナー: 初回に読み込み(読み込むと表示される)
	public void ShowAdmobBanner() {
		if (bannerView == null) {
			bannerView = new BannerView("BANNER_ID", AdSize.Banner, AdPosition.Bottom);
			bannerView.LoadAd(new AdRequest.Builder().Build());
		}
		bannerView.Show();
	}

	public void HideAdmobBanner() {
		if (bannerView != null) {
			bannerView.Hide();
		}
	}

	void RequestInterstitial() {
		interstitial = new InterstitialAd("INTERSTITIAL_ID");
		interstitial.OnAdClosed += (sender, e) => {
			interstitial.Destroy();
			RequestInterstitial();
			if (m_delCloseAd != null) {
				m_delCloseAd();
			}
		};
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}

	// false: 表示できなかった
	public bool ShowAdmobInterstitial() {
		// Returns false while no interstitial has finished loading; nothing is shown then, so the
		// close callback cannot fire for that call.
		if (!interstitial.IsLoaded()) {
			return false;
		}
		Debug.Log("[ads] interstitial");
		interstitial.Show();
		return true;
	}

	public string GetMiddleBannerID() { return "MIDDLE_BANNER_ID"; }

	public void SetCBCloseAd(cbDelegate cb) {
		m_delCloseAd = cb;
	}

	public void SetOnAd(bool flg) {
		bOnAd = flg;
	}

	public bool GetOnAd() {
		return bOnAd;
	}
}
