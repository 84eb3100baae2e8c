// Stand-in for the engine's platform services: Application, Debug, Screen (with the frame buffer
// cameras fill, captured to a PNG file), Input (touches, keys, mouse buttons and axes the host
// sets), Time, PlayerPrefs (a file under persistentDataPath), QualitySettings, Resources (what the
// host registered), AudioListener, and the Android bridge, which throws as it does off a device.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17, LinuxEditor = 16 }
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		public static bool isPlaying = true;
		public static bool isWebPlayer;
		public static string absoluteURL = string.Empty;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string persistentDataPath = DefaultDataPath();
		public static string unityVersion = "4.7.2f1";
		public static int targetFrameRate = -1;
		public static bool quitRequested;
		/// What the program handed to the browser or the system, in order.
		public static List<string> openedURLs = new List<string>();
		public static List<string> externalEvals = new List<string>();
		public static List<object[]> externalCalls = new List<object[]>();

		static string DefaultDataPath() { return Path.Combine(Path.GetTempPath(), "engine-standin-" + Process.GetCurrentProcess().Id); }
		internal static void Reset()
		{
			isPlaying = true; isWebPlayer = false; absoluteURL = string.Empty; platform = RuntimePlatform.LinuxPlayer;
			targetFrameRate = -1; quitRequested = false;
			openedURLs.Clear(); externalEvals.Clear(); externalCalls.Clear();
		}
		internal static void Log(string condition, LogType type)
		{
			Console.WriteLine((type == LogType.Log ? string.Empty : type + ": ") + condition);
			LogCallback handlers = logMessageReceived;
			if (handlers != null) handlers(condition, Environment.StackTrace, type);
		}
		/// <summary>
		/// The URL is printed and recorded in openedURLs, but nothing is opened, unlike Unity,
		/// which hands it to the system browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); openedURLs.Add(url); }
		/// <summary>
		/// Scripts and calls are only printed and recorded, never run in a page as Unity's web
		/// player does.
		/// </summary>
		public static void ExternalEval(string script) { Console.WriteLine("ExternalEval: " + script); externalEvals.Add(script); }
		public static void ExternalCall(string functionName, params object[] args)
		{
			Console.WriteLine("ExternalCall: " + functionName + "(" + string.Join(", ", args) + ")");
			externalCalls.Add(new object[] { functionName }.Concat(args).ToArray());
		}
		/// <summary>
		/// This only sets quitRequested, whereas Unity closes the player here.
		/// </summary>
		public static void Quit() { quitRequested = true; }
		/// Writes the screen as a PNG file, each pixel repeated superSize times each way.
		public static void CaptureScreenshot(string filename, int superSize)
		{
			// The file is written at once from the current buffer, whereas Unity writes it after
			// the frame has finished rendering.
			int scale = Math.Max(1, superSize);
			Texture2D shot = new Texture2D(Screen.width * scale, Screen.height * scale, TextureFormat.RGB24, false);
			for (int y = 0; y < shot.height; y++)
				for (int x = 0; x < shot.width; x++)
					shot.SetPixel(x, y, Screen.buffer[y / scale * Screen.width + x / scale]);
			File.WriteAllBytes(filename, shot.EncodeToPNG());
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Application.Log(message == null ? "Null" : message.ToString(), LogType.Log); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Application.Log(message == null ? "Null" : message.ToString(), LogType.Warning); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Application.Log(message == null ? "Null" : message.ToString(), LogType.Error); }
		public static void LogError(object message, Object context) { LogError(message); }
	}

	public static class Time
	{
		static Stopwatch clock = Stopwatch.StartNew();
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1f;
		public static int frameCount;
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
		internal static void Reset() { time = 0; deltaTime = 0; timeScale = 1f; frameCount = 0; }
		internal static void Advance(float dt)
		{
			if (frameCount > 0) { deltaTime = dt * timeScale; time += deltaTime; }
			frameCount++;
		}
	}

	public static class Screen
	{
		static int w = 1024, h = 768;
		static ScreenOrientation requested = ScreenOrientation.AutoRotation;
		internal static Color[] buffer = new Color[w * h];
		/// The way the device is held; what an AutoRotation screen reads back.
		public static ScreenOrientation deviceOrientation = ScreenOrientation.LandscapeLeft;
		public static float dpi = 96f;
		public static bool fullScreen;
		public static bool autorotateToPortrait = true, autorotateToPortraitUpsideDown = true, autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
		public static int width { get { return w; } }
		public static int height { get { return h; } }
		public static ScreenOrientation orientation
		{
			get { return requested == ScreenOrientation.AutoRotation ? deviceOrientation : requested; }
			set { requested = value; }
		}
		public static void SetResolution(int width, int height, bool full)
		{
			w = Math.Max(1, width); h = Math.Max(1, height); fullScreen = full;
			buffer = new Color[w * h];
		}
		/// The host's part: the window's size, or the device's.
		public static void SetSize(int width, int height) { SetResolution(width, height, fullScreen); }
		internal static void Reset()
		{
			SetResolution(1024, 768, false);
			requested = ScreenOrientation.AutoRotation; deviceOrientation = ScreenOrientation.LandscapeLeft; dpi = 96f;
			autorotateToPortrait = autorotateToPortraitUpsideDown = autorotateToLandscapeLeft = autorotateToLandscapeRight = true;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public enum KeyCode { Space = 32, A = 97, C = 99, D = 100, E = 101, Q = 113, S = 115, W = 119 }

	public static class Input
	{
		/// Touches, held keys, held mouse buttons and axis values the host sets for the coming frames.
		public static List<Touch> touches = new List<Touch>();
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static HashSet<int> mouseButtons = new HashSet<int>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		/// True in the first frame the key is held.
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }
		public static bool GetMouseButton(int button) { return mouseButtons.Contains(button); }
		/// <summary>
		/// An axis the host has not set reads 0, whereas Unity throws an ArgumentException for an
		/// axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
		internal static void EndFrame() { lastKeys = new HashSet<KeyCode>(keys); }
		internal static void Reset() { touches.Clear(); keys.Clear(); mouseButtons.Clear(); axes.Clear(); lastKeys.Clear(); }
	}

	/// Kept in a file under persistentDataPath, so a value outlives a run.
	public static class PlayerPrefs
	{
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, string> Load()
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			if (File.Exists(FilePath))
				foreach (string line in File.ReadAllLines(FilePath))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
				}
			return values;
		}
		static void Store(Dictionary<string, string> values)
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value)));
		}
		/// <summary>
		/// Every set rewrites the file at once, so values persist without Save. Unity keeps changes
		/// in memory until Save or quit.
		/// </summary>
		static void Set(string key, string value) { Dictionary<string, string> v = Load(); v[key] = value; Store(v); }
		public static bool HasKey(string key) { return Load().ContainsKey(key); }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string s; int i; return Load().TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : defaultValue; }
		public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }
		public static string GetString(string key) { string s; return Load().TryGetValue(key, out s) ? s : string.Empty; }
		public static void DeleteAll() { Store(new Dictionary<string, string>()); }
		public static void Save() { Store(Load()); }
	}

	public static class QualitySettings
	{
		static int level = 3;
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = index; }
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> registered = new Dictionary<string, Object>();
		/// The host's part: an asset the engine would have built into the player. A GameObject
		/// (built inactive, so nothing in it wakes) leaves the scene; Instantiate makes live copies.
		public static void Register(string path, Object asset)
		{
			GameObject prefab = asset as GameObject;
			if (prefab != null) prefab.MakeAsset();
			registered[path] = asset;
		}
		public static Object Load(string path) { Object o; return registered.TryGetValue(path, out o) ? o : null; }
		public static Object Load(string path, Type type) { Object o = Load(path); return o != null && type.IsInstanceOfType(o) ? o : null; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { throw new Exception("AndroidJavaObject: Java classes are only reachable on an Android device (" + className + ")"); }
		public T Get<T>(string fieldName) { throw new InvalidOperationException(); }
		public T GetStatic<T>(string fieldName) { throw new InvalidOperationException(); }
		public T Call<T>(string methodName, params object[] args) { throw new InvalidOperationException(); }
		public void Call(string methodName, params object[] args) { throw new InvalidOperationException(); }
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
