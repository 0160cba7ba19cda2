/*
 * A parcel that hangs in the air for half a second, then falls. On its first environment hit, or
 * after hurting something, it stops its intro sound and drops with gravity. It then launches three
 * glass weapons upward, a quarter second apart, before breaking into pieces.
 */
using UnityEngine;

using System.Collections;

public class WeaponParcel : Weapon
{
	protected bool startedSeeding = false;
	protected bool maySeed = true;
	protected GameObject glassObject;
	
	protected void Start()
	{
		// Integer division shapes the spin, e.g. 60 gives (-10, 15, 60) and 7 gives (-1, 1, 7).
		int rotation = UnityEngine.Random.Range(-100, 100);
		rigidbody.angularVelocity = new Vector3(-rotation / 6, rotation / 4, rotation);
		glassObject = Resources.Load("MainObjects/Weapons/Glass") as GameObject;
		// Requires a non-empty intro clip array, or this player is null.
		becomeVisibleSoundPlayer.Volume = 0.4f;
		
		StartCoroutine(DelayEnableGravity());
	}
	
	public override void Hurt(GameObject hitObject)
	{
		base.Hurt(hitObject);
		
		//Break
		OnCollisionWithEnvironment(new ContactPoint(), hitObject);
	}
	
	protected override void OnCollisionWithEnvironment(ContactPoint contact, GameObject environment)
	{
		// Seeding happens at most once, and later environment contacts are switched off too.
		if(maySeed)
		{
			base.OnCollisionWithEnvironment(contact, environment);
			becomeVisibleSoundPlayer.Stop();
			
			StartCoroutine(StartSeeding());
			maySeed = false;
			
			rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
			rigidbody.useGravity = true;
			registerEnvironmentCollisions = false;
		}
	}
	
	protected IEnumerator StartSeeding()
	{
		// Glasses get upward speeds of 4, 8 and 12 and 1.2 times the parcel's x velocity; the
		// parcel is destroyed 0.75 s after the first one.
		for(int i = 1; i <= 3; i++)
		{
			SeedGlass(new Vector3(rigidbody.velocity.x * 1.20f, 4 * i, 0));			
			yield return new WaitForSeconds(0.25f);
		}
		
		Instantiate(Resources.Load("Effects/ParcelPieces"), transform.position, transform.rotation);
		Destroy(gameObject);
	}
	
	protected void SeedGlass(Vector3 glassVelocity)
	{
		// Each glass appears one local-scale height above the parcel, turned 90 degrees about x,
		// from the prefab loaded in Start.
		GameObject seededGlass = Instantiate(glassObject, transform.position + new Vector3(0, transform.localScale.y, 0), Quaternion.Euler(new Vector3(90, 0, 0))) as GameObject;
		seededGlass.rigidbody.velocity = glassVelocity;
	}
	
	/// <summary>
	/// Gravity turns on after 0.5 s, with z frozen so the fall stays in the play plane.
	/// </summary>
	protected IEnumerator DelayEnableGravity()
	{
		yield return new WaitForSeconds(0.5f);
		rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
		rigidbody.useGravity = true;
	}
}
