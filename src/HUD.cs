/*
 * Draws the in-game heads-up display with Unity's immediate-mode GUI: Start loads every texture
 * once from guiTexPath, Update picks the current weapon icon, and DrawGUI lays out the other
 * elements on each call. DrawGUI recomputes the shared padding and text styles before calling the
 * Draw helpers, which all size themselves from padding or Screen.height. Nothing is drawn unless
 * showing is set and playerObject exists. Other code feeds the jump meter through JumpMeterFill.
 */
using UnityEngine;

using System.Collections.Generic;

public class HUD : UltraGUI
{

	public float timeUntilDeathScreen = 1;
	public bool showProgress = true, showing, showDelivered;
	
	/// <summary>
	/// Weapon icons loaded from "Weapons/1" and "Weapons/2"; element 0 belongs to weapon 1.
	/// </summary>
	protected List<Texture> texWeapons = new List<Texture>();
	protected Texture texWeapon, texReloadingIndicator;
	protected Texture texReloading, texReady, texEnergyFull, texEnergyEmpty;
	protected Texture texPause, texPointsBarEmpty, texPointsBarFull;
	protected Texture texJumpMeterCharacter, texJumpMeterBG;
    
    protected float jumpMeterFill;

    public float JumpMeterFill { get { return jumpMeterFill; } set { jumpMeterFill = value; } }

	protected GUIStyle pointsStyle;
	protected GUIStyle pointsStyleShadow;
	protected GUIStyle deliveredStyle;
	protected GUIStyle deliveredStyleShadow;
    
    protected bool paused;
	public bool Paused { get { return paused; } set { paused = value; } }
    
	protected int padding;
	
	protected void Start ()
	{
		base.Start();
		
		texEnergyFull = Resources.Load(guiTexPath + "energy_full") as Texture;
		texEnergyEmpty = Resources.Load(guiTexPath + "energy_empty") as Texture;
		
		texReloading = Resources.Load(guiTexPath + "reloading") as Texture;
		texReady = Resources.Load(guiTexPath + "ready") as Texture;
		
		texPause = Resources.Load(guiTexPath + "pause") as Texture;
        
        texPointsBarFull = Resources.Load(guiTexPath + "progress_bar_full") as Texture;
        texPointsBarEmpty = Resources.Load(guiTexPath + "progress_bar_empty") as Texture;
		
     	texJumpMeterCharacter = Resources.Load(guiTexPath + "jump_bar") as Texture;
     	texJumpMeterBG = Resources.Load(guiTexPath + "jump_bar_bg") as Texture;
        
        string path = guiTexPath + "Weapons/";
		for ( int i = 1; i <= 2; i++ )
		{
			texWeapons.Add(Resources.Load(path + i) as Texture);
		}
	}
	
	protected void Update ()
	{
		base.Update();
		
		if ( showing )
		{
			// GameData.Weapon is 1-based, so weapon 2 maps to texWeapons[1]; 0 means no weapon and
			// hides the icon.
			if ( GlobalGameScript.GameData.Weapon > 0 )
			{
				texWeapon = texWeapons[GlobalGameScript.GameData.Weapon - 1];
			}
			else
			{
				texWeapon = null;
			}
		}
	}
	
	protected override void DrawGUI ()
	{
		// Screen-relative spacing shared by the helpers, e.g. 27 px at a height of 1080.
		padding = Mathf.RoundToInt(Screen.height * 0.025f);
		
		pointsStyle = CopyOfBoxStyle;
		deliveredStyle = CopyOfBoxStyle;
		
		pointsStyleShadow = CopyOfBoxStyleShadow;
		deliveredStyleShadow = CopyOfBoxStyleShadow;
		
		pointsStyle.alignment = pointsStyleShadow.alignment = TextAnchor.MiddleRight;
		deliveredStyle.alignment = deliveredStyleShadow.alignment = TextAnchor.MiddleLeft;
		
		if ( showing && playerObject != null )
		{
            DrawJumpMeter();

            DrawReloadingIndicator();
			DrawCurrentWeapon();
			DrawEnergyBar();
			
			DrawProgressAndPoints();
			
			if ( !paused )
			{
				DrawPauseButton();
			}
			
			if ( showDelivered )
			{
				DrawDelivered();
			}
		}
	}
    
	protected void DrawReloadingIndicator ()
	{
		int x, y, width, height;
		
		// Fraction of the shot cooldown already elapsed, e.g. 0.25 s left of a 1 s frequency gives
		// 0.75.
		float percentage = 1- playerScript.TimeUntilIsAllowedToShoot / playerScript.ShootFrequency;
		
		width = height = Mathf.RoundToInt(Screen.height * 0.5f);
		x = 0;
		y = Mathf.RoundToInt(Screen.height * 0.5f);
		
		// The ready overlay grows upward from the bottom of the square: at 1080 px the square is
		// 540 high, so 0.75 gives fillHeight 405 and fillY 675.
		int fillHeight = Mathf.RoundToInt(height * Mathf.Min(1, percentage));
		int fillY = y + (height - fillHeight);
		
		GUI.DrawTexture(new Rect(x, y, width, height), texReloading);
		
		// The v range is cut to match the fill so the texture is cropped rather than squashed.
		Rect texRect = new Rect(0, 0, 1, Mathf.Min(1, percentage));
		
		GUI.DrawTextureWithTexCoords(new Rect(x, fillY, width, fillHeight), texReady, texRect);
	}
	
