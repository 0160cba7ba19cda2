using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the example's host with its own saved-game folder and keeps what the engine prints.
/// </summary>
public class Game : IDisposable
{
	public readonly List<string> Output = new List<string>();
	public readonly string DataPath = Path.Combine(Path.GetTempPath(), "runner-test-" + Guid.NewGuid());
	public Host Host;

	public Game()
	{
		Application.persistentDataPath = DataPath;
		Engine.Print = Output.Add;
		Host = new Host();
	}

	/// <summary>A later launch with the same saved data.</summary>
	public void Relaunch()
	{
		Output.Clear();
		Application.persistentDataPath = DataPath;
		Host = new Host();
	}

	public Game Run(params string[] commands)
	{
		foreach (string command in commands) Host.Run(command);
		return this;
	}

	public GameData Data { get { return GameLogicObject.globalGameScript.GameData; } }

	public bool Shows(string text) { return Engine.DrawList.Any(c => c.text != null && c.text.Contains(text)); }

	public bool Printed(string text) { return Output.Any(l => l.Contains(text)); }

	/// <summary>The clip of the music source that is playing.</summary>
	public string Music
	{
		get
		{
			foreach (AudioSource source in GameObject.Find("GlobalGameScript").GetComponents(typeof(AudioSource)))
			{
				if (source.isPlaying) return source.clip.name;
			}
			return null;
		}
	}

	public T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	/// <summary>From a fresh launch through startup and intro to the main menu.</summary>
	public Game ToMainMenu(string answer = "Never!")
	{
		return Run("frames 80", "press " + answer, "frames 70", "click 400 240", "frames 250", "click 400 240", "frames 70", "click 400 240", "frames 80");
	}

	/// <summary>Taps each 3D menu button in turn, waiting until the camera has reached the next screen.</summary>
	public Game Tap(params string[] buttons)
	{
		foreach (string button in buttons) Run("tap " + button, "frames 120");
		return this;
	}

	public string Focus { get { return Find<MenuCamera>("MainCamera").FocusGameObject.name; } }

	/// <summary>From the main menu into a story world, played until the level has loaded and started.</summary>
	public Game ToWorld(int world)
	{
		return Tap("Home_Story").Run("tap Story_World_1-" + world, "frames 30");
	}

	public void Dispose()
	{
		Engine.Print = Console.WriteLine;
		if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
	}
}
