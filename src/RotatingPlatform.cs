using UnityEngine;

/// <summary>
/// Once rendered, the platform repeatedly waits waitTime, then spins by turns full revolutions
/// about axis over duration, then snaps back to its start rotation. When it is off-screen and
/// behind the player, it stops and resets.
/// </summary>
public class RotatingPlatform : GameLogicObject {
	
	public float waitTime = 0.5f;
	public float duration = 0.1f;
	public int turns = 1;
	public Vector3 axis = new Vector3(1, 0, 0);
	
	protected bool rotating = false;
	protected float rotateTime = 0f;
	protected Quaternion startRotation = Quaternion.identity;
	
	protected void Awake()
	{
		base.Awake();
		startRotation = transform.rotation;
	}
	
	protected void Update()
	{
		// Once rotating is set, only the off-screen, behind-player branch clears it.
		if (renderer.isVisible)
		{
			if (!rotating)
			{
				rotating = true;
			}
		}
		else if (ObjectIsBehindPlayer)
		{
			rotating = false;
			transform.rotation = startRotation;
		}
	}
	
	protected void FixedUpdate()
	{
		if (rotating)
		{
			rotateTime += Time.fixedDeltaTime;
			
			// Wait a little before rotating
			if (rotateTime > waitTime)
			{
				// Rotate during duration of jump
				if (rotateTime <= waitTime + duration)
				{
					Rotate();
				}
				else
				{
					// Rotating done, reset time
					rotateTime = 0f;
					// Snapping to the start rotation removes any leftover from step sizes that
					// don't add up to exactly full turns.
					transform.rotation = startRotation;
				}
			}
		}
	}
	
	protected void Rotate()
	{
		// Each step adds 360 * turns * dt / duration degrees. With duration 0.1, a 0.02 s step and
		// one turn, that is 72 degrees over 5 steps.
		transform.Rotate(axis * ( Time.fixedDeltaTime / duration ) * 360f * turns);
	}
}
