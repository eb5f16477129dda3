using UnityEngine;

public class GameBillingManager : MonoBehaviour 
{
	
	/// <summary>
	/// Store product ID for the ad-removal item.
	/// </summary>
	public const string NO_ADS = "no_ads";


	private static bool ListenersAdded;

	
	public static bool wantsToPurchaseNoAds;
	
	private static bool _isInited = false;
	
	
	public static void init()
	{
		if(ListenersAdded)
			return;
		BillingStore.PurchaseAnswered += OnPurchaseAnswered;
		ListenersAdded = true;
		_isInited = true;
	}
	
	public static void purchase(string SKU)
	{
		BillingStore.Purchase(SKU);
	}
	
	/// <summary>
	/// A paid NO_ADS removes the ads and saves it.
	/// </summary>
	private static void OnPurchaseAnswered(string SKU, bool paid)
	{
		if(paid && SKU == NO_ADS)
		{
			GlobalManager.instance.AdsRemoved = true;
			NoAds.EnableAdsRemoved();
		}
	}
	
	/// <summary>
	/// True once init has registered with the store.
	/// </summary>
	public static bool isInited {
		get {
			return _isInited;
		}
	}
	
	private static void UpdateStoreData() 
	{ 
		return;
	}
	
}
