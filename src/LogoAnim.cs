/*
 * Fades a logo sprite from transparent toward opaque, playing a jingle once as the fade begins,
 * then loads the intro scene. GlobalManager calls DelayedStart after loading saves; the fade
 * starts two seconds later, and the scene change follows two seconds after the fade ends.
 */
using UnityEngine;
using System.Collections;

public class LogoAnim : MonoBehaviour {
	
	SpriteRenderer spriteRenderer;
	Color _color;
	public float _a;
	
	bool isFading = false;
		
	
	bool soundPlayed = false;
	public AudioClip Djingle;
	
	public void DelayedStart()
	{
		_color = new Color(1, 1, 1, 0);
		spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.color = _color;
        StartCoroutine("StartFade");
	}
	
	private IEnumerator StartFade()
    {
        yield return new WaitForSeconds(2);
        isFading = true;
        yield break;
    }
	
	// Update is called once per frame
	void Update () {
		
		if(isFading){
			if(!soundPlayed){
				soundPlayed = true;
				AudioSource.PlayClipAtPoint(Djingle, transform.position);				
			}
			
			// Each frame alpha moves deltaTime*2 of the remaining gap toward 1, so it never quite
			// reaches 1; the 0.9 threshold ends the fade. At 60 fps about 3.3% of the gap closes
			// per frame.
			_a = Mathf.Lerp(_color.a, 1, Time.deltaTime * 2);
			_color = new Color(1, 1, 1, _a);
        	spriteRenderer.color = _color;	
			
			if(_a > .9){
				isFading = false;
				StartCoroutine("WaitAndLaunch");
			}
		}
		

	}
	
	IEnumerator WaitAndLaunch(){
		yield return new WaitForSeconds(2);
		Debug.Log ("Play");
		Application.LoadLevel("AnimIntro");
	}
}
