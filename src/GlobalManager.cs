/*
 * Keeps one game-wide object alive across scenes. It loads saved progress at startup, holds the
 * current score, character choice and ad flag, and writes them back through save functions looked
 * up by key name. Awake registers the instance and builds the save table. Start then loads every
 * stored value, waits two seconds and starts the logo animation. Other scripts read the public
 * fields and call SaveData with key names; saving the best score also recomputes and stores the
 * character unlock level. ChangePlayer swaps the player object held by the scene's LevelManager,
 * and TakeScreenshot renders a camera into a texture.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class GlobalManager : MonoBehaviour  
{

	#region singleton
	
	/// <summary>
	/// If no instance has registered yet, the getter creates a GameObject carrying this component.
	/// Awake runs during AddComponent and sets _instance, so callers get a usable instance.
	/// </summary>
	public static GlobalManager instance
    {
        get
        {
			if (_instance == null)
            {
				_instance = new GameObject("GlobalManager").AddComponent<GlobalManager>();
			}
			return _instance;
		}
	}
	
	#endregion
	
	private const string LEADERBOARD_NAME = "leaderboard_high_score";
	private const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";
	
	private static GlobalManager _instance;
    /// <summary>
    /// Maps each save key to the method that writes it. The SaveData overloads select entries by
    /// key, so a value with no entry here, such as the played-game count, is never saved through
    /// them.
    /// </summary>
    private Dictionary<string, Func<bool>> _saveFunctions = new Dictionary<string,Func<bool>>();
	
	/// <summary>
	/// BestScore is the stored record. actualScore is the last finished round's score, set by
	/// LevelManager just before the BestScore save compares the two.
	/// </summary>
	public int BestScore;
	public int actualScore;
	public IList<int> Unlocked;
	private LogoAnim _anim;
	[HideInInspector]
	public int PlayerChoice;
	
	public bool AdsRemoved = false;

	[HideInInspector]
	public int UnlockCharLevel;
	
	public int gamePlayedCount = 0;
	/// <summary>
	/// Interstitial spacing used by LevelManager: with 3, an interstitial is shown at game over
	/// when the played count is 3, 6, 9 and so on, unless ads are removed.
	/// </summary>
	public int nbPlayedAds = 3;
	
	//Players
	public List<GameObject> Players;

	// Awake self - Singleton structure
	private void Awake() 
	{
        // The first instance wins and survives scene loads. Any later copy, such as one placed in
        // a reloaded scene, destroys its own GameObject, so Awake's setup runs only once.
        if (_instance == null) 
		{
		    _instance = this;
			DontDestroyOnLoad(this);
			InitAll();
		}
        else if (this != _instance)
		{
			Destroy(gameObject);		
		}
	}
	
	// Use this for initialization
	private void Start () 
	{	
		// The scene must contain an object with this exact name carrying a LogoAnim, because
		// LoadData calls DelayedStart on it after its wait.
		_anim = GameObject.Find("logo_dorrara").GetComponent<LogoAnim>();
        StartCoroutine("LoadData");
	}
	
	private void InitAll()
	{
        InitSaveFunctions();
	}

    private void InitSaveFunctions()
    {
        // Clearing first lets this run again without Dictionary.Add throwing on keys that are
        // already present.
        _saveFunctions.Clear();
        _saveFunctions.Add("BestScore", SaveBestScore);
        _saveFunctions.Add("PlayerChoice", SavePlayerChoice);
        _saveFunctions.Add("AdsRemoved", SaveAdsRemoved);
        _saveFunctions.Add("UnlockCharLevel", SaveUnlockCharLevel);
    }

    public void SaveData()
    {
        Debug.Log("Sauvegardes Via ES2");

        // Calls every registered save function. Their bool results are only logged by key and
        // otherwise ignored.
        foreach (string key in _saveFunctions.Keys)
        {
            _saveFunctions[key]();
            Debug.Log(key + " save function called");
        }
    }

    /// <summary>
    /// Runs only the entry whose key matches dataName exactly, with case-sensitive comparison; an
    /// unknown name saves nothing.
    /// </summary>
    public void SaveData(string dataName)
    {
        foreach (string key in _saveFunctions.Keys)
        {
            
            if (key == dataName)
            {
                _saveFunctions[key]();
                Debug.Log(key + " save function called");
            }
        }
    }

    /// <summary>
    /// Walks the table rather than the list, so a name listed twice still saves once, and listed
    /// names with no entry are skipped.
    /// </summary>
    public void SaveData(List<string> dataArray)
    {
        foreach (string key in _saveFunctions.Keys)
        {
            
            if (dataArray.Contains(key))
            {
                _saveFunctions[key]();
                Debug.Log(key + " save function called");
            }
        }
    }

    private bool SaveBestScore()
    {
        // The comparison uses the stored value, not the BestScore field, and treats a missing key
        // as 0. Only a strictly higher score is written; a tie returns false and changes nothing.
        int loadScore = 0;
        if (ES2.Exists("BestScore"))
        {
            loadScore = ES2.Load<int>("BestScore");
        }

        if (actualScore > loadScore)
        {
            BestScore = actualScore;
            Debug.Log("Sauvegarde du nouveau meilleur score");
            
			ES2.Save(actualScore, "BestScore");
            {
                // Unlock level from the new record: 30 or more gives 4, 20–29 gives 3, 10–19 gives
                // 2 and anything lower gives 1. For example, a best of 23 yields level 3.
                if (BestScore >= 30)
                {
                    UnlockCharLevel = 4;
                }
                else if (BestScore >= 20)
                {
                    UnlockCharLevel = 3;
                }
                else if (BestScore >= 10)
                {
                    UnlockCharLevel = 2;
                }
                else
                {
                    UnlockCharLevel = 1;
                }

            }
            // Persists the recomputed level at once through its own table entry.
            SaveData("UnlockCharLevel");
            return true;
        }
        else
        {
            Debug.Log("Sauvegarde non éffectué car le score est inférieur au meilleur score");
        }
        return false;
    }

    private bool SavePlayerChoice()
    {
        ES2.Save(PlayerChoice, "PlayerChoice");
        return true;
    }


    private bool SaveAdsRemoved()
    {
        ES2.Save(AdsRemoved, "AdsRemoved");
        return true;
    }

    private bool SaveUnlockCharLevel()
    {
        ES2.Save(UnlockCharLevel, "UnlockCharLevel");
        return true;
    }

    /// <summary>
    /// For each of five keys, loads the stored value, or writes a default (0, 0, false, 1, 0) when
    /// the key is absent so later reads find it. Nothing yields before the final wait, so all
    /// loading completes in the frame Start runs.
    /// </summary>
    private IEnumerator LoadData()
	{

        if (!ES2.Exists("BestScore"))
        {
            Debug.Log("No Save for BestScore");
            BestScore = 0;
            ES2.Save(BestScore, "BestScore");
        }
        else
        {
            Debug.Log("Save Exists");
            BestScore = ES2.Load<int>("BestScore");
            Debug.Log("Chargement Sauvegarde Via ES2");
            Debug.Log("Quand data chargée passer à intro");
        }



        if (!ES2.Exists("PlayerChoice"))
        {
            Debug.Log("No Save for PlayerChoice");
            PlayerChoice = 0;
            ES2.Save(PlayerChoice, "PlayerChoice");
        }
        else
        {
            Debug.Log("Save PlayerChoice Exists");
            PlayerChoice = ES2.Load<int>("PlayerChoice");
        }

        if (!ES2.Exists("AdsRemoved"))
        {
            Debug.Log("No Save for AdsRemoved");
            AdsRemoved = false;
            ES2.Save(AdsRemoved, "AdsRemoved");
        }
        else
        {
            Debug.Log("Save AdsRemoved Exists");
            AdsRemoved = ES2.Load<bool>("AdsRemoved");
        }

        if (!ES2.Exists("UnlockCharLevel"))
        {
            Debug.Log("No Save for UnlockCharLevel");
            UnlockCharLevel = 1;
            ES2.Save(UnlockCharLevel, "UnlockCharLevel");
        }
        else
        {
            Debug.Log("Save UnlockCharLevel Exists");
            UnlockCharLevel = ES2.Load<int>("UnlockCharLevel");
        }

        if (!ES2.Exists("GamePlayedCount"))
        {
            Debug.Log("No Save for GamePlayedCount");
            gamePlayedCount = 0;
            ES2.Save(gamePlayedCount, "GamePlayedCount");
        }
        else
        {
            Debug.Log("Save GamePlayedCount Exists");
            gamePlayedCount = ES2.Load<int>("GamePlayedCount");
        }

        // Two-second pause before the logo fade begins via the LogoAnim found in Start.
        yield return new WaitForSeconds(2);
        _anim.DelayedStart();
		
		yield break;
	}
	
	//Change Player
	public void ChangePlayer(int num){
		
		// Out-of-range indices are ignored, leaving the current player and saved choice unchanged.
		if(num<0 || num>=Players.Count){
			return;
		}
		
		PlayerChoice = num;
		
		// A LevelManager object must exist in the scene. The previous player is destroyed, then
		// the chosen prefab is spawned at the origin and stored in LevelManager's player and
		// script fields.
		var levelManager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
		if(levelManager._Player != null)
		{
			Destroy(levelManager._Player);
		}
		
		GameObject Player = (GameObject)  Instantiate(Players[num],Vector3.zero,Quaternion.identity);
		
		levelManager._Player = Player;
		levelManager._playerScript = Player.GetComponent<Player2D>();
		
		// LevelManager.Start calls ChangePlayer with the loaded choice, so this save also runs on
		// every scene start with an unchanged value.
		SaveData("PlayerChoice");
	}
	
	public void ChoosePlayer(string numPlayer){
        // Takes a one-based number as text, so "2" selects Players[1]. int.Parse throws on
        // non-numeric text. The shop is hidden whether or not the number was in range.
        int num = int.Parse(numPlayer);
		if(num-1>=0 && num-1<Players.Count){
			ChangePlayer(num-1);
		}
		
		GameObject.Find("Ui").GetComponent<UiManager>().HideShop();
		
	}
	
	/// <summary>
	/// Static coroutine that asks the services library for an interstitial, then yields one frame.
	/// The mode argument is not read.
	/// </summary>
	public static IEnumerator ShowAd(string mode) {
        
        MonoSingleton<GameServicesLib>.instance.ShowInterstitial();
        yield return 0;
		
	}
	
	public Texture2D TakeScreenshot(int width, int height, Camera screenshotCamera)
	{
        // The best score is written into the share text before the size check, so the text updates
        // even when the call returns null.
        GameObject.Find("ShareScoreTXT").GetComponent<TextMeshPro>().text = ""+BestScore;
        
        if (width <=0 || height <=0)
			return null;
		
		// Falls back to the main camera when none is passed.
		if(screenshotCamera == null)
			screenshotCamera = Camera.main;
		var screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);
		
		// Renders the camera once into a temporary render texture with a 24-bit depth buffer. That
		// texture is made active so ReadPixels copies from it, and Apply uploads the pixels
		// without mipmaps.
		var renderTexture = new RenderTexture(width, height,24);
		screenshotCamera.targetTexture = renderTexture;
		screenshotCamera.Render();
		
		RenderTexture.active = renderTexture;
		screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		screenshot.Apply(false);
		
		// Restores the camera target and the active render texture, then releases the temporary
		// texture. The caller owns the returned Texture2D.
		screenshotCamera.targetTexture = null;
		RenderTexture.active = null;
		Destroy(renderTexture);
		
		return screenshot;
	}
	
}
