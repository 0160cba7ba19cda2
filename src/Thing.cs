/*
 * Base behaviour for game objects. Awake attaches a glow effect for good or bad things, scaled to
 * the collider, and builds a sound player for each non-empty clip array. Each frame, Update turns
 * the glow toward the main camera and detects changes in visibility through the "Mesh" child's
 * renderer, which start or stop the intro sound. Update also copies the level's pause state into
 * the pause hooks. Trigger and collision callbacks keep only "Player" and "Environment" contacts,
 * rate-limit them with timers advanced in FixedUpdate, play the matching sound and forward each
 * contact to a virtual hook. Spawned things that fall behind the player and out of view are
 * destroyed after a recheck.
 */
using UnityEngine;
using System.Collections;

public abstract class Thing : GameLogicObject
{
	/// <summary>
	/// When true, the intro sound loops on becoming visible and is restarted on unpause; when
	/// false, it plays once.
	/// </summary>
	public bool loopIntroSound = true;
	/// <summary>
	/// Minimum seconds between two handled player contacts, compared against
	/// timeSinceLastPlayerCollision.
	/// </summary>
	public float timeBetweenPlayerCollisions;
	public float timeBetweenEnvironmentCollisions;
	/// <summary>
	/// Copied to each sound player's MinDistance in Awake, so a subclass must change it before
	/// then.
	/// </summary>
	protected float soundMinDistance = 40;
	public string achievementID = string.Empty;
	/// <summary>
	/// Lets contacts be handled while the mesh is not being rendered.
	/// </summary>
	public bool updateOffscreen = false;
	
	protected GameObject glowObject;
	protected TypeOfThing type;
	protected GameObject spawnPoint;
	/// <summary>
	/// Nothing in this class sets it to true, and HandleIrrelevance removes nothing until something
	/// does.
	/// </summary>
	protected bool awake = false;
	protected GameObject meshObject = null;

	public AudioClip[] becomeVisibleSounds;
	public AudioClip[] playerCollisionSounds;
	public AudioClip[] environmentCollisionSounds;
	public AudioClip[] whateverSounds;
	
	protected RandomSoundPlayer becomeVisibleSoundPlayer = null;
	protected RandomSoundPlayer playerCollisionSoundPlayer = null;
	protected RandomSoundPlayer envCollisionSoundPlayer = null;
	protected RandomSoundPlayer whateverSoundPlayer = null;
	
	/// <summary>
	/// Holds the last visibility Update acted on. OnBecameVisible sets it only when an intro sound
	/// player exists, so without one that hook runs on every visible frame.
	/// </summary>
	protected bool becameVisible = false;
	/// <summary>
	/// Starts at 0, so with a gap of 0.5 the first player contact is handled only after 0.5 s of
	/// physics time.
	/// </summary>
	protected float timeSinceLastPlayerCollision;
	protected float timeSinceLastEnvCollision;

	/// <summary>
	/// Lets things without a spawn point be removed as well.
	/// </summary>
	protected bool garbageCollectEvenIfSpawned = false;
	
	//Paused?
	protected RandomSoundPlayer[] soundPlayerObjects;
	/// <summary>
	/// Holds the last pause state applied, so each pause hook fires once per change.
	/// </summary>
	protected bool isPaused = false;
	
	public bool registerPlayerCollisions = true;
	public bool registerEnvironmentCollisions = true;
	
	#region Properties
	public TypeOfThing Type
	{
		get{return type;}
		set{type = value;}
	}
	
	public GameObject SpawnPoint
	{
		get{return spawnPoint;}
		set{spawnPoint = value;}
	}
	
	/// <summary>
	/// Looks up a child named "Mesh" that has a renderer and caches it. If none is found it returns
	/// null and searches again on the next read.
	/// </summary>
	public GameObject MeshObject
	{
		get
		{
			if(meshObject == null)
			{
				Transform meshTransform = transform.FindChild("Mesh");
				if(meshTransform != null && meshTransform.gameObject.renderer != null)
				{
					meshObject = meshTransform.gameObject;
				}
			}
			return meshObject;
		}
		set{meshObject = value;}
	}
	
