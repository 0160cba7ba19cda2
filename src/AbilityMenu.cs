using UnityEngine;

/// <summary>
/// Shown after a level-up: one letter button per ability that can still be raised. Each choice spends
/// one ability point; when none is left the level goes on.
/// </summary>
public class AbilityMenu : IngameMenu
{
	protected override void DrawMenu()
	{
		DrawBG();
		
		GameData gameData = GlobalGameScript.GameData;
		
		DrawTextWithShadow(new Rect(0, Mathf.RoundToInt(Screen.height * 0.1f), Screen.width, Mathf.RoundToInt(Screen.height * 0.4f)),
			"Level up! You're now level " + gameData.Level + ".\n" + gameData.AbilityPointsToSpend + " ability points left to spend.");
		
		// Same layout as the pause menu: three buttons, each a fifth of the screen wide.
		int width = Mathf.RoundToInt(Screen.width / 5);
		int height = Mathf.RoundToInt(width / 2);
		int offset = (Screen.width - width * 3) / 4;
		
		int x = offset;
		int y = Mathf.RoundToInt(Screen.height * 0.6f);
		
		if(gameData.JumpForce < 3 && DrawLetterButton(new Rect(x, y, width, height), "Jump")) {
			gameData.JumpForce++;
			SpendPoint();
		}
		
		x += width + offset;
		
		if(gameData.TopSpeed < 3 && DrawLetterButton(new Rect(x, y, width, height), "Speed")) {
			gameData.TopSpeed++;
			SpendPoint();
		}
		
		x += width + offset;
		
		if(gameData.ShootFrequency < 3 && DrawLetterButton(new Rect(x, y, width, height), "Throw")) {
			gameData.ShootFrequency++;
			SpendPoint();
		}
	}
	
	protected void SpendPoint()
	{
		GlobalGameScript.GameData.AbilityPointsToSpend--;
		
		if(GlobalGameScript.GameData.AbilityPointsToSpend <= 0)
		{
			LevelScript level = GlobalGameScript.CurrentLevelScript;
			Visible = false;
			level.AbilityDecisionNeeded = false;
			Time.timeScale = level.timeScale;
		}
	}
}
