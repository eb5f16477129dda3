/*
 * Saves an AdsRemoved key; IsBoostPurchased is true only when ES2 holds that key.
 */
using UnityEngine;

public class NoAds 
{
	public static void EnableAdsRemoved()
	{
		GlobalManager.instance.SaveData("AdsRemoved");
	}
	
	
	public static bool IsBoostPurchased
	{
		get
		{
			if(ES2.Exists("AdsRemoved"))
			{
				return true;
			}
			return false;
		}
		
		
	}
}
