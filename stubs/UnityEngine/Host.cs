// Stand-in for the Unity engine: the host's entry (frames, scenes, prefabs, input) and the message machinery
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static int session, wakes;
		internal static bool assetBuilding, building;
		internal static double time, realTime, levelTime;
		internal static float deltaTime, smoothDeltaTime, timeScale = 1f;
		internal static int frameCount;
		internal static string dataPath, level = "", pendingLevel;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(Object o, float t)> destroyQueue = new List<(Object, float)>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		static List<MonoBehaviour> pending = new List<MonoBehaviour>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();

		internal class Invocation { public MonoBehaviour owner; public string method; public double due; public float repeat; }

		public static bool QuitRequested;
		public static bool Quiet;
		public static List<string> Log = new List<string>();
		public static IEnumerable<GameObject> Objects { get { return objects.FindAll(g => !g.dead); } }

		internal static string DataPath
		{
			get
			{
				dataPath = dataPath ?? Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), "data");
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
		}

		public static void Reset(string dataPath = null)
		{
			session++;
			objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear(); pending.Clear();
			Resources.cache.Clear(); Physics.pairs.Clear(); Input.Clear(); Social.Clear();
			assetBuilding = building = false;
			time = realTime = levelTime = 0; deltaTime = smoothDeltaTime = 0; timeScale = 1f; frameCount = 0;
			level = ""; pendingLevel = null; QuitRequested = false; Log.Clear();
			Host.dataPath = dataPath;
			PlayerPrefs.Load();
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabs[path] = build; }
		public static void IgnoreLayerCollision(int a, int b) { Physics.ignored.Add((Math.Min(a, b), Math.Max(a, b))); }

		public static void KeyDown(KeyCode key) { Input.nextKeys.Add(key); }
		public static void SetTouches(params Touch[] touches) { Input.touches = (Touch[])touches.Clone(); }

		public static void Pause(bool paused) { foreach (MonoBehaviour m in Live(false)) Send(m, "OnApplicationPause", paused); }
		// The application closes: OnApplicationQuit, then every object is destroyed (OnDestroy).
		public static void Quit()
		{
			foreach (MonoBehaviour m in Live(false)) Send(m, "OnApplicationQuit");
			foreach (GameObject g in objects.ToArray()) if (!g.dead && g.transform.parent_ == null) DestroyNow(g);
		}

		public static void Run(float seconds, float dt = 1f / 30f)
		{
			for (int n = (int)Math.Ceiling(seconds / dt - 1e-4); n > 0; n--) Frame(dt);
		}

		public static void LoadLevel(string name)
		{
			pendingLevel = null;
			foreach (GameObject g in objects.ToArray())
				if (!g.dead && g.transform.parent_ == null && !g.keep) DestroyNow(g);
			objects.RemoveAll(g => g.dead);
			// A new level loads its assets afresh (what the old level changed on them, e.g. clip events, goes).
			Resources.cache.Clear();
			level = name; levelTime = 0;
			building = true;
			try
			{
				if (scenes.TryGetValue(name, out Action build)) build();
				else Debug.Log("Level '" + name + "' couldn't be loaded because it has not been registered.");
			}
			finally { building = false; }
			var p = pending.ToArray(); pending.Clear();
			foreach (MonoBehaviour m in p) if (!m.dead && m.go.activeInHierarchy) Wake(m);
		}

		public static void Frame(float dt)
		{
			frameCount++;
			deltaTime = dt * timeScale;
			smoothDeltaTime = frameCount == 1 ? deltaTime : smoothDeltaTime * 0.8f + deltaTime * 0.2f;
			time += deltaTime; levelTime += deltaTime; realTime += dt;
			Input.NextFrame();
			StartNew();
			foreach (MonoBehaviour m in Live(true)) if (m.started && Runs(m)) Send(m, "Update");
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.owner.dead || !c.owner.go.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
				if (c.frame == frameCount || !c.Ready()) continue;
				c.Step();
				if (c.done) coroutines.Remove(c);
			}
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.owner.dead) { invokes.Remove(i); continue; }
				if (time + 1e-5 < i.due) continue;
				if (i.repeat < 0) invokes.Remove(i); else i.due += Math.Max(i.repeat, 1e-3f);
				Send(i.owner, i.method);
			}
			foreach (NavMeshAgent a in Live<NavMeshAgent>()) a.Step();
			foreach (Animation a in Live<Animation>()) a.Step();
			StartNew(); // behaviours made this frame start before their first collision
			// Physics steps once per frame, after Update, coroutines, invokes and animations, and
			// no FixedUpdate is sent; Unity runs physics in fixed steps before Update.
			Physics.Step();
			foreach (MonoBehaviour m in Live(true)) if (m.started && Runs(m)) Send(m, "LateUpdate");
			foreach (MonoBehaviour m in Live(true)) if (m.started && Runs(m)) Send(m, "OnGUI");
			for (bool any = true; any;)
			{
				any = false;
				foreach (var d in destroyQueue.ToArray())
					if (d.t <= time + 1e-5) { destroyQueue.Remove(d); DestroyNow(d.o); any = true; }
			}
			objects.RemoveAll(g => g.dead);
			Input.EndFrame();
			if (pendingLevel != null) LoadLevel(pendingLevel);
		}

		static void StartNew()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				// In the order they woke: what a scene object's Awake makes starts before the objects woken after it.
				List<MonoBehaviour> l = Live(true);
				l.Sort((x, y) => x.woke.CompareTo(y.woke));
				foreach (MonoBehaviour m in l)
				{
					if (m.started || !Runs(m)) continue;
					m.started = any = true;
					if (Send(m, "Start") is System.Collections.IEnumerator e) m.StartCoroutine(e);
				}
				if (!any) break;
			}
		}

		static bool Runs(MonoBehaviour m) { return !m.dead && m.enabled && m.go.activeInHierarchy; }

		internal static List<MonoBehaviour> Live(bool enabledOnly)
		{
			var l = new List<MonoBehaviour>();
			foreach (GameObject g in objects)
				if (!g.dead && g.activeInHierarchy)
					foreach (Component c in g.components) if (c is MonoBehaviour m && m.awoken && (!enabledOnly || m.enabled)) l.Add(m);
			return l;
		}
		internal static List<T> Live<T>() where T : Component
		{
			var l = new List<T>();
			foreach (GameObject g in objects)
				if (!g.dead && g.activeInHierarchy)
					foreach (Component c in g.components) if (c is T t && (!(c is Behaviour b) || b.enabled)) l.Add(t);
			return l;
		}

		internal static void Added(MonoBehaviour m)
		{
			if (m.go.asset) return;
			if (building) pending.Add(m);
			else if (m.go.activeInHierarchy) Wake(m);
		}
		static void Wake(MonoBehaviour m)
		{
			if (m.awoken) return;
			m.awoken = true;
			m.woke = ++wakes;
			Send(m, "Awake");
			if (m.enabled && !m.dead) Send(m, "OnEnable");
		}
		internal static void Activate(GameObject g) { if (g.activeInHierarchy) ActiveChanged(g, true); }
		internal static void ActiveChanged(GameObject g, bool on)
		{
			if (g.asset) return;
			var all = new List<GameObject>();
			Gather(g, all, true);
			foreach (GameObject x in all)
				foreach (Component c in x.components.ToArray())
				{
					if (!(c is MonoBehaviour m) || m.dead) continue;
					if (on && !m.awoken) { if (building) pending.Add(m); else Wake(m); }
					else if (on) { if (m.enabled) Send(m, "OnEnable"); }
					else
					{
						if (m.awoken && m.enabled) Send(m, "OnDisable");
						coroutines.RemoveAll(k => k.owner == (object)m && (k.done = true));
					}
				}
		}
		static void Gather(GameObject g, List<GameObject> all, bool top, bool every = false)
		{
			if (!top && !every && !g.active_) return;
			all.Add(g);
			foreach (Transform t in g.transform.children.ToArray()) Gather(t.go, all, false, every);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.dead) return;
			if (o is GameObject g)
			{
				var all = new List<GameObject>();
				Gather(g, all, true, true);
				foreach (GameObject x in all)
					foreach (Component c in x.components.ToArray())
						if (c is MonoBehaviour m && m.awoken && !m.dead && !x.asset)
						{
							if (m.enabled && x.activeInHierarchy) Send(m, "OnDisable");
							Send(m, "OnDestroy");
						}
				g.transform.parent_?.children.Remove(g.transform);
				foreach (GameObject x in all) { x.destroyed = true; foreach (Component c in x.components) c.destroyed = true; }
			}
			else if (o is Transform) Debug.Log("Can't destroy Transform component of '" + o.name + "'.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour m && m.awoken && !c.go.asset)
				{
					if (m.enabled && c.go.activeInHierarchy) Send(m, "OnDisable");
					Send(m, "OnDestroy");
				}
				c.go.components.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo Method(Type t, string name)
		{
			if (methods.TryGetValue((t, name), out var mi)) return mi;
			for (Type x = t; mi == null && x != null && x != typeof(MonoBehaviour); x = x.BaseType)
				foreach (MethodInfo m in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name) { mi = m; break; }
			return methods[(t, name)] = mi;
		}
		internal static object Send(MonoBehaviour m, string name, object arg = null)
		{
			MethodInfo mi = Method(m.GetType(), name);
			return mi == null ? null : Call(m, mi, arg);
		}
		internal static object Call(object target, MethodInfo mi, object arg)
		{
			try { return mi.Invoke(target, mi.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Error(e.InnerException); return null; }
		}
		internal static void Error(Exception e) { Debug.Log("Exception: " + e); }

		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		internal static Type FindType(string name)
		{
			if (types.TryGetValue(name, out Type t)) return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				if ((t = a.GetType(name) ?? a.GetType("UnityEngine." + name)) != null) break;
			return types[name] = t;
		}
	}
}
