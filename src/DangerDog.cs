/*
 * Destroys its own object once the assigned target comes within 0.5 units; Dog spawns it and
 * assigns the target.
 */
using UnityEngine;

public class DangerDog : MonoBehaviour
{
	public Transform ToFollow;
	public bool started;
	
	public void switchTarget(Transform t)
	{
		ToFollow = t;
	}
	
	void Update()
	{
		if(ToFollow != null && Vector3.Distance(transform.position, ToFollow.transform.position) < .5f)
		{
			if(this.gameObject != null) Destroy(this.gameObject);
		}
	}
}
