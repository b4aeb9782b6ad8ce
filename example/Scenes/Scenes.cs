/*
 * Builds each scene in code and registers it with the host under the name it is loaded by.
 * Register pairs each name with its builder method and then adds the level scenes. Each builder
 * creates objects through Build and fills the fields of the game scripts. Texts come from Say,
 * which reads the saved language at the moment a scene is built, so a language change shows in the
 * next scene built.
 */
using UnityEngine;

// Registers every scene of the game with the host; scenes are built in code with the objects and names the scripts look up.
public static partial class Scenes
{
	public static void Register()
	{
		Host.RegisterScene("Language", Language);
		Host.RegisterScene("Intro", Intro);
		Host.RegisterScene("LoadScreen_Static", LoadScreenStatic);
		Host.RegisterScene("BrokenTable", BrokenTable);
		RegisterLevels();
	}

	/// <summary>
	/// True only when the saved "language" preference is exactly "fr"; a missing key or any other
	/// value gives English.
	/// </summary>
	static bool French
	{
		get { return PlayerPrefs.GetString("language") == "fr"; }
	}

	// A scene's own text in the chosen language.
	static string Say(string en, string fr)
	{
		return French ? fr : en;
	}

	static void Language()
	{
		LanguageSelector selector = Build.Obj<LanguageSelector>("LanguageSelector");
		// The selector moves on to the scene registered as "Intro", so the two names must match.
		selector.levelName = "Intro";
		Build.Button("English", selector.gameObject, selector, "SetEnglish").Text = "English";
		Build.Button("French", selector.gameObject, selector, "SetFrench").Text = "Francais";
	}

	static void Intro()
	{
		Build.Obj<UIManager>("UIManager");
		GameObject root = Build.Obj("IntroScreen");
		Build.Audio(root);
		GameObject hudCamera = Build.Obj("HUDCamera", root);
		hudCamera.AddComponent<Camera>();
		IntroScreen intro = root.AddComponent<IntroScreen>();
		intro.en_publisher = PublisherType.Google;
		intro.hudCamera = hudCamera;
		intro.emptyFlaskLogo = Build.Rend("SplashLogo", root);
		intro.titleLogo = Build.Rend("TitleLogo", root, false);
		intro.titleLogo2 = Build.Rend("TitleLogo2", root, false);
		intro.black = Build.Rend("Black", root, false);
		// Only the black cover is in the fade list; the logos are not.
		intro.thingsToFade = new Renderer[] { intro.black };
		intro.tapToContinue = Build.Text("TapToContinue", root, Say("Tap to continue", "Touchez pour continuer"));
		intro.tapToContinue.renderer.enabled = false;
		intro.tapTwice = Build.Rend("TapTwice", root, false);
		intro.stormFX = Build.Obj<ParticleSystem>("StormFX", root);
		GameObject scroll = Build.Obj("Story", root);
		intro.textThingy = Build.Obj("StoryText", scroll);
		Build.Rend(intro.textThingy, false);
		intro.scrollingTapToContinue = Build.Rend("ScrollingTapToContinue", intro.textThingy).transform;
	}

	static void LoadScreenStatic()
	{
		LoadScreen screen = Build.Obj<LoadScreen>("LoadScreen");
		screen.backdropRenderer = Build.Rend("Backdrop", screen.gameObject);
		screen.hintText = Build.Text("Hint", screen.gameObject);
		screen.hintsEn = Build.Asset("hintsEn");
		screen.hintsFr = Build.Asset("hintsFr");
	}
}
