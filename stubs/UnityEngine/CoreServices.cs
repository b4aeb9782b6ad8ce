// Stand-in for the Unity engine's services: Time, Input, Application, Screen, Resources, PlayerPrefs, Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	// One fixed step of 1/30 s a frame; time and deltaTime follow timeScale, the real clock does not.
	public static class Time
	{
		internal const float Step = 1f / 30f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			frameCount++;
			unscaledDeltaTime = Step;
			realtimeSinceStartup += Step;
			deltaTime = Step * timeScale;
			time += deltaTime;
		}
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	// Set by the host: each queued event belongs to one frame; the down/up edges last that frame.
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();
		static int nextFreeFrame;
		static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition { get; private set; }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		public static int touchCount { get { return touchList.Length; } }

		public static Touch GetTouch(int index) { return touchList[index]; }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		// A press on the next free frame and the release on the frame after it.
		internal static void QueuePress(KeyCode key, Vector3? at)
		{
			int frame = Math.Max(Time.frameCount + 1, nextFreeFrame);
			nextFreeFrame = frame + 2;
			queue.Add(new KeyValuePair<int, Action>(frame, () =>
			{
				if (at.HasValue)
					mousePosition = at.Value;
				held.Add(key);
				down.Add(key);
			}));
			queue.Add(new KeyValuePair<int, Action>(frame + 1, () =>
			{
				held.Remove(key);
				up.Add(key);
			}));
		}

		internal static void BeginFrame()
		{
			List<KeyValuePair<int, Action>> due = queue.FindAll(e => e.Key <= Time.frameCount);
			queue.RemoveAll(e => e.Key <= Time.frameCount);
			foreach (KeyValuePair<int, Action> e in due)
				e.Value();
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		OSXWebPlayer = 3,
		OSXDashboardPlayer = 4,
		WindowsWebPlayer = 5,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		NaCl = 12,
		LinuxPlayer = 13
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; } = -1;

		// The data folder: GAME_DATA_DIR, else ~/.local/share/glyph-runner; created when asked for.
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "glyph-runner");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static void LoadLevel(string name) { Engine.RequestLoad(name, false, false); }
		public static void LoadLevel(int index) { LoadLevel(SceneName(index)); }
		public static void LoadLevelAdditive(string name) { Engine.RequestLoad(name, true, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(name, false, true); }
		public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(SceneName(index)); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Engine.RequestLoad(name, true, true); }

		static string SceneName(int index) { return index >= 0 && index < Engine.sceneOrder.Count ? Engine.sceneOrder[index] : null; }

		public static void Quit()
		{
			Host.Output("[quit]");
		}

		public static void OpenURL(string url) { Host.Output("[url] " + url); }
	}

	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public static class Resources
	{
		// An object the host registered under the path, else a text file Resources/<path>.* beside the program.
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (Engine.assets.TryGetValue(path, out Object asset))
				return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				return null;
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir))
				return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
			{
				if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path))
				{
					TextAsset text = new TextAsset(File.ReadAllText(file));
					text.name = Path.GetFileName(path);
					return text;
				}
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
	}

	// Written through to playerprefs.json in the data folder.
	public static class PlayerPrefs
	{
		internal sealed class Stored
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Stored values;
		static string loadedFrom;

		// Read once from the data folder; kept in memory after that.
		static Stored Values
		{
			get
			{
				if (values == null)
				{
					loadedFrom = Path.Combine(Application.persistentDataPath, "playerprefs.json");
					values = File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Stored>(File.ReadAllText(loadedFrom)) : new Stored();
				}
				return values;
			}
		}

		static T Get<T>(Dictionary<string, T> from, string key, T defaultValue) { return from.TryGetValue(key, out T v) ? v : defaultValue; }

		static void Set<T>(Dictionary<string, T> into, string key, T value)
		{
			Remove(key);
			into[key] = value;
			Save();
		}

		static void Remove(string key)
		{
			Values.ints.Remove(key);
			Values.floats.Remove(key);
			Values.strings.Remove(key);
		}

		public static int GetInt(string key, int defaultValue = 0) { return Get(Values.ints, key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(Values.floats, key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(Values.strings, key, defaultValue); }
		public static void SetInt(string key, int value) { Set(Values.ints, key, value); }
		public static void SetFloat(string key, float value) { Set(Values.floats, key, value); }
		public static void SetString(string key, string value) { Set(Values.strings, key, value ?? ""); }
		public static bool HasKey(string key) { return Values.ints.ContainsKey(key) || Values.floats.ContainsKey(key) || Values.strings.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			Remove(key);
			Save();
		}

		public static void DeleteAll()
		{
			values = new Stored();
			Save();
		}

		public static void Save()
		{
			string json = JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true });
			File.WriteAllText(loadedFrom, json);
		}
	}

	public static class Debug
	{
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { Host.Output(Text(message)); }
		public static void LogWarning(object message) { Host.Output("[warning] " + Text(message)); }
		public static void LogError(object message) { Host.Output("[error] " + Text(message)); }
		public static void LogException(Exception exception) { Engine.Report(exception); }
	}
}
