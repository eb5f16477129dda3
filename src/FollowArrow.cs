/*
 * Keeps the arrow's x locked to its target once assigned, and destroys the arrow when the target
 * drops below y 2.5.
 */
using UnityEngine;

public class FollowArrow : MonoBehaviour
{
	public Transform ToFollow;
	public bool started;
	
	public void switchTarget(Transform t)
	{
		ToFollow = t;
		started = true;
	}
	
	void Update()
	{
		if(started)
		{
			transform.position = new Vector3(ToFollow.transform.position.x, transform.position.y, 0f);
		}
		if(ToFollow.transform.position.y < 2.5f)Destroy(this.gameObject);
	}
}
