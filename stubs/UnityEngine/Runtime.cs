// Stand-in for the Unity engine (not the real engine): time, input, prefs, resources, application,
// screen, camera, debug output and the small engine components the game asks for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		/// The game sets 30 fps; every frame of the stand-in is one such frame.
		public const float FrameRate = 30f;
		public static float timeScale = 1f;
		public static float time { get; private set; }
		/// <summary>
		/// A frame always counts as timeScale/30 seconds, while Unity measures real frame time;
		/// fixedDeltaTime also starts at 1/30, not Unity's 0.02.
		/// </summary>
		public static float deltaTime { get { return timeScale / FrameRate; } }
		public static float unscaledDeltaTime { get { return 1f / FrameRate; } }
		public static float fixedDeltaTime = 1f / FrameRate;
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		internal static void Advance() { frameCount++; time += deltaTime; realtimeSinceStartup += unscaledDeltaTime; }
		internal static void Reset() { time = 0; realtimeSinceStartup = 0; frameCount = 0; timeScale = 1f; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	public enum KeyCode { None, Escape, Home, Menu, Space, Return }

	/// Touches come from the player (or a test), frame by frame.
	public static class Input
	{
		public static readonly List<Touch> Touches = new List<Touch>();
		public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static bool MouseHeld;
		public static int touchCount { get { return Touches.Count; } }
		public static Touch GetTouch(int i) { return Touches[i]; }
		public static Touch[] touches { get { return Touches.ToArray(); } }
		/// <summary>
		/// The button index is ignored, and Down/Up come from touch phases; Unity tracks each mouse
		/// button separately.
		/// </summary>
		public static bool GetMouseButton(int b) { return MouseHeld; }
		public static bool GetMouseButtonDown(int b) { return Touches.Any(t => t.phase == TouchPhase.Began); }
		public static bool GetMouseButtonUp(int b) { return Touches.Any(t => t.phase == TouchPhase.Ended); }
		/// <summary>
		/// GetKeyDown equals GetKey and GetKeyUp is always false; Unity reports only the press or
		/// release frame for these.
		/// </summary>
		public static bool GetKeyDown(KeyCode k) { return KeysDown.Contains(k); }
		public static bool GetKey(KeyCode k) { return KeysDown.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return false; }
		public static void Clear() { Touches.Clear(); KeysDown.Clear(); MouseHeld = false; }
	}

	/// Kept in a file under Application.persistentDataPath, so progress lasts from run to run.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		public static IDictionary<string, string> All { get { Load(); return values; } }

		static void Load()
		{
			if (values != null && loadedFrom == FilePath) return;
			loadedFrom = FilePath;
			values = new Dictionary<string, string>();
			if (File.Exists(FilePath))
				foreach (string line in File.ReadAllLines(FilePath))
				{
					int i = line.IndexOf('=');
					if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
				}
		}

		public static void Save()
		{
			Load();
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, values.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
		}

		/// <summary>
		/// Each change is written to the file at once; Unity holds changes until Save or quit.
		/// </summary>
		static void Set(string key, string v) { Load(); values[key] = v; Save(); }
		static string Get(string key) { Load(); string v; return values.TryGetValue(key, out v) ? v : null; }

		public static void SetInt(string key, int v) { Set(key, v.ToString()); }
		public static void SetFloat(string key, float v) { Set(key, v.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string v) { Set(key, v ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int d) { int r; return int.TryParse(Get(key), out r) ? r : d; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float d)
		{
			float r; return float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out r) ? r : d;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string d) { return Get(key) ?? d; }
		public static bool HasKey(string key) { return Get(key) != null; }
		public static void DeleteKey(string key) { Load(); if (values.Remove(key)) Save(); }
		public static void DeleteAll() { Load(); values.Clear(); Save(); }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
		public TextAsset(string text) { this.text = text; }
	}

	/// Reads the game's data from src/Resources (copied beside the program); what is not there is
	/// a blank placeholder prefab named after the path's last part.
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path)
		{
			Object o;
			if (cache.TryGetValue(path, out o) && o) return o;
			foreach (string ext in new[] { ".xml", ".txt", ".bytes", ".json" })
			{
				string file = Path.Combine(Root, path + ext);
				if (File.Exists(file)) return cache[path] = new TextAsset(File.ReadAllText(file));
			}
			string last = path.Substring(path.LastIndexOf('/') + 1);
			Func<GameObject> recipe;
			if (Engine.Prefabs.TryGetValue(path, out recipe)) return cache[path] = Engine.BuildPrefab(recipe);
			return cache[path] = Engine.BuildPrefab(() =>
			{
				GameObject g = new GameObject(last);
				Type t = Engine.ComponentType(last);
				if (t != null) g.AddComponent(t);
				return g;
			});
		}
		public static Object Load(string path, Type type)
		{
			if (type == typeof(GameObject) || type == typeof(Object) || type == typeof(TextAsset)) return Load(path);
			if (typeof(Component).IsAssignableFrom(type)) return ((GameObject)Load(path)).GetComponent(type);
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = path.Substring(path.LastIndexOf('/') + 1);
			return o;
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1 }; }
		/// <summary>
		/// Unlike Unity, inactive objects and assets are left out.
		/// </summary>
		public static T[] FindObjectsOfTypeAll<T>() where T : Object { return Object.FindObjectsOfType<T>(); }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone;
		public float progress;
		public bool allowSceneActivation = true;
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static string identifier = "com.company.match3";
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate;
		public static bool runInBackground;
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.LoadScene(index); }
		public static void LoadLevel(int index) { Engine.LoadScene(index); }
		/// <summary>
		/// OpenURL and Quit only log, unlike Unity, which opens the address and closes the player.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("[OpenURL] " + url); }
		public static void Quit() { Debug.Log("[Quit]"); }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Handheld
	{
		public static void Vibrate() { Debug.Log("[Vibrate]"); }
	}

	public static class Debug
	{
		public static void Log(object m) { Engine.Log(m == null ? "Null" : m.ToString()); }
		/// <summary>
		/// Warnings and errors become plain log lines; Unity keeps the levels apart.
		/// </summary>
		public static void LogWarning(object m) { Log(m); }
		public static void LogError(object m) { Log(m); }
		public static void LogException(Exception e) { Engine.Fail(e); }
	}

	public sealed class SerializeField : Attribute { }
	/// Marks a static method the engine calls once before the first scene loads.
	public sealed class RuntimeInitializeOnLoadMethod : Attribute { }
	public sealed class HideInInspector : Attribute { }
	/// <summary>
	/// The type is dropped, so, unlike Unity, no required component is added.
	/// </summary>
	public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string s) { } }
	public sealed class ExecuteInEditMode : Attribute { }
}
