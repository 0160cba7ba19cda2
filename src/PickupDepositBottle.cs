/*
 * Bottle pickup worth one point, counted in the stats.
 */
using UnityEngine;

public class PickupDepositBottle : Pickup {
	
	new protected void Awake() {
		// The type is set before base.Awake is called.
		type = TypeOfThing.good;
		base.Awake();
	}
	
	protected override void PickupAction(GameObject player) {
		GlobalGameScript.AddPoints(1);
		LeaveOnomatopoeia("1 Point!", 0.2f);
		GlobalGameScript.GameData.RaiseStat("Deposit Bottles collected", 1);
	}
}
