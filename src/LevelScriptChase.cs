/*
 * Level variant for chase scenes that plays chase music. After the base Update, it retries
 * ChaseSceneInit each frame until the player object exists. Init points the InGameCam at
 * focusObject and spawns the chaser. When the focus is a FloatBetweener, the chaser becomes its
 * object2, so the camera distance follows the gap between the two. RestartLevel runs init again,
 * which replaces the old chaser.
 */
using UnityEngine;

public class LevelScriptChase : LevelScript {
    
    public GameObject focusObject;
    public GameObject chasingObjectPrefab;
    
    protected GameObject chasingObject = null;
    protected bool wasInitiated = false;
    
    protected void Update()
    {
        base.Update();
    
        if(!wasInitiated)
        {
            wasInitiated = ChaseSceneInit();
        }
    }
    
    protected override void StartMusic()
    {
        GlobalGameScript.SwitchMusic(MusicType.horstChase);
    }
    
    /* CHASE SCENE */
    
    protected bool ChaseSceneInit()
    {
        // Returns false while there is no player, so Update tries again on the next frame.
        if(playerObject != null)
        {
            Debug.Log("ChaseSceneInit()");
        
            if(focusObject != null)
            {
                Camera.main.GetComponent<InGameCam>().target = focusObject.transform;
            }
            
            if(chasingObjectPrefab != null)
            {
                InitChasingObject();
                
                if(focusObject != null && focusObject.name == "FloatBetweener")
                {
                    focusObject.GetComponent<FloatBetweener>().object2 = chasingObject;
                }
            }
            
            return true;
        }
        
        return false;
    }
    
    protected void InitChasingObject()
    {
        // Only one chaser exists at a time; a restart destroys the old one before a new one is
        // spawned.
        if(chasingObject != null)
        {
            Destroy(chasingObject);
        }
    
        chasingObject = Instantiate(chasingObjectPrefab, GetChasingObjectSpawnPosition(), Quaternion.identity) as GameObject;
    }
    
    public override void RestartLevel()
    {
        base.RestartLevel();
        ChaseSceneInit();
    }
    
    /// <summary>
    /// Gets the chasing object spawn position.
    /// </summary>
    /// <returns>
    /// The chasing object spawn position.
    /// </returns>
    protected Vector3 GetChasingObjectSpawnPosition()
    {
        Vector3 pos = playerObject.transform.position;
        // Spawns 10 units opposite the starting direction and 5 units above the player. If that
        // direction casts to 1 and the player stands at (20, 0, 0), the chaser appears at (10, 5,
        // 0).
        pos = new Vector3(pos.x + -((int)startingDirection) * 10, pos.y + 5, pos.z);
        return pos;
    }
}
