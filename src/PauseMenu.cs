/*
 * Pause screen built on Menu. DrawMenu draws the background, then Quit, Restart and Continue
 * buttons in one row, then a box of score, time, XP and level figures. A RageButton component is
 * added in Start and shown each draw when showRageButton is set.
 */
using UnityEngine;

public class PauseMenu : Menu {
	
	public bool showRageButton = true;
	
	protected RageButton rageButton;
	
	new protected void Start() {
		// Runs the base setup before adding the rage button.
		base.Start();
		rageButton = gameObject.AddComponent<RageButton>();
	}
	
	protected override void DrawMenu() {
		DrawBG();
		
		// Screen.width / 5 is integer division, done before rounding.
		int width = Mathf.RoundToInt(Screen.width / 5);
		int height = Mathf.RoundToInt(width / 2);
		// Splits the space left by three buttons into four equal gaps: width 1000 gives buttons
		// 200 wide, gaps 100, buttons at x 100, 400 and 700.
		int offset = (Screen.width - width * 3) / 4;
		
		int x = offset;
		int y = Mathf.RoundToInt(Screen.height * 0.6f);
		
		if(DrawLetterButton(new Rect(x, y, width, height), "Quit")) {
			GlobalGameScript.GoToMainMenu();
		}
		
		x += width + offset;
		
		if(DrawLetterButton(new Rect(x, y, width, height), "Restart")) {
			GlobalGameScript.LoadLevel(Application.loadedLevelName);
		}
		
		x += width + offset;
		
		if(DrawLetterButton(new Rect(x, y, width, height), "Continue")) {
			GlobalGameScript.CurrentLevelScript.Unpause();
		}
		
		string statsText = "In-Depth Information for Nerds:\n\n";
		statsText += "Score: " + GlobalGameScript.CurrentLevelScript.Points + "\n";
		statsText += "Time: " + GameLogicObject.FloatToMinSecMS(GlobalGameScript.CurrentLevelScript.LevelTime) + "\n";
		statsText += "Experience Points: " + GlobalGameScript.GameData.XP + "\n";
		statsText += "Current Level: " + GlobalGameScript.GameData.Level + "\n";
		if(GlobalGameScript.LevelCapReached) {
			statsText += "Level-Cap reached";
		} else {
			// At the level cap no remaining XP is shown, since the cap branch above is taken
			// instead.
			statsText += "Points until Level-Up: " + (GlobalGameScript.GameData.NextLevelXP - GlobalGameScript.GameData.XP) + "\n\n";
		}
		
		x = Mathf.RoundToInt(Screen.width * 0.2f);
		y = Mathf.RoundToInt(Screen.height * 0.25f);
		width = Mathf.RoundToInt(Screen.width * 0.6f);
		height = Mathf.RoundToInt(Screen.height * 0.3f);
		
		// The shadow box, offset by 1 and 3 pixels, is drawn first so the main box covers it.
		GUI.Box(new Rect(x + 1, y + 3, width, height), statsText, boxStyleShadow);
		GUI.Box(new Rect(x, y, width, height), statsText, boxStyle);
		
		if(showRageButton) {
			rageButton.Show();
		}
	}
}
