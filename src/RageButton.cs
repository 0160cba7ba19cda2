/*
 * Draws a square rage icon that opens a yes/no dialog: yes thanks the player and sends a rage
 * report, no offers an app rating. The three dialogs are Modal components created in Start, so
 * Show needs Start to have run.
 */
using UnityEngine;

public class RageButton : UltraGUI {
  private Texture rageButtonTex;
  protected Modal modalYesNo;
  protected Modal modalConfirm;
  protected Modal modalRate;
  
  public int xPos;
  public int yPos;

  protected void Start() {
    base.Start();
    
    rageButtonTex = Resources.Load(guiTexPath+"rage_button") as Texture;
    
    modalYesNo = gameObject.AddComponent<Modal>();
    modalConfirm = gameObject.AddComponent<Modal>();
    modalRate = gameObject.AddComponent<Modal>();
    modalYesNo.depth = modalConfirm.depth = modalRate.depth = 0;
    modalYesNo.yesCallback = SendRageReport;
    modalYesNo.noCallback = No;
    modalRate.yesCallback = GlobalGameScript.RateApp;
  }
  
  /// <summary>
  /// Draws nothing, so the icon appears only when Show is called during a GUI pass.
  /// </summary>
  protected override void DrawGUI(){}
	
	public void Show(){
				// The icon is square, 20% of screen width per side, e.g. 200 px on a 1000 px
				// screen.
				int buttonWidth = Mathf.RoundToInt(Screen.width * 0.2f);
				Rect buttonRect = new Rect(xPos, yPos, buttonWidth, buttonWidth);
				GUI.DrawTexture(buttonRect, rageButtonTex);
				
				// Buttons
				if(GUI.Button(buttonRect, string.Empty)){
					modalYesNo.Show("Wow! You clicked the rage-icon!\n\nDo you want to let the person\nwho made this horrible game know\n that you're frustrated right now?\n\n(Only works with an active\ninternet connection.<color=#aacf57> No personal\ndata will be transmitted!</color>)");
				}
	}
  
  protected void SendRageReport(){
    modalConfirm.Show("Thank you for your feedback!\n\nAnd sorry if the game's too\nhard or otherwise frustrating...\nit's my first game, you know.");
    GlobalGameScript.SendRageReport();
  }
  
  protected void No(){
    // Players who already rated get no prompt.
    if(!GlobalGameScript.GameData.HasRatedApp){
      modalRate.Show("Well...\nwould you like to\n<color=#aacf57>rate this app</color> in the\nGoogle-Play-Store then?");
    }
  }
}
