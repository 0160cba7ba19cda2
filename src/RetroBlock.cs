/*
 * A breakable block that explodes at most once, whether it is hit or entered from below. It spawns
 * debris, may spawn a drop, stops the collider's vertical motion, plays its sound and removes
 * itself.
 */
using UnityEngine;

public class RetroBlock : Thing {
	
	public GameObject dropObjectPrefab;
	public int dropProbabilityPercent = 100;
	
	protected bool hasExploded = false;
	
	public override void Hit(GameObject weapon)
	{
		base.Hit(weapon);
		
		Explode(weapon);
	}

	public void Explode(GameObject collider)
	{
		if (!hasExploded)
		{
			GlobalGameScript.GameData.RaiseStat("Blocks destroyed");
			Instantiate(Resources.Load("Effects/RetroBlockParts"), transform.position, transform.rotation);
			
			if (dropObjectPrefab != null)
			{
				// The roll is 0 to 100 inclusive. At 100 percent the block always drops. At 0
				// percent it drops only on a roll of 0, which is 1 chance in 101.
				int randomValue = Random.Range(0, 101);
				
				if (randomValue <= dropProbabilityPercent)
				{
					Instantiate(dropObjectPrefab, transform.position, Quaternion.Euler(Vector3.zero));
				}
			}
			
			// Zeroing the collider's y velocity stops the player's jump or fall at the block. The
			// collider needs a Rigidbody.
			Vector3 playerVelocity = collider.rigidbody.velocity;
			playerVelocity.y = 0;
			collider.rigidbody.velocity = playerVelocity;
			
			hasExploded = true;
			
			whateverSoundPlayer.Play();
			DestroyButKeepSound();
		}
	}
}
