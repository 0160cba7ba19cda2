/*
 * An Enemy that, while awake, can hop at a fixed interval and can spin its armature's root bone.
 * FixedUpdate advances the jump timer and the spin angle. LateUpdate then applies that angle to
 * the bone.
 */
using UnityEngine;

public class Rat : Enemy {
	
	public bool jumping = false, flying = false;
	protected float timeBetweenJumps = 2f;
	protected GameObject rootBone;
	protected float currentRotation = 0f;
	protected float jumpTime = 0f;
	
	public GameObject RootBone
	{
		get
		{
			if (rootBone == null)
			{
				// The bone is found by name once and then cached. If it isn't found, the property
				// stays null and LateUpdate skips the spin.
				Transform root = transform.FindChild("Rat_Armature").FindChild("Root");
				
				if (root != null)
				{
					rootBone = root.gameObject;
				}
			}
			
			return rootBone;
		}
		set
		{
			rootBone = value;
		}
	}
	
	protected void FixedUpdate()
	{
		base.FixedUpdate();
		
		if (awake)
		{
			if (flying)
			{
				// This is a running total, and LateUpdate rotates the bone by the whole total each
				// frame. With speed 1 and a 0.02 s step, the total grows by 3.6 degrees per step.
				currentRotation += Time.fixedDeltaTime * speed * 180f;
			}
			
			if (jumping)
			{
				if (jumpTime >= timeBetweenJumps)
				{
					// This sets only the vertical velocity, so the sideways motion is kept.
					rigidbody.velocity = new Vector3(rigidbody.velocity.x, 8, rigidbody.velocity.z);
					jumpTime = 0f;
				}
				else
				{
					jumpTime += Time.fixedDeltaTime;
				}
			}
		}
	}
	
	protected void LateUpdate()
	{
		if (awake)
		{
			if (flying && RootBone != null)
			{
				RootBone.transform.Rotate(new Vector3(0, 1, 0), currentRotation, Space.Self);
			}
		}
	}
}
