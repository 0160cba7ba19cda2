/*
 * A thrown letter that spins, loops a flying sound while visible and, on its first environment hit
 * or after hurting something, bursts into paper pieces and detaches its sounds.
 */
using UnityEngine;


public class WeaponLetter : Weapon
{
	public AudioClip[] flyingSounds;
	protected RandomSoundPlayer flyingSound;
	protected bool exploded;
	
	protected void Start()
	{
		// Spin is a whole number from -100 to 99 about the z axis.
		rigidbody.angularVelocity = new Vector3(0, 0, UnityEngine.Random.Range(-100, 100));
		
		flyingSound = gameObject.AddComponent<RandomSoundPlayer>();
		flyingSound.Init("Flying", gameObject, flyingSounds);
		// Requires non-empty intro and environment clip arrays, since those players exist only
		// then; all three volumes become 0.2.
		becomeVisibleSoundPlayer.Volume = envCollisionSoundPlayer.Volume = flyingSound.Volume = 0.2f;
	}
	
	public override void Hurt(GameObject hitObject)
	{
		base.Hurt(hitObject);
		
		//Break
		OnCollisionWithEnvironment(new ContactPoint(), hitObject);
	}
	
	protected override void OnCollisionWithEnvironment(ContactPoint contact, GameObject environment)
	{
		base.OnCollisionWithEnvironment(contact, environment);

		if(! exploded)
		{
			Instantiate(Resources.Load("Effects/PaperPieces"), transform.position, transform.rotation);
			// The flying loop is stopped before the other sounds are detached.
			flyingSound.Stop();
			DestroyButKeepSound();
			exploded = true;
		}
	}

	protected override void OnBecameVisible()
	{
		base.OnBecameVisible();
		
		flyingSound.PlayLooped();
	}
}
