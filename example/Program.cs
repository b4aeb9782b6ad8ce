/*
 * Reads commands one per line, from the file named by the first argument or else from standard
 * input, after registering the scenes and loading "Language". Each trimmed line goes to Execute,
 * which splits it into a command word and an argument and drives the engine through Host: it steps
 * frames, waits, taps, presses buttons, sets sliders, presses keys and lists visible texts.
 * Reading stops at the end of input or at "quit", and Main returns 0 either way.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

// The start: does the host's part of the engine (scenes, frames, input) and reads commands, one a line.
public static class Program
{
	public static int Main(string[] args)
	{
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		Scenes.Register();
		Host.LoadScene("Language");
		string line;
		while((line = input.ReadLine()) != null)
		{
			if(!Execute(line.Trim()))
			{
				break;
			}
		}
		return 0;
	}

	// Runs one command; false on quit.
	public static bool Execute(string line)
	{
		// At most two pieces, so the argument keeps its inner spaces: "press Start Game" gives
		// "press" and "Start Game".
		string[] words = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # are skipped, and the loop goes on.
		if(words.Length == 0 || words[0].StartsWith("#"))
		{
			return true;
		}
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch(words[0])
		{
			case "frames":
				int frames;
				if(!int.TryParse(arg, out frames))
				{
					Host.Output("frames takes a number");
					break;
				}
				Host.Step(frames);
				break;
			case "wait":
				float seconds;
				if(!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				{
					Host.Output("wait takes seconds");
					break;
				}
				Host.Wait(seconds);
				break;
			case "tap":
				string[] xy = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				// Without exactly two coordinates the tap goes to the screen centre, but a
				// coordinate that fails to parse becomes 0: "tap 10 abc" taps (10, 0).
				float x = Screen.width / 2f, y = Screen.height / 2f;
				if(xy.Length == 2)
				{
					float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
					float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
				}
				Host.Tap(new Vector3(x, y, 0f));
				Host.Step(2);
				break;
			case "press":
				// Matches the exact object name among buttons active in the hierarchy; if several
				// share the name, the first one found is used.
				UIButton3D button = Object.FindObjectsOfType(typeof(UIButton3D)).Cast<UIButton3D>()
					.FirstOrDefault(b => b.gameObject.name == arg && b.gameObject.activeInHierarchy);
				if(button == null)
				{
					Host.Output("no button " + arg);
					break;
				}
				try
				{
					if(!button.Press())
					{
						Host.Output("button " + arg + " does not respond");
					}
				}
				catch(TargetInvocationException e)
				{
					// As the engine does for its own calls: the error is logged and the game goes on.
					Host.Output("[exception] " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
				}
				Host.Step(1);
				break;
			case "slide":
				string[] slide = arg.Split(' ');
				float value;
				EZUISlider slider = Object.FindObjectsOfType(typeof(EZUISlider)).Cast<EZUISlider>()
					.FirstOrDefault(b => b.gameObject.name == slide[0] && b.isActiveAndEnabled);
				// slide[0] always exists because Split returns at least one element, even for an
				// empty argument. The value is passed on as parsed.
				if(slider == null || slide.Length != 2 || !float.TryParse(slide[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
				{
					Host.Output("slide takes a slider's name and a value from 0 to 1");
					break;
				}
				slider.Value = value;
				Host.Step(1);
				break;
			case "key":
				KeyCode key;
				// Case-insensitive, so "key escape" gives KeyCode.Escape; Enum.TryParse also
				// accepts a numeric string.
				if(!Enum.TryParse(arg, true, out key))
				{
					Host.Output("no key " + arg);
					break;
				}
				Host.Key(key);
				Host.Step(1);
				break;
			case "show":
				Host.Output("[show]");
				foreach(SpriteText text in Object.FindObjectsOfType(typeof(SpriteText)).Cast<SpriteText>())
				{
					// Only texts whose object is active, whose renderer is missing or enabled, and
					// whose text is not empty are listed; newlines become " / " so each text stays
					// on one output line.
					if(text.gameObject.activeInHierarchy && (text.renderer == null || text.renderer.enabled) && !string.IsNullOrEmpty(text.Text))
					{
						Host.Output("  " + text.gameObject.name + ": " + text.Text.Replace("\n", " / "));
					}
				}
				break;
			case "quit":
				return false;
			default:
				Host.Output("unknown command " + words[0] + " (frames N, wait S, tap [X Y], press NAME, slide NAME VALUE, key NAME, show, quit)");
				break;
		}
		return true;
	}
}
