/*
 * A trigger under a RetroBlock that explodes its parent block when the player enters it from below
 * the trigger's position.
 */
using UnityEngine;

public class RetroBlockHitZone : GameLogicObject {
	
	protected void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject == PlayerObject)
		{
			if (collider.transform.position.y < transform.position.y)
			{
				GlobalGameScript.GameData.RaiseStat("Head injuries risked");
				transform.parent.GetComponent<RetroBlock>().Explode(collider.gameObject);
			}
		}
	}
}
