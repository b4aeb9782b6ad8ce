// Stand-in for EZ GUI's UIButton3D: a press calls methodToInvoke by name on scriptWithMethodToInvoke.
using System.Reflection;
using UnityEngine;

public class UIButton3D : MonoBehaviour
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public AudioSource soundOnClick;
	public SpriteText spriteText;
	public bool controlIsEnabled = true;
	public string text = "";

	public string Text
	{
		get { return spriteText != null ? spriteText.Text : text; }
		set
		{
			text = value ?? "";
			if (spriteText != null)
			{
				spriteText.Text = text;
			}
		}
	}

	// What a tap on the button does (called by the host). False when the press reached nothing: UI input off
	// (UIManager.instance disabled), button inactive/disabled, or its collider switched off.
	public bool Press()
	{
		UIManager ui = UIManager.instance;
		if ((ui != null && !ui.enabled) || !controlIsEnabled || !isActiveAndEnabled)
		{
			return false;
		}
		if (collider != null && !collider.enabled)
		{
			return false;
		}
		if (soundOnClick != null)
		{
			soundOnClick.Play();
		}
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
		{
			MethodInfo m = scriptWithMethodToInvoke.GetType().GetMethod(methodToInvoke,
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
			if (m == null)
			{
				Debug.LogError("UIButton3D " + name + ": no method " + methodToInvoke + " on " + scriptWithMethodToInvoke.GetType().Name);
			}
			else
			{
				m.Invoke(scriptWithMethodToInvoke, null);
			}
		}
		return true;
	}
}
