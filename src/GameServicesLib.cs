/*
 * Gathers the game's online services behind one singleton: ad unit and leaderboard IDs,
 * reachability, score reporting, share links, purchases, ads and a promo download. Start samples
 * reachability and initialises billing. Only when online with a non-empty promoDataUrl does it
 * start LoadPromo. That coroutine fetches the text file, then the picture named on its first line.
 * Only after both succeed does it store the second line as AutoPromoMarketUrl, set
 * serverDataCompleted and ask the BtPromo object to refresh. PreloadBanner must run before
 * ShowBanner, which uses the banner it creates.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

/// <summary>
/// The game's services: network state, analytics, leaderboard, sharing, billing, ads and the
/// promo data.
/// </summary>
public class GameServicesLib : MonoSingleton<GameServicesLib>
{
	/// <summary>
	/// Promo data URL: a first line with the picture's URL, a second with its store URL. Empty
	/// means no promo server.
	/// </summary>
	public static string promoDataUrl = string.Empty;

	public string leaderboardId = "YOUR_LEADERBOARD_ID";
	public string bannerAdUnitId = "YOUR_BANNER_AD_UNIT_ID";
	public string interstitialAdUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
	public string defaultMarketUrl = "https://play.google.com/store/apps/details?id=com.dorrara.weshwesh";

	public string PUBLIC_SKU_NO_ADS = GameBillingManager.NO_ADS;

	// Ads turn every Frequence games played.
	public int Frequence = 3;

	public bool HasNetworkConnection;
	public bool serverDataCompleted;
	public string AutoPromoMarketUrl;
	public WWW loadedtexture;

	private IGoogleMobileAdsBannerClient banner;

	/// <summary>
	/// Reports the value from the last ReCheckConnection, not a fresh reading of the network.
	/// </summary>
	public bool hasNetwork
	{
		get { return HasNetworkConnection; }
	}

	void Start()
	{
		ReCheckConnection();
		GameBillingManager.init();
		if (HasNetworkConnection && promoDataUrl != string.Empty)
			StartCoroutine(LoadPromo());
	}

	public void ReCheckConnection()
	{
		HasNetworkConnection = Application.internetReachability != NetworkReachability.NotReachable;
	}

	IEnumerator LoadPromo()
	{
		WWW data = new WWW(promoDataUrl);
		yield return data;
		// A failed download ends the coroutine with serverDataCompleted still false, so the promo
		// button is never told to refresh.
		if (data.error != null)
			yield break;
		string[] lines = data.text.Split('\n');
		loadedtexture = new WWW(lines[0].Trim());
		yield return loadedtexture;
		if (loadedtexture.error != null)
			yield break;
		AutoPromoMarketUrl = lines[1].Trim();
		serverDataCompleted = true;
		GameObject btPromo = GameObject.Find("BtPromo");
		if (btPromo != null)
			btPromo.GetComponent<BtPromo>().UpdateBtPromo();
	}

	public void LogPage(string page)
	{
		Debug.Log("LogPage " + page);
	}

	public void showLeaderBoard()
	{
		Social.ShowLeaderboardUI();
	}

	public void submitScore(string score)
	{
		// The score arrives as text, e.g. "120" becomes 120L; text that is not a whole number
		// makes long.Parse throw before anything is reported.
		Social.ReportScore(long.Parse(score), leaderboardId, success => Debug.Log("Score submitted: " + success));
	}

	public void PostToFacebook(string text)
	{
		Application.OpenURL("https://www.facebook.com/sharer/sharer.php?quote=" + WWW.EscapeURL(text));
	}

	public void PostWithNativeShare(string text)
	{
		Application.OpenURL("https://twitter.com/intent/tweet?text=" + WWW.EscapeURL(text));
	}

	public void Purchase(string sku)
	{
		GameBillingManager.purchase(sku);
	}

	public void PreloadBanner()
	{
		banner = new BannerClient();
		banner.CreateBannerView(bannerAdUnitId, AdSize.SmartBanner, AdPosition.Bottom);
		banner.LoadAd(new AdRequest.Builder().Build());
		banner.HideBannerView();
	}

	public void ShowBanner()
	{
		banner.ShowBannerView();
	}

	public void ShowInterstitial()
	{
		IGoogleMobileAdsInterstitialClient interstitial = new InterstitialClient();
		interstitial.CreateInterstitialAd(interstitialAdUnitId);
		interstitial.LoadAd(new AdRequest.Builder().Build());
		// Shown only if IsLoaded is already true right after LoadAd; otherwise this call shows
		// nothing.
		if (interstitial.IsLoaded())
			interstitial.ShowInterstitial();
	}
}
