/*
 * Any 2D collision replaces this object with a copy of Tombe at its position.
 */
using UnityEngine;

public class ToGraveYard : MonoBehaviour {
	public Transform Tombe;
	void OnCollisionEnter2D (Collision2D collision) {
		Debug.Log("Collision");
		Destroy(gameObject);
		// Unity destroys the object only at frame end, so its position is still readable here.
		Vector3 pos = transform.position;
        Transform Grave = Instantiate(Tombe, pos, Quaternion.identity) as Transform;
	}
}
