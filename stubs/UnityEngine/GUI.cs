// Stand-in for the Unity engine: the immediate-mode GUI as a draw list with clicks, the screen and input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>One recorded GUI call of a frame.</summary>
	public class DrawCall
	{
		public string kind, text, texture;
		public Rect rect;
		public int depth;

		public override string ToString()
		{
			return string.Format("{0,-12} {1,-22} depth {2,3}  {3}", kind, rect, depth, texture ?? (text ?? "").Replace("\n", " | "));
		}
	}

	public class GUIStyleState
	{
		public Color textColor = Color.white;
	}

	public class GUIStyle
	{
		public int fontSize;
		public TextAnchor alignment = TextAnchor.MiddleCenter;
		public GUIStyleState normal = new GUIStyleState();

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			fontSize = other.fontSize;
			alignment = other.alignment;
			normal = new GUIStyleState { textColor = other.normal.textColor };
		}
	}

	public class GUISkin : Object
	{
		public GUIStyle box = new GUIStyle();
	}

	public static class GUI
	{
		static GUISkin current = new GUISkin();
		internal static List<DrawCall> calls = new List<DrawCall>();
		internal static bool clickPending;
		internal static Vector2 clickPoint;

		public static int depth;

		/// <summary>Setting null gives the default skin.</summary>
		public static GUISkin skin { get { return current; } set { current = value ?? new GUISkin(); } }

		static void Record(string kind, Rect rect, string text, Texture texture)
		{
			calls.Add(new DrawCall { kind = kind, rect = rect, text = text, texture = kind != "Texture" ? null : texture == null ? "(no texture)" : texture.name, depth = depth });
		}

		public static void Box(Rect position, string text) { Record("Box", position, text, null); }
		/// <summary>
		/// The style is ignored here, unlike Unity, which draws the box with it.
		/// </summary>
		public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, text, null); }

		/// <summary>True on the frame the mouse goes down inside it, for the first button that holds the point.</summary>
		public static bool Button(Rect position, string text)
		{
			Record("Button", position, text, null);
			if (clickPending && position.Contains(clickPoint))
			{
				clickPending = false;
				return true;
			}
			return false;
		}

		public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, null, image); }
		/// <summary>
		/// The scale mode is ignored here, unlike Unity, which fits the image to the rectangle by
		/// it.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Record("Texture", position, null, image); }
		/// <summary>
		/// The texture coordinates are ignored here, unlike Unity, which draws only that part of
		/// the image.
		/// </summary>
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { Record("Texture", position, null, image); }
	}

	public static class Screen
	{
		public static int width = 800, height = 480;
	}

	public struct Touch
	{
		public Vector2 position;
		public int fingerId;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		internal static bool mouse, lastMouse;

		public static Vector3 mousePosition;

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && lastKeys.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && mouse; }
		public static bool anyKey { get { return keys.Count > 0 || mouse; } }
		/// <summary>
		/// Always zero here, unlike Unity on a touch device, which counts the fingers on the
		/// screen.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
	}
}
