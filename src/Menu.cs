/*
 * Base for menus. A menu draws only after it has been visible for timeUntilDisplay. It accepts
 * clicks only once timeBetweenClicks has passed both since it became visible and since the last
 * click, each scaled by timeScale.
 */
using UnityEngine;

public abstract class Menu : UltraGUI
{
	protected bool showing = false;
	
	public float timeUntilDisplay = 0.5f;
	public float timeBetweenClicks = 1f;
	protected float timeSinceLastClick = 0;
	
	protected abstract void DrawMenu();
	
	public bool IsAllowedToClick
	{
		get
		{
			return Mathf.Min(timeVisible,timeSinceLastClick) > timeBetweenClicks*Time.timeScale;
		}
	}
	
	protected void Update()
	{
		base.Update();
		
		
		if(visible && timeVisible > timeUntilDisplay*Time.timeScale)
			showing = true;
		else
			showing = false;
		
		timeSinceLastClick += Time.deltaTime;
	}
	
	protected override void DrawGUI()
	{
		// Clearing the timer while timeVisible is still 0 gives each new showing a fresh click
		// delay.
		if(timeVisible == 0)
			timeSinceLastClick = 0;
		
		if(showing && visible)
			DrawMenu();
	}
	
	public bool HasClicked
	{
		get
		{
			return Input.GetMouseButton(0);
		}
	}
	
	public bool HasTouched
	{
		get
		{
			return Input.touchCount > 0;
		}
	}
}
