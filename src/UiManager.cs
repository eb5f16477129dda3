/*
 * Drives the game's UI screens: Start hides the game-over panel and in-game score, hideLogo slides
 * the logo away and shows the score, and ShowGameOver drops the panel back in with the final and
 * best scores, then reveals the play button after a delay. ShowShop and HideShop switch between
 * cameras found by name and toggle which BtGUi buttons respond, so only the visible screen reacts
 * to input. ShowRank hands off to GameServicesLib for the leaderboard.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using TMPro;

public class UiManager : MonoBehaviour 
{
	public Transform GameOverText;
	public Transform Panel;
	public Transform PlayBt;
	public Transform ScoreInGame;
	public TextMeshPro GameScoreTXT;
	public TextMeshPro BestScoreTXT;
	public Transform Logo;
	
	void Start () 
	{
		Panel.gameObject.SetActive(false);
		ScoreInGame.gameObject.SetActive(false);
	}

	public void hideLogo()
	{
		HideTween(Logo, 0.1f);
		ScoreInGame.gameObject.SetActive(true);
	}

	public void ShowGameOver(int score)
	{
		TweenBack(Panel, 0.1f);
		ScoreInGame.gameObject.SetActive(false);
		StartCoroutine("ShowPlayBt");
		// Concatenating with string.Empty turns the int into its text, e.g. 42 becomes "42".
		GameScoreTXT.text = string.Empty + score;
		BestScoreTXT.text = string.Empty + GlobalManager.instance.BestScore;

		
	}
	/// <summary>
	/// Started by name from ShowGameOver; it waits 1.5 seconds of scaled time, then puts the play
	/// button at a fixed local position and activates it.
	/// </summary>
	IEnumerator ShowPlayBt()
	{
		yield return new WaitForSeconds(1.5f);
		PlayBt.transform.localPosition = new Vector3(0,0.2330389f,0.380358f);
		PlayBt.gameObject.SetActive(true);

	}

	public void HideGameOver()
	{
		Panel.gameObject.SetActive(false);
		ScoreInGame.gameObject.SetActive(true);
	}

	public void ShowShop()
	{
		Debug.Log ("ShowShop");
		GameObject shopCamera = GameObject.Find("ShopCamera");
		GameObject mainCamera = GameObject.Find ("Main Camera");
		// When no object named ShopCamera exists, nothing in the shop changes and the main camera
		// stays on.
		if(shopCamera != null)
		{
			shopCamera.GetComponent<Camera>().enabled = true;
			mainCamera.GetComponent<Camera>().enabled = false;

			EnableShopBtns(true);
			EnableUiPanelBtns(false);

			// Shop slots count from 1 up to the player count, matching scene objects named
			// Lock_persoN and Check_persoN.
			for(int i=1;i<=GlobalManager.instance.Players.Count; i++)
			{
				GlobalManager.instance.UnlockCharLevel = ES2.Load <int>("UnlockCharLevel");
				
				GameObject lockIcon = GameObject.Find ("Lock_perso"+i);
				
				GameObject checkIcon = GameObject.Find ("Check_perso"+i);
				
				// PlayerChoice counts from zero while slots count from one, so choice 0 shows the
				// check on slot 1.
				if(i != GlobalManager.instance.PlayerChoice+1)
				{
					checkIcon.GetComponent<SpriteRenderer>().enabled = false;
					
				}
				else
				{
					checkIcon.GetComponent<SpriteRenderer>().enabled = true;
					
					
				}
				
				// Slots up to the saved unlock level are open: with UnlockCharLevel 2, slots 1 and
				// 2 hide their lock and enable the BtGUi on the check icon's parent, while later
				// slots show the lock and disable that button.
				if(i <= GlobalManager.instance.UnlockCharLevel)
				{
					lockIcon.GetComponent<SpriteRenderer>().enabled = false;
					checkIcon.transform.parent.gameObject.GetComponent<BtGUi>().enabled = true;
				}
				else
				{
					lockIcon.GetComponent<SpriteRenderer>().enabled = true;
					checkIcon.transform.parent.gameObject.GetComponent<BtGUi>().enabled = false;
				}
				
			}



		}
	}


	public void HideShop()
	{
		Debug.Log("HideShop");
		GameObject shopCamera = GameObject.Find("ShopCamera");
		GameObject mainCamera = GameObject.Find ("Main Camera");
		
		// Reverses ShowShop, restoring the main UI buttons and main camera, but only when a
		// ShopCamera exists.
		if(shopCamera != null)
		{
			EnableShopBtns(false);
			EnableUiPanelBtns(true);
			mainCamera.GetComponent<Camera>().enabled = true;
			shopCamera.GetComponent<Camera>().enabled = false;
		}


	}

	public void ShowRank()
	{
		Debug.Log("ShowRank");

		// Connectivity is rechecked only when offline; the leaderboard is logged and requested
		// either way.
		if(!GameServicesLib.instance.HasNetworkConnection)
		{
			GameServicesLib.instance.ReCheckConnection();
		}
		
		GameServicesLib.instance.LogPage("Leaderboard");
		GameServicesLib.instance.showLeaderBoard();
	}
	/// <summary>
	/// Toggles the play button and each BtGUi on the direct children of Boutons; children without
	/// one are skipped and deeper descendants are untouched.
	/// </summary>
	void EnableUiPanelBtns(bool active)
	{
		PlayBt.GetComponent<BtGUi>().enabled = active;
		Transform buttons = GameObject.Find ("Boutons").transform;
		for(int i=0;i<buttons.childCount;i++)
		{
			if(buttons.GetChild(i).GetComponent<BtGUi>() != null)
			{
				buttons.GetChild(i).GetComponent<BtGUi>().enabled = active;
			}
		}

	}

	/// <summary>
	/// Toggles each BtGUi on the direct children of Shop, skipping children without one.
	/// </summary>
	void EnableShopBtns(bool active)
	{
		Transform shop = GameObject.Find ("Shop").transform;

		for(int i=0;i<shop.childCount;i++)
		{
			if(shop.GetChild(i).GetComponent<BtGUi>() != null)
			{
				shop.GetChild(i).GetComponent<BtGUi>().enabled = active;
			}
		}
	}

	/// <summary>
	/// Activates the transform first so the slide is visible, then tweens it 5 world units upward
	/// over 0.75 seconds after a delay of d.
	/// </summary>
	void HideTween(Transform t, float d)
	{
		t.gameObject.SetActive(true);
		Vector3 NewPos = new Vector3(t.transform.position.x, t.transform.position.y+5, t.transform.position.z);
		TweenParms tp = new TweenParms().Prop("position",  NewPos ).Delay(d);
		HOTween.To(t.transform, .75f, tp);
	}

	/// <summary>
	/// Opposite of HideTween: records the current position, jumps 5 units up, then tweens back to
	/// the recorded spot over 0.75 seconds after a delay of d.
	/// </summary>
	void TweenBack(Transform t, float d)
	{
		t.gameObject.SetActive(true);
		Vector3 NewPos = t.transform.position;
		t.transform.position= new Vector3(t.transform.position.x, t.transform.position.y+5, t.transform.position.z);
		TweenParms tp = new TweenParms().Prop("position",  NewPos ).Delay(d);
		HOTween.To(t.transform, .75f, tp);

	}
}