	public bool IsVisible
	{
		get{return MeshObject != null && MeshObject.renderer.isVisible;}
	}

	#endregion
	
	/// <summary>
	/// The glow is chosen from type here, so type must already be set; neutral gets no glow. The
	/// thing needs a collider, and the sound arrays must be non-null.
	/// </summary>
	protected void Awake()
	{
		base.Awake();
		
		switch(type)
		{
		case TypeOfThing.good:
			glowObject = Instantiate(Resources.Load("Effects/GlowGood"), transform.position, Quaternion.identity) as GameObject;
			break;
		case TypeOfThing.bad:
			glowObject = Instantiate(Resources.Load("Effects/GlowBad"), transform.position, Quaternion.identity) as GameObject;
			break;
		}
		
		if(glowObject != null)
		{
			glowObject.transform.parent = transform;
			// The glow scale becomes half the collider's largest extent, e.g. bounds 2x4x1 give 4
			// * 0.5 = 2 times the prefab scale.
			glowObject.transform.localScale *= Mathf.Max(collider.bounds.size.x, collider.bounds.size.y, collider.bounds.size.z);
			glowObject.transform.localScale *= 0.5f;
		}
		
		if(becomeVisibleSounds.Length > 0)
		{
			becomeVisibleSoundPlayer = gameObject.AddComponent<RandomSoundPlayer>();
			becomeVisibleSoundPlayer.Init("BecomeVisibleSound", gameObject, becomeVisibleSounds);
		}
		
		if(playerCollisionSounds.Length > 0)
		{
			playerCollisionSoundPlayer = gameObject.AddComponent<RandomSoundPlayer>();
			playerCollisionSoundPlayer.Init("PlayerCollisionSound", gameObject, playerCollisionSounds);
		}
		
		if(environmentCollisionSounds.Length > 0)
		{
			envCollisionSoundPlayer = gameObject.AddComponent<RandomSoundPlayer>();
			envCollisionSoundPlayer.Init("EnvironmentCollisionSound", gameObject, environmentCollisionSounds);
		}
		
		if(whateverSounds.Length > 0)
		{
			whateverSoundPlayer = gameObject.AddComponent<RandomSoundPlayer>();
			whateverSoundPlayer.Init("WhateverSound", gameObject, whateverSounds);
		}
		
		// Fixed order with nulls for absent players; the pause and detach code walks this array.
		soundPlayerObjects = new RandomSoundPlayer[]{becomeVisibleSoundPlayer, playerCollisionSoundPlayer, envCollisionSoundPlayer, whateverSoundPlayer};
		foreach(RandomSoundPlayer player in soundPlayerObjects)
		{
			if(player != null)
			{
				player.MinDistance = soundMinDistance;
				player.SoundPlayerObject.transform.localPosition = Vector3.zero;
			}
		}
	}
	
	/// <summary>
	/// Runs every physics step while overlapping; resetting the timer after each handled contact
	/// makes the next one wait a full gap again.
	/// </summary>
	protected virtual void OnTriggerStay(Collider other)
	{
		if(IsVisible || updateOffscreen)
		{
			// Either flag lets its own kind of contact be handled.
			if(registerEnvironmentCollisions || registerPlayerCollisions)
			{
				if(other.tag == "Environment" && envCollisionOK)
				{
					PlayEnvCollisionSound();
					OnTriggerStayWithEnvironment(other);
					timeSinceLastEnvCollision = 0;
				}
				if(other.gameObject.tag == "Player" && playerCollisionOK)
				{
					PlayPlayerCollisionSound();
					OnTriggerStayWithPlayer(other);
					timeSinceLastPlayerCollision = 0;
				}
			}
		}
	}
	
	/// <summary>
	/// E.g. with a gap of 0.5 and 0.3 s since the last contact, this is false.
	/// </summary>
	protected bool envCollisionOK
	{
		get{return registerEnvironmentCollisions && timeSinceLastEnvCollision >= timeBetweenEnvironmentCollisions;}
	}
	
