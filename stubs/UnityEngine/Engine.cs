// Stand-in for the Unity engine: the player loop that the host drives. It calls messages by name, steps
// physics, runs coroutines, draws the GUI, destroys objects at frame end and loads scenes through the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static List<GameObject> scene = new List<GameObject>();
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static bool buildingPrefab, quit;
		internal static string pendingLevel;

		static readonly Dictionary<Tuple<Type, string>, MethodInfo> messages = new Dictionary<Tuple<Type, string>, MethodInfo>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<MonoBehaviour> held;
		static float fixedAccumulator;

		/// <summary>Where the engine's output goes: log lines, level loads, opened addresses and service calls.</summary>
		public static Action<string> Print = Console.WriteLine;

		/// <summary>Builds the named scene; the host sets it.</summary>
		public static Action<string> SceneBuilder;

		/// <summary>Last frame's GUI calls, in the order they were made.</summary>
		public static List<DrawCall> DrawList = new List<DrawCall>();

		public static bool QuitRequested { get { return quit; } }
		public static IEnumerable<GameObject> Objects { get { return scene.ToArray(); } }

		/// <summary>Sets everything back to an empty engine, as at program start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in scene.ToArray()) DestroyNow(go);
			prefabs.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			pendingLevel = null;
			quit = false;
			fixedAccumulator = 0;
			Time.scale = 1;
			Time.frameCount = 0;
			Input.keys.Clear();
			Input.lastKeys.Clear();
			Input.mouse = Input.lastMouse = false;
			AudioListener.volume = 1;
			Social.localUser = new LocalUser();
			DrawList = new List<DrawCall>();
		}

		public static void SetKey(KeyCode key, bool down)
		{
			if (down) Input.keys.Add(key); else Input.keys.Remove(key);
		}

		/// <summary>Mouse button 0 at a screen point (y up, as Input.mousePosition).</summary>
		public static void SetMouse(bool down, Vector3 screenPoint)
		{
			Input.mouse = down;
			Input.mousePosition = screenPoint;
		}

		/// <summary>Builds a prefab out of the scene and registers it under its resource path.</summary>
		public static GameObject Prefab(string path, Func<GameObject> build)
		{
			buildingPrefab = true;
			try { return prefabs[path] = build(); }
			finally { buildingPrefab = false; }
		}

		/// <summary>Destroys all but the kept objects and has the host build the scene; Awake waits until it stands.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in scene.ToArray())
			{
				if (!go.destroyed && !go.transform.root.gameObject.keepOnLoad) DestroyNow(go);
			}
			Application.loadedLevelName = name;
			Print("LoadLevel " + name);
			List<MonoBehaviour> awaking = held = new List<MonoBehaviour>();
			try { SceneBuilder(name); }
			finally { held = null; }
			foreach (MonoBehaviour b in awaking) Call(b, "Awake", null);
		}

		public static void Frame()
		{
			Time.frameCount++;
			RunStarts();
			fixedAccumulator += Time.frameTime * Time.scale;
			while (fixedAccumulator >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				try
				{
					Broadcast("FixedUpdate");
					RunStarts();
					Physics.Step(Time.fixedDeltaTime);
				}
				finally { Time.inFixedStep = false; }
			}
			Broadcast("Update");
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.frame == Time.frameCount) continue;
				c.wait -= Time.deltaTime;
				if (c.wait <= 1e-9) Step(c);
			}
			foreach (GameObject go in scene.ToArray())
			{
				Animation a = go.GetComponent<Animation>();
				if (a != null) a.Advance(Time.deltaTime);
			}
			Broadcast("LateUpdate");
			// OnGUI runs once per frame here, with a single simulated click; Unity calls it
			// several times a frame, once for each event such as layout, repaint and mouse input.
			RunGUI();
			Input.lastKeys = new HashSet<KeyCode>(Input.keys);
			Input.lastMouse = Input.mouse;
			RunDestroys();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadScene(level);
			}
		}

		static List<MonoBehaviour> Behaviours(bool started)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in scene.ToArray())
			{
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && b.enabled && !b.destroyed && b.started == started) list.Add(b);
				}
			}
			return list;
		}

		static void RunStarts()
		{
			for (List<MonoBehaviour> list = Behaviours(false); list.Count > 0; list = Behaviours(false))
			{
				foreach (MonoBehaviour b in list)
				{
					b.started = true;
					Call(b, "Start", null);
				}
			}
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in Behaviours(true))
			{
				if (b.enabled && b.gameObject) Call(b, message, null);
			}
		}

		static void RunGUI()
		{
			GUI.calls = new List<DrawCall>();
			GUI.clickPending = Input.mouse && !Input.lastMouse;
			GUI.clickPoint = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			List<MonoBehaviour> list = Behaviours(true).FindAll(b => FindMessage(b.GetType(), "OnGUI") != null);
			List<MonoBehaviour> ordered = new List<MonoBehaviour>();
			foreach (MonoBehaviour b in list)
			{
				int i = ordered.FindIndex(o => o.guiDepth > b.guiDepth);
				ordered.Insert(i < 0 ? ordered.Count : i, b);
			}
			foreach (MonoBehaviour b in ordered)
			{
				GUI.depth = b.guiDepth;
				Call(b, "OnGUI", null);
				b.guiDepth = GUI.depth;
			}
			DrawList = GUI.calls;
		}

		static void RunDestroys()
		{
			KeyValuePair<Object, float>[] queue = destroyQueue.ToArray();
			destroyQueue.Clear();
			foreach (KeyValuePair<Object, float> entry in queue)
			{
				if (entry.Value <= 0) DestroyNow(entry.Key);
				else destroyQueue.Add(new KeyValuePair<Object, float>(entry.Key, entry.Value - Time.deltaTime));
			}
		}

		static void DestroyNow(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				obj.destroyed = true;
				((Component)obj).gameObject.components.Remove((Component)obj);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
			scene.Remove(go);
		}

		internal static MethodInfo FindMessage(Type type, string name)
		{
			Tuple<Type, string> key = Tuple.Create(type, name);
			MethodInfo found;
			if (messages.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = Array.Find(t.GetMethods(Members), m => m.Name == name);
			}
			return messages[key] = found;
		}

		/// <summary>Calls a message on the most derived declaration; an exception is printed, as Unity logs it, and play goes on.</summary>
		internal static void Call(MonoBehaviour b, string message, object arg)
		{
			MethodInfo m = FindMessage(b.GetType(), message);
			if (m == null) return;
			try
			{
				m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				PrintException(e.InnerException);
			}
		}

		static void PrintException(Exception e)
		{
			string at = (e.StackTrace ?? "").Split('\n')[0].Trim();
			Print(e.GetType().Name + ": " + e.Message + " " + at);
		}

		internal static void Send(GameObject go, string message, object arg)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.destroyed) Call(b, message, arg);
			}
		}

		internal static void Awaken(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || !c.gameObject.inScene) return;
			if (held != null) held.Add(b); else Call(b, "Awake", null);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			bool more = false;
			if (c.owner && c.owner.gameObject)
			{
				try { more = c.routine.MoveNext(); }
				catch (Exception e) { PrintException(e); }
			}
			if (!more)
			{
				coroutines.Remove(c);
				return;
			}
			WaitForSeconds w = c.routine.Current as WaitForSeconds;
			// Any yield other than WaitForSeconds, a nested Coroutine included, resumes on the
			// next frame; Unity waits for a yielded Coroutine to finish first.
			c.wait = w == null ? 0 : w.seconds;
			c.frame = Time.frameCount;
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null) return t;
			}
			return null;
		}

		/// <summary>Like Unity's serializer, a new script's null public arrays become empty and null public strings "".</summary>
		internal static void SerializerDefaults(Component c)
		{
			if (!(c is MonoBehaviour)) return;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.FieldType.IsArray && f.GetValue(c) == null) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				if (f.FieldType == typeof(string) && f.GetValue(c) == null) f.SetValue(c, "");
			}
		}

		/// <summary>Clones a game object with its children: engine components copy their settings, scripts get a
		/// fresh instance with serialized fields copied, references inside the clone pointing at the clone.</summary>
		internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (!(pair.Key is MonoBehaviour)) continue;
				for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(Members))
					{
						if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
						object value = f.GetValue(pair.Key);
						Object inside;
						if (value is Object && map.TryGetValue((Object)value, out inside)) value = inside;
						// The field value is assigned as it is, so arrays and other references are
						// shared with the original, while Unity gives a clone its own copies of
						// serialized arrays.
						f.SetValue(pair.Value, value);
					}
				}
			}
			foreach (Object clone in map.Values)
			{
				if (clone is MonoBehaviour) Awaken((Component)clone);
			}
			return original is GameObject ? copy : map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			map[source] = copy;
			foreach (Component c in source.components)
			{
				Component clone = c is Transform ? copy.transform : (Component)Activator.CreateInstance(c.GetType(), true);
				if (!(c is Transform))
				{
					clone.gameObject = copy;
					copy.components.Add(clone);
				}
				c.CopyTo(clone);
				map[c] = clone;
			}
			foreach (Transform child in source.transform.children)
			{
				CloneTree(child.gameObject, map).transform.parent = copy.transform;
				((Transform)map[child]).localPosition = child.localPosition;
				((Transform)map[child]).localRotation = child.localRotation;
			}
			return copy;
		}
	}
}
