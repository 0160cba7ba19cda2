using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Requires a BoxCollider because Awake and HandlePhysics cast collider to BoxCollider to shrink it
/// while crying.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class Player : GameLogicObject {
  #region Member variables
  /// <summary>
  /// Player-specific variables
  /// </summary>
  protected bool invincible;  // flashing => takes damage
  protected bool walking;
  protected Direction direction;
  protected Direction startDirection;
  protected bool jumping;
  protected bool playLandAni;   // Flag to improve call for landing animation
  protected Vector3 startPosition;

  // sound effects
  protected RandomSoundPlayer jumpSoundPlayer;
  protected RandomSoundPlayer hurtSoundPlayer;
  protected RandomSoundPlayer shootSoundPlayer;
  protected RandomSoundPlayer brakeSoundPlayer;
  protected RandomSoundPlayer deathSoundPlayer;
  protected RandomSoundPlayer happySoundPlayer;
  protected RandomSoundPlayer eatSoundPlayer;
  protected RandomSoundPlayer crySoundPlayer;
  protected RandomSoundPlayer turnSoundPlayer;
  
  public AudioClip[] jumpSounds;
  public AudioClip[] hurtSounds;
  public AudioClip[] shootSounds;
  public AudioClip[] brakeSounds;
  public AudioClip[] deathSounds;
  public AudioClip[] happySounds;
  public AudioClip[] eatingSounds;
  public AudioClip[] cryingSounds;   // No exclamation. Tehy're just kids, you know...
  public AudioClip[] turnSounds;
  protected AudioSource brakeSoundPlaying;
  
  protected bool depressed;
  protected float timeFalling;
  protected float timeGrounded;
  protected float timeSinceLastDeath;
  protected bool dead;
  protected float jumpPower;      // Stores how high the character will jump on release
  protected bool jumpKeyIsPressed;
  protected bool isAllowedToWalk = true;
  protected float timeSinceLastShot = float.MaxValue;

  protected bool groundedCalledThisFrame;
  protected bool groundedInThisFrame;
  protected bool blockedCalledThisFrame;
  protected bool blockedInThisFrame;

  protected float groundedTime;
  protected float timeWalkingAgainstSomething;

  /// <summary>
  /// Only colliders on this layer count as on-screen controls; HandleTouch matches them by the
  /// names "Jumping", "Targeting" and "Braking".
  /// </summary>
  protected int controlCollidersLayer = 1<<8;  // Layer containing the collider objects for jumping, haulting and targeting
  /// <summary>
  /// Ground rays start this far above the collider bottom and reach this far plus
  /// groundedDetectionDistance down, so feet slightly sunk into the floor still hit it.
  /// </summary>
  protected float groundedDetectionInset = 0.4f; // Distance in which to look for ground-feet must be closer to the ground than this value (collider hight-ish)
  protected float groundedDetectionDistance = 0.15f; // Distance in which to look for ground-feet must be closer to the ground than this value
  protected float blockedDetectionInset = 0.3f; // Distance in which to look for blocking objects
  protected float blockedDetectionDistance = 0.4f; // Distance in which to look for blocking objects

  /// <summary>
  /// Starts above timeBetweenJumps so the first jump is not held back and the jump animation does
  /// not play on spawn.
  /// </summary>
  protected float timeSinceLastJump = 10;
  protected float timeSinceLastHurt = 10;
  protected List<GameObject> weapons = new List<GameObject>();
  protected float invincibleTime = 0.5f;
  protected float timeBetweenJumps = 0.5f;
  protected float jumpPowerBuildupSpeed = 7f;
  protected LayerMask environmentLayer = (1<<11);  // Layers-Mask - Environment
  protected LayerMask noAutoturnLayer = (1<<12);   // Layers-Mask - EnvironmentNoAutoTurn
  protected Vector3 originalBoundingBoxCenter;
  protected Vector3 originalBoundingBoxSize;
  protected Vector3 cryingBoundingBoxCenter;
  protected Vector3 cryingBoundingBoxSize;

  protected List<int> brakingFingerIDs = new List<int>();
  protected Dictionary<string,float> animationWeights = new Dictionary<string, float>();
  #endregion
  
  
  #region Properties
  /// <summary>
  /// Properties accordingly to the game-data
  /// </summary>
  public Direction StartDirection{
    get { return startDirection; }
    set {
      Debug.Log("set startdirection to "+value.ToString());
      startDirection = value; }
  }
  
  public Direction Direction{
    get { return direction; }
    set { direction = value; }
  }
  
  public bool Invincible {
    get { return invincible; }
    set { invincible = value; }
  }
  
  public bool IsAllowedToWalk {
    get { return isAllowedToWalk; }
  }
  
  public Vector3 StartPosition{
    get { return startPosition; }
    set { startPosition = value; }
  }
  
  /// <summary>
  /// Time in seconds since the player has shot for the last time
  /// </summary>
  public float TimeSinceLastShot{
    get { return timeSinceLastShot; }
    set { this.timeSinceLastShot = value; }
  }
    
  public bool Walking {
    get { return walking; }
    set { walking = value; }
  }
  
  public float TimeSinceLastJump {
    get { return timeSinceLastJump; }
  }

  public bool Dead {
    get { return dead; }
    set { this.dead = value; }
  }

  /// <summary>
  /// Returns the jump-force which determines how high the player can jump.
  /// </summary>
  public float JumpForce{
    // JumpForce level 1 gives 6, level 3 gives 10; BuildUpJump never lets jump power fall below 4.
    get{ return 4 + GlobalGameScript.GameData.JumpForce * 2; }
  }

  /// <summary>
  /// Returns the rate by which Hörst is shooting.
  /// </summary>
  public float ShootFrequency{
    // Seconds between shots: level 1 gives 0.9, level 3 gives 0.6; level 7 would reach zero and
    // remove the cooldown.
    get{ return 0.9f - (GlobalGameScript.GameData.ShootFrequency - 1) * 0.15f; }
  }
    
  /// <summary>
  /// Returns the top-speed of Hörst given the different speed-upgrade levels
  /// </summary>
  public float TopSpeed {
    // Level 1 gives 1.6, level 2 gives 2.4 top speed.
    get { return 0.8f + GlobalGameScript.GameData.TopSpeed * 0.8f; }
  }

  /// <summary>
  /// Calculate the acceleration depending on the current top-speed
  /// </summary>
  public float Acceleration{
    get { return TopSpeed * 15; } // = Force to acceleration of 15 m/s²
  }

  /// <summary>
  /// Determines the weapons shoot-speed (based on the current player-speed and the speed-upgrade level)
  /// </summary>
  public float ShootSpeed {
    // Uses the larger of top speed and current x speed, so running faster throws further; the
    // result is then scaled by the weapon's own speed in ShootAt.
    get { return Mathf.Max(this.TopSpeed, Mathf.Abs(this.rigidbody.velocity.x)) + 4.5f + GlobalGameScript.GameData.TopSpeed * 1.5f; }
  }

  /// <summary>
  /// Returns the appropriate animation-name given the player's top-speed.
  /// </summary>
  public string WalkingAnimationName{
    // An animation with this exact name must exist for every TopSpeed level, or the
    // animationWeights lookup in HandleAnimations throws.
    get{ return "horst_walk_"+GlobalGameScript.GameData.TopSpeed; }
  }

  /// <summary>
  /// Returns the appropriate animation-name given the player's jump-enhancement-level.
  /// </summary>
  public string JumpingAnimationName{
    get{ return "horst_jump_"+GlobalGameScript.GameData.JumpForce; }
  }
  
  /// <summary>
  /// Returns the falling animation name
  /// </summary>
  public string FallingAnimationName{
    get{ return "horst_fall_"+GlobalGameScript.GameData.JumpForce; }
  }
  #endregion
  
  
	protected void Awake() {
    base.Awake();
    
    startPosition = this.transform.position;
    timeSinceLastJump = 10;

		// Index 0 stays null so weapons can be indexed directly by GameData.Weapon; ShootAt skips
		// weapon 0.
		weapons.Add(null);
		weapons.Add(Resources.Load("MainObjects/Weapons/Letter") as GameObject);
		weapons.Add(Resources.Load("MainObjects/Weapons/Parcel") as GameObject);
		
    
    // Create sound players
    jumpSoundPlayer = gameObject.AddComponent<RandomSoundPlayer>();
    jumpSoundPlayer.Init("Jumping", gameObject, jumpSounds);
    hurtSoundPlayer = gameObject.AddComponent<RandomSoundPlayer>();
    hurtSoundPlayer.Init("Hurting", gameObject, hurtSounds);
    brakeSoundPlayer = gameObject.AddComponent<RandomSoundPlayer>();
    brakeSoundPlayer.Init("Braking", gameObject, brakeSounds);
    shootSoundPlayer = gameObject.AddComponent<RandomSoundPlayer>();
    shootSoundPlayer.Init("Shooting", gameObject, shootSounds);
    deathSoundPlayer = gameObject.AddComponent<RandomSoundPlayer>();
    deathSoundPlayer.Init("Dying", gameObject, deathSounds);
    happySoundPlayer = gameObject.AddComponent<RandomSoundPlayer>();
    happySoundPlayer.Init("Happy", gameObject, happySounds);
		eatSoundPlayer = gameObject.AddComponent<RandomSoundPlayer>();
		eatSoundPlayer.Init("Eating", gameObject, eatingSounds);
		crySoundPlayer = gameObject.AddComponent<RandomSoundPlayer>();
		crySoundPlayer.Init("Crying", gameObject, cryingSounds);
		turnSoundPlayer = gameObject.AddComponent<RandomSoundPlayer>();
		turnSoundPlayer.Init("Turning", gameObject, turnSounds);
		
		shootSoundPlayer.Volume = 0.2f;
    
    // Bounding-Box adaption
    originalBoundingBoxCenter = ((BoxCollider)collider).center;
    originalBoundingBoxSize = ((BoxCollider)collider).size;
    // Y and z of the size are swapped on purpose, and the new z is 60% of the old height, which
    // matches the model's rotated collider.
    cryingBoundingBoxSize = new Vector3(originalBoundingBoxSize.x, originalBoundingBoxSize.z, originalBoundingBoxSize.y * 0.6f);
		// Lowers the center by half of the lost height so the shrunk box keeps the same bottom
		// edge.
		cryingBoundingBoxCenter = new Vector3(originalBoundingBoxCenter.x, originalBoundingBoxCenter.y - (originalBoundingBoxSize.y-cryingBoundingBoxSize.y)/2, originalBoundingBoxCenter.z);
    
    // AnimationWeight-Initialization & default setting
    foreach(AnimationState animationState in animation){
      // Every clip gets a weight entry set to zero; HandleAnimations relies on every name it sets
      // already being a key here.
      animationWeights.Add(animationState.name, 0f);
     } 
     
     Transform target = transform.FindChild("Horst_Armature").FindChild("root").FindChild("hips").FindChild("spine");
     foreach(string animName in new string[]{"horst_shoot", "horst_hurt"}){
		  animation[animName].AddMixingTransform(target);
		  // Shoot and hurt run on layer 2, mixed only into the spine, so they play over walking
		  // and jumping; HandleAnimations gives this layer its own blend time.
		  animation[animName].layer = 2;
	   }
	}
	
	protected void Update() {
    // Die? - If we run out of energy we die immediately
  	if (!dead && GlobalGameScript.GameData.Energy <= 0) {
		  Die();
    }
	}

	protected void FixedUpdate() {
	  // Clears the per-step cache so Grounded and Blocked raycast at most once each physics step.
	  groundedCalledThisFrame = false;
	  blockedCalledThisFrame = false;
	  
	  // Reset every step; HandleInput sets it again only while a finger is still on the jump
	  // control, so lifting the finger lets HandlePhysics fire the jump.
	  jumpKeyIsPressed = false;
	  
    // Measure time when walking against something for autoturn-hack
    if(walking && UpperHalfBlocked && rigidbody.velocity.y <= 0.5f && rigidbody.velocity.y >= -0.5f){
      timeWalkingAgainstSomething += Time.deltaTime;
    } else {
      timeWalkingAgainstSomething = 0f;
    }
    
    // Turns the hero around after 0.8 s of pushing against a wall while roughly level, unless he
    // is standing on ground marked as no-autoturn.
    if(GlobalGameScript.CurrentLevelScript != null && GlobalGameScript.CurrentLevelScript.autoturn && timeWalkingAgainstSomething > 0.8f && !FeelGround(noAutoturnLayer)){
      GlobalGameScript.CurrentLevelScript.SwitchDirection();
    }
    
    // Input must run before physics so jumpKeyIsPressed reflects this step when jumping is
    // decided.
    HandleInput();
    HandlePhysics();
    HandleAnimations();
		// Faces the model along x; direction is expected to be +1 or -1.
		transform.LookAt(new Vector3(transform.position[0] + 1*(int)direction, transform.position[1], transform.position[2]));
    
    // Increment time since last jump by seconds since last physics update
    timeSinceLastJump += Time.fixedDeltaTime;
    timeSinceLastHurt += Time.fixedDeltaTime;
    timeSinceLastDeath += Time.fixedDeltaTime;

    // float.MaxValue means never shot; the check stops the timer from overflowing. Weapon 2 cools
    // down 20% slower.
    if(timeSinceLastShot < float.MaxValue){
      switch(GlobalGameScript.GameData.Weapon){
        case 2: timeSinceLastShot += Time.fixedDeltaTime*0.8f; break;
        default: timeSinceLastShot += Time.fixedDeltaTime; break;
      }
    }
    
  }
  
  protected void HandleAnimations() {
    float walkAniTransitionTIme = 0.15f;
    float shootAniTransitionTime = 0.08f;
    
    // Shooting is being done on layer 1 (connected to arms and spine)
    if(timeSinceLastShot <= animation["horst_shoot"].length){
      animationWeights["horst_shoot"] = 1f;
      // Drives clips by setting their time from the timers, so animations stay in step with game
      // state instead of free-running.
      animation["horst_shoot"].time = timeSinceLastShot;
      // Speed is set so the shoot clip takes exactly one shot interval.
      animation["horst_shoot"].speed = animation["horst_shoot"].length/ShootFrequency;
    } else if(timeSinceLastHurt <= animation["horst_hurt"].length){
      animationWeights["horst_hurt"] = 1f;
      animation["horst_hurt"].time = timeSinceLastHurt;
    }
    
    if(!dead){
      if(timeSinceLastJump <= animation[JumpingAnimationName].length){
        animationWeights[JumpingAnimationName] = 1f;
        animation[JumpingAnimationName].time = timeSinceLastJump;
        walkAniTransitionTIme = 0.05f;
      } else {
        if(Grounded){
          if(playLandAni && timeGrounded < animation["horst_land"].length){
            animationWeights["horst_land"] = 1f;
            animation["horst_land"].time = timeGrounded;
          } else {
            playLandAni = false;
            if(walking && IsAllowedToWalk){
              string walkAnimation = WalkingAnimationName;

              if(depressed){
                walkAnimation = "horst_crawl";
              } else if(rigidbody.velocity.x * (int)direction < 0.1f) {
                walkAnimation = "horst_idle";
                walkAniTransitionTIme = 1.3f;
              }

              animationWeights[walkAnimation] = 1f;
              animation[walkAnimation].speed = Mathf.Max(rigidbody.velocity.x * (int)direction, TopSpeed*0.5f) * 0.4f; // Blend the animation's speed in with the Horst speed
            } else {
              animationWeights["horst_idle"] = 1f;
            }
          }
        } else { // falling
          animationWeights[FallingAnimationName] = 1f;
          walkAniTransitionTIme = 1f;
        }
      }
    } else { // Player is dead ...
      animationWeights["horst_die"] = 1f;
      animationWeights["horst_hurt"] = 0f;
      // Divides by timeScale so the death clip plays at real-time speed during slow motion; a
      // timeScale of zero would divide by zero.
      float speed = (1f/Time.timeScale)*0.8f;
      animation["horst_die"].time = timeSinceLastDeath*speed;
      animation["horst_die"].speed = speed;
    }
    
    // Blend all animations smoothly into the new animation and compensate the other animations weights by 1-AnimationWeight
    List<string> keys = new List<string>(animationWeights.Keys);
    foreach(string animationName in keys){
      float transitionTime = walkAniTransitionTIme;
      if(animation[animationName].layer == 2){
        transitionTime = shootAniTransitionTime;
      }
      
      animation.Blend(animationName, animationWeights[animationName], transitionTime);
      // Weights reset after each blend, so only the animations picked this step keep weight 1 and
      // all others fade out.
      animationWeights[animationName] = 0f;
    }
  }
  
  protected void HandlePhysics() {
    // Handle running and brakes
    if (walking && isAllowedToWalk && !dead) {
      // Stop braking-sound
      if(brakeSoundPlaying != null){
        brakeSoundPlaying.Stop();
        brakeSoundPlaying = null;
      }
      
      float maxSpeed = TopSpeed;
      
      if(!Grounded)
        maxSpeed *= 0.5f;
      
      if(Blocked)
        maxSpeed = 0f;
      
      if(depressed){
        // While crying, horizontal speed is zeroed every step, so he only creeps.
        rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, rigidbody.velocity.z);
        maxSpeed *= 0.4f;
      }
      
      // Accelerate
      float directionalSpeed = Mathf.Max(0f, rigidbody.velocity.x * (int)direction);

      if (directionalSpeed < maxSpeed) {
        // Force is added only below the speed cap; the cap is halved in the air and zero when
        // blocked.
        rigidbody.AddRelativeForce(Vector3.forward * Acceleration);
      }
    } else if (walking) {
      // Walking but not allowed, because of braking, hurt or death, slows him by a tenth each
      // step.
      Brake (1);
    }
    
    if(jumpKeyIsPressed){
      BuildUpJump();
      GlobalGameScript.CurrentLevelScript.Hud.JumpMeterFill = jumpPower/JumpForce;
	  }

    // Handle jumping
    if (Grounded) {
      // A landing animation only plays after more than 0.35 s of falling, so small bumps do not
      // trigger it.
      if (timeFalling > 0.35f) {
        playLandAni = true;
      }
      
      timeGrounded += Time.fixedDeltaTime;
      timeFalling = 0f;

      // The jump fires on release: power built while the key was held is applied as vertical
      // velocity.
      if (TimeSinceLastJump > timeBetweenJumps && !jumpKeyIsPressed && jumpPower > 0f) { // If grounded and jump key is released after being pressed.
        rigidbody.velocity = new Vector3(rigidbody.velocity.x, jumpPower, rigidbody.velocity.z);
     		GlobalGameScript.CurrentLevelScript.Hud.JumpMeterFill = 0f;
        timeSinceLastJump = 0; // play jump animation
        jumpPower = 0; // Reset jump-height-variable
        GlobalGameScript.GameData.RaiseStat("Times jumped", 1);
        jumpSoundPlayer.Play();
      }
    } else {
      timeFalling += Time.fixedDeltaTime;
      timeGrounded = 0;
      
      // Reset jump-variables if we're not jumping anymore
      if(!jumpKeyIsPressed) {
        // Power built up while airborne is dropped once the key is released, so it cannot be saved
        // for landing.
        jumpPower = 0;
        if(GlobalGameScript.CurrentLevelScript != null){
          GlobalGameScript.CurrentLevelScript.Hud.JumpMeterFill = 0f;
				}
      }
    }
      
    if(depressed){
      ((BoxCollider)collider).center = cryingBoundingBoxCenter;
      ((BoxCollider)collider).size = cryingBoundingBoxSize;
    } else {
      ((BoxCollider)collider).center = originalBoundingBoxCenter;
      ((BoxCollider)collider).size = originalBoundingBoxSize;
    }
  }
  
  /// <summary>
  /// Determines if the player is able to shoot right now
  /// </summary>
  /// <value><c>true</c> if this instance is allowed to shoot; otherwise, <c>false</c>.</value>
  public bool IsAllowedToShoot{
    get{return timeSinceLastShot > ShootFrequency;}
  }

  /// <summary>
  /// Determines how much time the player needs to wait until he is allowed to shoot again.
  /// </summary>
  /// <value>Remaining time in seconds</value>
  public float TimeUntilIsAllowedToShoot{
    get{ return Mathf.Max(0, ShootFrequency - timeSinceLastShot); }
  }
  
  /// <summary>
  /// Determines if the player is currently touching the ground
  /// </summary>
  /// <value><c>true</c> if grounded; otherwise, <c>false</c>.</value>
  public bool Grounded{
    get {
      // If this function has been called multiple times in one tick, return the initially returned value
      if(groundedCalledThisFrame)
        return groundedInThisFrame;
      
      // Any environment layer counts as ground, including no-autoturn ground.
      bool val = FeelGround(environmentLayer | noAutoturnLayer);
      
      // Memorize value
      groundedCalledThisFrame = true;
      groundedInThisFrame = val;
      
      return val;
    }
  }
  
  /// <summary>
  /// Checks wether the player is currently standing on the ground or not.
  /// </summary>
  /// <returns><c>true</c>, if ground was felt, <c>false</c> otherwise.</returns>
  /// <param name="layerMask">Specifying the layers this function takes into selection.</param>
  protected bool FeelGround(LayerMask layerMask) {
    Vector3 center = collider.bounds.center;
    Vector3 extents = collider.bounds.extents;
    float bottom = center.y - extents.y + groundedDetectionInset; // Raycast from near bottom of model
    // This layout is nice for no even ground
    float left = center.x - extents.x + 0.05f;
    float right = center.x + extents.x - 0.05f;
    float back = center.z - extents.z + 0.05f;
    float front = center.z + extents.z - 0.05f;
    
    // Casts from the center and the four bottom corners, inset by 0.05, so standing on an edge or
    // uneven ground still counts.
    Vector3[] origins = new Vector3[] {new Vector3(center.x, bottom, center.z),
                                       new Vector3(left, bottom, back),
                                       new Vector3(right, bottom, back),
                                       new Vector3(left, bottom, front),
                                       new Vector3(right, bottom, front)};

     return RaycastArray(origins, Vector3.down, groundedDetectionDistance+groundedDetectionInset, layerMask);
  }
  
  /// <summary>
  /// Checks if Hörst's feet are being blocked by something
  /// </summary>
  /// <returns><c>True</c> - We're blocked in front somehow, <c>False</c> - We're free.</returns>
  protected bool FeelLowerFront(LayerMask layerMask) {
    Vector3 center = collider.bounds.center;
    Vector3 extents = collider.bounds.extents;
    // Starts inside the front face, so the ray also catches obstacles already touching the
    // collider.
    float front = center.x + (extents.x - blockedDetectionInset) * (int)direction;
    float botton = center.y - extents.y + 0.2f;
    float back = center.z;
    Vector3 origin = new Vector3(front, botton, back);

    return RaycastArray (new Vector3[]{origin}, new Vector3((int)direction, 0, 0), blockedDetectionInset + 0.2f, layerMask);
  }
  
  /// <summary>
  /// Checks if Hörst's upper body is being blocked by something
  /// </summary>
  /// <returns><c>True</c> - We're blocked in front somehow, <c>False</c> - We're free.</returns>
  protected bool FeelUpperFront(LayerMask layerMask) {
    Vector3 center = collider.bounds.center;
    Vector3 extents = collider.bounds.extents;
    float front = center.x + (extents.x - blockedDetectionInset) * (int)direction;
    float bottom = center.y + extents.y * 0.6f;
    float top = center.y + extents.y * 0.9f;
    Vector3 originBottom = new Vector3(front, bottom, center.z);
    Vector3 originTop = new Vector3(front, top, center.z);

    return RaycastArray (new Vector3[] {originBottom, originTop}, new Vector3((int)direction, 0, 0), blockedDetectionDistance + blockedDetectionInset, layerMask);
  }
  
  /// <summary>
  /// Determines if the player is blocked by anything lower half of his body.
  /// </summary>
  /// <value><c>true</c> if Feet are blocked; otherwise, <c>false</c>.</value>
  protected bool FeetBlocked {
    get {
      return FeelLowerFront (environmentLayer | noAutoturnLayer);
    }
  }
  
  /// <summary>
  /// Determines if the player is blocked by anything in his upper half of his body
  /// </summary>
  /// <value><c>true</c> if the upper half is blocked; otherwise, <c>false</c>.</value>
  protected bool UpperHalfBlocked {
    get {
      return FeelUpperFront(environmentLayer | noAutoturnLayer);
    }
  }

  /// <summary>
  /// Determines wether the player is blocked by anything or not.
  /// </summary>
  /// <value><c>true</c> if we are blocked by terrain; otherwise, <c>false</c>.</value>
  protected bool Blocked {
    get {
      if(blockedCalledThisFrame)
        return blockedInThisFrame;
        
      bool val = UpperHalfBlocked || FeetBlocked;
      
      blockedCalledThisFrame = true;
      blockedInThisFrame = val;
      
      return val;
    }
  }
  
  protected void HandleInput() {
    // Exit the function early if there's no level attached to this character, no-start-screen pause-effect or sthg. like that
    if(GlobalGameScript.CurrentLevelScript == null || !GlobalGameScript.CurrentLevelScript.InGame || GlobalGameScript.CurrentLevelScript.Paused || depressed) {
      return;
    }
  
    // Get player's input, if there is any
    bool mouseDown = Input.GetMouseButton(0);
    bool touchDown = Input.touchCount >= 1;
    
    if(Input.GetKey(KeyCode.Space)) {
      // Space acts as a stationary press at the left screen edge, half way up, with finger id 1,
      // which only works if the jump control covers that point.
      HandleTouch(0 , Mathf.RoundToInt(Screen.height/2), 1, TouchPhase.Stationary);
    }

    // A right mouse click stops walking for half a second.
    if(Input.GetMouseButton(1) && !touchDown)
      StartCoroutine(StopWalking(0.5f));

    if (touchDown || mouseDown) {
      if(mouseDown && !touchDown) {
        HandleTouch(Input.mousePosition[0], Input.mousePosition[1], 1, TouchPhase.Moved);
			}
			
      foreach(Touch t in Input.touches) {
        HandleTouch(t.position.x, t.position.y, t.fingerId, t.phase);
	  }
    } else {
      // With no finger down, no braking finger can remain.
      brakingFingerIDs.Clear();
    }
  }

  /// <summary>
  /// Handles a touch-screen-actions.
  /// </summary>
  /// <param name="x">Screen pixel position x</param>
  /// <param name="y">Screen pixel position y</param>
  /// <param name="touchId">System-wide id of the finger which has currently touched the screen</param>
  /// <param name="phase">Current finger-action phase</param>
  /// <returns>The collider's name.</returns>
  protected string HandleTouch(float x, float y, int touchId, TouchPhase phase) {
    Ray ray = Camera.main.ScreenPointToRay (new Vector3 (x, y, 0));
    RaycastHit hit;
    float maxRayDistance = 100;
    string colliderName = string.Empty;

    Debug.DrawRay(ray.origin, ray.direction*maxRayDistance, Color.yellow, 1f);

    if (Physics.Raycast(ray, out hit, maxRayDistance, controlCollidersLayer)) {
      colliderName = hit.collider.name;
      
      // A finger that started on the brake keeps braking wherever it moves, and it cannot jump or
      // shoot until it is lifted.
      bool brakeCollider = brakingFingerIDs.Contains(touchId);
      
      if(!brakeCollider && phase != TouchPhase.Ended){ // Brakes can only be activated with a new finger(touch), not the one which finished its touch once ;o
        if(!jumpKeyIsPressed)
          jumpKeyIsPressed = colliderName == "Jumping";
        if (colliderName == "Targeting") {
          ShootAt(hit.point);
        } else if(colliderName == "Braking") {
          brakeCollider = true;
          brakingFingerIDs.Add(touchId);
        }
      }
      
      if(brakeCollider){
				if(brakeSoundPlaying == null)
					brakeSoundPlaying = brakeSoundPlayer.Play();			
        
				// Each braking step restarts a 0.5 s stop, so he stays stopped while held and for
				// half a second after release.
				StartCoroutine(StopWalking(0.5f));
        
				// Remove finger from list of braking-ids to prevent false braking actions e.g. use other fingers to shoot during the movement
				if(phase == TouchPhase.Ended){
					brakingFingerIDs.Remove(touchId);
				}
			}
    }
    
    return colliderName;
  }
  
  protected void BuildUpJump() {
    float maxJumpForce = JumpForce;
    
    if(timeSinceLastJump >= timeBetweenJumps && jumpPower < maxJumpForce) {
      jumpPower = Mathf.Min(jumpPower + Time.fixedDeltaTime*jumpPowerBuildupSpeed, maxJumpForce);
      // The first step of a press already gives at least 4 power, so even a quick tap jumps.
      jumpPower = Mathf.Max(jumpPower, 4f);
	  }
  }

  /// <summary>
  /// Shoots the weapon towards the specified point, which can be considered as target.
  /// </summary>
  /// <param name="targetPoint">Target point.</param>
  protected void ShootAt(Vector3 targetPoint) {
    // IsAllowedToShoot-test necessary, because shooting can be disabled during shooting-test period
    if(IsAllowedToShoot){
      Vector3 firingPosition = transform.position + new Vector3(0.4f*(int)direction, 0, 0);
      // Both points are placed on the hero's z plane, so projectiles fly in the 2D plane.
      targetPoint[2] = firingPosition[2] = transform.position[2];

      int weaponID = GlobalGameScript.GameData.Weapon;
      if(weaponID > 0) {
        GameObject projectileObject = Instantiate(weapons[weaponID], firingPosition, Quaternion.identity) as GameObject;
        Weapon weapon = projectileObject.GetComponent<Weapon>();
        GlobalGameScript.GameData.RaiseStat(weapons[weaponID].name+"s thrown", 1);
        // The direction is taken from the hero's center, not the firing position.
        projectileObject.rigidbody.velocity = (targetPoint-transform.position).normalized * (ShootSpeed * weapon.speed);
        timeSinceLastShot = 0;
        shootSoundPlayer.Play();
      }
    }
  }
  
  /// <summary>
  /// Proceed the player's death
  /// </summary>
  public void Die() {
    if(!dead) {
      Die(null);
    }
  }
  
  /// <summary>
  /// Proceed the player's death with conditional death script execution
  /// </summary>
  /// <param name="deathMessage">The message which'll be shown on death</param>
  public void Die(string deathMessage) {
    // No death once the level is finished. CurrentLevelScript is required here.
    if(!dead && !GlobalGameScript.CurrentLevelScript.Finished) {
      deathSoundPlayer.Play();
      
      if(deathMessage == null) {
        GlobalGameScript.CurrentLevelScript.PlayerDies();
			} else {
        GlobalGameScript.CurrentLevelScript.PlayerDiesSpecialDeath(deathMessage);
			}
			
      dead = true;
      timeSinceLastDeath = 0;
    }
  }
  
  public void switchDirection() {
    // Flips between +1 and -1.
    direction = (Direction)((int)direction  * -1);
    turnSoundPlayer.Play();
  }
  
  public IEnumerator Hurt(int damage) {
    if (!invincible && !dead) { // no hurt if already invincible
      GlobalGameScript.GameData.Energy -= damage;
      // Afterwards he may walk again if he still wants to, as after StopWalking; invincibility
      // lasts another 0.1 s after that.
      isAllowedToWalk = false;
      invincible = true;
      
      // Animation
      timeSinceLastHurt = 0;
      hurtSoundPlayer.Play();
      rigidbody.velocity = Vector3.zero;
      // Knocks him back and up; relative force, so this is always away from the facing direction.
      rigidbody.AddRelativeForce((Vector3.back+Vector3.up) * Acceleration * 5f);
      LeaveOnomatopoeia("Pain!", 0.2f);
      yield return new WaitForSeconds(invincibleTime-0.1f);

      isAllowedToWalk = walking;
      yield return new WaitForSeconds(0.1f);
      invincible = false;
    }
  }
  
  public IEnumerator BeDepressed(float time) {
    depressed = true;
    InGameCam cam = Camera.main.GetComponent<InGameCam>();
    cam.ShowNewspaper();
    
    // A quarter of the time shows the newspaper, then three quarters are spent crying.
    yield return new WaitForSeconds(0.25f*time);
    cam.HideNewspaper();
    crySoundPlayer.PlayLooped();
    yield return new WaitForSeconds(0.75f*time);
    crySoundPlayer.Stop();
    happySoundPlayer.Play();
    depressed = false;
  }
  
  public IEnumerator StopWalking(float time) {
    isAllowedToWalk = false;
    
    yield return new WaitForSeconds(time);
    // Restores walking only if the hero still wants to walk; overlapping calls each reset this
    // when they finish.
    isAllowedToWalk = walking;
  }
  
  public void Brake(float amount) {
    // Brake amount 1 divides x speed by 1.1 each call.
    if(Mathf.Abs(rigidbody.velocity.x) > 0) { // avoid error message
      rigidbody.velocity = new Vector3(rigidbody.velocity.x / (amount*0.1f+1), rigidbody.velocity.y, rigidbody.velocity.z); // Brake = decrease speed
    }
  }
  
  public void PlaySound(string sound) {
    switch(sound) {
      case "jump": jumpSoundPlayer.Play(); break;
      case "hurt": hurtSoundPlayer.Play(); break;
      case "shoot": shootSoundPlayer.Play(); break;
      case "brake": brakeSoundPlayer.Play(); break;
      case "death": deathSoundPlayer.Play(); break;
      case "happy": happySoundPlayer.Play(); break;
      case "eating": eatSoundPlayer.Play(); break;
      case "crying": crySoundPlayer.Play(); break;
    }
  }
  
  public IEnumerator PlaySoundDelayed(float delay, string sound) {
    // Multiplied by timeScale because WaitForSeconds already runs in scaled time.
    yield return new WaitForSeconds(delay*Time.timeScale);
    PlaySound(sound);
  }
}
