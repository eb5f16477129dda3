/*
 * Runs rounds of a dodging game: launch either resets the round in place or reloads the scene,
 * then timers spawn falling props with tracking arrows plus an occasional dog. The prop rate
 * speeds up over time, and the round ends when the player reports a hit. Spawn timing and physics
 * values come from SettingsGamePlayManager; play counts, the ad flag and the best-score save go
 * through GlobalManager. Every spawned prop, arrow and dog is parented under propsContainer so a
 * restart can clear them in one pass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class LevelManager : MonoBehaviour {

	/// <summary>
	/// Falling prop prefabs; spawndechet picks one uniformly at random and needs at least one
	/// entry.
	/// </summary>
	public Transform[] Prefabs;
	public float Frequence;
	public Transform ArrowPrefab;
	public Transform DogPrefab;
	public Transform DogArrow;
	public int Score;
	public bool Started;
	public UiManager _uimanager;
	public TextMeshPro ScoreLabel;
	public bool IsGameOver;
	private AudioSource Muzik;
	private AudioSource loose;
	public GameObject _Player;
	public Player2D _playerScript;
	
	public Transform propsContainer;
	
	private float basemusicvolume;
	
	/// <summary>
	/// Current interval in seconds between prop spawns. It starts at the settings value and shrinks
	/// with each SpeedUp down to the settings minimum.
	/// </summary>
	public float SpawnRateDecrease;
	
	public SpriteRenderer imageTuto;
	
	public bool IsPubLoaded = false;
	

	// Use this for initialization
	void Start () {
        _uimanager = GameObject.Find("Ui").GetComponent<UiManager>();
		Muzik = GameObject.Find("Music").GetComponent<AudioSource>();
		basemusicvolume = Muzik.volume;
		loose = GameObject.Find("LooseSound").GetComponent<AudioSource>();
		

		
		// Spawns the player saved in GlobalManager; ChangePlayer also writes the new object and
		// its Player2D into this manager's fields.
		GlobalManager.instance.ChangePlayer(GlobalManager.instance.PlayerChoice);
		
		SpawnRateDecrease = SettingsGamePlayManager.instance.SpawnRateDecrease;
	}
	
	private void LaunchGame(){
		
		GameObject btPromo = null;
		if((btPromo = GameObject.Find("BtPromo")) != null) Destroy(btPromo);
		GameObject btRate = null;
		if((btRate = GameObject.Find("Bt_RateGame")) != null) Destroy(btRate);
		
		// Preloads a banner at most once until it is shown, and only when ads are on and the
		// played count is a multiple of the library's Frequence. With Frequence 5 this fires at
		// counts 0, 5, 10 and so on, checked before this launch's increment.
		if(!IsPubLoaded && !GlobalManager.instance.AdsRemoved && GlobalManager.instance.gamePlayedCount%MonoSingleton<GameServicesLib>.instance.Frequence==0){
			IsPubLoaded = true;
			Debug.Log ("Try to load ad");
			MonoSingleton<GameServicesLib>.instance.PreloadBanner();
		}
			

        if (IsGameOver)
        {

            Debug.Log("Relaunch game");

            // After a game over, the same modulus test chooses between showing the banner and
            // reloading the Game scene, or an in-place reset. The reset zeroes the score, restores
            // the spawn interval, clears props, revives the player and restores the music volume.
            if (!GlobalManager.instance.AdsRemoved && GlobalManager.instance.gamePlayedCount % MonoSingleton<GameServicesLib>.instance.Frequence == 0)
            {
                Debug.Log("Try to show ad");
                IsPubLoaded = false;
                MonoSingleton<GameServicesLib>.instance.ShowBanner();
                Application.LoadLevel("Game");
            }
            else
            {
                Score = 0;
                SpawnRateDecrease = SettingsGamePlayManager.instance.SpawnRateDecrease;
                _uimanager.HideGameOver();
                killProps();
                _Player.gameObject.SetActive(true);
                _playerScript.Alive = true;
                Muzik.volume = basemusicvolume;
                updateScore();

            }

        }
		else{
			Debug.Log ("LaunchGame");
		}
		
		imageTuto.enabled = true;
		
		// Saved directly rather than through SaveData, which has no entry for this key. Both ad
		// tests above therefore see the count from before this launch.
		GlobalManager.instance.gamePlayedCount++;
		ES2.Save(GlobalManager.instance.gamePlayedCount, "GamePlayedCount");
		
		Started = true;
		
		// The tutorial image stays visible for three seconds, until SpawnAll hides it and starts
		// the timers.
		Invoke("SpawnAll",3f);
		_uimanager.hideLogo();
	}
	
	public void SpawnAll(){
		

		imageTuto.enabled = false;
		
		// Three independent repeating timers: props at SpawnRateDecrease intervals, dogs, and
		// SpeedUp. GameOver cancels all three.
		InvokeRepeating("spawndechet",SettingsGamePlayManager.instance.dechetRespawnTime,SpawnRateDecrease);
		InvokeRepeating("spawnDog",SettingsGamePlayManager.instance.dogRespawnTime,SettingsGamePlayManager.instance.dogRespawnRepeatRate);
		InvokeRepeating("SpeedUp",SettingsGamePlayManager.instance.speedUpTime,SettingsGamePlayManager.instance.speedUpRepeatRate);
			
		
	}
	
	void killProps(){
		// Destroys every child of propsContainer, which holds the spawned props, arrows and dogs.
		foreach (Transform prop in propsContainer) {
			Destroy(prop.gameObject);
		}
	}
	
	void SpeedUp()
	{
        Debug.Log("Speed Up");
        // An InvokeRepeating interval cannot be changed, so the prop timer is cancelled and
        // restarted with the shorter interval. For example, 1.0 minus a step of 0.1 gives 0.9; any
        // result below the minimum is clamped to the minimum.
        if(Started){
			CancelInvoke("spawndechet");
			SpawnRateDecrease-=SettingsGamePlayManager.instance.SpawnRateDecreaseSubstract;
			
			if(SpawnRateDecrease<SettingsGamePlayManager.instance.SpawnRateDecreaseMin) SpawnRateDecrease = SettingsGamePlayManager.instance.SpawnRateDecreaseMin;    
			InvokeRepeating("spawndechet",SettingsGamePlayManager.instance.dechetRespawnSpeedUpTime,SpawnRateDecrease);
		}
	}

    public void GameOver()
    {
        CancelInvoke("spawnDog");
        CancelInvoke("spawndechet");
        CancelInvoke("SpeedUp");

        // The round's score is handed over before saving, because SaveBestScore compares
        // actualScore with the stored best.
        GlobalManager.instance.actualScore = Score;
        GlobalManager.instance.SaveData("BestScore");
        IsGameOver = true;

        Started = false;
        _uimanager.ShowGameOver(Score);
		SocialStuff.ScoreToPost = ""+Score;
		MonoSingleton<GameServicesLib>.instance.submitScore(""+Score);
        loose.Play();
        Muzik.volume = 0;
        
		//Pub
        StartCoroutine("ShowAdCoRoutine");
		
	}

    IEnumerator ShowAdCoRoutine()
    {

        // The interstitial follows its own rule: ads on and the played count a multiple of
        // nbPlayedAds, independent of the banner's Frequence.
        if (!GlobalManager.instance.AdsRemoved && GlobalManager.instance.gamePlayedCount % GlobalManager.instance.nbPlayedAds == 0)
        {

            StartCoroutine(GlobalManager.ShowAd("ok"));
            yield return new WaitForSeconds(1f);
        }

        yield break;
    }
	
	public void updateScore(){
		ScoreLabel.text = ""+Score;	
	}
	
	void spawnDog(){
				
		// A dog pauses the prop timer and restarts it after the settings delay, using the current
		// interval.
		CancelInvoke("spawndechet");
		
		Transform _dog = Instantiate (DogPrefab, new Vector3(-3.6f,0.75f,0f),
				                              transform.rotation) as Transform;
		_dog.parent = propsContainer;
								
		InvokeRepeating("spawndechet",SettingsGamePlayManager.instance.dechetRespawnAfterDogTime,SpawnRateDecrease);
		
	}
	
	void spawndechet(){
		
		// Each prop spawns at a random x in -0.8..0.8 and a height of 5..10, with a random spin
		// and sideways push. The integer Random.Range excludes Prefabs.Length, so every index is
		// valid. An arrow at a fixed height is then pointed at the prop.
		if(Started){
			Transform _prop = Instantiate (Prefabs[Random.Range(0,Prefabs.Length)], new Vector3(Random.Range(-0.8f,0.8f),Random.Range(5f,10f),0),
					                              transform.rotation) as Transform;
			_prop.parent = propsContainer;
			Transform _arrow = Instantiate (ArrowPrefab, new Vector3(0,2.7f,0),
					                                transform.rotation) as Transform;
			_arrow.parent = propsContainer;
	
			FollowArrow _fa = _arrow.GetComponent<FollowArrow>();
			_fa.switchTarget(_prop.transform);
	
			Rigidbody2D _r2d = _prop.GetComponent<Rigidbody2D>();
			
			_r2d.AddTorque(Random.Range(-10.0f,10.0f));
            _r2d.AddForce(new Vector2(Random.Range(-20f,20f), 0));
			_r2d.gravityScale = SettingsGamePlayManager.instance.propsGravityScale;
		}
	}
	
}
