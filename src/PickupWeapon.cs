/*
 * Weapon pickup that hands the player its weapon unless it is already held.
 */
using UnityEngine;

public class PickupWeapon : Pickup {
	
	public int weapon = 1;
	
	new protected void Awake() {
		if(GlobalGameScript.GameData.Weapon != weapon) {
			type = TypeOfThing.good;
			base.Awake();
		} else {
			// Already holding this weapon: the pickup is destroyed and base.Awake never runs.
			Destroy(gameObject);
		}
	}
	
	protected override void PickupAction(GameObject player) {
		playerScript.GlobalGameScript.GameData.Weapon = weapon;
		// Any time-since-last-shot check now sees the largest possible gap.
		playerScript.TimeSinceLastShot = float.MaxValue;
		GlobalGameScript.GameData.RaiseStat("Weapon-Powerups collected", 1);
	}
}
