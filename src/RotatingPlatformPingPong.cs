using UnityEngine;

/// <summary>
/// Tilts the platform about x to degrees and back in a loop that starts once it is visible: wait,
/// tilt out over duration, hold for waitTime, tilt back over duration, then start over. It resets
/// to the start rotation when off-screen behind the player.
/// </summary>
public class RotatingPlatformPingPong : GameLogicObject {
	
	public float waitTime = 0.5f;
	public float duration = 0.1f;
	public float degrees = 180f;
	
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
					// Between the out and back phases nothing is applied, so the platform holds at
					// the full angle.
					ApplyPercentRotation((rotateTime - waitTime) / duration);
				}
				
				// Rotating back the other way after a while
				else if (rotateTime >= waitTime * 2f + duration)
				{
					if (rotateTime < waitTime * 2f + duration * 2f)
					{
						ApplyPercentRotation(1f - (rotateTime - waitTime * 2f - duration) / duration);
					}
					else
					{
						// The timer restarts without forcing the start rotation, so the platform
						// keeps the last angle applied on the way back.
						rotateTime = 0f;
					}
				}
			}
		}
	}
	
	protected void ApplyPercentRotation(float multiplier)
	{
		float newDegrees = degrees * multiplier;
		// This sets an absolute angle from the fraction, so no error builds up over time. The
		// start rotation's x angle is replaced, and its y and z are kept.
		transform.rotation = Quaternion.Euler(new Vector3(newDegrees, startRotation.eulerAngles.y, startRotation.eulerAngles.z));
	}
}
