/*
 * Moves a 2D player with forces from keyboard or Android touch input, handles jumping, and ends
 * the round when a prop hits it. Update reads input, checks the ground and sets a jump request;
 * FixedUpdate applies the jump in the physics step. Speed, jump force and gravity are taken from
 * SettingsGamePlayManager at start. A fatal hit spawns effects, deactivates the player and calls
 * LevelManager.GameOver.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent (typeof (Rigidbody2D))]
public class Player2D : MonoBehaviour {
	
    public float speed = 10f;
    public Vector2 maxSpeed = new Vector2(3,5);
    public float jumpSpeed = 15f;
    public bool grounded;
    
    public bool jumping;
    private LevelManager _levelmanager;
    public bool Alive = true;
    public Animator anim;
    
    public Transform Blood;
    public Transform Graveyard;
    public Transform Explosion;
    
    public Transform groundCheck;
    
    private float AccelerometerUpdateInterval = 1.0f / 60.0f;
    private float LowPassKernelWidthInSeconds = 1.0f;
    private float LowPassFilterFactor;
    private Vector2 lowPassValue = Vector2.zero;
    
    private Vector3 old_value;
    
    
    public bool Invincible = false;
    
    void Start()
    {
    	// With these defaults the factor is (1/60)/1, about 0.0167.
    	LowPassFilterFactor = AccelerometerUpdateInterval / LowPassKernelWidthInSeconds; // tweakable
    	_levelmanager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
        groundCheck = transform.Find("groundCheck");
        
        
        speed = SettingsGamePlayManager.instance.playerSpeed;
        jumpSpeed = SettingsGamePlayManager.instance.playerJumpSpeed;
       
        GetComponent<Rigidbody2D>().gravityScale = SettingsGamePlayManager.instance.playerGravityScale;
    }
    
    void Update () {

        if(Alive){ 
        
        	// Grounded when the segment from the player to its groundCheck child crosses a
        	// collider on the Ground layer; the mask is 1 shifted by that layer's index.
        	grounded = Physics2D.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));  
        	float move = 0;
        	float jump = 0;
        	
        	float absVelX = Mathf.Abs (rigidbody2D.velocity.x);
        	float absVelY = Mathf.Abs (rigidbody2D.velocity.y);
        	if(Application.platform == RuntimePlatform.Android){
                // A single touch steers by screen half: left half, including exactly the middle,
                // moves left, and the right half moves right. Two or more touches stop steering
                // and jump if grounded. Unlike the keyboard path, touch movement does not check
                // maxSpeed.
                foreach (Touch touch in Input.touches){
                	if( Input.touchCount > 1) break;
                	
                	if(touch.position.x <= Screen.width/2f){ // left
                		move = -speed;
                	}
                	else if(touch.position.x > Screen.width/2f){ // right
                		move = speed;
                	}
               	}
               	
               	if(Input.touchCount > 1 && grounded){
	               	anim.SetTrigger("Jumping");
	        		jump = jumpSpeed;
	                jumping = true;
	        	
	            }
        	}
        	else{
	        	
	            // Force is applied only while horizontal speed is under maxSpeed.x, and right wins
	            // when both keys are held.
	            if(Input.GetKey("right"))
	            {
					if(absVelX < maxSpeed.x){
						move = speed;
					}
	            }
	            else if(Input.GetKey("left"))
	            {
					if(absVelX < maxSpeed.x){
						move = -speed;
					}
	            }
	            
	            
	            if (Input.GetKey("up") && grounded)
				{
					anim.SetTrigger("Jumping");
					jump = jumpSpeed;
	                jumping = true;
	                
	                // A keyboard jump first zeroes horizontal velocity while keeping the vertical
	                // part.
	                Vector2 movement = new Vector2(0,rigidbody2D.velocity.y);
	                rigidbody2D.velocity = movement;
				}
			}
			
			// Mirrors the sprite by move direction; with no move the last facing is kept.
			if(move > 0) transform.localScale = new Vector3(-1,1,1);
	        else if(move < 0) transform.localScale = new Vector3(1,1,1);
            
            
            if(Mathf.Abs(move) >0 && grounded){
                anim.SetBool("Walking", true);
            }
            else{
                anim.SetBool("Walking", false);
            }
            
            // No horizontal force on the frame a jump is requested. The force's y part is the
            // current vertical velocity.
            if(!jumping)
           		rigidbody2D.AddForce(new Vector2(move, rigidbody2D.velocity.y)); 
          }  
    } 
    
    Vector2 LowPassFilterAccelerometer()
	{
	    lowPassValue = Vector2.Lerp(lowPassValue, Input.acceleration, LowPassFilterFactor);
	    return lowPassValue;
	}
    
    /// <summary>
    /// Graveyard and Explosion are parented under the Props object, while Blood is not. The player
    /// object is deactivated; LevelManager reactivates it on an in-place restart.
    /// </summary>
    void Die(){
    	Alive = false;
    	
    	Transform _Blood = Instantiate (Blood, transform.position,
				                              transform.rotation) as Transform;
    	
    	Transform _Graveyard = Instantiate (Graveyard, transform.position,
				                              transform.rotation) as Transform;
    	
    	
        _Graveyard.parent = GameObject.Find("Props").transform;                                  
    	
        Transform _Explosion = Instantiate (Explosion, transform.position,
				                              transform.rotation) as Transform;
    	
    	_Explosion.parent = GameObject.Find("Props").transform;
    	
    	gameObject.SetActive(false);                         
    }
    
    void OnTriggerEnter2D(Collider2D other) {
        // Coin triggers are removed on contact; nothing is scored here.
        if(other.tag == "Coin") Destroy(other.gameObject);
    }
    
    void OnCollisionEnter2D(Collision2D collision)
    {
    	// Only objects tagged Props kill, and only when Invincible is off. The prop is destroyed
    	// and the round is ended.
    	if(collision.transform.tag == "Props" && !Invincible){
    		Die();
    		Destroy(collision.transform.gameObject);
    		_levelmanager.GameOver();
    	}
 
    }
    
    void FixedUpdate () {

        // Zeroing vertical velocity before adding the upward force gives the same jump whether the
        // player was rising or falling. The flag is cleared so each request gives one impulse.
        if (jumping)
        {
            anim.SetTrigger("Jumping");
            Vector2 velocity = new Vector2(rigidbody2D.velocity.x, 0);
            rigidbody2D.velocity = velocity;
            rigidbody2D.AddForce(new Vector2(0, jumpSpeed));
            jumping = false;
            
        }

    }
    
    IEnumerator RestartGame(){
    	yield return new WaitForSeconds(4);
    }
	
	
}
