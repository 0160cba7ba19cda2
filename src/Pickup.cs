/*
 * Base for collectible things: a touch by a living player runs the subclass's PickupAction once,
 * then counts an achievement, plays sound and effect and removes the pickup.
 */
using UnityEngine;

public abstract class Pickup : Thing {
	
	protected bool collected = false;
	
	protected abstract void PickupAction(GameObject player);
	
	new protected void Awake() {
		base.Awake();
		awake = true;
	}
	
	protected override void OnTriggerStayWithPlayer(Collider player) {
		// The collected flag stops the action repeating, as trigger-stay fires every physics step.
		if(!collected && !PlayerScript.Dead) {
			PickupAction(player.gameObject);
			// An empty achievementID means the pickup counts toward no achievement.
			if(achievementID != "") {
				GlobalGameScript.IncrementAchievement(achievementID, 1);
			}
			collected = true;
			PlayThingSound();
			InsertThingEffect();
			DestroyButKeepSound();
		}
	}
	
	protected override void OnCollisionWithPlayer(ContactPoint contact, GameObject player) {
		// Collisions take the same path, so they share the once-only guard.
		OnTriggerStayWithPlayer(contact.otherCollider);
	}
}
