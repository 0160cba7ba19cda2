/*
 * Moves a platform from its start to targetEmpty and back in a timed cycle of wait, travel, wait,
 * travel back. Update decides whether it runs: a visible platform or a nearly visible target
 * starts it. A child follows once its parent has moved for longer than parentSyncDelay, and a
 * platform behind the player stops. While travelling it uses the NoAutoturn layer; otherwise it
 * keeps its original layer.
 */
using UnityEngine;

public class MovingPlatform : GameLogicObject
{
	protected Vector3 startPosition = Vector3.zero;
	public GameObject targetEmpty;
	protected Vector3 targetPositionRelative = Vector3.zero;
	public float travelTime = 1;
	public float waitTime;
	protected Vector3 distance = Vector3.zero;
	protected bool moving = false;
	protected float moveTime = 0;
	protected LayerMask originalLayer;
	
	public GameObject parentPlatform;
	public float parentSyncDelay = 0.5f;
	protected float parentMovingTime;
	
	public bool Moving{get{return moving;}}
	
	protected void Awake()
	{
		base.Awake();
		
		startPosition = transform.position;
		targetPositionRelative = targetEmpty.transform.position - startPosition;
		distance = targetEmpty.transform.position - transform.position;
		originalLayer = gameObject.layer;
	}
	
	protected void Update()
	{
		if( ((this.renderer.isVisible) || 
			(GameLogicObject.IsAlmostVisible(0.5f, targetEmpty.transform.position))) )
		{
			moving = true;
		}
		else if(parentPlatform != null)
		{
			MovingPlatform mp = parentPlatform.GetComponent<MovingPlatform>();
			
			if(mp.Moving)
				parentMovingTime += Time.deltaTime;
			else
				parentMovingTime = 0;
			
			moving = parentMovingTime > parentSyncDelay;
		}
		else if(ObjectIsBehindPlayer)
			moving = false;
	}
	
	protected void FixedUpdate()
	{
		if(!moving)
			gameObject.layer = originalLayer;
		else
		{
			moveTime += Time.fixedDeltaTime;
		
			if(moveTime > waitTime)
			{
				if(moveTime <= waitTime + travelTime)
				{
					MoveToPosition((moveTime - waitTime) / travelTime);
					gameObject.layer = LayerMask.NameToLayer("NoAutoturn");
				}
				else if(moveTime >= waitTime*2 + travelTime)
				{
					if(moveTime < waitTime*2 + travelTime*2)
					{
						MoveToPosition(1 - ((moveTime - waitTime*2 - travelTime) / travelTime));
						gameObject.layer = LayerMask.NameToLayer("NoAutoturn");
					}
					else
						moveTime = 0;
				}
				else
					gameObject.layer = originalLayer;
			}
			else
				gameObject.layer = originalLayer;
		}
	}
	
	protected void MoveToPosition(float multiplier)
	{
		rigidbody.MovePosition( (startPosition + targetPositionRelative*(multiplier)) );
	}
}
