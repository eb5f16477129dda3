/*
 * Fires the Bedave animator trigger three seconds after start and then every ten seconds;
 * StartSmoke bursts 150 particles from each of two systems and StopSmoke stops both.
 */
using UnityEngine;

public class Npc_Bedave : MonoBehaviour {

	private Animator _anim;
	public ParticleSystem feu;
	public ParticleSystem fumee;
	
	// Use this for initialization
	void Start () {
		_anim = GetComponent<Animator>();
		InvokeRepeating ("Bedave", 3.0f,10);
	}
	
	public void StartSmoke(){
		fumee.Emit(150);
		feu.Emit(150);
	}
	
	public void StopSmoke(){
		fumee.Stop();
		feu.Stop();
	}
	
	void Bedave(){
		_anim.SetTrigger("Bedave");
	}
	
}
