/*
 * Plays a sound on every collision. Touching Ground scores one point on the first bounce, and on
 * the second spawns a random explosion and destroys the object.
 */
using UnityEngine;

public class Dechet : MonoBehaviour
{
	public float rebound;
	public Transform[] Explosion;
	public AudioClip Sound;
	private LevelManager _levelmanager;
	
    void Start()
    {
		_levelmanager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
    }
	
    void OnCollisionEnter2D(Collision2D collision)
    {
		AudioSource.PlayClipAtPoint(Sound, transform.position);
		
		if(collision.transform.tag == "Ground")
		{
			// rebound counts ground hits: at 0 it scores, becomes 1, and 1 > 1 fails; the next hit
			// makes it 2 and explodes.
			if(rebound == 0)
			{
				_levelmanager.Score ++;
				_levelmanager.updateScore();
			}rebound ++;
			if(rebound > 1)
			{
				Transform expl = Instantiate(Explosion[Random.Range(0,Explosion.Length)], new Vector3(transform.position.x,transform.position.y, -1f), transform.rotation) as Transform;
			
				if(this.gameObject != null) Destroy(this.gameObject);
			}
		}
    }
}
