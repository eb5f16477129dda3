/*
 * Public button handlers that forward leaderboard, sharing and link actions to the GameServicesLib
 * singleton, logging each as a named page first. Both share methods build the same message from
 * ScoreToPost, GameName and GameUrl. SetScoreToPost must run before sharing, or the default "0" is
 * posted.
 */
using UnityEngine;


public class ButtonActionManager : MonoBehaviour
{




    public string GameName = "Quiz Pics : Movie Stars";

    public string GameUrl = "https://play.google.com/store/apps/details?id=com.dorrara.quizpicsmoviestars";

    public string ScoreToPost = "0";



    public void ShowLeaderboard()
    {
        // Only asks for a recheck; the leaderboard call below runs whatever the result.
        if (!MonoSingleton<GameServicesLib>.instance.HasNetworkConnection)
        {
            MonoSingleton<GameServicesLib>.instance.ReCheckConnection();
        }

        MonoSingleton<GameServicesLib>.instance.LogPage("Leaderboard");

        MonoSingleton<GameServicesLib>.instance.showLeaderBoard();

    }

	



    public void PostToFacebook()
    {

        if (!MonoSingleton<GameServicesLib>.instance.HasNetworkConnection)
        {
            MonoSingleton<GameServicesLib>.instance.ReCheckConnection();
        }


        MonoSingleton<GameServicesLib>.instance.LogPage("Facebook");

        // For example, with ScoreToPost "120" the message begins "Bet you can't beat my score of
        // 120 at", followed by the game name and URL.
        string shareMessage = "Bet you can't beat my score of " + ScoreToPost + " at " + GameName + " " + GameUrl;

        MonoSingleton<GameServicesLib>.instance.PostToFacebook(shareMessage);
    }



    public void PostWithNativeShare()
    {

        if (!MonoSingleton<GameServicesLib>.instance.HasNetworkConnection)
        {
            MonoSingleton<GameServicesLib>.instance.ReCheckConnection();
        }


        MonoSingleton<GameServicesLib>.instance.LogPage("Native Share");

        string shareMessage = "Bet you can't beat my score of " + ScoreToPost + " at " + GameName + " " + GameUrl;

        MonoSingleton<GameServicesLib>.instance.PostWithNativeShare(shareMessage);

    }


   public void OpenURl(string url)
    {
        
        // Logged as "Like" whatever url is passed.
        MonoSingleton<GameServicesLib>.instance.LogPage("Like");

        Application.OpenURL(url);

    }


    public void SetScoreToPost(string score)
    {        
        ScoreToPost = score;
    }




}
