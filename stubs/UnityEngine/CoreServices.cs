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
			// Unlike Unity, where realtimeSinceStartup reads the wall clock, here it grows by the
			// fixed step each frame. After 30 frames it is 1 second however long they took.
			realtimeSinceStartup += Step;
			deltaTime = Step * timeScale;
			time += deltaTime;
		}
	}

	public enum KeyCode
	{
		Escape = 27,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Mouse0 = 323
	}

	public enum TouchPhase
	{
		Began = 0
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	// Set by the host: each queued event belongs to one frame; the down edge lasts that frame.
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();
		static int nextFreeFrame;
		static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get { return touchList.Length; } }

		public static Touch GetTouch(int index) { return touchList[index]; }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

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
		/// <summary>
		/// Always LinuxPlayer whatever the machine; Unity reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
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
		public static void LoadLevelAdditive(string name) { Engine.RequestLoad(name, true, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(name, false, true); }

		public static void Quit()
		{
			// Only writes "[quit]" to the host output and the program goes on; Unity closes the
			// built player.
			Host.Output("[quit]");
		}

		public static void OpenURL(string url) { Host.Output("[url] " + url); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1024 by 768; Unity returns the current window or display size.
		/// </summary>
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

		/// <summary>
		/// Unloads nothing and returns an operation already done; Unity's call frees unreferenced
		/// assets.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
	}

	// Written through to playerprefs.json in the data folder.
	public static class PlayerPrefs
	{
		internal sealed class Stored
		{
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

		public static string GetString(string key, string defaultValue = "") { return Values.strings.TryGetValue(key, out string v) ? v : defaultValue; }

		public static void SetString(string key, string value)
		{
			Values.strings[key] = value ?? "";
			// Every set writes the whole file at once; Unity keeps changes in memory until Save or
			// quit.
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
		public static void LogError(object message) { Host.Output("[error] " + Text(message)); }
	}
}