	protected void DrawCurrentWeapon ()
	{
		if ( texWeapon != null )
		{
			int y = Mathf.RoundToInt(Screen.height * 0.03f);
			int x = Mathf.RoundToInt(Screen.height * 0.78f);
			int width, height;
			width = height = Mathf.RoundToInt(Screen.height * 0.18f);
			
			// The 3% value sets the horizontal position and the 78% value the vertical one.
			GUI.DrawTexture(new Rect(y, x, width, height), texWeapon);
		}
	}
	
	protected void DrawPauseButton ()
	{
		int x, y, width, height;
		width = height = Mathf.RoundToInt(Screen.height * 0.1f);
		x = Screen.width - width - padding;
		y = Screen.height - height - padding * 2;
		
		Rect rect = new Rect(x, y, width, height);
		
		GUI.DrawTexture(rect, texPause);
		
		// An invisible button over the icon; pausing is refused while the level awaits an ability
		// decision.
		if ( GUI.Button(rect, "") )
		{
			if ( !GlobalGameScript.CurrentLevelScript.AbilityDecisionNeeded )
			{
				GlobalGameScript.CurrentLevelScript.Pause();
			}
		}
	}
	
	protected void DrawEnergyBar ()
	{
		int x;
		int y = Mathf.RoundToInt(Screen.height * 0.88f);
		int width, height;
		width = height = Mathf.RoundToInt(Screen.height * 0.09f);
		int startX = Mathf.RoundToInt(Screen.height * 0.31f);
		// Local right margin that hides the padding field within this method.
		int padding = Mathf.RoundToInt(Screen.height * 0.15f);
		for ( int i = 0; i < GlobalGameScript.GameData.MaxEnergy; i++ )
		{
			Texture tex;
			if ( i < GlobalGameScript.GameData.Energy )
			{
				tex = texEnergyFull;
			}
			else
			{
				tex = texEnergyEmpty;
			}
			
			// Integer spacing for at least 10 slots, e.g. 1920x1080 gives startX 335 and
			// (1920-335-162)/10 = 142, so icon i sits at 335 + 142i.
			x = startX + Mathf.RoundToInt((Screen.width - startX - padding) / Mathf.Max(10, GlobalGameScript.GameData.MaxEnergy) * i);
			
			GUI.DrawTexture(new Rect(x, y, width, height), tex);
		}
	}

	protected void DrawProgressAndPoints ()
	{
		int x, y;
		// The box is 4 paddings high and 4 times as wide, anchored top right.
		int height = padding * 4;
		int width = height * 4;

		x = Screen.width - width - padding;
		y = padding;
		
		if ( showProgress )
        {
			DrawProgressBar(new Rect(x, y, width, height), GlobalGameScript.CurrentLevelScript.ProgressDistance);
        }
			
		// The text is inset by one padding on each side and aligned right by pointsStyle.
		DrawTextWithShadow(new Rect(x + padding, y, width - padding * 2, height), GlobalGameScript.CurrentLevelScript.Points + " points", pointsStyle, pointsStyleShadow);
	}
    
    public void DrawJumpMeter ()
    {
        // Fills below 0.1 hide the meter entirely.
        if (jumpMeterFill >= 0.1f)
        {
            int x, y, width, height, fillHeight;
            
            int buffer = padding * 5;
            // The meter spans the screen height minus 5 paddings top and bottom, and its drawn
            // height grows up from the lower margin in proportion to the fill.
            height = Screen.height - buffer * 2;
            width = Mathf.RoundToInt(height / 2);
            fillHeight = Mathf.RoundToInt(height * jumpMeterFill);
            y = Screen.height - buffer - fillHeight;
            
            // The meter is drawn on the side away from the player's facing direction.
            if (PlayerScript.Direction == Direction.left)
            {
                x = Screen.width - padding - width;
            }
            else
            {
                x = padding;
            }
            
            Rect drawRect = new Rect(x, y, width, fillHeight);
            
            Rect texRect;
            texRect = new Rect(0, 0, 1, jumpMeterFill);
            GUI.DrawTextureWithTexCoords(drawRect, texJumpMeterBG, texRect);
            
            // The sign of the cast Direction value decides whether the u range runs forward or
            // backward, mirroring the character image.
            texRect = new Rect(0, 1, -1 * (int)PlayerScript.Direction, 1);
            GUI.DrawTextureWithTexCoords(drawRect, texJumpMeterCharacter, texRect);
        }
    }
    
	
	protected void DrawDelivered ()
	{
		// The cast requires the current level to be a LevelScriptDelivery whenever showDelivered
		// is set.
		LevelScriptDelivery delivery = (LevelScriptDelivery)GlobalGameScript.CurrentLevelScript;
		int x, y;
		int height = padding * 4;
		int width = height * 4;

		x = y = padding;
		
		DrawProgressBar( new Rect(x, y, width, height), delivery.ProgressDelivered );
		
		DrawTextWithShadow(new Rect(x + padding, y, width - padding * 2, height), delivery.Delivered + " of " + delivery.deliveryGoal + " delivered", deliveredStyle, deliveredStyleShadow);
	}
    
    protected void DrawProgressBar ( Rect rect, float progress )
    {
        GUI.DrawTexture(rect, texPointsBarEmpty);
        
        // Clamped to 0..1; e.g. 0.4 on a 432 px bar draws 173 px of the full texture, cropped by
        // the matching u width.
        progress = Mathf.Min(1, progress);
        progress = Mathf.Max(0, progress);
        rect.width = Mathf.RoundToInt(rect.width * progress);
        
        Rect texRect = new Rect(0, 0, progress, 1);
        
        GUI.DrawTextureWithTexCoords(rect, texPointsBarFull, texRect);
    }
}
