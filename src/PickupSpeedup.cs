/*
 * Pickup that sets the player's horizontal speed along its direction.
 */
using UnityEngine;

public class PickupSpeedup : Pickup {
	
	public Direction direction = Direction.left;
	
	protected float maxSpeed = 20.0f;
	
	new protected void Awake() {
		type = TypeOfThing.good;
		// Faces a point offset along x by the direction's integer value.
		transform.LookAt(new Vector3(transform.position.x + 1.0f * (int)direction, transform.position.y, transform.position.z));
		base.Awake();
	}
	
	protected override void PickupAction(GameObject player) {
		if(PlayerScript.rigidbody != null) {
			Vector3 v = PlayerScript.rigidbody.velocity;
			// Only x changes, keeping y and z: a direction value of -1 gives v.x = -20.
			v.x = maxSpeed * (int)direction;
			PlayerScript.rigidbody.velocity = v;
		}
	}
}
