using UnityEngine;

/// <summary>
/// Spawns objectToSpawn when the player stands in the trigger near the camera. It is reused once
/// the spawned object is gone and the player has moved away.
/// </summary>
public class SpawnPoint : GameLogicObject {
	
	public GameObject objectToSpawn;
	public int neededLevel;
	public bool respawn = true;
	
	protected GameObject lastSpawnedObject = null;
	protected float timeUntilSpawn = 2f;
	/// <summary>
	/// Starting at 2 means the timer already sits at the threshold, so the first spawn needs just a
	/// little more time.
	/// </summary>
	protected float timeSinceLastSpawn = 2f;
	protected bool spawnAllowed = true;
	protected bool playerInsideTrigger = false;
	
	protected void Update()
	{
		timeSinceLastSpawn += Time.deltaTime;
	}
	
	public bool Active
	{
		get
		{
			return spawnAllowed;
		}
		set
		{
			spawnAllowed = value;
			// Toggling Active restarts the 2-second cooldown.
			timeSinceLastSpawn = 0f;
		}
	}
	
	public GameObject LastSpawnedObject
	{
		get
		{
			return lastSpawnedObject;
		}
		set
		{
			lastSpawnedObject = value;
		}
	}
	
	protected void OnTriggerStay(Collider collider)
	{
		if (timeSinceLastSpawn > timeUntilSpawn // Just to be sure time is passed
			&& collider.gameObject == playerObject) // Player just entered our spawn-trigger
		{
			if (spawnAllowed)
			{
				// Only spawn if we are close enough to the camera (+ some area behind it)
				if (this.IsAlmostVisible(4))
				{
					bool spawnedObjectFlag = false;
					
					if (GlobalGameScript.GameData.Level >= neededLevel 
						&& spawnAllowed 
						&& lastSpawnedObject == null)
					{					
						spawnedObjectFlag = this.Spawn();
					}
					
					// The point disarms after any attempt, even a failed one. It rearms only
					// through the else branch.
					spawnAllowed = false;
					
					if (spawnedObjectFlag && !respawn)
					{
						// A one-shot point removes itself only after a successful spawn.
						Destroy(gameObject);
					}
				}
			}
			else
			{   
				// IF... the objects we spawned are gone and...
				// we're far enough away...
				// THEN we can reuse this spawn point.
				if (lastSpawnedObject == null)
				{
					if (!this.IsAlmostVisible(3))
					{
						spawnAllowed = true;
					}
				}
			}
		}
	}

	
	// Returns false if no object was actually spawned
	protected bool Spawn()
	{
		// Co-ordinate system is a little messed up, the camera is looking from 
		// positive towards negative, so the front of the camera is at the 
		// positive x-axis. We aren't allowed to spawn too close to that, to
		// prevent enemies from "eating" the player (move from one part of the co-ordinate system
		// to another to quickly through the Rigidbody-physics system)
		// (The objects will be able to spawn 'behind' the camera for a little while)
		if (!ObjectIsBehindPlayer && !this.IsAlmostVisible(1))
		{
			lastSpawnedObject = Instantiate(objectToSpawn, transform.position, Quaternion.identity) as GameObject;
			lastSpawnedObject.name = objectToSpawn.name;
			
			Thing thing = lastSpawnedObject.GetComponent<Thing>();
			
			if (thing != null)
			{
				// Linking the spawned Thing back to this point lets it refer to its spawn point.
				thing.SpawnPoint = gameObject;
			}
			
			return true;
		}
		
		return false;
	}
}
