/*
 * Spawns a dog at a random side walking across, plus a DangerDog arrow targeting it that vanishes
 * when the dog reaches it; the dog is destroyed after travelling 7.5 units.
 */
using UnityEngine;

public class Dog : MonoBehaviour
{
	public float Speed;
	public float direction;
	public float decalageX;
	public Transform DogArrow;
	private DangerDog DangerScript;
	
	Vector3 StartPos;

	void Start()
	{
		// Integer Random.Range excludes its upper bound, so this yields -1 or 0, giving each side
		// even odds.
		direction = Random.Range(-1, 1);
		
		Debug.Log(direction);
		
		if(direction < 0)
		{
			transform.position = new Vector3(decalageX, -0.85f , 0f);
			Speed = -Speed;
			transform.localScale = new Vector3(-1f,1f,1f);
		}
		else transform.position = new Vector3(-decalageX, -0.85f,0f);
		
		// Speed's sign after the flip picks the arrow's side: positive puts it at x = -1, negative
		// at x = 1.
		Transform arrow = Instantiate(DogArrow, new Vector3(Speed > 0?-1f : 1f,-.5f,0), transform.rotation) as Transform;
		arrow.name = "BLABLALBLABLALBLA";
		arrow.parent = GameObject.Find("Props").transform;
		DangerScript = arrow.GetComponent<DangerDog>();
		DangerScript.switchTarget(transform);
		
		StartPos = transform.position;
	}

	void Update()
	{
		transform.Translate(Vector3.right * Time.deltaTime * Speed);

		if (Vector3.Distance(transform.position, StartPos) > 7.5f)
		{
			Destroy(this.gameObject);

		}
	}
}
