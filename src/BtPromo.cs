/*
 * Shows a promo image on a mesh and opens a market URL when the mesh is clicked. Start and
 * UpdateBtPromo pick either the server-loaded texture with the promo URL or a bundled default
 * texture with the default URL, based on two flags on the GameServicesLib singleton. Update
 * raycasts from the chosen camera on each mouse release and calls OpenPromo on a hit. OpenPromo
 * shrinks the button, opens the URL and starts rescale, which restores the size and re-enables
 * clicks half a second later.
 */
using UnityEngine;
using System.Collections;

public class BtPromo : MonoBehaviour {

	private bool hasClicked;
	/// <summary>
	/// Replaced by the default market URL whenever the network or server-data flag is false.
	/// </summary>
	private string urlmarket;
	public bool MainCam = false;
	public MeshRenderer mRend;
	public Camera cam;
	// Use this for initialization
	void Start () {
		urlmarket = MonoSingleton<GameServicesLib>.instance.AutoPromoMarketUrl;

		Debug.Log ("urlmarket "+urlmarket);
		if(MainCam) {
			cam = Camera.main;
		}
		else {
			// Needs a scene object named "UiCamera" with a Camera component, or this line throws.
			cam = GameObject.Find("UiCamera").GetComponent<Camera>();
		}

		if(MonoSingleton<GameServicesLib>.instance.hasNetwork && MonoSingleton<GameServicesLib>.instance.serverDataCompleted) {
			mRend.material.mainTexture = MonoSingleton<GameServicesLib>.instance.loadedtexture.texture as Texture;
			Debug.Log("Network Loading External promo pic");
		}
		else {
			mRend.material.mainTexture = Resources.Load("DefaultMoreGameTexture") as Texture;
			Debug.Log("No Network or server data incomplete : assignin default promo pic");
			urlmarket = MonoSingleton<GameServicesLib>.instance.defaultMarketUrl;
		}
	}



	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonUp(0)) {
			Debug.Log("Click");
			RaycastHit hit;
			Ray ray = cam.ScreenPointToRay(Input.mousePosition);
			if( Physics.Raycast(ray, out hit, 400) ) {
				// Matching is by name, so another object sharing this name also opens the promo.
				if(hit.collider.gameObject.name == this.name) {
					OpenPromo();
				}
			}
		}


	}



public void UpdateBtPromo()
{
	if(MonoSingleton<GameServicesLib>.instance.hasNetwork && MonoSingleton<GameServicesLib>.instance.serverDataCompleted) {
		urlmarket = MonoSingleton<GameServicesLib>.instance.AutoPromoMarketUrl;

		mRend.material.mainTexture = MonoSingleton<GameServicesLib>.instance.loadedtexture.texture as Texture;
		Debug.Log("Network Loading External promo pic");
	}
	else {
		mRend.material.mainTexture = Resources.Load("DefaultMoreGameTexture") as Texture;
		Debug.Log("No Network or server data incomplete : assignin default promo pic");
		urlmarket = MonoSingleton<GameServicesLib>.instance.defaultMarketUrl;
	}
	  


}


	IEnumerator rescale()
	{
		yield return new WaitForSeconds(0.5f);
				transform.localScale = new Vector3(transform.localScale.x+0.008f,transform.localScale.y,transform.localScale.z+0.008f);
		hasClicked = false;
	}

	void OpenPromo()
	{ 
		if(!hasClicked) {
			// Shrinks x and z by 0.008 as click feedback, and rescale adds the same 0.008 back.
			// hasClicked blocks a second shrink until then, so the size cannot drift.
			transform.localScale = new Vector3(transform.localScale.x-0.008f,transform.localScale.y,transform.localScale.z-0.008f);
		Debug.Log ("Ouverture de :"+urlmarket);
		Application.OpenURL(urlmarket);
		StartCoroutine(rescale());
			hasClicked = true;
		
	}
		
}
}
