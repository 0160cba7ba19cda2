/*
 * An enemy that jumps with an upward force after timeUntilJump seconds of awake time. When
 * jumpOnce is cleared, the timer resets and the enemy jumps again at every interval.
 */
using UnityEngine;

public class Jumper : Enemy
{
    public float timeUntilJump = 1.0f;
    public bool jumpOnce = true;
    public float jumpForce = 500;
    
    protected float timeActive = 0.0f;
    protected bool hasJumped = false;
    
    protected void FixedUpdate()
    {
        if(awake)
        {
            timeActive += Time.fixedDeltaTime;
        }
        if(!hasJumped && timeActive > timeUntilJump)
        {
            rigidbody.AddForce(new Vector3(0,jumpForce,0));
            timeActive = 0.0f;
        
            if(jumpOnce)
            {
                hasJumped = true;
            }
        }
        
        base.FixedUpdate();
    }
}
