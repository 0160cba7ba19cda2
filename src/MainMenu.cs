/*
 * Main menu built from 3D objects. Clicks or touches are raycast against layer 8, and the hit
 * collider's name picks an action. Navigation moves MenuCamera's focus to named scene objects, and
 * the current focus decides which home buttons respond and where Escape leads. Two Modal
 * components show messages and a login prompt whose Yes marks the player as a social user and logs
 * in. While either modal is shown, clicks are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMenu : Menu
{
	public Camera camera;
	protected MenuCamera menuCamera;
	
	protected bool showStats = false;
	public bool ShowStats
	{
		get
		{
			return showStats;
		}
		
		// Resetting the roll time makes the stats scroll in from the bottom each time they are
		// opened.
		set
		{
			showStats = value;
			
			statsRolltime = 0;
		}
	}
	protected bool showLoadGFX = false;
	protected string levelToLoad;
	
	protected float statsRolltime = 0;
	
	protected Modal modalOK;
	protected Modal modalLoginSocial;
	
	protected void Start()
	{
		base.Start();
		
		menuCamera = camera.GetComponent<MenuCamera>();
		menuCamera.FocusGameObject = GameObject.Find("Focus_Home");
		
		// Equal one-second smoothing on all axes, with the camera offset 40 units on z from each
		// focus.
		menuCamera.SmoothLookAtTimeX = menuCamera.SmoothLookAtTimeY = menuCamera.SmoothLookAtTimeZ = 1f;
		menuCamera.SmoothPosTimeX = menuCamera.SmoothPosTimeY = menuCamera.SmoothPosTimeZ = 1f;
		
		menuCamera.DistZ = 40f;
		
		GlobalGameScript.SwitchMusic(MusicType.mainMenu);
		GlobalGameScript.HideLoadingScreen();
		
		// Restores normal speed, since levels and Modal can leave timeScale lowered.
		Time.timeScale = 1f;
		
		modalOK = gameObject.AddComponent<Modal>();
		modalLoginSocial = gameObject.AddComponent<Modal>();
		modalLoginSocial.yesCallback = delegate ()
			{
				GlobalGameScript.GameData.IsSocialUser = true;
				GlobalGameScript.Login();
			};
		AudioListener.volume = 1f;
	}
	
	protected void Update()
	{
		base.Update();
		
		if(this.showStats)
		{
			statsRolltime += Time.deltaTime;
		}
	}
	
	protected override void DrawMenu()
	{
		SetStyles();
		ReactToEscapeKey();
		
		if(ShowStats)
		{
			RollStats();
		}
		
		const float raycastLength = 100;
		// Only bit 8 is set, so only colliders on layer 8 count as buttons.
		const int maskHit = 1 << 8;
		
		if(IsAllowedToClick)
		{
			// A press acts only when no modal is open, and it resets the timer that
			// IsAllowedToClick compares against timeBetweenClicks.
			if(this.HasClicked || this.HasTouched)
				if(!modalOK.Showing && !modalLoginSocial.Showing)
				{
					timeSinceLastClick = 0;
					
					Ray ray;
					
					// The mouse is used only when there is no touch; otherwise the first finger's
					// position is used.
					if(HasClicked && !HasTouched)
					{
						ray = camera.ScreenPointToRay(new Vector3(Input.mousePosition[0],Input.mousePosition[1],0));
					}
					else
					{
						Touch fstTouch = Input.touches[0];
						ray = camera.ScreenPointToRay(new Vector3(fstTouch.position.x,fstTouch.position.y,0));
					}
					
					Debug.DrawRay(ray.origin, ray.direction * raycastLength, Color.yellow, 1f);
					
					// <GUI> check if the user clicked/tapped on a button of this menu
					RaycastHit hit;
					if (Physics.Raycast(ray, out hit, raycastLength, maskHit))
						ExecuteLogicForButton(hit.collider.name);
					// </GUI>
				}
		}
	}
	
	protected void SurvivalButtonClicked()
	{
		// Stage above 2 unlocks survival. The first press only shows the warning and sets the
		// flag, so a second press loads the level.
		if(this.GlobalGameScript.GameData.Stage > 2)
		{
			if(!this.GlobalGameScript.GameData.HasSeenSurvivalModeWarning)
			{
				modalOK.Show("Survival-Mode is only for the most\n"+
							"hardcore Depri-Horst players on\n"+
							"the planet.\n"+
							"No finish line here...\n"+
							"your only exit is a mental breakdown.\n"+
							"<color=#aacf57>Tap again to start!</color>");
				
				this.GlobalGameScript.GameData.HasSeenSurvivalModeWarning = true;
			}
			else
			{
				this.GlobalGameScript.LoadLevel("survival_1");
			}
		}
		else
		{
			modalOK.Show("Awwww... I'm so sorry,\n"+
						"but you have to <color=#aacf57>beat World 1-2</color>\n"+
						"to unlock Survival-Mode.\n\n"+
						"Tap \"Story\" to do that.");
		}
	}
	
	protected void LeaderboardsButtonClicked()
	{
		if(!this.GlobalGameScript.GameData.IsSocialUser)
		{
			modalLoginSocial.Show("You have to login with your\n"+
									"<color=#aacf57>Google account</color> to use\n"+
									"the leadersboards feature.\n\nDo you want to do that now?");
		}
		else
		{
			this.GlobalGameScript.ShowLeaderboardUI();
		}
	}
	
	protected void AchievementsButtonClicked()
	{
		if(!this.GlobalGameScript.GameData.IsSocialUser)
		{
			modalLoginSocial.Show("You have to login with your\n"+
									"<color=#aacf57>Google account</color> to use\n"+
									"the achievements feature.\n\nDo you want to do that now?");
		}
		else
		{
			this.GlobalGameScript.ShowAchievementsUI();
		}
	}
	
	protected void ExecuteLogicForButton(string buttonName)
	{
		Debug.Log("ExecuteLogicForButton("+ buttonName +")");
		
		// Home buttons respond only while the home object is focused; the switch below runs for
		// every focus.
		if(menuCamera.FocusGameObject.name == "Focus_Home")
		{
			switch(buttonName)
			{
				case "Home_Quit":
					Application.Quit();
					break;
				
				case "Home_Story":
					Focus("Focus_Story");
					break;
				
				case "Home_Survival":
					SurvivalButtonClicked();
					break;
				
				case "Home_Controls":
					Focus("Focus_Controls");
					break;
				
				case "Home_Options":
					Focus("Focus_Options");
					break;
				
				case "Home_Share":
					Focus("Focus_Share");
					break;
				
				case "Home_Rate":
					GlobalGameScript.RateApp();
					break;
					
				case "Home_Leaderboards":
					LeaderboardsButtonClicked();
					break;
				
				case "Home_Achievements":
					AchievementsButtonClicked();
					break;
			}
		}
		switch(buttonName)
		{
			case "Options_Stats":
				Focus("Focus_Stats");
				ShowStats = true;
				GlobalGameScript.ReportProgress("ACHIEVEMENT_ID_VIEWED_STATS", 100.0);
				break;
			
			case "Options_Reset":
				Focus("Focus_Reset");
				break;
			
			case "Stats_Back":
				ShowStats = false;
				Focus("Focus_Options");
				break;
			
			case "Options_Back":
			case "Story_Back":
			case "Share_Back":
			case "Controls_Back":
				menuCamera.FocusGameObject = GameObject.Find("Focus_Home");
				break;
			
			// goto case makes a confirmed reset also return to the options page, like No.
			case "Reset_Yes":
				this.GlobalGameScript.ResetGame();
				goto case "Reset_No";
			case "Reset_No":
				Focus("Focus_Options");
				break;
			
			case "Story_World_1-1":
				this.GlobalGameScript.LoadLevel("world_1-1_intro");
				break;
			
			case "Story_World_1-2":
				this.GlobalGameScript.LoadLevel("world_1-2_intro");
				break;
			
			case "Story_World_1-3":
				this.GlobalGameScript.LoadLevel("world_1-3_intro");
				break;

			case "Story_World_1-4":
				this.GlobalGameScript.LoadLevel("world_1-4_intro");
				break;
			
			case "Story_World_1-5":
				this.GlobalGameScript.LoadLevel("world_1-5_intro");
				break;
			
			case "Share_FB":
				this.GlobalGameScript.ShareOnFacebook();
				break;
				
			case "Share_Twitter":
				this.GlobalGameScript.ShareOnTwitter();
				break;
			
			case "Share_G+":
				this.GlobalGameScript.ShareOnGooglePlus();
				break;
		}
	}
	
	
	protected void Focus(string objectName)
	{
		menuCamera.FocusGameObject = GameObject.Find(objectName);
	}
	
	protected void RollStats()
	{
		// y starts at the screen bottom and moves up by 8% of screen height per second. On a
		// 1000-pixel screen, after 2 seconds, y = 1000 - 160 = 840.
		int y = Mathf.RoundToInt(Screen.height - statsRolltime * Screen.height*0.08f);
		int lineHeight = Mathf.RoundToInt(Screen.height*0.12f);
		List<string> list = new List<string>();
		list.Add("Experience Points (XP): "+ GlobalGameScript.GameData.XP);
		list.Add("Level: "+ GlobalGameScript.GameData.Level);
		list.Add("Next Level-Up at "+ GlobalGameScript.GameData.NextLevelXP +" XP");
		list.Add("Time played: "+ GameLogicObject.FloatToMinSecMS(GlobalGameScript.GameData.TotalPlayTime));
		list.Add("Times died in Survival-Mode: "+ GlobalGameScript.GameData.TimesDiedInSurvivalMode);
		
		foreach(KeyValuePair<string, int> p in GlobalGameScript.GameData.Stats)
		{
			list.Add(p.Key +": "+ p.Value);
		}
		
		list.Add("-------");
		list.Add("End of stats... now go out and do something meaningful!");
		
		foreach(string s in list)
		{
			// y advances before each draw, so the first line sits one line height below the
			// starting y.
			y += lineHeight;
			
			DrawTextWithShadow(new Rect(0, y, Screen.width, lineHeight), s);
		}
	}
	
	protected void SetStyles()
	{
		// Styles are built once, on the first draw. Font size is 5% of screen height, so a later
		// resolution change keeps the old size.
		if(boxStyle == null)
		{
			int fontSize = Mathf.RoundToInt(Screen.height*0.05f);
			
			boxStyle = new GUIStyle(GUI.skin.box);
			boxStyle.fontSize = fontSize;
			
			boxStyleShadow = new GUIStyle(GUI.skin.box);
			boxStyleShadow.fontSize = fontSize;
			boxStyleShadow.normal.textColor = Color.black;
		}
	}
	
	protected void ReactToEscapeKey()
	{
		if(IsAllowedToClick && Input.GetKeyUp(KeyCode.Escape))
		{
			// Escape quits from home; from stats it also stops the roll; from any other page it
			// returns to the home focus.
			switch(menuCamera.FocusGameObject.name)
			{
				case "Focus_Home":
					Application.Quit();
					Debug.Log("Quit");
					break;
				
				case "Focus_Stats":
					ShowStats = false;
					goto default;
				
				default:
					Focus("Focus_Home");
					break;
			}
		}
	}
}
