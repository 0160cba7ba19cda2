/*
 * A deadly roller that chases along the x axis at a speed tied to the player's top speed and
 * speeds up when it falls far behind. Touching a living player kills them. Hitting the environment
 * spawns debris and, at most once every bounceTime seconds, pushes the roller upward. The dust
 * object follows its environment contact point.
 */
using UnityEngine;

public class RollingEnemy : Thing {
	
	public float maxSpeed = 30f;
	public GameObject dust;
	
	protected float timeSinceLastBounce = 0f;
	
	protected float maxDistanceToPlayer = 8f;
	protected float bounceTime = 3f;
	protected float speedMultiplier = 0.9f;
	
	protected void Awake()
	{
		type = TypeOfThing.bad;
		base.Awake();
		becomeVisibleSoundPlayer.Volume = 0.2f;
	}
	
	protected override void OnCollisionWithPlayer (ContactPoint contact, GameObject player)
	{
		if (!PlayerScript.Dead)
		{
			PlayerScript.Die("You've been rolled to pulp!");
			GlobalGameScript.GameData.RaiseStat("Rolled to pulp");
			Instantiate(Resources.Load("Effects/Splatter1"), player.transform.position, transform.rotation);
		}
	}
	
	protected override void OnCollisionWithEnvironment (ContactPoint contact, GameObject environment)
	{
		Instantiate(Resources.Load("Effects/SidewalkParts"), contact.point, transform.rotation);
		
		// Bounce
		if (timeSinceLastBounce > bounceTime)
		{
			// Gravity y is negative, so this force points up. With gravity at -9.81, the force is
			// about 4905.
			rigidbody.AddForce(new Vector3(0, -Physics.gravity.y * 500, 0));
			timeSinceLastBounce = 0f;
		}
	}
	
	protected void OnCollisionStay(Collision collision)
	{
		base.OnCollisionStay(collision);
		
		if (dust != null)
		{
			// When several contacts touch the environment, the last one wins.
			foreach (ContactPoint contactPoint in collision)
			{
				if (contactPoint.otherCollider.tag == "Environment")
				{
					dust.transform.position = contactPoint.point + new Vector3(0, 0, 0.5f);
				}
			}
		}
	}
	
	protected void FixedUpdate()
	{
		base.FixedUpdate();
		
		if (!PlayerScript.Dead)
		{
			// Find out direction
			Direction newDirection = Direction.left;
			if (ObjectIsBehindPlayer)
			{
				newDirection = PlayerScript.Direction;
			}
			else
			{
				// Negating the enum's integer flips left and right. The result's sign is later
				// multiplied into the speed, so this relies on the two directions having opposite
				// signs.
				newDirection = (Direction)(-(int)PlayerScript.Direction);
			}
			
			// Set speed
			float distanceToPlayer = Mathf.Abs(PlayerScript.transform.position.x - transform.position.x);
			float speed = PlayerScript.TopSpeed * speedMultiplier;
			if (distanceToPlayer > maxDistanceToPlayer)
			{
				// With TopSpeed 10, the base speed is 9. At 12 units away, it adds (12 - 8) * 1.5
				// = 6, for 15 in total.
				speed += (distanceToPlayer - maxDistanceToPlayer) * 1.5f;
			}
			
			rigidbody.velocity = new Vector3(speed * (int)newDirection, rigidbody.velocity.y, rigidbody.velocity.z);
			
			// The bounce timer advances only while the player is alive.
			timeSinceLastBounce += Time.fixedDeltaTime;
		}
	}
	
	/// <summary>
	/// This empty override replaces the inherited response to staying in environment triggers.
	/// </summary>
	protected override void OnTriggerStayWithEnvironment (Collider environment)
	{
		// Do nothing, not bouncy, not stuck to the lower edges of large boxes
	}
}
