/*
 * Pushes its body upward once at start with a force of 1200.
 */
using UnityEngine;

public class SmallRebound : MonoBehaviour
{
    
    void Start()
    {
        rigidbody2D.AddForce(new Vector2(0 ,1200));
    }

}
