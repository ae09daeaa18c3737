using UnityEngine;

public class AdsManager : GlobalSingleton<AdsManager> {

	public delegate void cbDelegate();
	cbDelegate m_delCloseAd;

	public enum AD_STATE {
		AD_STATE_NONE,
		AD_STATE_REQUEST,
		AD_STATE_LOAD,
	}

	bool bOnAd;

	public void ShowAdmobBanner() {} // TODO fill
	public void HideAdmobBanner() {} // TODO fill
	public bool ShowAdmobInterstitial() { return false; } // TODO fill
	public string GetMiddleBannerID() { return string.Empty; } // TODO fill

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
