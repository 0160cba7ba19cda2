/*
 * Acts as the single persistent game component. Awake registers this instance as the shared static
 * before the base Awake runs, keeps its object across scene loads, and builds the saved game, the
 * music player and three one-clip sound sets. Loading a level raises a full-screen texture that
 * OnGUI draws until HideLoadingScreen is called. AddPoints feeds both the level's score and the
 * saved XP and can trigger a level-up. Score and achievement reports go out only when the player
 * opted in and is signed in.
 */
using UnityEngine;
using GooglePlayGames;

/// <summary>
/// The one script that outlives level loads: saved game, music, sound sets, level loading, points,
/// sign-in and achievements.
/// </summary>
public class GlobalGameScript : GameLogicObject
{
	public string storeURL = "https://play.google.com/store/apps/details?id=com.example.runner";
	public string facebookShareURL = "https://www.facebook.com/sharer/sharer.php?u=https%3A%2F%2Fplay.google.com%2Fstore%2Fapps%2Fdetails%3Fid%3Dcom.example.runner";
	public string twitterShareURL = "https://twitter.com/intent/tweet?url=https%3A%2F%2Fplay.google.com%2Fstore%2Fapps%2Fdetails%3Fid%3Dcom.example.runner";
	public string googlePlusShareURL = "https://plus.google.com/share?url=https%3A%2F%2Fplay.google.com%2Fstore%2Fapps%2Fdetails%3Fid%3Dcom.example.runner";
	public string rageReportURL = "http://localhost/rage_report";
	
	/// <summary>
	/// Set last in Awake, so true means every member below has been created.
	/// </summary>
	protected bool initComplete = false;
	protected GameData gameData;
	protected MusicPlayer musicPlayer;
	/// <summary>
	/// Starts as off, so the first SwitchMusic with any other type plays.
	/// </summary>
	protected MusicType currentMusic = MusicType.off;
	/// <summary>
	/// Holds the type silenced by PauseMusic until UnpauseMusic restores it.
	/// </summary>
	protected MusicType pausedMusic = MusicType.off;
	protected RandomSoundPlayer goodSounds;
	protected RandomSoundPlayer badSounds;
	protected RandomSoundPlayer neutralSounds;
	/// <summary>
	/// Nothing here clears it on load; it stays up until HideLoadingScreen is called.
	/// </summary>
	protected bool showLoadingScreen = false;
	protected Texture loadingTex;
	protected LevelScript currentLevelScript;
	
	#region Properties
	public bool InitComplete
	{
		get{return initComplete;}
	}
	
	public GameData GameData
	{
		get{return gameData;}
	}
	
	/// <summary>
	/// The level script of the loaded scene, or null outside a level.
	/// </summary>
	public LevelScript CurrentLevelScript
	{
		get
		{
			// A destroyed Unity object compares equal to null, so after a scene change the next
			// access searches the new scene.
			if(currentLevelScript == null)
			{
				currentLevelScript = FindObjectOfType<LevelScript>();
			}
			return currentLevelScript;
		}
	}
	
	public RandomSoundPlayer GoodSounds
	{
		get{return goodSounds;}
	}
	
	public RandomSoundPlayer BadSounds
	{
		get{return badSounds;}
	}
	
	public RandomSoundPlayer NeutralSounds
	{
		get{return neutralSounds;}
	}
	
	/// <summary>
	/// True once every ability point has been earned.
	/// </summary>
	public bool LevelCapReached
	{
		get{return gameData.Level >= gameData.MaxLevel;}
	}
	#endregion
	
	protected void Awake()
	{
		// Assigned before base.Awake, so the inherited getter returns this instance instead of
		// searching or creating a second object.
		globalGameScript = this;
		DontDestroyOnLoad(gameObject);
		
		gameData = new GameData();
		loadingTex = Resources.Load("Textures/GUI/loading") as Texture;
		musicPlayer = gameObject.AddComponent<MusicPlayer>();
		goodSounds = CreateSoundPlayer("Good");
		badSounds = CreateSoundPlayer("Bad");
		neutralSounds = CreateSoundPlayer("Neutral");
		initComplete = true;
		
		// Reassigns the same instance and caches the player script if a tagged player exists.
		base.Awake();
		
		if(gameData.IsSocialUser)
		{
			Login();
		}
	}
	
	protected RandomSoundPlayer CreateSoundPlayer(string name)
	{
		RandomSoundPlayer soundPlayer = gameObject.AddComponent<RandomSoundPlayer>();
		// The set's name, lowercased, picks the clip: "Good" loads Sounds/good.
		soundPlayer.Init(name, gameObject, new AudioClip[]{Resources.Load("Sounds/" + name.ToLower()) as AudioClip});
		return soundPlayer;
	}
	
