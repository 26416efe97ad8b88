// Stand-in for the Unity engine's runtime services: Time, seeded Random, Debug (printed), PlayerPrefs (kept in a
// file), Resources (registered prefabs and blank placeholder files), Application (Android; levels load by name;
// OpenURL printed), Screen, Input and Touch (set by the host), WWW (a real HTTP GET), Social (sign-in fails),
// SystemInfo, QualitySettings, LightmapSettings and AndroidJNI.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1f;
		public static float unscaledTime;
		/// <summary>
		/// Read-only here, and it scales with timeScale (0.02 s at 1, 0.01 s at 0.5); in Unity it
		/// is a settable value that timeScale does not change.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f * timeScale; } }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static int frameCount { get { return Engine.frameCount; } }
	}

	public static class Random
	{
		static System.Random generator = new System.Random(Settings.Int("GAME_SEED", Environment.TickCount));

		public static int seed
		{
			set { generator = new System.Random(value); }
		}

		public static float value { get { return (float)generator.NextDouble(); } }

		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }

		/// <summary>
		/// NextDouble stays below 1, so this never returns max, while Unity's float Range can
		/// return max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// The context is ignored; Unity uses it to point at the object in the editor.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
	}

	/// <summary>
	/// The host's settings: an environment variable each (screen size, random seed, prefs file).
	/// </summary>
	public static class Settings
	{
		public static int Int(string name, int fallback)
		{
			int v;
			return int.TryParse(Environment.GetEnvironmentVariable(name), out v) ? v : fallback;
		}

		public static string Text(string name, string fallback)
		{
			string v = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(v) ? fallback : v;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath
		{
			get
			{
				return Settings.Text("GAME_PREFS", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "runner-game", "prefs.txt"));
			}
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
								values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return values;
			}
		}

		static void Write()
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			Directory.CreateDirectory(dir);
			var lines = new List<string>();
			foreach (var pair in Values)
				lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(FilePath, lines);
		}

		/// <summary>
		/// Each change rewrites the whole file at once, where Unity keeps changes in memory until
		/// Save or quit.
		/// </summary>
		static void Set(string key, string value)
		{
			Values[key] = value;
			Write();
		}

		public static int GetInt(string key) { return GetInt(key, 0); }

		/// <summary>
		/// Values are kept as untyped text, so a key stored with SetString("5") reads back as 5
		/// here, while Unity keeps the type and gives the default.
		/// </summary>
		public static int GetInt(string key, int defaultValue)
		{
			string v;
			int i;
			return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue;
		}

		public static float GetFloat(string key) { return GetFloat(key, 0f); }

		public static float GetFloat(string key, float defaultValue)
		{
			string v;
			float f;
			return Values.TryGetValue(key, out v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
			Write();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Write();
		}

		public static void Save() { Write(); }
	}

	public static class Resources
	{
		/// <summary>
		/// A registered prefab, else the blank placeholder file Resources/&lt;path&gt;.wav or .png beside the build.
		/// </summary>
		public static Object Load(string path)
		{
			Object found;
			if (Engine.prefabs.TryGetValue(path, out found))
				return found;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			Object asset = null;
			if (File.Exists(file + ".wav"))
				asset = new AudioClip();
			else if (File.Exists(file + ".png"))
				asset = new Texture2D(0, 0);
			if (asset != null)
			{
				asset.name = Path.GetFileName(path);
				Engine.prefabs[path] = asset;
			}
			return asset;
		}

		public static Object Load(string path, Type type)
		{
			Object o = Load(path);
			return o != null && type.IsInstanceOfType(o) ? o : null;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

		/// <summary>
		/// Empty body: the asset stays loaded, unlike Unity, which unloads it.
		/// </summary>
		public static void UnloadAsset(Object asset) { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string levelName;
		internal bool additive;
		public bool isDone;
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string loadedLevelName = "";
		public static bool isEditor { get { return false; } }

		public static AsyncOperation LoadLevelAsync(string name) { return Load(name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Load(name, true); }
		public static void LoadLevel(string name) { Load(name, false); }

		static AsyncOperation Load(string name, bool additive)
		{
			var op = new AsyncOperation { levelName = name, additive = additive };
			Engine.LoadLevel(op);
			return op;
		}

		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }

		/// <summary>
		/// Only prints; Unity would close the player.
		/// </summary>
		public static void Quit() { Console.WriteLine("Application.Quit"); }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		/// <summary>
		/// Settable fields here; Unity's Screen.width and height are read-only.
		/// </summary>
		public static int width = Settings.Int("GAME_SCREEN_WIDTH", 720);
		public static int height = Settings.Int("GAME_SCREEN_HEIGHT", 1280);
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static int sleepTimeout;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public static class Input
	{
		/// <summary>
		/// Set by the host from its typed commands.
		/// </summary>
		public static Touch[] touches = new Touch[0];
		public static Vector3 acceleration = new Vector3(0, 0, -1);
		public static Vector3 mousePosition;
		public static bool mouseButton;

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButton(int button) { return mouseButton && button == 0; }
		/// <summary>
		/// True on every frame the button is held, while Unity's is true only on the frame it goes
		/// down.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return GetMouseButton(button); }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKey(KeyCode key) { return false; }
	}

	public enum KeyCode { None, Escape, Menu, Space }

	/// <summary>
	/// A real HTTP GET in the background; with no network the error is set.
	/// </summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		static readonly List<WWW> running = new List<WWW>();
		readonly Task<string> task;
		public string url;
		public bool isDone;
		public string error;
		public string text;

		public WWW(string url)
		{
			this.url = url;
			task = client.GetStringAsync(url);
			running.Add(this);
		}

		/// <summary>
		/// isDone, text and error change only when Poll runs; Unity's WWW updates them without such
		/// a call.
		/// </summary>
		internal static void Poll()
		{
			foreach (WWW www in running.ToArray())
				if (www.task.IsCompleted)
				{
					running.Remove(www);
					if (www.task.IsFaulted || www.task.IsCanceled)
						www.error = www.task.Exception != null ? www.task.Exception.GetBaseException().Message : "canceled";
					else
						www.text = www.task.Result;
					www.isDone = true;
				}
		}

		/// <summary>
		/// For the host: whether a request is still out, so that a script can wait for it.
		/// </summary>
		public static bool Busy { get { return running.Count > 0; } }
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public static class SystemInfo
	{
		public static string deviceName { get { return "stand-in device"; } }
		public static string deviceModel { get { return "stand-in model"; } }
		public static DeviceType deviceType { get { return DeviceType.Handheld; } }
	}

	public static class QualitySettings
	{
		static int level = 3;
		public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
		public static int GetQualityLevel() { return level; }
	}

	public class LightmapData
	{
		public Texture2D lightmapFar;
		public Texture2D lightmapNear;
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps = new LightmapData[0];
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
	}

	namespace SocialPlatforms
	{
		public interface ILocalUser
		{
			void Authenticate(Action<bool> callback);
			bool authenticated { get; }
		}
	}

	/// <summary>
	/// No sign-in service here: authentication answers failure.
	/// </summary>
	public static class Social
	{
		class LocalUser : SocialPlatforms.ILocalUser
		{
			public void Authenticate(Action<bool> callback) { callback(false); }
			public bool authenticated { get { return false; } }
		}

		public static SocialPlatforms.ILocalUser localUser = new LocalUser();

		public static void ShowLeaderboardUI() { Console.WriteLine("Social.ShowLeaderboardUI"); }
	}
}
