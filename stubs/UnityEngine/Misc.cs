// Stand-in for the Unity engine: Application, Time, Debug, PlayerPrefs, Resources, Social and small enums
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum iPhoneMovieControlMode { Full, Minimal, CancelOnTouch, Hidden }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public static class Application
	{
		public static void LoadLevel(string name) { Host.pendingLevel = name; }
		public static string loadedLevelName { get { return Host.level; } }
		public static string persistentDataPath { get { return Host.DataPath; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		/// <summary>
		/// This always reports Android, whatever machine runs it, while Unity returns the real
		/// platform.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static void Quit() { Host.QuitRequested = true; }
		/// <summary>
		/// This only logs the URL, while Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Write("OpenURL: " + url); }
	}

	public static class Time
	{
		public static float deltaTime { get { return Host.deltaTime; } }
		public static float smoothDeltaTime { get { return Host.smoothDeltaTime; } }
		public static float time { get { return (float)Host.time; } }
		public static float timeSinceLevelLoad { get { return (float)Host.levelTime; } }
		public static float realtimeSinceStartup { get { return (float)Host.realTime; } }
		public static int frameCount { get { return Host.frameCount; } }
		public static float timeScale { get { return Host.timeScale; } set { Host.timeScale = value; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
		internal static void Write(string s)
		{
			Host.Log.Add(s);
			if (!Host.Quiet) Console.WriteLine(s);
		}
	}

	public static class iPhoneUtils
	{
		/// <summary>
		/// This only logs the path, while Unity plays the movie full screen.
		/// </summary>
		public static void PlayMovie(string path, Color bgColor, iPhoneMovieControlMode controlMode) { Debug.Write("PlayMovie: " + path); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string FilePath { get { return Path.Combine(Host.DataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, object> P { get { if (prefs == null) Load(); return prefs; } }

		internal static void Load()
		{
			prefs = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] f = line.Split('\t');
				if (f.Length != 3) continue;
				string v = Unescape(f[2]);
				prefs[Unescape(f[1])] = f[0] == "i" ? int.Parse(v) : (object)v;
			}
		}
		static void Save()
		{
			var sb = new StringBuilder();
			foreach (var kv in prefs) sb.Append(kv.Value is int ? "i\t" : "s\t").Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value.ToString())).Append('\n');
			File.WriteAllText(FilePath, sb.ToString());
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		public static bool HasKey(string key) { return P.ContainsKey(key); }
		public static int GetInt(string key) { return P.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static string GetString(string key) { return P.TryGetValue(key, out object v) && v is string s ? s : ""; }
		/// <summary>
		/// Each Set call writes the whole file at once, while Unity keeps changes in memory until
		/// PlayerPrefs.Save or quit.
		/// </summary>
		public static void SetInt(string key, int value) { P[key] = value; Save(); }
		public static void SetString(string key, string value) { P[key] = value ?? ""; Save(); }
	}

	public static class Resources
	{
		internal static Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
		public static Object Load(string path)
		{
			return Load(path, File.Exists(TextFile(path)) ? typeof(TextAsset) : typeof(GameObject));
		}
		static string TextFile(string path) { return Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt"); }
		public static Object Load(string path, Type type)
		{
			if (cache.TryGetValue((path, type), out Object o) && o) return o;
			return cache[(path, type)] = Make(path, type);
		}
		/// <summary>
		/// This does nothing, while Unity frees the assets that nothing refers to.
		/// </summary>
		public static void UnloadUnusedAssets() { }

		/// <summary>
		/// A path with no text file and no registered prefab still gives a new object named after
		/// its last segment, while Unity's Resources.Load returns null for a missing asset.
		/// </summary>
		static Object Make(string path, Type type)
		{
			string last = path.Substring(path.LastIndexOf('/') + 1);
			string file = TextFile(path);
			if (type.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file)) return new TextAsset { name = last, text_ = File.ReadAllText(file) };
			bool prefab = Host.prefabs.TryGetValue(path, out Func<GameObject> build);
			if (type == typeof(Object) || type == typeof(GameObject))
			{
				bool was = Host.assetBuilding;
				Host.assetBuilding = true;
				try { return prefab ? build() : new GameObject(last); }
				finally { Host.assetBuilding = was; }
			}
			var a = (Object)Activator.CreateInstance(type, true);
			a.name = last;
			return a;
		}
	}

	public static class Social
	{
		sealed class User : ILocalUser
		{
			public bool authenticated { get; set; }
			public IUserProfile[] friends { get { return new IUserProfile[0]; } }
			public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
		}
		sealed class Achievement : IAchievement { public string id { get; set; } public double percentCompleted { get; set; } }

		static User user = new User();
		static Dictionary<string, double> progress = new Dictionary<string, double>();
		internal static List<(string, long)> scores = new List<(string, long)>();
		internal static void Clear() { user = new User(); progress.Clear(); scores.Clear(); }

		public static ILocalUser localUser { get { return user; } }
		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			var l = new List<IAchievement>();
			foreach (var kv in progress) l.Add(new Achievement { id = kv.Key, percentCompleted = kv.Value });
			callback?.Invoke(l.ToArray());
		}
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Social.progress[achievementID] = progress;
			callback?.Invoke(true);
		}
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			scores.Add((board, score));
			callback?.Invoke(true);
		}
		public static void ShowAchievementsUI() { Debug.Write("Social.ShowAchievementsUI"); }
		public static void ShowLeaderboardUI() { Debug.Write("Social.ShowLeaderboardUI"); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile { }
	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
		IUserProfile[] friends { get; }
	}
	public interface IAchievement { string id { get; set; } double percentCompleted { get; set; } }
	public interface IAchievementDescription { string id { get; } }
}

namespace UnityEngine.UI
{
	static class Namespace { }
}
