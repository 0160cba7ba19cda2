/*
 * A first-run menu that asks whether to sign in for achievements and highscores, records a yes,
 * and then loads the intro scene. The state field drives DrawMenu: 0 is the question, and 1 and 2
 * are the replies to each answer, each with a tap-to-start button. If start-up was already
 * completed, Update leaves at once. Every click is gated by IsAllowedToClick.
 */
using UnityEngine;

public class Startup : Menu {
	
	protected bool overriddenTextSize = false;
	protected int state = 0;
	protected int padding = 0;
	protected Texture backgroundTex;
	protected Texture darkenTex;
	protected Rect fullScreen;
	protected bool initComplete = false;
	
	protected void Awake()
	{
		base.Awake();
		
		// The menu stays hidden until Update finds that start-up is not complete, so a finished
		// start-up never shows the dialog.
		visible = false;
		GlobalGameScript.HideLoadingScreen();
		GlobalGameScript.SwitchMusic(MusicType.off);
	}
	
	protected void Update()
	{
		base.Update();
		
		if (GlobalGameScript.GameData.StartUpComplete)
		{
			ExitStartup();
		}
		else
		{
			visible = true;
		}
		
	}
	
	protected override void DrawMenu()
	{
		// These values are recomputed on every draw, so they follow the screen size.
		fullScreen = new Rect(0, 0, Screen.width, Screen.height);
		
		// Textures load lazily on the first draw, before they are drawn.
		if (backgroundTex == null || darkenTex == null)
		{
			backgroundTex = Resources.Load("Textures/spiral") as Texture;
			darkenTex = Resources.Load("Textures/GUI/darken") as Texture;
		}
		GUI.DrawTexture(fullScreen, backgroundTex, ScaleMode.ScaleAndCrop);
		GUI.DrawTexture(fullScreen, darkenTex, ScaleMode.ScaleAndCrop);
		
		// At 1080 wide, the font size is 62 and the padding is 54.
		FontSize = Mathf.RoundToInt(Screen.width * 0.057f);
		padding = Mathf.RoundToInt(Screen.width * 0.05f);
		
		switch (state)
		{
		case 0: DrawPermissionDialog();
			break;
		case 1: DrawHappyDialog();
			break;
		case 2: DrawSadDialog();
			break;
		}
	}
	
	protected void DrawPermissionDialog()
	{
		// Ask a question
		int x = padding;
		int y = padding;
		int w = Screen.width - padding * 2;
		// The question box fills the top 60 percent of the height. At 1080x1920, h is 1044, the
		// buttons start at y 1152, and they are 714 tall.
		int h = Mathf.RoundToInt(Screen.height * 0.6f) - padding * 2;
		DrawTextWithShadow(new Rect(x, y, w, h), "Do you want to sign in\nwith \"the Google\" " +
			"to earn\nAchievements and keep\ntrack of your highscores?");
		
		// Big buttons
		FontSize = Mathf.RoundToInt(Screen.width * 0.08f);
		// Each button is 40 percent of the width. At 1080 wide, w is 432, and the buttons sit at x
		// 54 and x 540.
		w = Mathf.RoundToInt(Screen.width * 0.4f);
		y = y + h + padding;
		h = Screen.height - y - padding;
		
		Rect rect = new Rect(x, y, w, h);
		
		// Allow
		DrawTextWithShadow(rect, "Yes!");
		
		// An empty-label button drawn over the text acts as its clickable area.
		if (GUI.Button(rect, string.Empty))
		{
			if (IsAllowedToClick)
			{
				GlobalGameScript.GameData.IsSocialUser = true;
				state = 1;
				timeSinceLastClick = 0f;
				GlobalGameScript.GoodSounds.Play();
			}
		}
		
		rect.x = padding * 2 + w;

		// Disallow
		DrawTextWithShadow(rect, "Never!");
		
		if (GUI.Button(rect, string.Empty))
		{
			if (IsAllowedToClick)
			{
				state = 2;
				timeSinceLastClick = 0f;
				GlobalGameScript.BadSounds.Play();
			}
		}
	}
	
	protected void DrawHappyDialog()
	{
		DrawStartButton("Wonderful!\nI hope you'll have fun with this game!");
	}
	
	protected void DrawSadDialog()
	{
		DrawStartButton("Well... okay.\nJust tap the leaderboards-icon\nin the main menu if you change\nyour mind.");
	}
	
	protected void DrawStartButton(string text)
	{
		int x = padding;
		int y = padding;
		int w = Screen.width - padding * 2;
		int h = Screen.height - padding * 2;
		
		Rect rect = new Rect(x, y, w, h);
		
		DrawTextWithShadow(rect, text + "\n\nTap to start the game!");
		
		// The whole screen is the tap area.
		if (GUI.Button(rect, string.Empty) && IsAllowedToClick)
		{
			ExitStartup();
		}
	}
	
	protected void ExitStartup()
	{
		// The flag is set first, so any later Update check exits at once.
		GlobalGameScript.GameData.StartUpComplete = true;
		Destroy(GlobalGameScript.gameObject);
		Application.LoadLevel("intro");
	}
}
