/*
 * A hazard that hurts the player by 1 and counts a stat while the player stays in its trigger,
 * unless the player is dead or invincible.
 */
using UnityEngine;

public class Spikes : Thing {
	
	protected void Awake()
	{
		base.Awake();
	}	
	
	protected override void OnTriggerStayWithPlayer (Collider player)
	{
		base.OnTriggerStayWithPlayer(player);
		
		if (!PlayerScript.Dead && !PlayerScript.Invincible)
		{
			StartCoroutine(PlayerScript.Hurt(1));
			GlobalGameScript.GameData.RaiseStat("Skin pierced");
		}
	}
}
