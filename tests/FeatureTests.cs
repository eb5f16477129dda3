/*
 * Drives the game through Program.Boot and command lines such as "click", "hold", "wait" and
 * "send", then checks scene objects, ES2 saves, the captured log and the URLs opened. Each test
 * boots from its own empty save folder, so a second Boot in one test reads what the first saved.
 * Checks such as junk == null rely on Unity's equality, which makes a destroyed object compare
 * equal to null.
 */
using System.IO;
using System.Linq;
using GooglePlayGames.BasicApi.Multiplayer;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>One test for each thing the game does, from where it starts in the game.</summary>
public class FeatureTests : GameTest
{
    [Fact]
    public void BootWritesDefaultsThenLoadsSavedProgress()
    {
        Boot();
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Contains("PlayClipAtPoint Djingle", Log);
        // Defaults written on first boot, in this order: BestScore 0, PlayerChoice 0, AdsRemoved
        // false, UnlockCharLevel 1, GamePlayedCount 0.
        Assert.Equal(new object[] { 0, 0, false, 1, 0 }, new object[] { ES2.Load<int>("BestScore"), ES2.Load<int>("PlayerChoice"),
            ES2.Load<bool>("AdsRemoved"), ES2.Load<int>("UnlockCharLevel"), ES2.Load<int>("GamePlayedCount") });
        ES2.Save(7, "BestScore");
        ES2.Save(2, "PlayerChoice");
        // Booting again reads the values just saved: PlayerChoice 2 is the third character, so the
        // spawned player is Perso3.
        Boot();
        Assert.Equal(7, GlobalManager.instance.BestScore);
        Assert.Equal("Perso3(Clone)", Level._Player.name);
    }

    [Fact]
    public void PlayRoundShowsTutorialThenSpawnsJunkAndDogsAndSpeedsUp()
    {
        Boot();
        // Invincible keeps falling junk from ending the round during the long waits below.
        Level._playerScript.Invincible = true;
        float logoY = Find<Transform>("Logo").position.y;
        Do("click Bt_Play");
        Assert.True(Level.imageTuto.enabled);
        // After three seconds the tutorial image is gone and the logo has moved up 5 units.
        Do("wait 3");
        Assert.False(Level.imageTuto.enabled);
        Assert.Equal(logoY + 5, Find<Transform>("Logo").position.y, 3);
        Do("wait 1");
        Assert.True(Exists("Dechet1(Clone)") || Exists("Dechet2(Clone)") || Exists("Dechet3(Clone)"));
        Assert.True(Exists("Arrow(Clone)"));
        Do("wait 6");
        // Six seconds later a dog is in play together with the object named BLABLALBLABLALBLA.
        Assert.True(Exists("Dog(Clone)") && Exists("BLABLALBLABLALBLA"));
        Do("wait 3");
        // About thirteen seconds into the round exactly one speed-up has run, taking the spawn
        // rate to 0.9.
        Assert.Equal(0.9f, Level.SpawnRateDecrease, 3);
    }

    [Fact]
    public void KeysMoveTurnAndJumpTheCharacter()
    {
        Boot();
        Player2D player = Level._playerScript;
        Do("hold right 0.5");
        Assert.True(player.transform.position.x > 0.3f && player.anim.GetBool("Walking"));
        // Walking right flips localScale.x to -1; walking left in the Android test gives 1.
        Assert.Equal(-1, player.transform.localScale.x);
        // The one-second wait lets the character settle before the jump, so the jump is taken.
        Do("wait 1", "hold up 0.1");
        Assert.True(player.anim.GetBool("Jumping") && player.GetComponent<Rigidbody2D>().velocity.y > 1);

        // A trigger tagged Coin placed on the character is destroyed within 0.1 seconds of
        // contact.
        var coin = new GameObject("Coin") { tag = "Coin" };
        coin.transform.position = player.transform.position;
        coin.AddComponent<BoxCollider2D>().isTrigger = true;
        Do("wait 0.1");
        Assert.True(coin == null);
    }

