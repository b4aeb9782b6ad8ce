using System.Reflection;
using UnityEngine;

// Small helpers the scene builders share: objects, blank art and sound placeholders, texts and buttons.
public static class Build
{
	public static GameObject Obj(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if(parent != null)
		{
			go.transform.parent = parent.transform;
		}
		return go;
	}

	public static T Obj<T>(string name, GameObject parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	// A blank renderer (placeholder art) on the object.
	public static Renderer Rend(GameObject go, bool enabled = true)
	{
		Renderer renderer = go.AddComponent<MeshRenderer>();
		renderer.material = new Material();
		renderer.enabled = enabled;
		return renderer;
	}

	public static Renderer Rend(string name, GameObject parent, bool enabled = true)
	{
		return Rend(Obj(name, parent), enabled);
	}

	// A silent placeholder clip.
	public static AudioClip Clip(string name = "clip", float length = 0.5f)
	{
		AudioClip clip = new AudioClip();
		clip.name = name;
		clip.length = length;
		return clip;
	}

	public static AudioSource Audio(GameObject go)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = Clip(go.name);
		return source;
	}

	public static SpriteText Text(string name, GameObject parent, string text = "")
	{
		GameObject go = Obj(name, parent);
		Rend(go);
		SpriteText spriteText = go.AddComponent<SpriteText>();
		spriteText.text = text;
		return spriteText;
	}

	// An EZ GUI button that calls method on script when pressed.
	public static UIButton3D Button(string name, GameObject parent, MonoBehaviour script, string method)
	{
		GameObject go = Obj(name, parent);
		Rend(go);
		UIButton3D button = go.AddComponent<UIButton3D>();
		button.scriptWithMethodToInvoke = script;
		button.methodToInvoke = method;
		button.spriteText = go.AddComponent<SpriteText>();
		return button;
	}

	// Blank placeholder clips for every clip field left empty.
	public static void FillClips(MonoBehaviour script)
	{
		foreach(FieldInfo f in script.GetType().GetFields())
		{
			if(f.FieldType == typeof(AudioClip) && f.GetValue(script) == null)
			{
				f.SetValue(script, Clip(f.Name));
			}
			else if(f.FieldType == typeof(AudioClip[]) && (f.GetValue(script) == null || ((AudioClip[])f.GetValue(script)).Length == 0))
			{
				f.SetValue(script, new AudioClip[] { Clip(f.Name + "0"), Clip(f.Name + "1") });
			}
		}
	}

	public static TextAsset Asset(string path)
	{
		return Resources.Load(path) as TextAsset;
	}
}