	protected bool playerCollisionOK
	{
		get{return registerPlayerCollisions && timeSinceLastPlayerCollision >= timeBetweenPlayerCollisions;}
	}
	
	protected void OnTriggerEnter(Collider other)
	{}
	
	/// <summary>
	/// After the first matching contact resets a timer, later contacts in the same call fail the
	/// gap check unless the gap is zero.
	/// </summary>
	protected virtual void OnCollisionStay(Collision collision)
	{
		if(IsVisible || updateOffscreen)
		{
			if(registerEnvironmentCollisions || registerPlayerCollisions)
			{
				foreach(ContactPoint contact in collision.contacts)
				{
					if(contact.otherCollider.gameObject.tag == "Player" && playerCollisionOK)
					{
						PlayPlayerCollisionSound();
						OnCollisionWithPlayer(contact, contact.otherCollider.gameObject);
						timeSinceLastPlayerCollision = 0;
					}
					if(contact.otherCollider.tag == "Environment" && envCollisionOK)
					{
						PlayEnvCollisionSound();
						OnCollisionWithEnvironment(contact, contact.otherCollider.gameObject);
						timeSinceLastEnvCollision = 0;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Timers advance in physics time, the same clock the collision callbacks run on.
	/// </summary>
	protected void FixedUpdate()
	{
		timeSinceLastEnvCollision += Time.fixedDeltaTime;
		timeSinceLastPlayerCollision += Time.fixedDeltaTime;
	}
	
	protected void Update()
	{
		if(glowObject != null)
		{
			glowObject.transform.LookAt(Camera.main.transform.position);
		}
		// Only spawned things are checked for removal unless garbageCollectEvenIfSpawned is set.
		if(spawnPoint != null || garbageCollectEvenIfSpawned)
		{
			HandleIrrelevance();
		}
		if(!becameVisible && IsVisible)
		{
			OnBecameVisible();
		}
		if(becameVisible && !IsVisible)
		{
			OnBecameInvisible();
		}
		
		
		LevelScript lsc = GlobalGameScript.CurrentLevelScript;
		// The level counts as paused when it is paused or finished, or when the player is dead;
		// with no level script it counts as running.
		bool levelIsPaused = lsc != null && (lsc.Paused || lsc.finished || PlayerScript.Dead);
		if(levelIsPaused && !isPaused)
		{
			OnLevelPause();
			isPaused = true;
		}
		if(!levelIsPaused && isPaused)
		{
			OnLevelUnpause();
			isPaused = false;
		}
	}
	
	/// <summary>
	/// Runs every frame, so while the conditions hold it can start a new removal coroutine each
	/// frame; each coroutine rechecks on its own.
	/// </summary>
	protected void HandleIrrelevance()
	{
		bool garbageCollect = false;
		if(awake && PlayerObject != null)
		{
			garbageCollect = ObjectIsBehindPlayer && MeshObject != null && !MeshObject.renderer.isVisible && !this.IsAlmostVisible(2f);
		}
		if(garbageCollect)
		{
			StartCoroutine(RemoveIrrelevant());
		}
	}
	
	/// <summary>
	/// Waits 5 seconds and checks visibility again, so a thing that comes back into view is kept.
	/// </summary>
	protected IEnumerator RemoveIrrelevant()
	{
		yield return new WaitForSeconds(5);
		if( ! MeshObject.renderer.isVisible && ! this.IsAlmostVisible(2f))
		{
			Destroy(gameObject);
		}
	}
	
	protected void PlayPlayerCollisionSound()
	{
		if(playerCollisionSoundPlayer != null)
		{
			playerCollisionSoundPlayer.Play();
		}
	}
	
	protected void PlayEnvCollisionSound()
	{
		if(envCollisionSoundPlayer != null)
		{
			envCollisionSoundPlayer.Play();
		}
	}
	
	/// <summary>
	/// This thing is the target; the Weapon component on the given object does the hurting, and
	/// that object must have one.
	/// </summary>
	public virtual void Hit(GameObject weapon)
	{
		Weapon weaponScript = weapon.GetComponent<Weapon>();
		weaponScript.Hurt(gameObject);
	}
	
	protected virtual void OnCollisionWithPlayer(ContactPoint contact, GameObject player)
	{}
	
	protected virtual void OnCollisionWithEnvironment(ContactPoint contact, GameObject environment)
	{}
	
	protected virtual void OnTriggerStayWithPlayer(Collider player)
	{}
	
	protected virtual void OnTriggerStayWithEnvironment(Collider environment)
	{}
	
	/// <summary>
	/// Starts the intro sound, looped or once, depending on loopIntroSound.
	/// </summary>
	protected virtual void OnBecameVisible()
	{
		if(becomeVisibleSoundPlayer != null)
		{
			if(loopIntroSound)
			{
				becomeVisibleSoundPlayer.PlayLooped();
			}
			else
			{
				becomeVisibleSoundPlayer.Play();
			}
			becameVisible = true;
		}
	}
	
	protected virtual void OnBecameInvisible()
	{
		becameVisible = false;
		if(gameObject != null && becomeVisibleSoundPlayer != null)
		{
			becomeVisibleSoundPlayer.Stop();
		}
	}
	
	/// <summary>
	/// Detaches each sound object to the thing's position so it keeps playing after the thing is
	/// destroyed, then removes it after 10 seconds.
	/// </summary>
	protected void DestroyButKeepSound()
	{
		if(soundPlayerObjects != null)
		{
			foreach(RandomSoundPlayer player in soundPlayerObjects)
			{
				if(player != null)
				{
					player.SoundPlayerObject.transform.parent = null; //keep SOUND alive
					player.SoundPlayerObject.transform.position = transform.position;
					Destroy(player.SoundPlayerObject, 10);
				}
			}
		}
		Destroy(gameObject); //remove thing instance
	}
	
	/// <summary>
	/// Plays the shared global sound that matches this thing's type.
	/// </summary>
	protected void PlayThingSound()
	{
		if(type == TypeOfThing.bad)
		{
			GlobalGameScript.BadSounds.Play();
		}
		if(type == TypeOfThing.good)
		{
			GlobalGameScript.GoodSounds.Play();
		}
		if(type == TypeOfThing.neutral)
		{
			GlobalGameScript.NeutralSounds.Play();
		}
	}
	
	/// <summary>
	/// Only good and bad things get a sparkle effect; for neutral, nothing is spawned.
	/// </summary>
	protected void InsertThingEffect(Vector3 position)
	{
		GameObject thingEffectPrefab = null;

		switch(type)
		{
		case TypeOfThing.good:
			thingEffectPrefab = Resources.Load("Effects/SparklyGood") as GameObject;
			break;
		case TypeOfThing.bad:
			thingEffectPrefab = Resources.Load("Effects/SparklyBad") as GameObject;
			break;
		}
		
		if(thingEffectPrefab != null)
		{
			Instantiate(thingEffectPrefab, position, Quaternion.identity);
		}
	}
	
	protected void InsertThingEffect()
	{
		InsertThingEffect(transform.position);
	}

	#region pausing
	
	protected virtual void OnLevelPause()
	{
		foreach(RandomSoundPlayer player in soundPlayerObjects)
		{
			if(player != null)
			{
				player.Pause();
			}
		}
	}
	
	/// <summary>
	/// Only the looped intro sound is restarted here, and only while visible; other players are not
	/// resumed by this method.
	/// </summary>
	protected virtual void OnLevelUnpause()
	{
		if(IsVisible && loopIntroSound && becomeVisibleSoundPlayer != null)
		{
			becomeVisibleSoundPlayer.PlayLooped();
		}
	}
	
	#endregion
	
	/// <summary>
	/// Lets other code run the trigger handling as if physics had reported an overlap.
	/// </summary>
	public void FakeTriggerStay(Collider collider)
	{
		OnTriggerStay(collider);
	}
}
