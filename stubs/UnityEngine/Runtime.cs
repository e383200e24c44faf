// Engine stand-in (Unity 4 API): application, time, logging, player prefs, resources, input, device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get { return Engine.levels.IndexOf(loadedLevelName); } }
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static void LoadLevel(int index) { Engine.RequestLoad(Engine.LevelName(index)); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(name); }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLoad(Engine.LevelName(index)); }
		public static void Quit() { Engine.Write("[quit]"); Engine.QuitRequested = true; }
		/// <summary>
		/// Every property here gives a fixed value: the platform is always Android, isEditor always
		/// false and isPlaying always true. In Unity these report the platform and mode that is
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string persistentDataPath { get; internal set; } = Path.GetFullPath("data");
		/// <summary>
		/// dataPath and temporaryCachePath both return persistentDataPath. Unity gives three
		/// separate folders, so anything written to the cache path here lands beside the saved
		/// data.
		/// </summary>
		public static string dataPath { get { return persistentDataPath; } }
		public static string temporaryCachePath { get { return persistentDataPath; } }
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate = -1;
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// Only writes a log line. Unlike Unity, no browser or other app is opened.
		/// </summary>
		public static void OpenURL(string url) { Engine.Write("[open url] " + url); }
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get; private set; }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime = 0.02f;
		static float levelStart;
		internal static void Reset() { time = deltaTime = realtimeSinceStartup = timeSinceLevelLoad = levelStart = 0f; frameCount = 0; timeScale = 1f; }
		internal static void Advance(float real)
		{
			frameCount++;
			realtimeSinceStartup += real;
			deltaTime = real * timeScale;
			time += deltaTime;
			timeSinceLevelLoad = time - levelStart;
		}
		internal static void LevelLoaded() { levelStart = time; timeSinceLevelLoad = 0f; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Write("" + message); }
		/// <summary>
		/// The context object is ignored. In Unity it links the console entry to that object.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Engine.Write("[warning] " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Engine.Write("[error] " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { LogError(e); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	// Kept in one plain text file in the data folder: "type<TAB>key<TAB>value" per line.
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, KeyValuePair<string, string>> values = new Dictionary<string, KeyValuePair<string, string>>();
		public static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Load()
		{
			values.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] p = line.Split('\t');
				if (p.Length >= 3) values[Unescape(p[1])] = new KeyValuePair<string, string>(p[0], Unescape(string.Join("\t", p.Skip(2))));
			}
		}
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, values.OrderBy(kv => kv.Key, StringComparer.Ordinal)
				.Select(kv => kv.Value.Key + "\t" + Escape(kv.Key) + "\t" + Escape(kv.Value.Value)));
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length) { char n = s[++i]; sb.Append(n == 'n' ? '\n' : n == 'r' ? '\r' : n); }
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}
		static string Get(string key, string type)
		{
			return values.TryGetValue(key, out var v) && v.Key == type ? v.Value : null;
		}
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v = Get(key, "int"); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { string v = Get(key, "float"); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, "string") ?? defaultValue; }
		public static void SetInt(string key, int value) { values[key] = new KeyValuePair<string, string>("int", value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { values[key] = new KeyValuePair<string, string>("float", value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { values[key] = new KeyValuePair<string, string>("string", value ?? ""); }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }
		/// <summary>A copy of every key and its stored value (for the host's report).</summary>
		public static Dictionary<string, string> Snapshot() { return values.ToDictionary(kv => kv.Key, kv => kv.Value.Value); }
	}

	public static class Screen
	{
		/// <summary>
		/// Plain writable fields with fixed starting values. In Unity, width, height and dpi are
		/// read-only and come from the real display.
		/// </summary>
		public static int width = 1280, height = 720;
		public static float dpi = 320f;
		public static int sleepTimeout;
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				// A lower-case hex SHA-1 of the machine name. It stays the same for every run on
				// one machine, whereas Unity takes the identifier from the device.
				byte[] h = System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
				return Convert.ToHexString(h).ToLowerInvariant();
			}
		}
		public static string deviceModel { get { return "stand-in"; } }
		public static string operatingSystem { get { return "Android OS (stand-in)"; } }
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return Engine.keys.Contains(key); }
		/// <summary>
		/// Gives the same answer as GetKey, true on every frame while the key is in Engine.keys.
		/// Unity's GetKeyDown is true only on the frame the key goes down.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }
	}

	public static class QualitySettings { public static BlendWeights blendWeights = BlendWeights.FourBones; }

	public static class Caching
	{
		public static bool ready { get { return true; } }
		public static bool CleanCache() { return true; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static string root;
		public static string RootPath
		{
			get { return root ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
			set { root = value; }
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		/// <summary>
		/// Files are looked up under RootPath by name and extension. Only prefabs are cached; each
		/// call on an image or text file builds a new object. Unity returns the same loaded asset
		/// for repeated loads.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			string dir = Path.GetDirectoryName(Path.Combine(RootPath, path));
			string name = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, name + ".*").OrderBy(f => f, StringComparer.Ordinal))
			{
				if (Path.GetFileNameWithoutExtension(file) != name) continue;
				Object o = LoadFile(file, path);
				if (o != null && type.IsInstanceOfType(o)) return o;
			}
			return null;
		}

		static Object LoadFile(string file, string path)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			switch (ext)
			{
				case ".prefab":
					if (!cache.TryGetValue(file, out Object prefab)) cache[file] = prefab = Engine.BuildView(File.ReadAllText(file), Path.GetFileName(path), true);
					return prefab;
				case ".png": case ".jpg": case ".jpeg":
					var tex = new Texture2D(2, 2) { name = Path.GetFileName(path) };
					tex.LoadImage(File.ReadAllBytes(file));
					return tex;
				case ".txt": case ".json": case ".bytes": case ".xml": case ".csv":
					return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
				default:
					return null;
			}
		}
		public static void UnloadUnusedAssets() { }
	}

	public sealed class AndroidJavaObject : IDisposable
	{
		readonly string cls;
		public AndroidJavaObject(string className, params object[] args) { cls = className; }
		/// <summary>
		/// Nothing is called in Java: the call is only logged, and the generic overloads and
		/// Get/GetStatic return default(T). In Unity these go to the Java object through JNI.
		/// </summary>
		public void Call(string method, params object[] args) { Engine.Write("[android] " + cls + "." + method); }
		public T Call<T>(string method, params object[] args) { Call(method, args); return default(T); }
		public void CallStatic(string method, params object[] args) { Call(method, args); }
		public T CallStatic<T>(string method, params object[] args) { Call(method, args); return default(T); }
		public T Get<T>(string field) { return default(T); }
		public T GetStatic<T>(string field) { return default(T); }
		public void Dispose() { }
	}
	public sealed class AndroidJavaClass : IDisposable
	{
		readonly AndroidJavaObject o;
		public AndroidJavaClass(string className) { o = new AndroidJavaObject(className); }
		public void CallStatic(string method, params object[] args) { o.Call(method, args); }
		public T CallStatic<T>(string method, params object[] args) { return o.Call<T>(method, args); }
		public T GetStatic<T>(string field) { return default(T); }
		public void Dispose() { }
	}
}
