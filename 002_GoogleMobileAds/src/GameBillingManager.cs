using UnityEngine;

public class GameBillingManager : MonoBehaviour 
{
	
	/// <summary>
	/// Store product ID for the ad-removal item.
	/// </summary>
	public const string NO_ADS = "no_ads";


	private static bool ListnersAdded;

	
	public static bool wantsToPurcharseNoAds;
	
	private static bool _isInited = false;
	
	
	public static void init()
	{
		if(ListnersAdded)
			return;
	}
	
	public static void purchase(string SKU)
	{
		return;
	}
	
	/// <summary>
	/// Stays false, since nothing in this class sets _isInited.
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
