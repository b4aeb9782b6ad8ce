// Stand-in for the host that runs the Unity engine (not the engine's API): scenes, assets, input and frames for example/ and tests.
using System;

namespace UnityEngine
{
	public static class Host
	{
		// Where Debug.Log, script exceptions and "[scene] <Name>" lines go.
		public static Action<string> Output = Console.WriteLine;

		// A scene is a builder; Awake/OnEnable of what it makes run after it returns.
		public static void RegisterScene(string name, Action build)
		{
			if (!Engine.scenes.ContainsKey(name))
				Engine.sceneOrder.Add(name);
			Engine.scenes[name] = build;
		}

		// For Resources.Load(path); a GameObject becomes a prefab (see Prefab).
		public static void RegisterAsset(string path, Object asset)
		{
			Engine.assets[path] = asset;
			if (asset is GameObject go)
				Prefab(go);
		}

		// Takes the object out of the scene: kept outside any scene, never found, never updated, only
		// copied by Instantiate. Make it inside a scene builder so its Awake has not run.
		public static GameObject Prefab(GameObject go)
		{
			Engine.MarkPrefab(go);
			return go;
		}

		// Loads now (not at the end of a frame); false when no such scene is registered.
		public static bool LoadScene(string name) { return Engine.LoadScene(name, false); }

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
				Engine.Frame();
		}

		// Steps whole frames until at least that many seconds of real time have passed.
		public static void Wait(float seconds) { Step((int)Math.Ceiling(seconds / Time.Step - 0.0001)); }

		// Left mouse button pressed at the screen point on the next free frame, released on the one after.
		public static void Tap(Vector3 screenPos) { Input.QueuePress(KeyCode.Mouse0, screenPos); }

		// Key down on the next free frame, up on the one after.
		public static void Key(KeyCode key) { Input.QueuePress(key, null); }
	}
}
