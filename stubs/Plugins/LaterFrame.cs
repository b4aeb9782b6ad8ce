// Helper of the plug-in stand-ins: runs a native SDK's asynchronous answer on a later frame (no SDK is here).
using System;
using System.Collections.Generic;
using UnityEngine;

internal class PluginLaterFrame : MonoBehaviour
{
	static PluginLaterFrame runner;
	readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();

	// The live runner (null after a scene reset destroyed it): a "session" of the native side.
	public static PluginLaterFrame Current
	{
		get
		{
			if (runner == null)
			{
				GameObject go = new GameObject("[PluginCallbacks]");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<PluginLaterFrame>();
			}
			return runner;
		}
	}

	public static void Run(Action action)
	{
		Current.queue.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
	}

	void Update()
	{
		int frame = Time.frameCount;
		List<KeyValuePair<int, Action>> due = queue.FindAll(e => e.Key < frame);
		queue.RemoveAll(e => e.Key < frame);
		foreach (KeyValuePair<int, Action> e in due)
		{
			e.Value();
		}
	}
}
