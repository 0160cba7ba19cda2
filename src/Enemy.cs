/*
 * Enemy behaviour that starts frozen and stays inactive until its mesh is visible or the
 * nearby-visibility check passes. On waking it restores the rigidbody constraints saved in Awake
 * and turns to face the player. FixedUpdate pushes the enemy forward or back to hold its speed
 * along its facing, and it removes the enemy without awarding points once energy reaches zero.
 * Touching the player starts the player's Hurt coroutine and zeroes this enemy's energy. The
 * enemy's own Hurt coroutine applies damage, knockback and a short invincibility window, and it
 * awards points when the hit kills.
 */
using System.Collections;
using UnityEngine;

public class Enemy : Thing
{
    public float speed;
    public int reduceEnergy = 1;
    public int energy = 1;
    public int points = 50;
    public bool lookAtPlayer = true;

    //state
    protected Direction direction = Direction.left;
    protected bool isLookingAtPlayer;
    protected bool invincible;
    protected RigidbodyConstraints constraints;
    
    protected void Awake()
    {
        type = TypeOfThing.bad;

        base.Awake();

        // The original constraints are saved before everything is frozen, so Update can restore
        // them when the enemy wakes. Without this step the body would stay fully frozen.
        constraints = rigidbody.constraints;

        rigidbody.constraints = RigidbodyConstraints.FreezeAll;

        if (becomeVisibleSoundPlayer != null)
        {
            becomeVisibleSoundPlayer.Volume = 0.6f;
        }
    }

    protected override void OnCollisionWithPlayer(ContactPoint contact, GameObject player)
    {
        base.OnCollisionWithPlayer(contact, player);
        // A collision is passed to the trigger handler, so touching and overlapping the player
        // hurt it in the same way.
        OnTriggerStayWithPlayer(contact.otherCollider);
    }

    protected override void OnTriggerStayWithPlayer(Collider player)
    {
        base.OnTriggerStayWithPlayer(player);
        playerScript.StartCoroutine("Hurt", reduceEnergy);
        // Zero energy makes the next FixedUpdate call die(false), so an enemy that dies by
        // touching the player gives no points.
        energy = 0;
    }

    protected void Update()
    {
        base.Update();
        if (!awake && MeshObject != null)
        {
            if (MeshObject.renderer.isVisible || IsAlmostVisible(3f))
            {
                awake = true;
                rigidbody.constraints = constraints;
                rigidbody.WakeUp();

                // The facing is chosen once, when the enemy wakes. After that it only changes
                // through Hurt.
                if (!isLookingAtPlayer)
                {
                    LookAtPlayer();
                    isLookingAtPlayer = true;
                }
            }
        }
    }

    protected void FixedUpdate()
    {
        base.FixedUpdate();
        // if is out of energy
        if (energy <= 0)
        {
            die(false);
        }
        else
        {
            if( gameObject.GetComponent("Animation") != null )
            {
                animation.Play();
            }
            if (lookAtPlayer)
            {
               transform.LookAt(transform.position + new Vector3((int)direction, 0, 0));
            }
            if (awake)
            {
                if (speed > 0)
                {
                    // The x velocity is multiplied by the integer value of direction, giving the
                    // speed along the facing. With a value of -1 and velocity.x of -3,
                    // currentSpeed is 3.
                    float currentSpeed = rigidbody.velocity.x * (int)direction;
                    // A force of 5 * speed pushes toward the target speed. With speed 2 and
                    // currentSpeed 1, a forward force of 10 is applied; at exactly the target
                    // speed no force is applied.
                    if (currentSpeed < speed )
                    {
                        rigidbody.AddRelativeForce(Vector3.forward * 5 * speed);
                    }
                    if (currentSpeed > speed)
                    {
                        rigidbody.AddRelativeForce(Vector3.back * 5 * speed );
                    }
                }
            }


        }
    }


    protected void die(bool addPoints)
    {
        if (addPoints)
        {
            GlobalGameScript.AddPoints(points);
            // The stat key is built from the object name; an object named "Slime" raises "Slimes
            // destroyed".
            GlobalGameScript.GameData.RaiseStat(name + "s destroyed", 1);

            LeaveOnomatopoeia(points + " Points!", 0.2f);

            if (achievementID != string.Empty)
            {
                GlobalGameScript.IncrementAchievement(achievementID, 1);
            }
        }

        UnityEngine.Object.Instantiate(Resources.Load("Effects/Splatter1"), transform.position, transform.rotation);
        Destroy(gameObject);
    }

    protected void LookAtPlayer()
    {
        if (playerObject != null)
        {
            if (playerObject.transform.position.x >= transform.position.x)
            {
                // A player at or to the right of the enemy in x sets Direction.left; otherwise the
                // enemy uses Direction.right.
                direction = Direction.left;
            }
            else
            {
                direction = Direction.right;
            }
        }
    }


    public IEnumerator Hurt(int damage)
    {
        if (!invincible)
        {
            this.energy -= damage;
            // Any hit that arrives during the invincible window is ignored completely, including
            // its damage.
            this.invincible = true;

            // The speed is kept so it can be restored after the pause. Setting speed to 0 also
            // stops FixedUpdate from steering, and the knockback force is tempSpeed * 125, so
            // speed 2 gives 250 and an enemy with speed 0 gets no knockback.
            float tempSpeed = speed;
            this.speed = 0;

            //stop
            rigidbody.velocity = Vector3.zero;

            //knockback effect
            rigidbody.AddRelativeForce(Vector3.back * tempSpeed * 125);

            UnityEngine.Object.Instantiate(Resources.Load("Effects/SplatterSmall"), transform.position, transform.rotation);

            if (this.energy <= 0)
            {
                this.die(true);
            }

            //wait 0.1 seconds
            yield return new WaitForSeconds(0.1F);

            this.speed = tempSpeed;
            this.invincible = false;
            // The enemy turns back toward the player only if it has woken.
            if (awake)
            {
                this.LookAtPlayer();
            }
        }
    }


    protected IEnumerator WaitThenRemoveEnemy(float time)
    {
        yield return new WaitForSeconds(time);

        // After the delay the object is destroyed only if it still has not woken.
        if (!awake)
        {
            Destroy(gameObject);
        }
    }

}
