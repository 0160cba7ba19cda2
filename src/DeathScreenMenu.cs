using UnityEngine;

/// <summary>
/// Shown after the player died: the death message, "Try Again" to restart the level in place and
/// "Main Menu" to leave it.
/// </summary>
public class DeathScreenMenu : IngameMenu
{
	protected string deathMessage;
	
	public string DeathMessage
	{
		get{return deathMessage;}
		set{deathMessage = value;}
	}
	
	public void SetDefaultDeathMessage()
	{
		deathMessage = "Nervous breakdown!\nYou ran out of energy.";
	}
	
	protected override void DrawMenu()
	{
		DrawBG();
		
		DrawTextWithShadow(new Rect(0, Mathf.RoundToInt(Screen.height * 0.1f), Screen.width, Mathf.RoundToInt(Screen.height * 0.4f)), deathMessage);
		
		// Two buttons, each a third of the screen wide, with three equal gaps.
		int width = Mathf.RoundToInt(Screen.width / 3);
		int height = Mathf.RoundToInt(width / 2);
		int offset = (Screen.width - width * 2) / 3;
		
		int x = offset;
		int y = Mathf.RoundToInt(Screen.height * 0.6f);
		
		if(DrawLetterButton(new Rect(x, y, width, height), "Main Menu")) {
			GlobalGameScript.GoToMainMenu();
		}
		
		x += width + offset;
		
		if(DrawLetterButton(new Rect(x, y, width, height), "Try Again")) {
			GlobalGameScript.CurrentLevelScript.RestartLevel();
		}
	}
}
