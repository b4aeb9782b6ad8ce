// Stand-in for Prime31's P31Prefs (persistent key/value store): file p31prefs.json in the data folder, write-through.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class P31Prefs
{
	static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
	static readonly Dictionary<string, float> floats = new Dictionary<string, float>();
	static readonly Dictionary<string, JsonObject> dicts = new Dictionary<string, JsonObject>();
	static bool loaded;

	static string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, "p31prefs.json"); }
	}

	public static int GetInt(string key, int defaultValue)
	{
		Load();
		int i;
		float f;
		return ints.TryGetValue(key, out i) ? i : floats.TryGetValue(key, out f) ? (int)f : defaultValue;
	}

	public static void SetInt(string key, int value)
	{
		Load();
		floats.Remove(key);
		ints[key] = value;
		Save();
	}

	public static float GetFloat(string key, float defaultValue)
	{
		Load();
		int i;
		float f;
		return floats.TryGetValue(key, out f) ? f : ints.TryGetValue(key, out i) ? i : defaultValue;
	}

	public static void SetFloat(string key, float value)
	{
		Load();
		ints.Remove(key);
		floats[key] = value;
		Save();
	}

	// A fresh copy of the stored table, or null when the key was never set. Numbers come back as int
	// (long/double when they do not fit), booleans as bool, the rest as string.
	public static Hashtable getDictionary(string key)
	{
		Load();
		JsonObject o;
		if (!dicts.TryGetValue(key, out o))
		{
			return null;
		}
		Hashtable h = new Hashtable();
		foreach (KeyValuePair<string, JsonNode> kv in o)
		{
			h[kv.Key] = FromJson(kv.Value);
		}
		return h;
	}

	public static void setDictionary(string key, Hashtable value)
	{
		Load();
		if (value == null)
		{
			dicts.Remove(key);
		}
		else
		{
			JsonObject o = new JsonObject();
			foreach (DictionaryEntry e in value)
			{
				o[e.Key.ToString()] = ToJson(e.Value);
			}
			dicts[key] = (JsonObject)JsonNode.Parse(o.ToJsonString());
		}
		Save();
	}

	/// <summary>
	/// Always true in this stub, which has nothing pending because each Set already wrote the file.
	/// The plug-in's version synchronizes with the iCloud key-value store and reports how that
	/// went.
	/// </summary>
	public static bool synchronize()
	{
		Load();
		return true;
	}

	static JsonNode ToJson(object v)
	{
		switch (v)
		{
			case null: return null;
			case bool b: return JsonValue.Create(b);
			case int i: return JsonValue.Create(i);
			case long l: return JsonValue.Create(l);
			case short or byte: return JsonValue.Create(Convert.ToInt32(v));
			case float f: return JsonValue.Create(f);
			case double d: return JsonValue.Create(d);
			default: return JsonValue.Create(v.ToString());
		}
	}

	static object FromJson(JsonNode n)
	{
		if (n == null)
		{
			return null;
		}
		JsonElement e = n.GetValue<JsonElement>();
		switch (e.ValueKind)
		{
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			case JsonValueKind.Number:
				int i;
				long l;
				if (e.TryGetInt32(out i)) return i;
				if (e.TryGetInt64(out l)) return l;
				return e.GetDouble();
			default: return e.ToString();
		}
	}

	// Reads the file once; after that the store is kept in memory and written through.
	static void Load()
	{
		if (loaded)
		{
			return;
		}
		loaded = true;
		string path = FilePath;
		if (File.Exists(path))
		{
			JsonObject root = JsonNode.Parse(File.ReadAllText(path)) as JsonObject;
			if (root != null)
			{
				foreach (KeyValuePair<string, JsonNode> kv in Section(root, "ints"))
				{
					ints[kv.Key] = kv.Value.GetValue<int>();
				}
				foreach (KeyValuePair<string, JsonNode> kv in Section(root, "floats"))
				{
					floats[kv.Key] = kv.Value.GetValue<float>();
				}
				foreach (KeyValuePair<string, JsonNode> kv in Section(root, "dictionaries"))
				{
					dicts[kv.Key] = (JsonObject)JsonNode.Parse(kv.Value.ToJsonString());
				}
			}
		}
	}

	static JsonObject Section(JsonObject root, string name)
	{
		return root[name] as JsonObject ?? new JsonObject();
	}

	static void Save()
	{
		JsonObject root = new JsonObject();
		JsonObject intsJson = new JsonObject(), floatsJson = new JsonObject(), dictsJson = new JsonObject();
		foreach (KeyValuePair<string, int> kv in ints)
		{
			intsJson[kv.Key] = kv.Value;
		}
		foreach (KeyValuePair<string, float> kv in floats)
		{
			floatsJson[kv.Key] = kv.Value;
		}
		foreach (KeyValuePair<string, JsonObject> kv in dicts)
		{
			dictsJson[kv.Key] = JsonNode.Parse(kv.Value.ToJsonString());
		}
		root["ints"] = intsJson;
		root["floats"] = floatsJson;
		root["dictionaries"] = dictsJson;
		File.WriteAllText(FilePath, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
	}
}
