// Stand-in for the Google Mobile Ads (AdMob) Unity plugin, old event API: namespace GoogleMobileAds.Api.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
    }

    public class AdSize
    {
        public static readonly AdSize MediumRectangle = new AdSize(); // TODO fill
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return null; } // TODO fill
        }
    }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded; // TODO fill

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { } // TODO fill
        public void LoadAd(AdRequest request) { } // TODO fill
        public void Show() { } // TODO fill
        public void Hide() { } // TODO fill
        public void Destroy() { } // TODO fill
    }
}
