/*
 * Runs an endless level. Start builds a LevelConstructor, configures its spacing, tile sets and
 * start area, and Update lets it keep spawning tiles during play. HandleDifficulty counts newly
 * spawned tiles and raises difficulty after a growing number of them. Falling far below the
 * constructor's bottom kills the player. Death records a stat, an achievement step and a
 * leaderboard score before a slowed sequence shows the finish screen.
 */
using UnityEngine;
using System.Collections;

public class LevelScriptSurvival : LevelScript
{
	public int tileWidth = 5;
	public int difficulty = 1;
	
	protected LevelConstructor levelConstScript = null;
	protected GameObject levelConstObject = null;
	
	public GameObject[] tileSet1;
	public GameObject[] tileSet2;
	public GameObject[] tileSet3;
	
	public GameObject chillaxTile;
	
	public GameObject startTile;
	
	protected int distanceInFront = 20;
	protected int cleanUpDistance = 8;
	
	protected string finishMessage = "It had to happen eventually...";
	
	protected string achievIDdied50times;
	
	protected int tilesUntilNewDifficulty;
	protected int tilesSinceDifficultyIncrease;
	protected int lastSpawnedTileCount;
	
	protected void Start()
	{
		levelConstObject = new GameObject();
		levelConstObject.name = "LevelConstructor";
		
		levelConstScript = levelConstObject.AddComponent<LevelConstructor>();
		
		this.PlayerObject.transform.position = levelConstObject.transform.position = new Vector3(0,0,0);
		
		Debug.Log(levelConstObject);
		Debug.Log(levelConstScript);
		
		levelConstScript.XSpace = tileWidth;
		levelConstScript.YHeightDifference = 1;
		levelConstScript.DistanceInFront = distanceInFront;
		// With the player at the origin, YStartBottom is RoundToInt(0 - 3) = -3, so Update's fall
		// line sits at -13.
		levelConstScript.YStartBottom = Mathf.RoundToInt(this.PlayerObject.transform.position.y - 3);
		levelConstScript.CleanUpDistance = tileWidth*3;
		
		levelConstScript.tileSet1 = tileSet1;
		levelConstScript.tileSet2 = tileSet2;
		levelConstScript.tileSet3 = tileSet3;
		// With the defaults 20 and 5, the integer division gives 4 start tiles.
		levelConstScript.SpawnStartArea(Mathf.RoundToInt(distanceInFront/tileWidth),startTile);
		
		this.finishScreen.ShowTryAgainButton = true;
		
		levelConstScript.tilePositionChangeRatio = 0.1f;
		levelConstScript.tileSet2SpawnRatio = 0f;
		levelConstScript.tileSet3SpawnRatio = 0f;
		
		this.hud.showProgress = false;
		tilesUntilNewDifficulty = 2;
		achievIDdied50times = "ACHIEVEMENT_ID_DIED_50_TIMES";
	}
	
	protected override void StartMusic()
	{
		this.GlobalGameScript.SwitchMusic(MusicType.horstSurvival);
	}
	
	protected void Update()
	{
		base.Update();
		
		if(inGame && !paused)
		{
			levelConstScript.doSpawnTiles = true;
		
			if(this.PlayerObject.transform.position.y < levelConstScript.YStartBottom - 10)
				this.PlayerScript.Die("You fell into the bottomless abyss that is your life.");
			
			HandleDifficulty();
		}
	}
	
	public override void PlayerDies()
	{
		this.GlobalGameScript.GameData.TimesDiedInSurvivalMode += 1;
		this.GlobalGameScript.IncrementAchievement(achievIDdied50times, 1);
		this.GlobalGameScript.ReportScore(leaderboardID, points);
		
		base.PlayerDies();
	}
	
	protected override IEnumerator StartDeathSequence()
	{
		Time.timeScale = 0.5f;
		this.GlobalGameScript.SwitchMusic(MusicType.off);
		
		// WaitForSeconds counts scaled time, so 2 * 0.5 = 1 scaled second lasts about 2 real
		// seconds at half speed.
		yield return new WaitForSeconds(2 * Time.timeScale);
		
		finishScreen.FinishMessage = deathScreen.DeathMessage +"\n"+ finishMessage;
		finishScreen.Visible = true;
		
		Time.timeScale = minTimeScale;
	}
	
	protected void HandleDifficulty()
	{
		// Counts at most one new tile per frame, so several spawns in one frame are caught up over
		// the following frames.
		if(lastSpawnedTileCount < levelConstScript.TilesSpawned)
		{
			lastSpawnedTileCount++;
			tilesSinceDifficultyIncrease++;
		}
		
		if(tilesSinceDifficultyIncrease >= tilesUntilNewDifficulty)
		{
			// new difficulty
			levelConstScript.spawnNext = chillaxTile;
			
			// With the default difficulty of 1, this starts on the fourth increase. Each later
			// increase adds 0.25 to set 2's ratio until it reaches 0.5, then does the same for set
			// 3, after which the ratios stay put.
			if(difficulty > 3)
			{
				if(levelConstScript.tileSet2SpawnRatio < 0.5f)
					levelConstScript.tileSet2SpawnRatio += .25f;
				else if(levelConstScript.tileSet3SpawnRatio < 0.5f)
					levelConstScript.tileSet3SpawnRatio += .25f;
			}
			
			// Resetting to -1 lengthens each gap: the first increase comes after 2 tiles, the next
			// after 4 (from -1 to 3), then 5.
			tilesSinceDifficultyIncrease = -1;
			tilesUntilNewDifficulty++;
			difficulty++;
		}
	}
}
