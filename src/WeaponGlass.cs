/*
 * A thrown glass that spins from the start and breaks once, either on hitting the environment or
 * after hurting something. It leaves glass pieces, counts the break in the game stats and lets its
 * sounds play out.
 */
using UnityEngine;


public class WeaponGlass : Weapon
{
	/// <summary>
	/// Guards against a second break once DestroyButKeepSound has run.
	/// </summary>
	protected bool exploded;

	protected void Start()
	{
		// The integer range gives a z torque from -1000 to 900 in steps of 100.
		rigidbody.AddTorque(new Vector3(0,0,UnityEngine.Random.Range(-10, 10)*100));
	}

	public override void Hurt(GameObject hitObject)
	{
		// Breaks even when the hit object was not an enemy, by passing an empty contact.
		base.Hurt(hitObject);
		
		//Break
		OnCollisionWithEnvironment(new ContactPoint(), hitObject);
	}
	
	protected override void OnCollisionWithEnvironment(ContactPoint contact, GameObject environment)
	{
		base.OnCollisionWithEnvironment(contact, environment);

		//Break if in middle of air or if hurt
		if(! exploded)
		{
			Instantiate(Resources.Load("Effects/GlassPieces"), transform.position, transform.rotation);
			
			//Raise the glass piece counter
			this.GlobalGameScript.GameData.RaiseStat("Fragile objects broken", 1);

			DestroyButKeepSound();
			exploded = true;
		}
	}
}
