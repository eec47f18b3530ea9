// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): there is no ad network here, so every load succeeds.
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
    bool loaded;
    public InterstitialAd(string adUnitId) { }
    public void LoadAd(AdRequest request) => loaded = true;
    public bool IsLoaded() => loaded;
    public void Show()
    {
        Console.WriteLine("Interstitial ad shown");
        loaded = false;
    }
}
