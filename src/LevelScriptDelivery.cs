/*
 * Counts letters delivered toward deliveryGoal and shows the count on the HUD. Once the goal is
 * reached, it starts the finish sequence. Mailbox calls Deliver each time it accepts a new letter.
 */
using UnityEngine;

public class LevelScriptDelivery : LevelScript
{
	protected int delivered = 0;
	public int deliveryGoal = 10;
	
	public int Delivered
	{
		get
		{
			return delivered;
		}
	}
	
	public float ProgressDelivered
	{
		get
		{
			// The cast makes the ratio fractional, e.g. 3 of 10 gives 0.3 rather than 0.
			return (float)delivered / deliveryGoal;
		}
	}
	
	protected void Awake()
	{
		base.Awake();
		this.hud.showDelivered = true;
	}
	
	protected void Update()
	{
		base.Update();
		
		if(delivered >= deliveryGoal && !finished)
			StartCoroutine(FinishSequence());
	}
	
	public void Deliver()
	{
		delivered++;
		GlobalGameScript.GameData.RaiseStat("Letters delivered",1);
	}
}
