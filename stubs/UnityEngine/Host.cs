// A plain stand-in for the Unity engine: the host loop (scenes, prefabs, frames), Time, Application,
// Resources, Screen and Debug. Host is the stand-in's own small API for the start program and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		internal static readonly List<Object> pendingDestroys = new List<Object>();
		internal static readonly List<KeyValuePair<float, Object>> timedDestroys = new List<KeyValuePair<float, Object>>();
		internal static int pendingLevel = -1;
		public static bool quitRequested;
		/// <summary>Real seconds one frame takes (before Time.timeScale).</summary>
		public static float frameTime = 0.02f;
		static float fixedAccumulator;

		public static void RegisterScene(int index, string name, Action builder) { scenes[index] = new KeyValuePair<string, Action>(name, builder); }
		public static void RegisterPrefab(string path, Func<GameObject> builder) { prefabs[path] = builder; }
		internal static Object LoadPrefab(string path)
		{
			Func<GameObject> b;
			if (!prefabs.TryGetValue(path, out b)) return null;
			return new GameObject(path.Substring(path.LastIndexOf('/') + 1), b);
		}

		/// <summary>Clears every object, input and record; the next scene starts from nothing.</summary>
		public static void Reset()
		{
			foreach (GameObject g in GameObject.all.ToArray()) g.DestroyNow();
			GameObject.all.Clear();
			pendingDestroys.Clear(); timedDestroys.Clear(); pendingLevel = -1; quitRequested = false;
			Time.Reset(); Input.Reset(); GUI.Reset(); Physics.Reset(); Debug.logged.Clear(); exceptions.Clear();
			fixedAccumulator = 0f;
			Random.seed = 0;
			RenderSettings.Reset();
			QualitySettings.currentLevel = QualityLevel.Fantastic;
		}

		public static void LoadScene(int index)
		{
			KeyValuePair<string, Action> scene;
			if (!scenes.TryGetValue(index, out scene)) { Debug.LogError("Level '" + index + "' couldn't be loaded because it has not been added to the build settings."); return; }
			foreach (GameObject g in GameObject.all.ToArray())
				if (!g.keepOnLoad && g.transform.parent == null) g.DestroyNow();
			Physics.Reset();
			Application.loadedLevel = index;
			Application.loadedLevelName = scene.Key;
			Time.timeSinceLevelLoad = 0f;
			Build(scene.Value);
		}

		/// <summary>The exceptions the scripts threw (each was logged and the frame went on).</summary>
		public static readonly List<Exception> exceptions = new List<Exception>();

		internal static int building;
		internal static readonly List<Component> built = new List<Component>();
		/// <summary>Runs a scene or prefab builder; like a loaded scene, its components wake (Awake, OnEnable) once all of it stands.</summary>
		public static void Build(Action builder)
		{
			building++;
			try { builder(); }
			finally { building--; }
			if (building > 0) return;
			Component[] all = built.ToArray();
			built.Clear();
			int queued = pendingDestroys.Count;
			foreach (Component c in all) if (!c.destroyed && c.gameObject.isActive) Enable(c);
			// What waking destroys is gone before the first frame, so such a component never starts.
			foreach (Object o in pendingDestroys.GetRange(queued, pendingDestroys.Count - queued)) o.DestroyNow();
			pendingDestroys.RemoveRange(queued, pendingDestroys.Count - queued);
		}
		internal static void Enable(Component c)
		{
			if (!c.gameObject.isActive) return;
			Awaken(c);
			Behaviour b = c as Behaviour;
			if (b == null || b.enabled) Call(c, "OnEnable");
		}

		/// <summary>Runs n frames: Start, FixedUpdate and physics, Update, coroutines, LateUpdate, OnGUI, destroys, level load.</summary>
		public static void Step(int n = 1)
		{
			for (int i = 0; i < n && !quitRequested; i++) Frame();
		}

		/// <summary>A left (0) or right (1) click at a GUI point (top-left origin): pressed for one frame, then released.</summary>
		public static void Click(float x, float y, int button = 0)
		{
			Input.SetMousePosition(x, y);
			Input.SetMouseButton(button, true);
			Step(1);
			Input.SetMouseButton(button, false);
			Step(1);
		}
		/// <summary>Clicks the middle of the control that drew this text or has this tooltip in the last frame
		/// (a SelectionGrid's cell by its text); false when none did.</summary>
		public static bool ClickOn(string text)
		{
			DrawnControl found = null;
			Rect r = new Rect();
			foreach (DrawnControl c in GUI.lastFrame)
			{
				if (c.kind == "SelectionGrid" && c.columns > 0)
				{
					int i = Array.IndexOf(c.text.Split(new[] { " | " }, StringSplitOptions.None), text);
					if (i < 0) continue;
					int rows = (c.count + c.columns - 1) / c.columns;
					float w = c.rect.width / c.columns, h = c.rect.height / rows;
					found = c; r = new Rect(c.rect.x + (i % c.columns) * w, c.rect.y + (i / c.columns) * h, w, h);
				}
				else if (c.Clickable && (c.text == text || c.tooltip == text)) { found = c; r = c.rect; }
			}
			if (found == null) return false;
			Click(r.x + r.width / 2f, r.y + r.height / 2f);
			return true;
		}
		/// <summary>Moves the mouse to one GUI point (a frame, so the press sees no jump in the mouse axes), presses the
		/// left button there, moves to another over five frames, and releases it.</summary>
		public static void Drag(float x1, float y1, float x2, float y2)
		{
			Input.SetMousePosition(x1, y1);
			Step(1);
			Input.SetMouseButton(0, true);
			Step(1);
			for (int i = 1; i <= 5; i++) { Input.SetMousePosition(x1 + (x2 - x1) * i / 5f, y1 + (y2 - y1) * i / 5f); Step(1); }
			Input.SetMouseButton(0, false);
			Step(1);
		}
		/// <summary>Holds a key (by its name, e.g. "up", "space", "left ctrl") for n frames.</summary>
		public static void HoldKey(string name, int n)
		{
			Input.SetKey(name, true);
			Step(n);
			Input.SetKey(name, false);
		}

		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in GameObject.all.ToArray())
				if (g.isActive && !g.destroyed)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour && ((MonoBehaviour)c).enabled && !c.destroyed) list.Add((MonoBehaviour)c);
			return list;
		}
		static bool Alive(MonoBehaviour m) { return !m.destroyed && m.enabled && m.gameObject.isActive && !m.gameObject.destroyed; }

		static void Frame()
		{
			Time.BeginFrame(frameTime);
			Input.BeginFrame();
			// Start for every enabled script not yet started, also for those created by another's Start.
			for (bool more = true; more; )
			{
				more = false;
				foreach (MonoBehaviour m in Live()) if (!m.started && Alive(m)) { m.started = true; more = true; Call(m, "Start"); }
			}
			fixedAccumulator += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (MonoBehaviour m in Live()) if (m.started && Alive(m)) Call(m, "FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = frameDelta;
			foreach (MonoBehaviour m in Live()) if (Alive(m)) { if (!m.started) { m.started = true; Call(m, "Start"); } if (Alive(m)) Call(m, "Update"); }
			foreach (MonoBehaviour m in Live()) RunInvokes(m);
			foreach (MonoBehaviour m in Live()) foreach (Coroutine c in m.routines.ToArray()) if (!c.endOfFrame && Time.time >= c.waitUntil && Alive(m)) Resume(m, c);
			foreach (MonoBehaviour m in Live()) if (m.started && Alive(m)) Call(m, "LateUpdate");
			GUI.BeginFrame();
			foreach (MonoBehaviour m in Live()) if (m.started && Alive(m) && FindMethod(m.GetType(), "OnGUI") != null) { GUI.BeginCall(); Call(m, "OnGUI"); }
			GUI.EndFrame();
			foreach (MonoBehaviour m in Live()) foreach (Coroutine c in m.routines.ToArray()) if (c.endOfFrame && Alive(m)) Resume(m, c);
			foreach (KeyValuePair<float, Object> t in timedDestroys.ToArray())
				if (t.Key <= Time.time) { timedDestroys.Remove(t); pendingDestroys.Add(t.Value); }
			foreach (Object o in pendingDestroys.ToArray()) o.DestroyNow();
			pendingDestroys.Clear();
			if (pendingLevel >= 0) { int level = pendingLevel; pendingLevel = -1; LoadScene(level); }
		}

		static void RunInvokes(MonoBehaviour m)
		{
			foreach (MonoBehaviour.Invocation inv in m.invokes.ToArray())
			{
				while (m.invokes.Contains(inv) && inv.next <= Time.time && !m.destroyed)
				{
					if (inv.rate < 0f) m.invokes.Remove(inv);
					else inv.next += Mathf.Max(inv.rate, 1e-4f);
					Call(m, inv.method);
				}
			}
		}

		internal static void Resume(MonoBehaviour m, Coroutine c)
		{
			c.endOfFrame = false;
			if (!c.routine.MoveNext()) { m.routines.Remove(c); return; }
			object y = c.routine.Current;
			if (y is WaitForSeconds) c.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
			else if (y is WaitForEndOfFrame) c.endOfFrame = true;
			else c.waitUntil = Time.time + 1e-6f;
		}

		internal static void Awaken(Component c)
		{
			if (c.awoken) return;
			c.awoken = true;
			if (c is MonoBehaviour) Call(c, "Awake");
		}

		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= 1);
				if (found != null) break;
			}
			methodCache[key] = found;
			return found;
		}

		/// <summary>Calls a message method (private too, the most-derived one) with no or one argument; false when there is none.</summary>
		internal static bool Call(Component c, string method, object arg = null)
		{
			MethodInfo m = FindMethod(c.GetType(), method);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 1 ? new object[] { arg } : null;
			object r;
			try { r = m.Invoke(c, args); }
			catch (TargetInvocationException e)
			{
				// Like Unity: the exception is logged and the frame goes on.
				exceptions.Add(e.InnerException);
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
				return true;
			}
			IEnumerator routine = r as IEnumerator;
			if (routine != null && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine(routine);
			return true;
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
	}

	public static class Time
	{
		public static float time, deltaTime, fixedDeltaTime = 0.02f, timeScale = 1f, timeSinceLevelLoad;
		public static int frameCount;
		internal static void Reset() { time = deltaTime = timeSinceLevelLoad = 0f; frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; }
		internal static void BeginFrame(float real)
		{
			frameCount++;
			deltaTime = real * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
		}
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor, LinuxPlayer }

	public static class Application
	{
		/// <summary>The game's data folder; by default the Assets folder found above the working directory.</summary>
		public static string dataPath = FindAssets();
		public static bool isEditor = true;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static int loadedLevel;
		public static string loadedLevelName = "";
		public static void LoadLevel(int index) { Host.pendingLevel = index; }
		public static void Quit() { Host.quitRequested = true; }
		static string FindAssets()
		{
			for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "Assets")) && File.Exists(Path.Combine(d.FullName, "Game.csproj")))
					return Path.Combine(d.FullName, "Assets");
			return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
		}
	}

	public static class Resources
	{
		public static Object Load(string path) { return Host.LoadPrefab(path); }
	}

	public static class Screen
	{
		public static int width = 1280, height = 1024;
		public static bool showCursor = true;
	}

	public static class Debug
	{
		public static readonly List<string> logged = new List<string>();
		/// <summary>Whether Log also writes to standard output.</summary>
		public static bool echo = true;
		public static void Log(object message) { string s = message == null ? "Null" : message.ToString(); logged.Add(s); if (echo) Console.WriteLine(s); }
		public static void LogError(object message) { Log(message); }
		public static void Break() { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
