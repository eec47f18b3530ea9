// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): there is no ad network here, so every load succeeds; an interstitial arrives a frame after it is requested.
using System;

namespace GoogleMobileAds.Api;

public class AdRequest
{
    public class Builder
    {
        public AdRequest Build() => new AdRequest();
    }
}

public class AdSize
{
    public static readonly AdSize Banner = new AdSize();
}

public enum AdPosition { Top }

public class AdFailedToLoadEventArgs : EventArgs
{
    public string Message { get; set; }
}

public class BannerView
{
    public event EventHandler OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
    public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
    public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
    public void LoadAd(AdRequest request) => OnAdLoaded?.Invoke(this, EventArgs.Empty);
}

public class InterstitialAd
{
    int loadedFrame = int.MaxValue;
    public InterstitialAd(string adUnitId) { }
    public void LoadAd(AdRequest request) => loadedFrame = UnityEngine.Engine.frame + 1;
    public bool IsLoaded() => UnityEngine.Engine.frame >= loadedFrame;
    public void Show()
    {
        Console.WriteLine("Interstitial ad shown");
        loadedFrame = int.MaxValue;
    }
}
