/*
 * Pickup that switches the level's direction and shows "Turn!".
 */
using UnityEngine;

public class PickupDirection : Pickup {
	
	/// <summary>
	/// No Awake override, so no type is set here.
	/// </summary>
	protected override void PickupAction(GameObject player) {
		GlobalGameScript.CurrentLevelScript.SwitchDirection();
		GlobalGameScript.GameData.RaiseStat("Direction changed", 1);
		LeaveOnomatopoeia("Turn!", 0.2f);
	}
}
