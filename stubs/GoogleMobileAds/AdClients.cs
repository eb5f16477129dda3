// Stand-in for the Google Mobile Ads plug-in: AdSize, AdRequest and a banner and an interstitial
// client. No ad is fetched or shown; each call is logged and the ad's state is kept.
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }
}

namespace GoogleMobileAds
{
    using GoogleMobileAds.Api;

    internal class BannerClient : IGoogleMobileAdsBannerClient
    {
        public bool isLoaded, isShown;

        public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position) { Debug.Log("CreateBannerView " + adUnitId + " " + position); }
        public void LoadAd(AdRequest request) { isLoaded = true; Debug.Log("Banner LoadAd"); }
        public void ShowBannerView() { isShown = true; Debug.Log("ShowBannerView"); }
        public void HideBannerView() { isShown = false; Debug.Log("HideBannerView"); }
        public void DestroyBannerView() { isLoaded = isShown = false; Debug.Log("DestroyBannerView"); }
    }

    internal class InterstitialClient : IGoogleMobileAdsInterstitialClient
    {
        public bool isLoaded, isShown;

        public void CreateInterstitialAd(string adUnitId) { Debug.Log("CreateInterstitialAd " + adUnitId); }
        /// <summary>
        /// Here the ad is loaded at once, loading never fails, and showing leaves it loaded; in the
        /// plug-in, loading is asynchronous and a shown interstitial must be loaded again.
        /// </summary>
        public void LoadAd(AdRequest request) { isLoaded = true; Debug.Log("Interstitial LoadAd"); }
        public bool IsLoaded() { return isLoaded; }
        public void ShowInterstitial() { isShown = true; Debug.Log("ShowInterstitial"); }
        public void DestroyInterstitial() { isLoaded = isShown = false; Debug.Log("DestroyInterstitial"); }
    }
}
