// Stand-in for the Unity engine: time, logging, the application, saved preferences, resources,
// sign-in and achievements (always signed in, every call printed) and web requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public static class Time
	{
		internal static float scale = 1;
		internal static bool inFixedStep;

		public const float frameTime = 1f / 60f;

		public static float fixedDeltaTime = 0.02f;
		public static int frameCount;

		public static float timeScale { get { return scale; } set { scale = value; } }
		/// <summary>
		/// A frame is a fixed 1/60 s scaled by timeScale, not a measured time as in Unity. Inside a
		/// fixed step it gives fixedDeltaTime, as Unity does in FixedUpdate.
		/// </summary>
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameTime * scale; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// Draws nothing, unlike Unity, which shows the ray in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public static class Application
	{
		static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "runner-game");

		public static string loadedLevelName = "";

		/// <summary>Where PlayerPrefs keeps its file; the host or a test may point it elsewhere.</summary>
		public static string persistentDataPath { get { return dataPath; } set { dataPath = value; PlayerPrefs.Load(); } }

		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void Quit() { Engine.Print("Application.Quit"); Engine.quit = true; }
		public static void OpenURL(string url) { Engine.Print("OpenURL " + url); }

		/// <summary>Writes a blank 1x1 PNG under the file name.</summary>
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
			Engine.Print("Screenshot " + filename);
		}
	}

	/// <summary>Kept in a file under Application.persistentDataPath; every set is written at once.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Load()
		{
			values = new Dictionary<string, string>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
			}
		}

		static string Get(string key)
		{
			if (values == null) Load();
			string v;
			return values.TryGetValue(key, out v) ? v : null;
		}

		static void Set(string key, string value)
		{
			if (values == null) Load();
			if (value == null) values.Remove(key); else values[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in values) lines.Add(Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value));
			File.WriteAllLines(FilePath, lines);
		}

		public static int GetInt(string key, int defaultValue) { string v = Get(key); return v == null ? defaultValue : int.Parse(v); }
		public static float GetFloat(string key, float defaultValue) { string v = Get(key); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue) { return Get(key) ?? defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static void DeleteKey(string key) { Set(key, null); }
	}

	/// <summary>Prefabs that the host registered, else the placeholder files under Resources/ beside the program.</summary>
	public static class Resources
	{
		public static Object Load(string path)
		{
			GameObject prefab;
			if (Engine.prefabs.TryGetValue(path, out prefab)) return prefab;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (File.Exists(file + ".wav")) return new AudioClip { name = path };
			if (!File.Exists(file + ".png")) return null;
			byte[] png = File.ReadAllBytes(file + ".png");
			return new Texture2D { name = path, width = BigEndian(png, 16), height = BigEndian(png, 20) };
		}

		static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }
	}

	public class LocalUser
	{
		public bool authenticated { get; internal set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Engine.Print("Social: signed in");
			callback(true);
		}
	}

	/// <summary>Sign-in always succeeds; reports and "show UI" calls are printed.</summary>
	public static class Social
	{
		public static LocalUser localUser = new LocalUser();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Engine.Print("Social: ReportProgress " + achievementID + " " + progress);
			callback(true);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Engine.Print("Social: ReportScore " + board + " " + score);
			callback(true);
		}

		public static void ShowAchievementsUI() { Engine.Print("Social: ShowAchievementsUI"); }
		public static void ShowLeaderboardUI() { Engine.Print("Social: ShowLeaderboardUI"); }
	}

	/// <summary>A real HTTP GET to the address, waited for briefly; its outcome is printed.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };

		/// <summary>
		/// The constructor blocks until the reply or the three-second timeout and keeps no body.
		/// Unity's WWW loads in the background and offers the text and bytes.
		/// </summary>
		public WWW(string url)
		{
			Engine.Print("WWW GET " + url);
			try
			{
				HttpResponseMessage response = client.GetAsync(url).Result;
				Engine.Print("WWW " + (int)response.StatusCode);
			}
			catch (Exception e)
			{
				Engine.Print("WWW error: " + (e.InnerException ?? e).Message);
			}
		}

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}
}

namespace GooglePlayGames
{
	/// <summary>Stand-in for the sign-in platform's own calls that Social lacks; each call is printed.</summary>
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance = new PlayGamesPlatform();

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			UnityEngine.Engine.Print("Social: IncrementAchievement " + achievementID + " " + steps);
			callback(true);
		}

		public void ShowLeaderboardUI(string leaderboardID) { UnityEngine.Engine.Print("Social: ShowLeaderboardUI " + leaderboardID); }
	}
}
