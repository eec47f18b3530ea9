using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Keeps one ad manager across scene loads. UIController looks it up by type to show the
/// interstitial on game over.
/// </summary>
public class AdManager : MonoBehaviour
{
    public static AdManager _instance { get; set; }
    private BannerView bannerView;
    InterstitialAd interstitial;

    private void Awake()
    {
        // The first instance becomes _instance and any later copy destroys its own object.
        if(!_instance)
        {
            _instance = this;
        }else
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Both ads are first requested here. An interstitial shows only once, so ShowAd requests
        // the next one.
        RequestBanner();
        RequestInterstitial();
    }
    public void HandleOnAdLoaded(object sender, System.EventArgs args)
    {
        Debug.Log("HandleAdLoaded event received");
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleOnAdOpened(object sender, System.EventArgs args)
    {
        Debug.Log("HandleAdOpened event received");
    }

    public void HandleOnAdClosed(object sender, System.EventArgs args)
    {
        Debug.Log("HandleAdClosed event received");
    }
    public void HandleOnAdLeftApplication(object sender, System.EventArgs args)
    {
        Debug.Log("HandleAdLeftApplication event received");
    }
    // Update is called once per frame
    void Update()
    {
        
    }
    void RequestBanner()
    {
        string adUnitId = "YOUR_ADMOB_BANNER_AD_UNIT_ID";

        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Top);// Create a 320x50 banner at the top of the screen.

        //AD LISTENERS
        bannerView.OnAdLoaded += HandleOnAdLoaded;
        // The listeners only log, so a failed banner load is not retried.
        bannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        bannerView.OnAdOpening += HandleOnAdOpened;
        bannerView.OnAdClosed += HandleOnAdClosed;
        bannerView.OnAdLeavingApplication += HandleOnAdLeftApplication;

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        bannerView.LoadAd(request);
    }
    void RequestInterstitial()
    {
        string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";

        // Initialize an InterstitialAd.
        this.interstitial = new InterstitialAd(adUnitId);

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        this.interstitial.LoadAd(request);
    }
    /// <summary>
    /// Does nothing while the interstitial is still loading, so game over is never held up waiting
    /// for an ad.
    /// </summary>
    public void ShowAd()
    {
        if(interstitial.IsLoaded())
        {
            interstitial.Show();
            RequestInterstitial();
        }
    }
}
