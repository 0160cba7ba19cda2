/*
 * Each physics step, smoothly aims the camera at focusGameObject and moves it toward a point
 * offset from that object by DistX, DistY and DistZ. With no focus set, it does nothing here.
 */
using UnityEngine;

public class MenuCamera : SmoothCamera
{
	protected GameObject focusGameObject;
	protected float distX;
	protected float distY;
	protected float distZ;
	
	public GameObject FocusGameObject{get{return focusGameObject;}set{focusGameObject = value;}}
	public float DistX{get{return distX;}set{distX = value;}}
	public float DistY{get{return distY;}set{distY = value;}}
	public float DistZ{get{return distZ;}set{distZ = value;}}
	
	protected void FixedUpdate()
	{
		if(focusGameObject != null)
		{
			SmoothLookAtPosition(focusGameObject.transform.position);
			SmoothSetPosition(new Vector3 (focusGameObject.transform.position.x + distX,
											focusGameObject.transform.position.y + distY,
											focusGameObject.transform.position.z + distZ));
		}
	}
}
