// Stand-in for the Google Mobile Ads (AdMob) Unity plugin, old event API: namespace GoogleMobileAds.Api.
// No network and nothing paid for: an ad loads at once (a banner shows when loaded, as AdMob's do; a handler
// added after the load still hears OnAdLoaded), Show/Hide set Visible, and an interstitial closes as soon as it shows.
// A banner reports each change of its visibility, and its destruction, as the device would show it ("[ads] banner ID shown").
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
        Bottom,
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
        public static readonly AdSize MediumRectangle = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        EventHandler<EventArgs> m_onAdLoaded;
        readonly string m_adUnitId;
        bool m_loaded, m_visible;

        public event EventHandler<EventArgs> OnAdLoaded
        {
            add { m_onAdLoaded += value; if (m_loaded) value(this, EventArgs.Empty); }
            remove { m_onAdLoaded -= value; }
        }
        public bool Visible
        {
            get => m_visible;
            private set { if (value != m_visible) Debug.Log($"[ads] banner {m_adUnitId} {(value ? "shown" : "hidden")}"); m_visible = value; }
        }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { m_adUnitId = adUnitId; }
        public void LoadAd(AdRequest request)
        {
            m_loaded = true;
            Visible = true;
            m_onAdLoaded?.Invoke(this, EventArgs.Empty);
        }
        public void Show() { Visible = true; }
        public void Hide() { Visible = false; }
        public void Destroy()
        {
            m_visible = m_loaded = false;
            Debug.Log($"[ads] banner {m_adUnitId} destroyed");
        }
    }

    public class InterstitialAd
    {
        bool m_loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { m_loaded = true; }
        public bool IsLoaded() { return m_loaded; }
        public void Show()
        {
            if (!m_loaded) return;
            m_loaded = false;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
        public void Destroy() { m_loaded = false; }
    }
}
