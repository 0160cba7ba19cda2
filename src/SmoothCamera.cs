/*
 * An abstract camera base that eases its position and look-at point toward goals with
 * Mathf.SmoothDamp, per axis, each axis with its own smoothing time. Subclasses call
 * SmoothSetPosition and SmoothLookAtPosition repeatedly. The previous values and the velocity
 * fields carry the easing state between calls. Setting PreviousPosition and PreviousLookAtPosition
 * before Start picks where the camera begins and where it looks.
 */
using UnityEngine;

public abstract class SmoothCamera : MonoBehaviour {
	
	/// <summary>
	/// All smoothing times are 0 until set.
	/// </summary>
	protected float smoothLookAtTimeX, smoothLookAtTimeY, smoothLookAtTimeZ;
	/// <summary>
	/// SmoothDamp reads and writes these by ref. They must persist between calls for the motion to
	/// stay continuous.
	/// </summary>
	protected float lookAtVelocityX, lookAtVelocityY, lookAtVelocityZ;
	protected float lookAtX, lookAtY, lookAtZ;
	protected float smoothPosTimeX, smoothPosTimeY, smoothPosTimeZ;
	protected float positionVelocityX, positionVelocityY, positionVelocityZ;
	protected float posX, posY, posZ;
	/// <summary>
	/// Each call eases from these stored values rather than from the transform, so other changes to
	/// the transform are overwritten by the next call.
	/// </summary>
	protected Vector3 previousLookAtPosition = Vector3.forward;
	protected Vector3 previousPosition = Vector3.zero;
	
	public float SmoothLookAtTimeX
	{
		get
		{
			return smoothLookAtTimeX;
		}
		set
		{
			smoothLookAtTimeX = value;
		}
	}
	
	public float SmoothLookAtTimeY
	{
		get
		{
			return smoothLookAtTimeY;
		}
		set
		{
			smoothLookAtTimeY = value;
		}
	}
	
	public float SmoothLookAtTimeZ
	{
		get
		{
			return smoothLookAtTimeZ;
		}
		set
		{
			smoothLookAtTimeZ = value;
		}
	}
	
	/// <summary>
	/// This write-only shorthand sets the same time on all three axes.
	/// </summary>
	public float SmoothLookAtTime
	{
		set
		{
			smoothLookAtTimeX = value;
			smoothLookAtTimeY = value;
			smoothLookAtTimeZ = value;
		}
	}
	
	public Vector3 PreviousLookAtPosition
	{
		get
		{
			return previousLookAtPosition;
		}
		set
		{
			previousLookAtPosition = value;
		}
	}
	
	public float SmoothPosTimeX
	{
		get
		{
			return smoothPosTimeX;
		}
		set
		{
			smoothPosTimeX = value;
		}
	}
	
	public float SmoothPosTimeY
	{
		get
		{
			return smoothPosTimeY;
		}
		set
		{
			smoothPosTimeY = value;
		}
	}
	
	public float SmoothPosTimeZ
	{
		get
		{
			return smoothPosTimeZ;
		}
		set
		{
			smoothPosTimeZ = value;
		}
	}
	
	public float SmoothPosTime
	{
		set
		{
			smoothPosTimeX = value;
			smoothPosTimeY = value;
			smoothPosTimeZ = value;
		}
	}
	
	public Vector3 PreviousPosition
	{
		get
		{
			return previousPosition;
		}
		set
		{
			previousPosition = value;
		}
	}
	
	// Use this for initialization
	protected void Start () {
		transform.position = previousPosition;
		transform.LookAt(previousLookAtPosition);
	}
	
	public void SmoothLookAtPosition(Vector3 lookAtPosition)
	{
		// SmoothDamp uses the frame's deltaTime, so this is meant to be called once per frame.
		lookAtX = Mathf.SmoothDamp(previousLookAtPosition.x, lookAtPosition.x, ref lookAtVelocityX, smoothLookAtTimeX);
		lookAtY = Mathf.SmoothDamp(previousLookAtPosition.y, lookAtPosition.y, ref lookAtVelocityY, smoothLookAtTimeY);
		lookAtZ = Mathf.SmoothDamp(previousLookAtPosition.z, lookAtPosition.z, ref lookAtVelocityZ, smoothLookAtTimeZ);
		// The assignment inside LookAt stores the eased point as the start for the next call.
		transform.LookAt(previousLookAtPosition = new Vector3(lookAtX, lookAtY, lookAtZ));
	}
	
	public void SmoothSetPosition(Vector3 position)
	{
		posX = Mathf.SmoothDamp(previousPosition.x, position.x, ref positionVelocityX, smoothPosTimeX);
		posY = Mathf.SmoothDamp(previousPosition.y, position.y, ref positionVelocityY, smoothPosTimeY);
		posZ = Mathf.SmoothDamp(previousPosition.z, position.z, ref positionVelocityZ, smoothPosTimeZ);
		// The position is stored before it is applied, so the next call continues from the eased
		// value.
		transform.position = previousPosition = new Vector3(posX, posY, posZ);
	}
}
