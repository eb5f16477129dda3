/*
 * Builds a share message from the last round's score and posts it through the services library,
 * either to Facebook or via the native share sheet, after logging a page event. When offline, both
 * paths ask for a connection recheck but still go on to post. ScoreToPost is static so
 * LevelManager can set it at game over without a reference.
 */
using UnityEngine;
using TMPro;

public class SocialStuff : MonoBehaviour {

	public string GameName = "WeshWesh";
	public string GameUrl = "https://play.google.com/store/apps/details?id=com.dorrara.weshwesh";
	/// <summary>
	/// Reset to "0" by every instance's Start and overwritten by LevelManager.GameOver.
	/// </summary>
	public static string ScoreToPost = "0";
	

	// Use this for initialization
	void Start () {
		InitVar();
	}
	
	void InitVar(){
		
		// Reassigns the fields, so values set in the Inspector are replaced at start.
		GameName = "WeshWesh";
		GameUrl = "https://play.google.com/store/apps/details?id=com.dorrara.weshwesh";
		ScoreToPost = "0";
	}
	
	public void ShareToFb (){
        MonoSingleton<GameServicesLib>.instance.LogPage("FacebookShare");
        if (!MonoSingleton<GameServicesLib>.instance.HasNetworkConnection)
        {
            MonoSingleton<GameServicesLib>.instance.ReCheckConnection();
        }
		
		GameObject.Find("ShareScoreTXT").GetComponent<TextMeshPro>().text = ""+ScoreToPost;
		
		// With ScoreToPost "12" the text begins "Bet you can't beat my score of 12 at ", followed
		// by the game name and store link.
		string text = "Bet you can't beat my score of "+ScoreToPost+" at "+GameName+" "+GameUrl;
        MonoSingleton<GameServicesLib>.instance.PostToFacebook(text);
		
		Debug.Log("ShareToFB");
	}
	
	public void ShareToTwitter (){

        MonoSingleton<GameServicesLib>.instance.LogPage("NativeShare");
        if (!MonoSingleton<GameServicesLib>.instance.HasNetworkConnection)
        {
            MonoSingleton<GameServicesLib>.instance.ReCheckConnection();
        }

		GameObject.Find("ShareScoreTXT").GetComponent<TextMeshPro>().text = ""+ScoreToPost;
		
		string text = "Bet you can't beat my score of "+ScoreToPost+" at "+GameName+" "+GameUrl;
		MonoSingleton<GameServicesLib>.instance.PostWithNativeShare(text);
		
		Debug.Log("ShareToTwitter");
	}
	
	
	
	/// <summary>
	/// Starts the purchase of the library's no-ads product after logging the click; AdsRemoved is
	/// not changed here.
	/// </summary>
	void BuyNoMoreAds () {
        MonoSingleton<GameServicesLib>.instance.LogPage("BuyNoAdsClick");
		MonoSingleton<GameServicesLib>.instance.Purchase(MonoSingleton<GameServicesLib>.instance.PUBLIC_SKU_NO_ADS);
		
	}
}
