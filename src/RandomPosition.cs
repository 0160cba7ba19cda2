/*
 * Every `frequency` seconds, moves the object to a random point in a box anchored at the position
 * it had in Start. Each axis range runs from half its range below the start value to a full range
 * above it.
 */
using UnityEngine;

public class RandomPosition : MonoBehaviour {
	
	protected float startPosX;
	protected float startPosY;
	protected float startPosZ;
	protected float timeSinceLastChange;
	
	public float rangeX;
	public float rangeY;
	public float rangeZ;
	public float frequency;
	
	void Start()
	{
		startPosX = transform.position.x;
		startPosY = transform.position.y;
		startPosZ = transform.position.z;
		// Starting the timer full makes the first Update pick a position at once instead of
		// waiting one interval.
		timeSinceLastChange = frequency;
	}
	
	
	void Update()
	{
		if (timeSinceLastChange >= frequency)
		{
			// With startPosX 10 and rangeX 4, x is drawn from 8 to 14.
			transform.position = new Vector3(Random.Range(startPosX - rangeX / 2f, startPosX + rangeX * 1f),
				Random.Range(startPosY - rangeY / 2f, startPosY + rangeY * 1f),
				Random.Range(startPosZ - rangeZ / 2f, startPosZ + rangeZ * 1f));
			timeSinceLastChange = 0f;
		}
		
		timeSinceLastChange += Time.deltaTime;
	}
}
