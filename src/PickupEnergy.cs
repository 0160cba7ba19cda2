/*
 * Food pickup adding energy, then an eating sound and a happy one.
 */
using UnityEngine;

public class PickupEnergy : Pickup {
	
	public int energy = 3;
	
	new protected void Awake() {
		type = TypeOfThing.good;
		base.Awake();
	}
	
	protected override void PickupAction(GameObject player) {
		PlayerScript.GlobalGameScript.GameData.Energy += energy;
		GlobalGameScript.GameData.RaiseStat("Food eaten", 1);
		LeaveOnomatopoeia("Tasty!", 0.2f);
		PlayerScript.PlaySound("eating");
		// The coroutine runs on the player script, giving the happy sound a one-second delay.
		PlayerScript.StartCoroutine(PlayerScript.PlaySoundDelayed(1.0f, "happy"));
	}
}
