using UnityEngine;
using System.Collections.Generic;

public class LevelConstructor : GameLogicObject
{
    /// <summary>
    /// The set 3 ratio is checked first, and set 2 only gets a fresh draw when that check fails, so
    /// set 2 spawns with probability (1 - r3) * r2.
    /// </summary>
    public float tileSet2SpawnRatio = 0.0f;
    public float tileSet3SpawnRatio = 0.0f;
    public float tilePositionChangeRatio = 1.0f;
    
    public GameObject[] tileSet1;
    public GameObject[] tileSet2;
    public GameObject[] tileSet3;
    public bool doSpawnTiles = false;
    
    protected int distanceInFront;
    protected int xSpace;
    protected int yStartBottom;
    protected int cleanUpDistance;
    
    public GameObject spawnNext = null;
    
    protected float timeSinceLastCleanup = 0.0f;
    
    protected float timeBetweenCleanups = 0.1f;
    
    protected float yHeightDifference = 1.0f;
    
    /// <summary>
    /// X coordinates already holding a tile; a column is spawned only once, even after its tile is
    /// cleaned up.
    /// </summary>
    protected List<int> spawnedCoords = new List<int>();
    
    protected float lastTileY;
    
    protected List<GameObject> spawnedTiles = new List<GameObject>();
    protected List<GameObject> spawnedObjects = new List<GameObject>();
    
    protected int tilesSpawned = 0;
    
    /// <summary>
    /// Sets the distance in front of the player to spawn.
    /// </summary>
    /// <value>
    /// The distance in front.
    /// </value>
    public int DistanceInFront
    {
        set
        {
            distanceInFront = value;
        }
        get
        { 
            return distanceInFront;
        }
    }
    /// <summary>
    /// Gets or sets the X space.
    /// </summary>
    /// <value>
    /// The X space.
    /// </value>
    public int XSpace
    {
        set
        {
            this.xSpace = value; 
        }
        get
        {
            return this.xSpace;
        }
    }
    /// <summary>
    /// Gets or sets the difference in height between two tiles
    /// </summary>
    /// <value>
    /// The Y height difference.
    /// </value>
    public float YHeightDifference
    {
        set
        {
            this.yHeightDifference = value;
        }
        get
        {
            return this.yHeightDifference;
        }
    }
    /// <summary>
    /// Gets or sets the height of the tiles when they spawn
    /// </summary>
    /// <value>
    /// The Y start bottom.
    /// </value>
    public int YStartBottom
    {
        set
        {
            this.yStartBottom = value;
            // Setting the bottom also resets the running tile height, so the next tile starts from
            // this level.
            this.lastTileY = value;
        }
        get
        {
            return this.yStartBottom;
        }
    }
    /// <summary>
    /// Gets or sets the distance after passing which objects get cleaned up
    /// </summary>
    /// <value>
    /// The clean up distance.
    /// </value>
    public int CleanUpDistance
    {
        set
        {
            this.cleanUpDistance = value;
        }
        get
        {
            return this.cleanUpDistance;
        }
    }
    
    public float TilePositionChangeRatio
    {
    	set
    	{
    		this.tilePositionChangeRatio = value;
    	}
    	
    	get
    	{
    		return this.tilePositionChangeRatio;
    	}
    }
    
    /// <summary>
    /// Gets the current X position where tiles are spawned
    /// </summary>
    /// <value>
    /// The current X position.
    /// </value>
    protected int CurrentXPosition 
    {
        get
        {
            // Snaps the spawn point to the xSpace grid ahead of the player in the facing
            // direction; with x 12.3, distance 20, right-facing and space 4 this gives 32.
            // Dividing by an xSpace of zero gives no valid position.
            return Mathf.RoundToInt((PlayerObject.transform.position.x + distanceInFront * (int)PlayerScript.Direction) / xSpace) * xSpace;      
        }
    }
    
    public int TilesSpawned 
    {
        get
        {
            return this.tilesSpawned;
        }
    }
    
