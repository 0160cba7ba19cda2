using UnityEngine;

/// <summary>
/// Menu that is shown within a level, like a pause screen.
/// </summary>
public abstract class IngameMenu : Menu
{
    protected Texture texContinue;
    protected Texture texQuit;
    protected Texture texRestart;
    protected Texture texLeaderboards;
    
	protected void Start()
    {
        base.Start();
        
        // Texture paths are relative to guiTexPath, which must be set by the base Start called
        // above.
        texContinue = Resources.Load(guiTexPath + "PauseMenu/continue") as Texture;
        texQuit = Resources.Load(guiTexPath + "PauseMenu/quit") as Texture;
        texRestart = Resources.Load(guiTexPath + "PauseMenu/restart") as Texture;
        texLeaderboards = Resources.Load(guiTexPath + "icon_leaderboards") as Texture;
	}
}
