using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The saved game. Every value lives in PlayerPrefs, so each set is kept and outlives the program.
/// </summary>
public class GameData
{
	protected const int maxAbilityLevel = 3;
	
	#region Flags
	public bool StartUpComplete
	{
		get{return GetFlag("StartUpComplete");}
		set{SetFlag("StartUpComplete", value);}
	}
	
	public bool IsSocialUser
	{
		get{return GetFlag("IsSocialUser");}
		set{SetFlag("IsSocialUser", value);}
	}
	
	public bool HasSeenSurvivalModeWarning
	{
		get{return GetFlag("HasSeenSurvivalModeWarning");}
		set{SetFlag("HasSeenSurvivalModeWarning", value);}
	}
	
	public bool HasRatedApp
	{
		get{return GetFlag("HasRatedApp");}
		set{SetFlag("HasRatedApp", value);}
	}
	#endregion
	
	#region Player
	public int Energy
	{
		get{return PlayerPrefs.GetInt("Energy", MaxEnergy);}
		set{PlayerPrefs.SetInt("Energy", value);}
	}
	
	public int MaxEnergy
	{
		get{return PlayerPrefs.GetInt("MaxEnergy", 5);}
		set{PlayerPrefs.SetInt("MaxEnergy", value);}
	}
	
	/// <summary>
	/// An index into Player's weapons; 0 is none.
	/// </summary>
	public int Weapon
	{
		get{return PlayerPrefs.GetInt("Weapon", 0);}
		set{PlayerPrefs.SetInt("Weapon", value);}
	}
	
	public int AbilityPointsToSpend
	{
		get{return PlayerPrefs.GetInt("AbilityPointsToSpend", 0);}
		set{PlayerPrefs.SetInt("AbilityPointsToSpend", value);}
	}
	
	public int JumpForce
	{
		get{return PlayerPrefs.GetInt("JumpForce", 1);}
		set{PlayerPrefs.SetInt("JumpForce", Mathf.Min(value, maxAbilityLevel));}
	}
	
	public int TopSpeed
	{
		get{return PlayerPrefs.GetInt("TopSpeed", 1);}
		set{PlayerPrefs.SetInt("TopSpeed", Mathf.Min(value, maxAbilityLevel));}
	}
	
	public int ShootFrequency
	{
		get{return PlayerPrefs.GetInt("ShootFrequency", 1);}
		set{PlayerPrefs.SetInt("ShootFrequency", Mathf.Min(value, maxAbilityLevel));}
	}
	#endregion
	
	#region Progress
	public int XP
	{
		get{return PlayerPrefs.GetInt("XP", 0);}
		set{PlayerPrefs.SetInt("XP", value);}
	}
	
	public int Level
	{
		get{return PlayerPrefs.GetInt("Level", 1);}
		set{PlayerPrefs.SetInt("Level", value);}
	}
	
	/// <summary>
	/// Grows with the square of the level: 100 XP for level 2, 400 for level 3, and so on.
	/// </summary>
	public int NextLevelXP
	{
		get{return Level * Level * 100;}
	}
	
	/// <summary>
	/// Every ability point there is: one per level above 1, until each ability is at its maximum.
	/// </summary>
	public int MaxLevel
	{
		get{return 1 + 3 * (maxAbilityLevel - 1);}
	}
	
	public float TotalPlayTime
	{
		get{return PlayerPrefs.GetFloat("TotalPlayTime", 0);}
		set{PlayerPrefs.SetFloat("TotalPlayTime", value);}
	}
	
	public int TimesDiedInSurvivalMode
	{
		get{return PlayerPrefs.GetInt("TimesDiedInSurvivalMode", 0);}
		set{PlayerPrefs.SetInt("TimesDiedInSurvivalMode", value);}
	}
	
	public int Stage
	{
		get{return PlayerPrefs.GetInt("Stage", 1);}
		set{PlayerPrefs.SetInt("Stage", value);}
	}
	
	/// <summary>
	/// Raises the stage to at least the given one; it is never lowered.
	/// </summary>
	public void RaiseStageTo(int stage)
	{
		Stage = Mathf.Max(Stage, stage);
	}
	#endregion
	
	#region Stats
	protected List<string> StatNames
	{
		get
		{
			string names = PlayerPrefs.GetString("StatNames", string.Empty);
			return names == string.Empty ? new List<string>() : new List<string>(names.Split('\n'));
		}
	}
	
	public Dictionary<string, int> Stats
	{
		get
		{
			Dictionary<string, int> stats = new Dictionary<string, int>();
			foreach(string name in StatNames)
			{
				stats[name] = PlayerPrefs.GetInt("Stat_" + name, 0);
			}
			return stats;
		}
	}
	
	public void RaiseStat(string name)
	{
		RaiseStat(name, 1);
	}
	
	public void RaiseStat(string name, int amount)
	{
		List<string> names = StatNames;
		if(!names.Contains(name))
		{
			names.Add(name);
			PlayerPrefs.SetString("StatNames", string.Join("\n", names.ToArray()));
		}
		PlayerPrefs.SetInt("Stat_" + name, PlayerPrefs.GetInt("Stat_" + name, 0) + amount);
	}
	#endregion
	
	/// <summary>
	/// Sets the saved game back to its defaults. The answers of the first run (sign-in, rating) stay.
	/// </summary>
	public void Reset()
	{
		foreach(string name in StatNames)
		{
			PlayerPrefs.DeleteKey("Stat_" + name);
		}
		foreach(string key in new string[]{"StatNames", "HasSeenSurvivalModeWarning", "Energy", "MaxEnergy", "Weapon", "AbilityPointsToSpend",
			"JumpForce", "TopSpeed", "ShootFrequency", "XP", "Level", "TotalPlayTime", "TimesDiedInSurvivalMode", "Stage"})
		{
			PlayerPrefs.DeleteKey(key);
		}
	}
	
	protected bool GetFlag(string key)
	{
		return PlayerPrefs.GetInt(key, 0) == 1;
	}
	
	protected void SetFlag(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
}
