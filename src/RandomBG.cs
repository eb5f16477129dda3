/*
 * Keeps one randomly chosen background active and deactivates every other; an empty array leaves
 * nothing to do.
 */
using UnityEngine;

public class RandomBG : MonoBehaviour {

	public Transform[] bgs;
	
	void Start () {
		int rand = Random.Range(0,bgs.Length);
		for (int c = 0; c < bgs.Length; c++) {
			if(c==rand)continue;
			bgs[c].gameObject.SetActive(false);
		}
	}
	
}
