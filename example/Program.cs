/*
 * Drives the game from text commands. Main hands each line to Run, which turns the first word into
 * mouse or key state set through Engine and then advances frames, so an input is held for a set
 * number of frames and released for one more. The constructor must run first: it resets the
 * engine, registers the scenes and loads the startup scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Reads typed commands, one a line, from standard input or from the file named as the argument,
/// and does the engine's part: frames, input, and printing what the engine shows.
/// </summary>
public class Host
{
	public static void Main(string[] args)
	{
		Host host = new Host();
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		// The loop ends at the end of input, or when Run returns false after quit or an engine
		// quit request.
		for (string line = input.ReadLine(); line != null && host.Run(line); line = input.ReadLine()) { }
	}

	public Host()
	{
		// Reset clears the prefab table, so Register, which rebuilds the prefabs and sets the
		// scene builder, must follow it and precede LoadScene.
		Engine.Reset();
		Scenes.Register();
		Engine.LoadScene("startup");
	}

	/// <summary>Runs one command; false once the program is to end.</summary>
	public bool Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2);
		string rest = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "": break;
			case "frames": Frames(int.Parse(rest)); break;
			case "click": Click(rest); break;
			case "press": Press(rest); break;
			case "tap": Tap(rest, 2); break;
			// The frame count is the last word and the name is everything before it, so "hold
			// Player 10" becomes Tap("Player", 10); with no space, LastIndexOf gives -1 and
			// Substring throws.
			case "hold": Tap(rest.Substring(0, rest.LastIndexOf(' ')), int.Parse(rest.Substring(rest.LastIndexOf(' ') + 1))); break;
			case "key": Key(rest, 2); break;
			case "holdkey": Key(rest.Split(' ')[0], int.Parse(rest.Split(' ')[1])); break;
			case "screen": foreach (DrawCall call in Engine.DrawList) Engine.Print("  " + call); break;
			case "objects": Objects(); break;
			case "quit": return false;
			default: Engine.Print("unknown command: " + line); break;
		}
		return !Engine.QuitRequested;
	}

	public void Frames(int count)
	{
		for (int i = 0; i < count && !Engine.QuitRequested; i++) Engine.Frame();
	}

	/// <summary>Holds mouse button 0 at a screen point (y up) for the frames, then lets go for one frame.</summary>
	void Mouse(Vector3 screenPoint, int frames)
	{
		Engine.SetMouse(true, screenPoint);
		Frames(frames);
		Engine.SetMouse(false, screenPoint);
		Frames(1);
	}

	void Click(string point)
	{
		string[] xy = point.Split(' ');
		// Command coordinates count y from the top, as the draw list does; with a screen 600 high,
		// "click 100 50" presses at (100, 550) in y-up mouse space.
		Mouse(new Vector3(float.Parse(xy[0]), Screen.height - float.Parse(xy[1]), 0), 2);
	}

	void Press(string text)
	{
		// The last matching call is the one drawn latest; texture calls are skipped, so only
		// labelled controls match.
		DrawCall call = Engine.DrawList.LastOrDefault(c => c.kind != "Texture" && c.text != null && c.text.Trim() == text);
		if (call == null)
		{
			Engine.Print("press: no \"" + text + "\" on screen");
			return;
		}
		Mouse(new Vector3(call.rect.center.x, Screen.height - call.rect.center.y, 0), 2);
	}

	void Tap(string name, int frames)
	{
		GameObject target = GameObject.Find(name);
		if (target == null)
		{
			Engine.Print("tap: no object " + name);
			return;
		}
		// WorldToScreenPoint already gives y up, so this needs no flip, unlike Click and Press.
		Mouse(Camera.main.WorldToScreenPoint(target.transform.position), frames);
	}

	void Key(string name, int frames)
	{
		KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), name);
		Engine.SetKey(key, true);
		Frames(frames);
		Engine.SetKey(key, false);
		Frames(1);
	}

	void Objects()
	{
		foreach (GameObject go in Engine.Objects)
		{
			List<string> parts = new List<string>();
			foreach (Component c in go.GetComponents(typeof(Component)))
			{
				TextMesh text = c as TextMesh;
				AudioSource audio = c as AudioSource;
				parts.Add(text != null ? "TextMesh \"" + text.text + "\"" : audio != null && audio.isPlaying && audio.clip != null ? "AudioSource playing " + audio.clip.name : c.GetType().Name);
			}
			// Every object has a Transform, so that entry is dropped from the listing.
			Engine.Print("  " + go.name + " " + go.transform.position + " " + string.Join(", ", parts.Where(p => p != "Transform")));
		}
	}
}
