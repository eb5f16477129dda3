/*
 * Pushes its body upward with a force of 180 at start and plays its clip at every collision.
 */
using UnityEngine;

public class Pop : MonoBehaviour
{

    public AudioClip Sound;
    
    void Start()
    {
        rigidbody2D.AddForce(new Vector2(0 ,180));
    }

	void OnCollisionEnter2D(Collision2D collision)
    {
        AudioSource.PlayClipAtPoint(Sound, this.transform.position);
    }

}
