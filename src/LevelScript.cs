/*
 * Runs a level's lifecycle. Awake drops time to minTimeScale, mutes audio, places the player,
 * points the camera at the player, picks up the menu components on the main camera and queues
 * prefabs to preload. Update then instantiates one queued prefab per frame. When the queue is
 * empty it starts play: time is restored, audio is unmuted and music begins. During play, Update
 * counts time, raises ability decisions and toggles pause. Death, direction switches, level-ups
 * and finishing run as coroutines that slow time and wait in scaled seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelScript : GameLogicObject {
    
    public string worldName = "Unnamed World";
    public string nextScene = string.Empty;
    public string reportAchievementID = string.Empty;
    public string leaderboardID = string.Empty;
    
    protected List<GameObject> resources = new List<GameObject>();
    
    public Direction startingDirection = Direction.right;
    public bool startAfterLoading = true;
    public int startingWeapon = 0;
    public float timeScale = 1.0f;
    public bool startWalkingAfterLoading = true;
    
    public bool autoturn = true;
    
    public float startPositionX = 0f;
    public float endPositionX = 0f;
    
    public bool finished = false;
    
    public int stage;
    
    protected HUD hud;
    protected AbilityMenu abilityMenu;
    protected PauseMenu pauseMenu;
    protected DeathScreenMenu deathScreen;
    protected FinishScreenMenu finishScreen;
    
    protected bool firstStart = true;
    
    protected Vector3 startingPosition = Vector3.zero;
    
    protected int points = 0;
    protected float levelTime = 0;
    
    protected AudioSource levelUpSound;
    
    /// <summary>
    /// Preloaded first, ahead of the prefabs referenced by spawn points.
    /// </summary>
    protected List<string> globalResources = new List<string>() {
        "Effects/Splatter1",
        "Effects/SplatterSmall",
        "Effects/PaperPieces",
        "Effects/ParcelPieces",
        "Effects/GlassPieces",
        "MainObjects/Weapons/Letter",
        "MainObjects/Weapons/Parcel",
        "MainObjects/Weapons/Glass",
        "MainObjects/Onomatopoeia"
    };
    
    /// <summary>
    /// The one preload instance kept from the previous frame; the next LoadAssets call destroys it.
    /// </summary>
    protected GameObject lastLoadedResource = null;
    
    public bool Paused
    {
        set
        {
            this.paused = value;
        }
        get
        {
            return  this.paused;
        }
    }
    
    public bool InGame
    {
        set
        {
            this.inGame = value;
        }
        get
        {
            return  this.inGame;
        }
    }
    
    public bool AbilityDecisionNeeded
    {
        set
        {
            // Setting the flag restarts the one-second delay that Update waits for before raising
            // the flag again.
            abilityDecisionNeeded = value;
            timeSinceLastAbilityPoint = 0;
        }
        get
        {
            return abilityDecisionNeeded;
        }
    }
    
    public HUD Hud
    {
        set
        {
            this.hud = value;
        }
        get
        {
            return this.hud;
        }
    }
    
    public AbilityMenu AbilityMenu
    {
        set
        {
            this.abilityMenu = value;
        }
        get
        {
            return this.abilityMenu;
        }
    }
    
    public PauseMenu PauseMenu
    {
        set
        {
            this.pauseMenu = value;
        }
        get
        {
            return this.pauseMenu;
        }
    }
    
    public DeathScreenMenu DeathScreen
    {
        set
        {
            this.deathScreen = value;
        }
        get
        {
            return this.deathScreen;
        }
    }
    
    public bool Finished
    {
        set
        {
            this.finished = value;
        }
        get
        {
            return this.finished;
        }
    }
    
    public FinishScreenMenu FinishScreen
    {
        set
        {
            this.finishScreen = value;
        }
        get
        {
            return this.finishScreen;
        }
    }
    
    public int Points
    {
        set
        {
            this.points = value;
        }
        get
        {
            return this.points;
        }
    }
    
    public float LevelTime
    {
        get
        {
            return this.levelTime;
        }
    }
    
    public virtual float ProgressDistance
    {
        get
        {
            // Fraction of the way from start to end. With start 0, end 200 and the player at x 50,
            // the result is 0.25. A player outside that range gives a value below 0 or above 1.
            return (PlayerObject.transform.position.x  - startPositionX) / (endPositionX - startPositionX);
        }
    }
    
    protected void Awake()
    {
        base.Awake();
        
        // keep the game at its minimal time scale while the level is loading
        Time.timeScale = minTimeScale;
        
        // ensure that when the level is loaded and the player stays in place for a short while, no sound comes out...
        AudioListener.volume = 0f;
        
        // Init the player
        InitPlayer();
        
        // The camera should follow the player now.
        Camera.main.GetComponent<InGameCam>().target = PlayerObject.transform;
        
        // For convenience...
        hud = Camera.main.GetComponent<HUD>();
        abilityMenu = Camera.main.GetComponent<AbilityMenu>();
        pauseMenu = Camera.main.GetComponent<PauseMenu>();
        deathScreen = Camera.main.GetComponent<DeathScreenMenu>();
        finishScreen = Camera.main.GetComponent<FinishScreenMenu>();
        
        // Only the HUD gets a fallback. The other components are used directly below, so the main
        // camera must carry them.
        if (hud == null) {
            hud = new HUD();
        }
        abilityMenu.Visible = false;
        pauseMenu.Visible = false;
        finishScreen.Visible = false;
        
        foreach(string resource in globalResources)
        {
            resources.Add(Resources.Load(resource) as GameObject);
        }
        // Added after the globals, so spawn prefabs are preloaded last.
        resources.AddRange(GetSpawningObjects());
        GlobalGameScript.ShowLoadingScreen();
        
        levelUpSound = gameObject.AddComponent<AudioSource>();
        levelUpSound.clip = Resources.Load("Sounds/level_up_jingle") as AudioClip;
    }
    
    protected List<GameObject> GetSpawningObjects()
    {
        List<GameObject> spawns = new List<GameObject>();
        
        // Every object tagged SpawnPoint must carry a SpawnPoint component. Duplicate prefabs are
        // skipped, so ten spawn points sharing two prefabs add two entries.
        GameObject[] points = GameObject.FindGameObjectsWithTag("SpawnPoint");
        
        foreach(GameObject obj in points)
        {
            SpawnPoint script = obj.GetComponent<SpawnPoint>();
            
            if(!spawns.Contains(script.objectToSpawn))
            {
                spawns.Add(script.objectToSpawn);
                Debug.Log("Add " + script.objectToSpawn.name);
            }
        }
        
        return spawns;
    }
    
    protected virtual void StartMusic()
    {
        GlobalGameScript.SwitchMusic(MusicType.horstTheme);
    }
    
    protected void InitPlayer()
    {
        // Awake calls this first, and that call only records the start direction. The call made
        // after loading, and any restart, find firstStart false and move the player back to
        // PlayerScript.StartPosition. Energy is refilled on every call.
        PlayerScript.Dead = false;
        
        if (firstStart)
        {
            PlayerScript.StartDirection = startingDirection;
            firstStart = false;
        }        
        else
        {
            PlayerObject.transform.position = PlayerScript.StartPosition;
        }
        
        GlobalGameScript.GameData.Energy = GlobalGameScript.GameData.MaxEnergy;
    }
    
    /// <summary>
    /// Called after "startAfterLoading"
    /// </summary>
    protected void InitInGame()
    {
        PlayerScript.Direction = PlayerScript.StartDirection;
        if(startWalkingAfterLoading)
        {
            playerScript.Walking = true;
        }
        
        deathScreen.Visible = false;
        // Clears any special death message left over from a previous death.
        deathScreen.SetDefaultDeathMessage();
        Time.timeScale = timeScale;
        
        // The text is placed two units along the starting direction's integer value, level with
        // the player.
        LeaveOnomatopoeia("Start!", 0.2f, PlayerObject.transform.position + new Vector3((int)startingDirection * 2, 0, 0));
        
        inGame = true;
        
        GlobalGameScript.HideLoadingScreen();
        
        AudioListener.volume = 1f;
        StartMusic();
        
        // Unspent ability points trigger the level-up sequence as soon as play starts.
        if(GlobalGameScript.GameData.AbilityPointsToSpend > 0)
        {
        	StartCoroutine(InGameLevelUpSequenceNotification());
        }
    }
    
    /// <summary>
    /// Resets the level, all spawning stuff is removed,
    /// the spawn-points are active again.
    /// </summary>
    protected void ResetLevel()
    {
        GameObject[] points = GameObject.FindGameObjectsWithTag("SpawnPoint");
        
        foreach(GameObject obj in points)
        {
            SpawnPoint script = obj.GetComponent<SpawnPoint>();
            
            if(script.LastSpawnedObject != null)
            {
                // Each spawn point loses its last spawned object and is made active again, so it
                // can spawn afresh.
                Destroy(script.LastSpawnedObject);
            }
            
            script.Active = true;
        }
    }
    
    protected void LoadAssets()
    {
        // The previous frame's preload instance is destroyed before the next one is made. On the
        // call that finds the queue empty, it is destroyed and hasLoaded is set.
        if(lastLoadedResource != null)
        {
            Destroy(lastLoadedResource);
        }                
        
        if(resources.Count > 0)
        {
            Debug.Log("Preload " + resources[0]);
            
            // One prefab per call, instantiated at the camera's position and rotation. Nine
            // globals plus three spawn prefabs take twelve frames, and play starts on the
            // thirteenth.
            lastLoadedResource = Instantiate(resources[0], Camera.main.transform.position, Camera.main.transform.rotation) as GameObject;
            resources.RemoveAt(0);
        }
        else
        {
            hasLoaded = true;
        }
    }
    
    protected bool hasLoaded = false;
    protected bool inGame = false;
    protected bool paused = false;
    
    
    protected bool abilityDecisionNeeded = false;
    protected float timeSinceLastAbilityPoint = 0;
    
    protected bool reportSent = false;
    
    protected void Update()
    {
        if(!hasLoaded)
        {       
            LoadAssets();
            // The loading screen is requested on every loading frame until InitInGame hides it.
            GlobalGameScript.ShowLoadingScreen();
            
            // With startAfterLoading cleared, nothing here starts play, and inGame stays false
            // until set from outside.
            if(hasLoaded && startAfterLoading)
            {
                InitPlayer();
                
                InitInGame();
                // Applied after InitInGame, so the starting weapon is the one in use when play
                // begins.
                GlobalGameScript.GameData.Weapon = startingWeapon;
            }
        }
        
        if(inGame) 
        {
        	// Play time only accumulates while the level is running, not paused, the player is
        	// alive and the level is unfinished.
        	if(!paused && !PlayerScript.Dead && !finished)
        	{
            	GlobalGameScript.GameData.TotalPlayTime += Time.deltaTime;
            	levelTime += Time.deltaTime;
            }
            
            // The timer keeps counting while no decision is due, so points gained after more than
            // a second raise the flag on the next frame. Once the flag is raised, the timer stops
            // until the setter resets it.
            if(!GlobalGameScript.LevelCapReached && GlobalGameScript.GameData.AbilityPointsToSpend > 0 && timeSinceLastAbilityPoint > 1.0f)
            {
            	abilityDecisionNeeded = true;
            } else {
            	timeSinceLastAbilityPoint += Time.deltaTime;
            }
            
            hud.showing = true;
            
            // pausing
            if(Input.GetKeyDown(KeyCode.Escape) && !abilityDecisionNeeded)
            {
                if(!paused)
                {
                	Pause();
                }
                else
                {
                    Unpause();
                }
            }
            
            // timeScale slowdown (only for debuggin')
            if(Input.GetKeyDown(KeyCode.I))
            {
                if(Time.timeScale == minTimeScale)
                {
                    Time.timeScale = 1.0f;
                }
                else
                {
                    Time.timeScale = minTimeScale;
                }
            }
        } else {
            hud.showing = false;
        }
        
        if(finished)
        {
        	// Repeated every frame once finished is set; clearing inGame stops the in-game branch
        	// above.
        	finishScreen.Visible = true;
        	hud.Visible = false;
            inGame = false;
        }
    }

    public void Pause()
    {
        paused = true;
        // Pause uses minTimeScale, the same value used while loading.
        Time.timeScale = minTimeScale;
        hud.Paused = true;
        pauseMenu.Visible = true;
        GlobalGameScript.GameData.RaiseStat("Game paused", 1);
        
        GlobalGameScript.PauseMusic();
    }
    
    public void Unpause()
    {
        paused = false;
        // Restores the level's own timeScale, not 1.
        Time.timeScale = timeScale;
        hud.Paused = false;
        pauseMenu.Visible = false;
        
        GlobalGameScript.UnpauseMusic();
    }
    
    public virtual void RestartLevel()
    {
        // Spawn points are reset first, then the player is moved back and play restarts through
        // the same path used after loading.
        ResetLevel();
        InitPlayer();
        
        InitInGame();
    }
    
    public virtual void PlayerDies()
    {
        // Clearing inGame stops time counting, ability prompts and pause handling until a restart.
        inGame = false;
        GlobalGameScript.GameData.RaiseStat("Nervous breakdowns", 1);
        StartCoroutine(StartDeathSequence());
    }
    
    public void PlayerDiesSpecialDeath(string deathMessage)
    {
        // Stored before PlayerDies so the death screen shows it; InitInGame resets it on restart.
        deathScreen.DeathMessage = deathMessage;
        
        PlayerDies();
    }
    
    protected virtual IEnumerator StartDeathSequence()
    {
        Time.timeScale = 0.3f;
        
        // sound
        GlobalGameScript.SwitchMusic(MusicType.off);
        
        // WaitForSeconds counts scaled time, so 3 × 0.3 = 0.9 game seconds at timeScale 0.3 last 3
        // real seconds. The same pattern is used in the sequences below.
        yield return new WaitForSeconds(3f * Time.timeScale);
        deathScreen.Visible = true;
        Time.timeScale = minTimeScale;
    }
    
    /* ON SWITCH */
    
    public void SwitchDirection()
    {
        GameObject player = PlayerObject;
        // Only the horizontal velocity is reversed; vertical and depth motion carry on.
        player.rigidbody.velocity = new Vector3(player.rigidbody.velocity.x * -1, player.rigidbody.velocity.y, player.rigidbody.velocity.z);
        
        // start sequence
        StartCoroutine(StartSwitchDirectionSequence());
    }
    
    protected IEnumerator StartSwitchDirectionSequence()
    {
        GameObject turnVortex = Instantiate(Resources.Load("Effects/TurnVortexHorst"), PlayerObject.transform.position, Quaternion.identity) as GameObject;
        // Parented at the player's origin, so the effect follows the player until the sequence
        // destroys it.
        turnVortex.transform.parent = PlayerObject.transform;
        turnVortex.transform.localPosition = Vector3.zero;
        
        PlayerScript.switchDirection();
        
        Time.timeScale = 0.4f;
        
        // At timeScale 0.4, 0.16 game seconds is 0.4 real seconds; the next wait of 0.32 game
        // seconds is 0.8 real seconds.
        yield return new WaitForSeconds(0.4f * Time.timeScale);
        
        LeaveOnomatopoeia("Switchy-Switch!", 0.4f, PlayerObject.transform.position + new Vector3(0, 1, 0));
        
        yield return new WaitForSeconds(0.8f * Time.timeScale);
        
        Time.timeScale = timeScale;
        
        Destroy(turnVortex);
    }
    public IEnumerator InGameLevelUpSequenceNotification()
    {
    	// music
        GlobalGameScript.SwitchMusic(MusicType.off);
        // AudioListener.volume is global, so the jingle also plays at this reduced level.
        AudioListener.volume = 0.1f;
        
        levelUpSound.Play();
    	
    	Time.timeScale = 0.4f;
    	
    	// About 0.6 real seconds at 0.4, then 0.8 real seconds at 0.15, before the ability menu
    	// opens with time held at minTimeScale.
    	yield return new WaitForSeconds(0.6f * Time.timeScale);
    	
    	Time.timeScale = 0.15f;
    	
    	yield return new WaitForSeconds(0.8f * Time.timeScale);
    	
    	AudioListener.volume = 1f;
    	
    	abilityMenu.Visible = true;
    	Time.timeScale = minTimeScale;
    	
    	StartMusic();
    }
    
    public IEnumerator FinishSequence()
    {
        // The stage is raised on every run; the reports below are guarded by reportSent and go out
        // at most once.
        GlobalGameScript.GameData.RaiseStageTo(stage + 1);
        
        if(!reportSent)
        {
	        if(reportAchievementID != null && reportAchievementID != string.Empty)
	        {
	        	GlobalGameScript.ReportProgress(reportAchievementID, 100);
	        }
	        
	        if(leaderboardID != null && leaderboardID != string.Empty)
	        {
	        	// The score is reported in milliseconds, so a level time of 42.5 s gives 42500.
	        	GlobalGameScript.ReportScore(leaderboardID, Mathf.RoundToInt(levelTime * 1000));
	        }
	        
	        reportSent = true;
	    }
	    
    	Time.timeScale = 0.1f;
    		
    	// 0.2 game seconds at timeScale 0.1 is 2 real seconds; Update then shows the finish screen
    	// once finished is set.
    	yield return new WaitForSeconds(2f * Time.timeScale);
    	
    	Time.timeScale = minTimeScale;
    	
    	finished = true;
    	
    	yield return new WaitForSeconds(3f * Time.timeScale);
    }
}
