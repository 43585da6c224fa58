// Stand-in for the Unity engine: the player loop (Host, the host's hooks), Time, Input, Screen, Debug, Application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> s_Objects = new List<GameObject>();
		internal static List<Object> s_Destroy = new List<Object>();
		static List<Coroutine> s_Routines = new List<Coroutine>();
		static Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static bool s_Down, s_Up, s_EndPhase;
		static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		static int s_Fixed;
		static string s_Persistent = Path.Combine(AppContext.BaseDirectory, "save");

		public static event Action Resetting;
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static string PersistentDataPath { get { return s_Persistent; } set { s_Persistent = value; PlayerPrefs.s_Data = null; } }
		public static SystemLanguage Language = (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English;
		public static bool QuitRequested;
		public static List<string> Played = new List<string>();
		public static List<string> Logs = new List<string>();
		public static List<string> AndroidCalls = new List<string>();
		public static List<GameObject> Roots { get { return s_Objects.FindAll(g => (object)g.transform.m_Parent == null); } }

		public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }
		internal static bool HasScene(string name) { return s_Scenes.ContainsKey(name); }
		internal static bool LoadScene(string name)
		{
			Action build;
			if (!s_Scenes.TryGetValue(name, out build)) return false;
			build();
			return true;
		}

		public static void Press(Vector3 screenPos) { Input.mousePosition = screenPos; s_Down = true; }
		public static void Move(Vector3 screenPos) { Input.mousePosition = screenPos; }
		public static void Release() { s_Up = true; }
		public static void PressKey(KeyCode key) { s_Keys.Add(key); }

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Ceiling(seconds * 60 - 1e-3); n > 0; n--) Step();
		}

		public static void Step()
		{
			if (s_Down) Input.s_Down = Input.s_Held = true;
			if (s_Up) { Input.s_Up = true; Input.s_Held = false; }
			Input.s_Keys.UnionWith(s_Keys);
			s_Down = s_Up = false;
			s_Keys.Clear();

			int frame = ++Time.frameCount;
			// Every frame lasts exactly 1/60 s here, so time is the frame count over 60; Unity's
			// times follow the real clock.
			Time.time = (float)(frame / 60.0);
			// Fixed steps catch up with frame time: 50 FixedUpdate calls per 60 frames, none in
			// frame 1 (0.017 s), one in frame 2 (0.033 s).
			while ((s_Fixed + 1) * 0.02 <= frame / 60.0 + 1e-9)
			{
				s_Fixed++;
				Time.deltaTime = 0.02f;
				Each("FixedUpdate");
			}
			Time.deltaTime = 1f / 60;
			for (bool any = true; any; )
			{
				any = false;
				foreach (MonoBehaviour b in All<MonoBehaviour>())
					if (!b.m_Started && Live(b)) { b.m_Started = any = true; Messages.Call(b, "Start"); }
			}
			Each("Update");
			foreach (Coroutine c in s_Routines.ToArray())
				if (!c.m_Stopped && !c.m_Finished && c.m_Frame < frame && (c.m_Kind == 0 || (c.m_Kind == 1 && Time.time >= c.m_At - 1e-5))) Resume(c);
			foreach (Animation a in All<Animation>()) if (a.m_Enabled && a.gameObject.activeInHierarchy) a.Tick();
			Each("LateUpdate");
			s_EndPhase = true;
			foreach (Coroutine c in s_Routines.ToArray())
				if (!c.m_Stopped && !c.m_Finished && c.m_Kind == 2 && c.m_Frame <= frame) Resume(c);
			s_EndPhase = false;
			while (s_Destroy.Count > 0)
			{
				Object[] d = s_Destroy.ToArray();
				s_Destroy.Clear();
				foreach (Object o in d) Kill(o);
			}
			Input.s_Down = Input.s_Up = false;
			Input.s_Keys.Clear();
		}

		// Ends every scene as the player does on exit: each object disabled, then destroyed.
		public static void EndScenes()
		{
			for (int i = 0; i < 5 && s_Objects.Count > 0; i++) foreach (GameObject go in Roots) Kill(go);
		}

		// Destroys every object at once, drops coroutines, input, time, logs; keeps scenes and folders.
		public static void Reset()
		{
			EndScenes();
			s_Objects.Clear();
			s_Destroy.Clear();
			s_Routines.Clear();
			s_Down = s_Up = false;
			s_Keys.Clear();
			Input.s_Down = Input.s_Up = Input.s_Held = false;
			Input.s_Keys.Clear();
			Input.mousePosition = Vector3.zero;
			Time.frameCount = s_Fixed = 0;
			Time.time = 0;
			Played.Clear();
			Logs.Clear();
			AndroidCalls.Clear();
			QuitRequested = false;
			if (Resetting != null) Resetting();
		}

		internal static List<T> All<T>() where T : Component
		{
			var r = new List<T>();
			foreach (GameObject go in s_Objects)
				foreach (Component c in go.m_Components)
					if (c is T t) r.Add(t);
			return r;
		}

		static bool Live(MonoBehaviour b) { return !b.m_Destroyed && b.m_Enabled && b.m_GameObject.activeInHierarchy; }

		static void Each(string message)
		{
			foreach (MonoBehaviour b in All<MonoBehaviour>()) if (b.m_Started && Live(b)) Messages.Call(b, message);
		}

		static void Kill(Object o)
		{
			if (o.m_Destroyed) return;
			if (o is GameObject go)
			{
				KillTree(go);
				if ((object)go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
			}
			else if (o is Component c)
			{
				if (c is Transform) return;
				if (c.m_GameObject.m_WasActive) c.Sleep(); else StopRoutines(c);
				if (c.m_Awoken) Messages.Call(c, "OnDestroy");
				c.m_GameObject.m_Components.Remove(c);
				c.m_Destroyed = true;
			}
			else o.m_Destroyed = true;
		}

		static void KillTree(GameObject go)
		{
			if (go.m_WasActive)
			{
				go.m_WasActive = false;
				foreach (Component c in go.m_Components.ToArray()) c.Sleep();
			}
			foreach (Transform ch in go.transform.m_Children.ToArray()) KillTree(ch.gameObject);
			foreach (Component c in go.m_Components.ToArray())
			{
				StopRoutines(c);
				if (c.m_Awoken) Messages.Call(c, "OnDestroy");
				c.m_Destroyed = true;
			}
			go.m_Destroyed = true;
			s_Objects.Remove(go);
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { m_Owner = owner, m_Routine = routine };
			s_Routines.Add(c);
			Resume(c);
			return c;
		}

		internal static void StopRoutines(Component owner)
		{
			foreach (Coroutine c in s_Routines.ToArray())
				if (ReferenceEquals(c.m_Owner, owner)) { c.m_Stopped = true; s_Routines.Remove(c); }
		}

		static void Resume(Coroutine c)
		{
			bool more;
			try { more = c.m_Routine.MoveNext(); }
			catch (Exception e) { Debug.LogError(e.ToString()); more = false; }
			if (c.m_Stopped) return;
			if (!more)
			{
				c.m_Finished = true;
				s_Routines.Remove(c);
				foreach (Coroutine w in s_Routines.ToArray())
					if (w.m_Kind == 3 && w.m_Wait == c && !w.m_Stopped && !w.m_Finished) Resume(w);
				return;
			}
			object y = c.m_Routine.Current;
			c.m_Frame = Time.frameCount;
			c.m_Kind = 0;
			if (y is WaitForSeconds ws) { c.m_Kind = 1; c.m_At = Time.time + ws.m_Seconds; }
			else if (y is WaitForEndOfFrame) { c.m_Kind = 2; c.m_Frame += s_EndPhase ? 1 : 0; }
			else if (y is Coroutine || y is IEnumerator)
			{
				c.m_Wait = y as Coroutine ?? c.m_Owner.StartCoroutine((IEnumerator)y);
				if (c.m_Wait != null && !c.m_Wait.m_Finished) c.m_Kind = 3;
			}
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = 1f / 60;
		/// <summary>
		/// Fixed at 0.02 and read-only; Unity lets scripts set it.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static int frameCount { get; internal set; }
	}

	public static class Input
	{
		internal static bool s_Down, s_Up, s_Held;
		internal static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// Only the left button (0) exists; buttons 1 and 2 always read false, unlike Unity.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
		public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
		public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }
	}

	public static class Screen
	{
		/// <summary>
		/// 640 by 960 unless a test sets them; in Unity these are read-only and come from the
		/// display.
		/// </summary>
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 960;
	}

	public static class Debug
	{
		public static void Log(object message) { Write(message, ""); }
		public static void LogWarning(object message) { Write(message, "Warning: "); }
		public static void LogError(object message) { Write(message, "Error: "); }

		static void Write(object message, string kind)
		{
			string s = message == null ? "Null" : message.ToString();
			Host.Logs.Add(s);
			Console.Error.WriteLine(kind + s);
		}
	}

	public static class Application
	{
		/// <summary>
		/// The program's folder; in Unity this is the Assets folder in the editor or the player's
		/// data folder.
		/// </summary>
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
		public static string persistentDataPath { get { Directory.CreateDirectory(Host.PersistentDataPath); return Host.PersistentDataPath; } }
		public static SystemLanguage systemLanguage { get { return Host.Language; } }
		/// <summary>
		/// Only raises Host.QuitRequested; frames go on as long as the host steps them.
		/// </summary>
		public static void Quit() { Host.QuitRequested = true; }
		/// <summary>
		/// True only for scenes given to Host.RegisterScene, not Unity's build list.
		/// </summary>
		public static bool CanStreamedLevelBeLoaded(string levelName) { return Host.HasScene(levelName); }
		public static void LoadLevelAdditive(string name)
		{
			// Builds the scene within this call, where Unity adds it at the next frame.
			if (!Host.LoadScene(name)) Debug.LogError("Scene '" + name + "' is not in this build");
		}
	}
}
