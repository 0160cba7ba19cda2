/*
 * Bad pickup that starts the player's BeDepressed coroutine and counts a stat.
 */
using UnityEngine;

public class PickupDepressingNewspaper : Pickup {
	
	public float depressTime = 5.0f;
	
	new protected void Awake() {
		type = TypeOfThing.bad;
		base.Awake();
	}
	
	protected override void PickupAction(GameObject player) {
		// Started by name, so the coroutine takes depressTime as its argument.
		playerScript.StartCoroutine("BeDepressed", depressTime);
		GlobalGameScript.GameData.RaiseStat("Depressing Newspapers read", 1);
	}
}
