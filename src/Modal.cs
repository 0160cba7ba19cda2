/*
 * Pop-up message that slows play. Show saves the time scale, drops it to minTimeScale and makes
 * the modal visible, and Hide restores the saved scale. It draws a darkened screen, a square panel
 * and either one OK button, or No and Yes buttons when any yes or no callback is set. A button
 * hides the modal before calling its callback. Delays of 0.2 let it respond sooner than the menu
 * defaults.
 */
using UnityEngine;

public class Modal : Menu
{
	protected Texture modalBG;
	protected Texture darkenBG;
	
	protected string modalText;
	protected float timeScaleBefore = 1f;
	
	public ModalButtonCallback okCallback;
	public ModalButtonCallback yesCallback;
	public ModalButtonCallback noCallback;
	
	protected void Awake()
	{
		base.Awake();
		
		modalBG = Resources.Load(guiTexPath + "modal") as Texture;
		darkenBG = Resources.Load(guiTexPath + "darken") as Texture;
		
		this.visible = false;
		
		this.timeUntilDisplay = .2f;
		this.timeBetweenClicks = .2f;
	}
	
	public bool Showing
	{
		get
		{
			return visible;
		}
	}
	
	public void Show(string text)
	{
		// The old time scale is saved so Hide can restore it; a second Show while open keeps it.
		if(!Showing)
			timeScaleBefore = Time.timeScale;
		Visible = true;
		modalText = text;
		
		Time.timeScale = minTimeScale;
	}
	
	public void Hide()
	{
		Time.timeScale = timeScaleBefore;
		Visible = false;
	}
	
	protected override void DrawMenu()
	{
		int y, x, fullWidth, fullHeight;
		// Padding is 5% of screen height, and the panel is a square of the height minus both
		// paddings. For example, a 1000-pixel height gives padding 50 and a 900 panel.
		int padding = y = x = Mathf.RoundToInt(Screen.height*0.05f);
		
		fullWidth = fullHeight = Screen.height - padding*2;
		int originalWidth = fullWidth;
		
		int actualX = x = Mathf.RoundToInt((Screen.width - fullWidth) / 2) - padding;
		
		Rect boundsDarken = new Rect(0,0,Screen.width,Screen.height);
		GUI.DrawTexture(boundsDarken, darkenBG, ScaleMode.ScaleAndCrop);
		
		GUI.DrawTexture(new Rect(x,y,fullWidth,fullHeight), modalBG);
		int buttonHeight = Mathf.RoundToInt(fullHeight*0.20f);
		int buttonY = y + fullHeight - buttonHeight - padding*1;
		
		if(yesCallback != null || noCallback != null)
		{
			fullWidth /= 2;
			
			if(DrawLetterButton(new Rect(x,buttonY,fullWidth,buttonHeight), "No") && IsAllowedToClick)
			{
				Hide();
				
				if(noCallback != null)
					noCallback();
			}
			
			x += fullWidth;
			
			if(DrawLetterButton(new Rect(x,buttonY,fullWidth,buttonHeight), "Yes") && IsAllowedToClick)
			{
				Hide();
				
				if(yesCallback != null)
					yesCallback();
			}
		}
		else
		{
			if(DrawLetterButton(new Rect(x,buttonY,fullWidth,buttonHeight), "OK") && IsAllowedToClick)
			{
				Hide();
			}
		}
		
		y += padding;
		x = actualX + padding;
		fullWidth = originalWidth - padding*2;
		// The text area fits inside the panel's padding and above the button row.
		fullHeight -= (buttonHeight + padding*3);
		DrawTextWithShadow(new Rect(x,y,fullWidth,fullHeight), modalText);
		
		GUI.Button(boundsDarken, "");
	}
}