    /// <summary>
    /// Update this instance.
    /// </summary>
    protected void Update() 
    {
        transform.position = new Vector3(CurrentXPosition, yStartBottom, PlayerObject.transform.position.z);
        
        HandleSpawning();
        
        // Cleanup runs about every tenth of a second instead of every frame.
        if(timeSinceLastCleanup > timeBetweenCleanups)
        {
            CleanUp();
            timeSinceLastCleanup = 0;
        } else
        {
            timeSinceLastCleanup += Time.deltaTime;
        }
    }
    
    /// <summary>
    /// Handles the spawning of objects.
    /// </summary>
    protected void HandleSpawning()
    {
        if(doSpawnTiles && !spawnedCoords.Contains(CurrentXPosition))
        {
            if(Random.value <= tilePositionChangeRatio)
            {
                // Height moves by a multiple of a quarter step from -1 to +1 times the difference
                // and never falls below the bottom level.
                lastTileY += yHeightDifference * (Random.Range(-4,5) * 0.25f);
                lastTileY = Mathf.Max(yStartBottom, lastTileY);
            }
        
            // A queued object replaces one random tile and is used once.
            if(spawnNext != null)
            {
                Debug.Log("SPAWN SPAWNNEXT!");
                Spawn(spawnNext, CurrentXPosition, lastTileY);
                spawnNext = null;
            }
            else
            {
	            if(Random.value <= tileSet3SpawnRatio)
	            {
	                SpawnFromArray(tileSet3, CurrentXPosition, lastTileY);
	            }
	            else if(Random.value <= tileSet2SpawnRatio)
	            {
	                SpawnFromArray(tileSet2, CurrentXPosition, lastTileY);
	            }
	            else
	            {
	                SpawnFromArray(tileSet1, CurrentXPosition, lastTileY);
	            }
            }
        }
    }
    
    public void SpawnFromArray(GameObject[] array, int x, float y)
    {
        // An empty array makes the index out of range.
        int randomPos = Random.Range(0, array.Length);
        Spawn(array[randomPos], x, y);
    }
    
    public void Spawn(GameObject obj, int x, float y)
    {
        Debug.Log("Spawn " + obj.name + " at x:" + x + ",y:" + y);
        GameObject spawned = Instantiate(obj, new Vector3(x, y, PlayerObject.transform.position.z), Quaternion.identity) as GameObject;
        spawnedObjects.Add(spawned);
        spawnedCoords.Add(x);
        tilesSpawned++;
    }
    
    public void SpawnStartArea(int tilesInEveryDirection, GameObject startTile)
    {
        // Lays 2n+1 tiles centred on the player at the bottom height.
        int currentXPosition = Mathf.RoundToInt(PlayerObject.transform.position.x) - tilesInEveryDirection*xSpace;
        for(int i = 0; i < tilesInEveryDirection*2 + 1; i++)
        {
            int yCoord = yStartBottom;
            
            Spawn(startTile, currentXPosition, yCoord);
                        
            currentXPosition += xSpace;
        }
        
        // Start tiles are not counted as spawned tiles.
        tilesSpawned = 0;
    }
    
    /// <summary>
    /// Cleans up spawned objects.
    /// </summary>
    protected void CleanUp()
    {
        List<GameObject> newSpawnedObjects = new List<GameObject>();
        
        foreach(GameObject obj in spawnedObjects)
        {
            // Only tiles behind the player beyond the cleanup distance, measured along the facing
            // direction, are removed. Null entries are kept in the list.
            if(obj != null && ((obj.transform.position.x - PlayerObject.transform.position.x) * (int)PlayerScript.Direction) < -cleanUpDistance)
            {
                Debug.Log("Cleanup " + obj.transform.position);
                Destroy(obj);
            } else
            {
                newSpawnedObjects.Add(obj);
            }
        }
        
        spawnedObjects = newSpawnedObjects;
    }
}