    [Fact]
    public void FingersMoveAndJumpAndTapButtonsOnAndroid()
    {
        // With Android set, "hold" acts as a finger on screen instead of a key.
        Program.Android = true;
        Boot();
        Player2D player = Level._playerScript;
        Do("hold left 0.5");
        Assert.True(player.transform.position.x < -0.3f);
        Assert.Equal(1, player.transform.localScale.x);
        Do("wait 1", "hold up 0.1");
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.y > 1);
        Do("click Bt_Play");
        Assert.True(Level.Started);
    }

    [Fact]
    public void JunkScoresOnFirstLandingAndBurstsOnSecond()
    {
        Boot();
        GameObject junk = Spawn(Level.Prefabs[0], new Vector3(-2, 2, 0));
        // Dropped from a height of 2, the junk lands within 1.2 seconds and scores once; the label
        // shows the same number.
        Do("wait 1.2");
        Assert.Equal(1, Level.Score);
        Assert.Equal("1", Level.ScoreLabel.text);
        // Three seconds later it bursts: the score stays 1, the junk is destroyed and an explosion
        // is left.
        Do("wait 3");
        Assert.Equal(1, Level.Score);
        Assert.True(junk == null);
        Assert.True(Exists("Explosion(Clone)"));
    }

    [Fact]
    public void HitCharacterDiesAndGameOverSavesReportsAndShowsAd()
    {
        Boot();
        // A played count of 2 makes this game over the one that shows an interstitial ad.
        GlobalManager.instance.gamePlayedCount = 2;
        Do("click Bt_Play");
        Level.Score = 12;
        // Junk dropped 1.5 units above the character hits it within a second.
        Spawn(Level.Prefabs[0], Level._Player.transform.position + new Vector3(0, 1.5f, 0));
        Do("wait 1");
        Assert.True(Level.IsGameOver);
        Assert.False(Level._Player.activeSelf);
        Assert.True(Exists("Blood(Clone)") && Exists("Explosion(Clone)") && Exists("Graveyard(Clone)"));
        Assert.True(Find<Transform>("Panel").gameObject.activeSelf);
        Assert.Equal(Level.Score.ToString(), Find<TextMeshPro>("GameScoreTXT").text);
        Assert.Equal(Level.Score.ToString(), Find<TextMeshPro>("BestScoreTXT").text);
        Assert.Equal(Level.Score, ES2.Load<int>("BestScore"));
        // A score of 12 lies between 10 and 25, so the unlock level saved is 2, as in the table in
        // RuleTests.
        Assert.Equal(2, ES2.Load<int>("UnlockCharLevel"));
        Assert.Contains((long)Level.Score, Social.reportedScores);
        Assert.Contains("ShowInterstitial", Log);
        // The play button is hidden at game over and comes back after 1.5 seconds; the tomb
        // appears 2 seconds after that.
        Assert.Null(GameObject.Find("Bt_Play"));
        Do("wait 1.5");
        Assert.NotNull(GameObject.Find("Bt_Play"));
        Do("wait 2");
        Assert.True(Exists("Tomb(Clone)"));
    }

    [Fact]
    public void RestartResetsInPlaceOrShowsBannerAndReloadsOnAdTurn()
    {
        Boot();
        // The two-second wait lets the play button come back before it is clicked again.
        Do("click Bt_Play", "send LevelManager GameOver", "wait 2");
        LevelManager level = Level;
        level.Score = 5;
        Do("click Bt_Play");
        // A restart without an ad keeps the same LevelManager and resets its score from 5 to 0.
        Assert.Same(level, Level);
        Assert.Equal(0, level.Score);
        Assert.False(Find<Transform>("Ui").GetComponent<UiManager>().Panel.gameObject.activeSelf);
        Assert.DoesNotContain("ShowBannerView", Log);

        Do("send LevelManager GameOver", "wait 2");
        // With ads removed, a played count of 3 still restarts in place with no banner.
        GlobalManager.instance.AdsRemoved = true;
        GlobalManager.instance.gamePlayedCount = 3;
        Do("click Bt_Play");
        Assert.Same(level, Level);
        Assert.DoesNotContain("ShowBannerView", Log);

        Do("send LevelManager GameOver", "wait 2");
        GlobalManager.instance.AdsRemoved = false;
        GlobalManager.instance.gamePlayedCount = 3;
        // With ads on and a count of 3, the restart shows a banner and reloads the scene, so the
        // old LevelManager is destroyed.
        Do("click Bt_Play");
        Assert.Contains("ShowBannerView", Log);
        Assert.True(level == null);
        Assert.Equal("Game", Application.loadedLevelName);
    }

    [Fact]
    public void ShopLocksAboveUnlockLevelAndChoosingReplacesCharacter()
    {
        Boot();
        // Saved after boot: the shop reads the unlock level when it opens, so Perso3, above level
        // 2, is locked and its button disabled.
        ES2.Save(2, "UnlockCharLevel");
        GameObject old = Level._Player;
        Do("click Bt_Shop");
        Assert.True(Find<Camera>("ShopCamera").enabled && !Find<Camera>("Main Camera").enabled);
        Assert.True(Find<SpriteRenderer>("Check_perso1").enabled && !Find<SpriteRenderer>("Check_perso2").enabled);
        Assert.True(Find<SpriteRenderer>("Lock_perso3").enabled && !Find<BtGUi>("Bt_Perso3").enabled);
        // Clicking the locked button does nothing; the shop camera stays on.
        Do("click Bt_Perso3");
        Assert.True(Find<Camera>("ShopCamera").enabled);
        Do("click Bt_Perso2");
        Assert.Equal("Perso2(Clone)", Level._Player.name);
        Assert.True(old == null);
        // Choosing Perso2 saves choice 1, the same zero-based index seen at boot.
        Assert.Equal(1, ES2.Load<int>("PlayerChoice"));
        Assert.False(Find<Camera>("ShopCamera").enabled);

        Do("click Bt_Play", "click Bt_Shop", "click Bt_CloseShop");
        Assert.True(Find<Camera>("Main Camera").enabled && !Find<Camera>("ShopCamera").enabled);
    }

    [Fact]
    public void RankRechecksConnectionAndShowsBoardBestFirst()
    {
        // Reachability is read at boot, so the connection is down after the first 0.1 seconds.
        Application.reachability = NetworkReachability.NotReachable;
        Boot();
        Do("wait 0.1");
        Assert.False(GameServicesLib.instance.HasNetworkConnection);
        // Scores submitted while offline still appear on the board later.
        GameServicesLib.instance.submitScore("3");
        GameServicesLib.instance.submitScore("8");
        Application.reachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        // Clicking Rank checks the connection again, logs the page and lists the scores best
        // first: 8 before 3.
        Do("click Bt_Rank");
        Assert.True(GameServicesLib.instance.hasNetwork);
        Assert.Contains("LogPage Leaderboard", Log);
        Assert.Contains("Leaderboard: 8, 3", Log);
        Do("send ButtonActionManager ShowLeaderboard");
        // Splitting on the board line gives one more piece than there are matches, so 3 pieces
        // mean it was shown twice.
        Assert.Equal(2, Log.Split("Leaderboard: 8, 3").Length - 1);
    }

    [Fact]
    public void ShareButtonsPostTheScoreAndShowIt()
    {
        Boot();
        SocialStuff.ScoreToPost = "12";
        Do("click Bt_ShareFb");
        Assert.Equal("12", Find<TextMeshPro>("ShareScoreTXT").text);
        string text = WWW.EscapeURL("Bet you can't beat my score of 12 at WeshWesh " + Scenes.StoreUrl);
        Assert.Equal("https://www.facebook.com/sharer/sharer.php?quote=" + text, Application.openedURLs.Last());
        Do("click Bt_ShareTwitter");
        Assert.Equal("https://twitter.com/intent/tweet?text=" + text, Application.openedURLs.Last());
        // SetScoreToPost replaces the 12 with 7 for the posts that follow.
        Do("send ButtonActionManager SetScoreToPost 7", "send ButtonActionManager PostToFacebook");
        Assert.Contains("score+of+7+at+Quiz", Application.openedURLs.Last());
        Do("send ButtonActionManager PostWithNativeShare");
        Assert.StartsWith("https://twitter.com/intent/tweet?text=Bet+you+can%27t+beat+my+score+of+7", Application.openedURLs.Last());
    }

    [Fact]
    public void NoAdsPurchaseStaysUnpaidUntilStoreAnswersPaid()
    {
        Boot();
        // A purchase started by the button stays unpaid: ads stay on and nothing is saved until
        // the store answers.
        Do("click Bt_NoAds");
        Assert.Contains("Billing: no_ads not paid", Log);
        Assert.False(GlobalManager.instance.AdsRemoved);
        Assert.False(ES2.Load<bool>("AdsRemoved"));
        // A paid answer for the no-ads SKU sets AdsRemoved and saves it.
        BillingStore.Answer(GameServicesLib.instance.PUBLIC_SKU_NO_ADS, true);
        Assert.True(GlobalManager.instance.AdsRemoved);
        Assert.True(ES2.Load<bool>("AdsRemoved"));
    }

    [Fact]
    public void PromoUsesDefaultsWithoutData()
    {
        // The constructor empties promoDataUrl, so the promo button keeps its default texture and
        // opens the default market URL.
        Boot();
        Do("wait 0.1");
        Assert.Equal("DefaultMoreGameTexture", Find<MeshRenderer>("BtPromo").material.mainTexture.name);
        Do("click BtPromo");
        Assert.Equal(GameServicesLib.instance.defaultMarketUrl, Application.openedURLs.Last());
    }

    [Fact]
    public void PromoSwitchesToDownloadedPictureAndLink()
    {
        File.WriteAllBytes(Path.Combine(save, "promo.png"), new byte[] { 1, 2, 3 });
        // The promo text holds the picture's location on its first line and the link to open on
        // its second.
        File.WriteAllText(Path.Combine(save, "promo.txt"), "file://" + save + "/promo.png\nhttps://store.test/other\n");
        GameServicesLib.promoDataUrl = "file://" + save + "/promo.txt";
        Boot();
        Do("wait 0.1");
        // The texture takes its name from the file name without its extension.
        Assert.Equal("promo", Find<MeshRenderer>("BtPromo").material.mainTexture.name);
        Do("click BtPromo");
        Assert.Equal("https://store.test/other", Application.openedURLs.Last());
    }

    [Fact]
    public void RateButtonLogsAndOpensItsParam()
    {
        Boot();
        Do("click Bt_RateGame");
        Assert.Contains("LogPage Like", Log);
        Assert.Equal(Scenes.StoreUrl, Application.openedURLs.Last());
    }

    [Fact]
    public void ScreenshotWritesBestScoreAndReturnsTextureOfSizeOrNull()
    {
        Boot();
        GlobalManager.instance.BestScore = 4;
        // A width of 0 returns null, yet the best score has already been written to the share
        // text.
        Assert.Null(GlobalManager.instance.TakeScreenshot(0, 10, null));
        Assert.Equal("4", Find<TextMeshPro>("ShareScoreTXT").text);
        Texture2D shot = GlobalManager.instance.TakeScreenshot(64, 32, null);
        Assert.Equal(new[] { 64, 32 }, new[] { shot.width, shot.height });
    }

    [Fact]
    public void ButtonPlaysClickSetsTimeHidesAndLocksRepeatClicks()
    {
        Boot();
        // The button sets timeScale back to 1 whatever it was, plays the click sound and hides
        // itself.
        Time.timeScale = 0;
        Do("click Bt_Play");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Find<AudioSource>("SonClick").isPlaying);
        Assert.True(Level.Started);
        Assert.Null(GameObject.Find("Bt_Play"));
        // The second click within the lock is ignored; after one second a click counts again,
        // giving 2.
        Do("click Bt_Rank", "click Bt_Rank");
        Assert.Equal(1, Log.Split("ShowRank").Length - 1);
        Do("wait 1", "click Bt_Rank");
        Assert.Equal(2, Log.Split("ShowRank").Length - 1);

        BtGUi rank = Find<BtGUi>("Bt_Rank");
        rank.transform.localScale = new Vector3(0.8f, 0.4f, 1);
        // Start records the scale set just before, and hideAfter makes the next click hide the
        // button.
        rank.Start();
        rank.hideAfter = true;
        Do("wait 1", "click Bt_Rank");
        // After the click the y scale is back to the 0.4 that Start recorded.
        Assert.Equal(0.4f, rank.transform.localScale.y, 3);
        rank.gameObject.SetActive(true);
        Do("click Bt_Rank");
        // Re-activated, the button takes clicks again: ShowRank has now run 4 times.
        Assert.Equal(4, Log.Split("ShowRank").Length - 1);
    }

    [Fact]
    public void SceneAndPrefabScriptsLiveTheirLives()
    {
        Boot();
        Level._playerScript.Invincible = true;
        // Exactly one background of the set is active.
        Assert.Single(Find<RandomBG>("Backgrounds").bgs, bg => bg.gameObject.activeSelf);
        Do("wait 3.1", "send Bedave StartSmoke");
        var npc = Find<Npc_Bedave>("Bedave");
        Assert.True(npc.GetComponent<Animator>().GetBool("Bedave"));
        // StartSmoke sets the Animator's Bedave flag and fills feu with 150 particles; StopSmoke
        // stops fumee.
        Assert.Equal(150, npc.feu.particleCount);
        Do("send Bedave StopSmoke");
        Assert.False(npc.fumee.isPlaying);

        GameObject junk = Spawn(Level.Prefabs[0], new Vector3(1, 5, 0));
        GameObject arrow = Spawn(Level.ArrowPrefab, new Vector3(0, 2.7f, 0));
        // Retargeted to junk at x = 1, the arrow is at x = 1 to one decimal after half a second.
        arrow.GetComponent<FollowArrow>().switchTarget(junk.transform);
        GameObject dog = Spawn(Level.DogPrefab, Vector3.zero);
        Do("wait 0.5");
        Assert.Equal(1, arrow.transform.position.x, 1);
        GameObject marker = GameObject.Find("BLABLALBLABLALBLA");
        Assert.NotNull(marker);
        Do("wait 1.5");
        // Two seconds in, the arrow and the marker are gone while the dog stays; the dog is gone
        // 2.5 seconds later.
        Assert.True(arrow == null && marker == null && dog != null);
        Do("wait 2.5");
        Assert.True(dog == null);

        ToGraveYard grave = Spawn(Level._playerScript.Graveyard, new Vector3(-2, 0, 0)).GetComponent<ToGraveYard>();
        GameObject tomb = Spawn(grave.Tombe, new Vector3(2, 0, 0));
        Do("wait 0.2");
        // Both the graveyard and the tomb rise above y = 0 within 0.2 seconds.
        Assert.True(grave.transform.position.y > 0 && tomb.transform.position.y > 0);
        Do("wait 2");
        Assert.True(grave == null);
        // A tomb left of x = -1 cannot be the one spawned at x = 2; EngineLoop.Objects is searched
        // because Find returns only one match.
        Assert.Contains(EngineLoop.Objects, o => o.name == "Tomb(Clone)" && o.transform.position.x < -1);

        GameObject explosion = Spawn(Level._playerScript.Explosion, Vector3.zero);
        Do("wait 0.1");
        // Explosions draw on the Foreground sorting layer and are gone within about 3 seconds.
        Assert.Equal("Foreground", explosion.GetComponent<Renderer>().sortingLayerName);
        Do("wait 3");
        Assert.True(explosion == null);
    }

    [Fact]
    public void PluginDelegatesTakeStandInTypesAndBannerRunsThroughItsClient()
    {
        // Invoking the delegates checks they accept these match and token types.
        MatchDelegate match = (m, launch) => { };
        match(new TurnBasedMatch(), true);
        Twitter.AccessTokenCallback token = (ok, response) => { };
        token(true, new Twitter.AccessTokenResponse());
        Boot();
        GameServicesLib.instance.PreloadBanner();
        GameServicesLib.instance.ShowBanner();
        // Preloading creates the bottom banner, loads it and hides it; showing it then logs
        // ShowBannerView.
        Assert.Contains("CreateBannerView YOUR_BANNER_AD_UNIT_ID Bottom\nBanner LoadAd\nHideBannerView\nShowBannerView", Log);
    }
}