	protected void OnGUI()
	{
		// A lower depth draws on top, so the loading texture covers other OnGUI output with a
		// higher depth.
		GUI.depth = -100;
		if(showLoadingScreen)
		{
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), loadingTex, ScaleMode.ScaleAndCrop);
		}
	}
	
	#region Levels
	public void LoadLevel(string levelName)
	{
		ShowLoadingScreen();
		Application.LoadLevel(levelName);
	}
	
	public void GoToMainMenu()
	{
		LoadLevel("main_menu");
	}
	
	public void ShowLoadingScreen()
	{
		showLoadingScreen = true;
	}
	
	public void HideLoadingScreen()
	{
		showLoadingScreen = false;
	}
	
	/// <summary>
	/// Adds to the level's points and to XP; passing NextLevelXP raises the level, gives an ability
	/// point and starts the level's level-up notification.
	/// </summary>
	public void AddPoints(int points)
	{
		CurrentLevelScript.Points += points;
		gameData.XP += points;
		
		// Only one level per call. From level 1 with XP 90, adding 20 gives 110 ≥ 100, so the
		// level becomes 2. Adding 500 from XP 0 also reaches only level 2; the next call then sees
		// 500 ≥ 400. At MaxLevel, 1 + 3·2 = 7, no further levels are given.
		if(!LevelCapReached && gameData.XP >= gameData.NextLevelXP)
		{
			gameData.Level++;
			gameData.AbilityPointsToSpend++;
			CurrentLevelScript.StartCoroutine(CurrentLevelScript.InGameLevelUpSequenceNotification());
		}
	}
	
	public void ResetGame()
	{
		gameData.Reset();
	}
	#endregion
	
	#region Music
	/// <summary>
	/// Plays the type's clip; off is silence, and the type already playing doesn't restart.
	/// </summary>
	public void SwitchMusic(MusicType type)
	{
		if(type != currentMusic)
		{
			currentMusic = type;
			// The enum name forms the path, as in Sounds/Music/<type>; off passes null.
			musicPlayer.Play(type == MusicType.off ? null : Resources.Load("Sounds/Music/" + type) as AudioClip);
		}
	}
	
	/// <summary>
	/// Silence counts as the current music while paused, so a level loaded meanwhile starts its own.
	/// </summary>
	public void PauseMusic()
	{
		pausedMusic = currentMusic;
		// Clearing currentMusic lets a later SwitchMusic to the same type start it again.
		currentMusic = MusicType.off;
		musicPlayer.Pause();
	}
	
	public void UnpauseMusic()
	{
		currentMusic = pausedMusic;
		musicPlayer.Unpause();
	}
	#endregion
	
	#region Social
	public void Login()
	{
		Social.localUser.Authenticate(delegate(bool success)
		{
			Debug.Log("Login " + (success ? "succeeded" : "failed"));
		});
	}
	
	protected bool MayReport
	{
		// Both the saved opt-in and a live sign-in are needed; otherwise every report below is
		// silently skipped.
		get{return gameData.IsSocialUser && Social.localUser.authenticated;}
	}
	
	public void ReportProgress(string achievementID, double percent)
	{
		if(MayReport)
		{
			// The callback ignores success, so failed reports are dropped.
			Social.ReportProgress(achievementID, percent, delegate(bool success){});
		}
	}
	
	public void ReportScore(string leaderboardID, int score)
	{
		if(MayReport)
		{
			Social.ReportScore(score, leaderboardID, delegate(bool success){});
		}
	}
	
	public void IncrementAchievement(string achievementID, int steps)
	{
		if(MayReport)
		{
			PlayGamesPlatform.Instance.IncrementAchievement(achievementID, steps, delegate(bool success){});
		}
	}
	
	public void ShowLeaderboardUI()
	{
		Social.ShowLeaderboardUI();
	}
	
	public void ShowLeaderboardUI(string leaderboardID)
	{
		PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardID);
	}
	
	public void ShowAchievementsUI()
	{
		Social.ShowAchievementsUI();
	}
	
	public void RateApp()
	{
		Application.OpenURL(storeURL);
		// Set as soon as the store page opens, whether or not a rating follows.
		gameData.HasRatedApp = true;
	}
	
	public void ShareOnFacebook()
	{
		Application.OpenURL(facebookShareURL);
	}
	
	public void ShareOnTwitter()
	{
		Application.OpenURL(twitterShareURL);
	}
	
	public void ShareOnGooglePlus()
	{
		Application.OpenURL(googlePlusShareURL);
	}
	
	/// <summary>
	/// Tells the rage-report address which level frustrated the player.
	/// </summary>
	public void SendRageReport()
	{
		// The request is started and not awaited. Escaping keeps spaces or symbols in scene names
		// from breaking the query string.
		new WWW(rageReportURL + "?level=" + WWW.EscapeURL(Application.loadedLevelName));
	}
	#endregion
}
