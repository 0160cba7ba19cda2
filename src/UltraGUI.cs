/*
 * Base for immediate-mode GUI screens. Start loads a background and four letter textures. OnGUI
 * builds the shared box styles on its first call, steps the letter animation and calls the
 * subclass's DrawGUI while visible. Helpers draw text with a drop shadow and buttons backed by
 * letter textures; each drawn button takes the next texture in the cycle, and the cycle's starting
 * texture moves on every letterChangeTime.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public abstract class UltraGUI : GameLogicObject
{
	/// <summary>
	/// Applied to GUI.depth on every OnGUI call; lower values draw on top.
	/// </summary>
	public int depth = 50;
	
	protected string guiTexPath = "Textures/GUI/";
	protected Texture texBG;
	protected Texture texLetter1;
	protected Texture texLetter2;
	protected Texture texLetter3;
	protected Texture texLetter4;
	/// <summary>
	/// Cycles through 1 to 4 and picks which letter texture the first button of a pass gets.
	/// </summary>
	protected int letterStartIndex = 1;
	protected int numberOfLetterTextures = 4;
	
	/// <summary>
	/// E.g. a screen height of 800 gives 40. The styles built in OnGUI compute their own size with
	/// the same formula.
	/// </summary>
	protected int fontSize = Mathf.RoundToInt(Screen.height * 0.05f);
	protected bool visible = true;
	protected float letterChangeTime = 0.2f;

	protected GUIStyle boxStyle = null;
	protected GUIStyle boxStyleShadow = null;
	protected GUIStyle boxStyleLetter = null;
	protected int lastDrawnLetter = 0;

	protected float timeVisible = 0;
	protected float timeSinceLetterChanged = 0;
	
	#region properties
	public bool Visible
	{
		get{return visible;}
		set
		{
			visible = value;
			timeVisible = 0;
		}
	}

	// These need to stay synched...
	public int FontSize
	{
		get{return fontSize;}
		set
		{
			fontSize = value;
			boxStyle.fontSize = fontSize;
			boxStyleShadow.fontSize = fontSize;
		}
	}
	#endregion

	#region methods

	// Use this for initialization
	protected void Start()
	{
		//Load GUI textures
		texBG						= Resources.Load(guiTexPath + "bg") 					as Texture;
		texLetter1					= Resources.Load(guiTexPath + "generic_letter_1") 		as Texture;
		texLetter2					= Resources.Load(guiTexPath + "generic_letter_2") 		as Texture;
		texLetter3					= Resources.Load(guiTexPath + "generic_letter_3") 		as Texture;
		texLetter4					= Resources.Load(guiTexPath + "generic_letter_4") 		as Texture;
	}

	// uses new to return copy of style. All pointers are lost
	// so this style can be altered safely.
	public GUIStyle CopyOfBoxStyle
	{
		get {return new GUIStyle(boxStyle);}
	}

	public GUIStyle CopyOfBoxStyleShadow
	{
		get {return new GUIStyle(boxStyleShadow);}
	}
	
	// Update is called once per frame
	protected void Update()
	{
		// Both timers advance only while visible.
		if(visible)
		{
			timeVisible += Time.deltaTime;
			timeSinceLetterChanged += Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Each read advances the cycle: from 2 it returns texture 3, then 4, then wraps to 1.
	/// </summary>
	protected Texture NextLetterTexture
	{
		get
		{
			lastDrawnLetter++;
			if(lastDrawnLetter > numberOfLetterTextures)
				lastDrawnLetter = 1;
			
			Texture returnMe = texLetter1;
			
			switch(lastDrawnLetter)
			{
			case 2:
				returnMe = texLetter2;
				break;
			case 3:
				returnMe = texLetter3;
				break;
			case 4:
				returnMe = texLetter4;
				break;
			}
			return returnMe;
		}
	}

	/// <summary>
	/// Dividing by timeScale turns the scaled time sum into real time, e.g. 0.1 at timeScale 0.5
	/// counts as 0.2.
	/// </summary>
	protected void OnGUI()
	{
		//Update letters
		if(letterChangeTime < (timeSinceLetterChanged / Time.timeScale))
		{
			letterStartIndex++;
			if(letterStartIndex > numberOfLetterTextures)
				letterStartIndex = 1;
			timeSinceLetterChanged = 0;
		}
		
		// Resetting the cycle on every call makes each pass give the same texture to the same
		// button.
		lastDrawnLetter = letterStartIndex;
	
		GUI.depth = depth;

		//Set style
		#region setting styles
		GUI.skin = Resources.Load("GUIstyles/standard") as GUISkin;
		
		// Styles are built once and reused; only the shadow and letter styles get black text.
		if (boxStyle == null)
		{
			int fontSize = Mathf.RoundToInt(Screen.height * 0.05f);

			boxStyle = new GUIStyle(GUI.skin.box)
			{
				fontSize = fontSize
			};
			
			boxStyleShadow = new GUIStyle(GUI.skin.box)
			{
				fontSize = fontSize
			};
			
			boxStyleLetter = new GUIStyle(GUI.skin.box)
			{
				fontSize = fontSize
			};
			
			boxStyleShadow.normal.textColor = Color.black;
			boxStyleLetter.normal.textColor = Color.black;
		}
		
		#endregion

		if(visible)
		{
			DrawGUI();
		}
	}

	protected void DrawTextWithShadow(Rect rect, string text)
	{
		DrawTextWithShadow(rect, text, boxStyle, boxStyleShadow);
	}

	protected void DrawTextWithShadow(Rect rect, string text, GUIStyle normal, GUIStyle shadow)
	{
		// The shadow drops rich-text tags, so "<b>Hi</b>" shadows as "Hi". At a height of 1000 it
		// sits 3 px right and 8 px down, and it is drawn first so it stays behind.
		string withoutLabels = Regex.Replace(text, "<.*?>", string.Empty);
		Rect rectShadow = new Rect
		(
			rect.x + Mathf.RoundToInt(Screen.height * 0.003f),
			rect.y + Mathf.RoundToInt(Screen.height * 0.008f),
			rect.width,
			rect.height
		);
		
		GUI.Box(rectShadow, withoutLabels, shadow);
		GUI.Box(rect, text, normal);
	}

	/// <summary>
	/// Returns true when clicked; the empty-label button over the texture and text only takes the
	/// input.
	/// </summary>
	protected bool DrawLetterButton(Rect rect, string text)
	{
		GUI.DrawTexture(rect, NextLetterTexture, ScaleMode.ScaleToFit);
		GUI.Box(rect, text, boxStyleLetter);
		
		return GUI.Button(rect, "");
	}
	
	protected void DrawBG()
	{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texBG);
	}

	protected abstract void DrawGUI();
	#endregion
}
