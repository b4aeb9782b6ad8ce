/*
 * Runs the launch intro. It starts loading the BrokenTable scene in the background, fades out a
 * first logo, shows the title logos with a pulsing tap prompt, scrolls a block of text, and then
 * fades everything out before handing control to UIManager. The LoadTable coroutine steps through
 * these stages in order and sets flags that Update reads every frame to animate colors and
 * movement. The static flags let other classes see how far the intro has got. The object survives
 * the scene load and destroys itself at the end, which also ends the coroutine.
 */
using UnityEngine;
using System.Collections;

public class IntroScreen : MonoBehaviour
{
	/// <summary>
	/// Set true in Awake and back to false when the final fade completes, so it is true only while
	/// the intro runs.
	/// </summary>
	public static bool startedIntroScreen = false;
	public static bool finished = false;
	/// <summary>
	/// Set true at the moment the final fade starts, before the intro finishes.
	/// </summary>
	public static bool enableTableCamera = false;
	/// <summary>
	/// While true, Update moves textThingy up by 30 units per second in its own space.
	/// </summary>
	public static bool startedScrollingText;
	public GameObject hudCamera;
	public Renderer emptyFlaskLogo;
	public Renderer titleLogo;
	public Renderer titleLogo2;
	public Renderer black;
	public SpriteText tapToContinue;
	public Renderer[] thingsToFade;
	public Renderer tapTwice;
	public ParticleSystem stormFX;
	public GameObject textThingy;
	public Transform scrollingTapToContinue;
	/// <summary>
	/// Captured when the final fade begins.
	/// </summary>
	private float loadedLevelTime;
	private bool reFadeInLogos = false;
	/// <summary>
	/// Start time for the second title-logo fade-in, which Update drives once reFadeInLogos is set.
	/// </summary>
	private float otherTempTime;
	public bool pulseTapToContinue;
	public PublisherType en_publisher;
	
	private void Awake()
	{
		Global.en_publisher = en_publisher;
		string language = PlayerPrefs.GetString("language");
		Debug.Log("language: "+language);
		// Any stored value other than en or fr is replaced with en, so later lookups such as
		// LoadScreen's hint choice only ever see those two.
		if(language != "en" && language != "fr")
		{
			PlayerPrefs.SetString("language", "en");
		}
		AudioListener.volume = SaveState.SoundVolume;
		P31Prefs.synchronize();
		SaveState.Initialize();
		// Hidden until LoadTable's first fade frame sets it to grey and fades it toward
		// transparent.
		emptyFlaskLogo.material.SetColor("_Color", Color.clear);
		startedIntroScreen = true;
		// LoadTable keeps running after BrokenTable loads, so the object must survive that level
		// change.
		DontDestroyOnLoad(gameObject);
		StartCoroutine("LoadTable");
		// Map reveal on launch
		if (SaveState.UnlockedBurningSands && !SaveState.UnveiledBurningSands)
		{
		// The first area that is unlocked but not yet unveiled sets the flag, and the later checks
		// are skipped. Every branch sets the same flag, so the order of the areas does not change
		// the result.
		MapReveal.revealing = true;
		}
			else 
				{
		if(SaveState.UnlockedFrostWind && !SaveState.UnveiledFrostWind)
		{
			MapReveal.revealing = true;
		}
			else 
				{
		if(SaveState.UnlockedTitanSpine && !SaveState.UnveiledTitanSpine)
		{
			MapReveal.revealing = true;
		}
			else 
				{
		if(SaveState.UnlockedDragonHold && !SaveState.UnveiledDragonHold)
		{
			MapReveal.revealing = true;
		}
			else 
				{
		if(SaveState.UnlockedHavenWood && !SaveState.UnveiledHavenWood)
		{
			MapReveal.revealing = true;
		}
			else 
				{
		if(SaveState.UnlockedHellBog && !SaveState.UnveiledHellBog)
		{
			MapReveal.revealing = true;
		}
			else 
				{
		if(SaveState.UnlockedKrakenReach && !SaveState.UnveiledKrakenReach)
		{
			MapReveal.revealing = true;
		}
			else 
				{
		if(SaveState.UnlockedKingTomb && !SaveState.UnveiledKingTomb)
		{
			MapReveal.revealing = true;
				}
			}
			}
			}
			}
			}
			}
		}
		Vungle.init("YOUR_VUNGLE_APP_ID", "Test_iOS");
	}

	
	private void Update()
	{
		// loadedLevelTime stays 0 until the final fade starts, so 0 means "not fading". Black and
		// thingsToFade then go from opaque to clear over 1.5 s.
		if(loadedLevelTime != 0)
		{
			// Lerp clamps t, so after 1.5 s the colors stay clear. For example, 0.75 s in gives t
			// 0.5 and an alpha of 0.5.
			black.material.SetColor("_Color", Color.Lerp(Color.black, new Color(0, 0, 0, 0), (Time.time - loadedLevelTime) / 1.5f));
			foreach(Renderer renderer in thingsToFade)
			{
				renderer.material.SetColor("_Color", Color.Lerp(Color.black, new Color(0, 0, 0, 0), (Time.time - loadedLevelTime) / 1.5f));

			}
		}
		if(startedScrollingText)
		{
			textThingy.transform.Translate(Time.deltaTime * 30 * Vector3.up, Space.Self);
		}
		
		if(reFadeInLogos)
		{
			// Fades from transparent to full gray over 2 s, then holds there because t is clamped.
			titleLogo.material.SetColor("_Color", Color.Lerp(new Color(.5f, .5f, .5f, 0), Color.gray, (Time.time - otherTempTime) / 2f));
			titleLogo2.material.SetColor("_Color", Color.Lerp(new Color(.5f, .5f, .5f, 0), Color.gray, (Time.time - otherTempTime) / 2f));
		}
		
		if(pulseTapToContinue)
		{
			if(tapToContinue.renderer.enabled)
				tapToContinue.renderer.material.SetColor("_Color", Color.Lerp(new Color(.5f, .5f, .5f, 0), Color.gray, Mathf.PingPong(Time.time, 1)));
			if(scrollingTapToContinue.renderer.enabled)
				scrollingTapToContinue.renderer.material.SetColor("_Color", Color.Lerp(new Color(.5f, .5f, .5f, 0), Color.gray, Mathf.PingPong(Time.time, 1)));
		}
	}
	
	IEnumerator LoadTable()
	{
		// Loading starts at once and runs behind the logos. The coroutine only waits for it after
		// the title fades out.
		AsyncOperation async = Application.LoadLevelAsync("BrokenTable");
		yield return new WaitForSeconds(0);
		
		float tempTime = Time.time;
		// The logo fades for 5 s unless a tap skips it.
		while(Time.time - tempTime < 5 && !Input.GetMouseButtonDown(0))
		{
			emptyFlaskLogo.material.SetColor("_Color", Color.Lerp(Color.grey, new Color(.5f,.5f,.5f,0), (Time.time - tempTime) / 5));
			yield return 0;
		}
		emptyFlaskLogo.enabled = false;
		stormFX.Play();
		// GetMouseButtonDown is true only during the frame of the press. Waiting one frame keeps
		// the tap that skipped the logo from also ending the next loop.
		yield return 0;
		
		titleLogo.enabled = true;
		titleLogo2.enabled = true;
		tapToContinue.renderer.enabled = true;
		pulseTapToContinue = true;
		
		tempTime = Time.time;
		// The fade itself takes 0.5 s, but the loop holds for up to 20 s or until a tap.
		while(Time.time - tempTime < 20 && !Input.GetMouseButtonDown(0))
		{
			titleLogo.material.SetColor("_Color", Color.Lerp(new Color(.5f, .5f, .5f, 0), Color.gray, (Time.time - tempTime) / 0.5f));
			titleLogo2.material.SetColor("_Color", Color.Lerp(new Color(.5f, .5f, .5f, 0), Color.gray, (Time.time - tempTime) / 0.5f));
			yield return 0;
		}
		// If the loop ended on its timeout rather than a tap, the wait below holds until a tap
		// arrives. The logos are forced to full gray in case a tap cut their fade short.
		bool clickedMouse = Input.GetMouseButtonDown(0);
		titleLogo.material.SetColor("_Color", Color.gray);
		titleLogo2.material.SetColor("_Color", Color.gray);
		while(!clickedMouse)
		{
			clickedMouse = Input.GetMouseButtonDown(0);
			yield return 0;
		}

		pulseTapToContinue = false;
		tempTime = Time.time;
		audio.Play();
		while(Time.time-tempTime < .5f)
		{
			titleLogo.material.SetColor("_Color", Color.Lerp(Color.gray, new Color(.5f, .5f, .5f, 0), (Time.time - tempTime) / 0.5f));
			titleLogo2.material.SetColor("_Color", Color.Lerp(Color.gray, new Color(.5f, .5f, .5f, 0), (Time.time - tempTime) / 0.5f));
			tapToContinue.renderer.material.SetColor("_Color", Color.Lerp(Color.gray, new Color(.5f, .5f, .5f, 0), (Time.time - tempTime) / 0.5f));
			yield return 0;
		}
		// Waits here until BrokenTable has finished loading, even if the tap came earlier.
		yield return async;
		titleLogo.enabled = false;
		titleLogo2.enabled = false;
		tapToContinue.renderer.enabled = false;
		
		startedScrollingText = true;
		textThingy.renderer.enabled = true;
		tapTwice.enabled = true;
		
		// Skips a frame so the tap that ended the title is not counted below.
		yield return 0;
		
		int mouseClicked = 0;
		// Scrolling ends after two taps or once the text reaches local y 345, whichever comes
		// first.
		while(mouseClicked < 2 && textThingy.transform.localPosition.y < 345)
		{
			if(Input.GetMouseButtonDown(0))
			{
				mouseClicked ++;
			}
			yield return 0;
		}
		tapTwice.enabled = false;
		// Moves the prompt up one level in the hierarchy, so it stops following the movement of
		// its former parent.
		scrollingTapToContinue.parent = scrollingTapToContinue.parent.parent;
		pulseTapToContinue = true;
		
		clickedMouse = Input.GetMouseButtonDown(0);
		// If two taps already ended the scroll, this loop is skipped. Otherwise it waits for one
		// more tap, and once the text passes y 850 it re-enables the logos a single time and
		// starts their fade-in.
		while(!clickedMouse && mouseClicked < 2)
		{
			clickedMouse = Input.GetMouseButtonDown(0);
			if(textThingy.transform.localPosition.y > 850 && !titleLogo.enabled)
			{
				titleLogo.enabled = true;
				titleLogo2.enabled = true;
				otherTempTime = Time.time;
				reFadeInLogos = true;
			}
			yield return 0;
		}
		stormFX.Stop();
		black.enabled = true;
		// The HUD camera now clears only depth, so what was drawn before it stays visible beneath
		// it.
		hudCamera.camera.clearFlags = CameraClearFlags.Depth;
		enableTableCamera = true;
		tempTime = Time.time;
		// Setting this non-zero makes Update fade black and thingsToFade from opaque black to
		// clear over 1.5 s.
		loadedLevelTime = Time.time;

		pulseTapToContinue = false;

		GameObject tempMusic = GameObject.Find("MusicLoop");
		tempMusic.audio.Play();
		// The music loop plays at 15% of the saved music volume.
		tempMusic.audio.volume = 0.15f * SaveState.MusicVolume;
		while(Time.time - tempTime < 1.5f)
		{
			// Over 1.5 s the intro's own audio drops from the saved music volume to silence while
			// the text, logos and prompt fade out.
			audio.volume = Mathf.Lerp(1, 0, (Time.time - tempTime) / 1.5f) * SaveState.MusicVolume;
			textThingy.renderer.material.SetColor("_Color", Color.Lerp(Color.gray, new Color(.5f, .5f, .5f, 0), (Time.time - tempTime) / 1.5f));
			titleLogo.renderer.material.SetColor("_Color", Color.Lerp(Color.gray, new Color(.5f, .5f, .5f, 0), (Time.time - tempTime) / 1.5f));
			titleLogo2.renderer.material.SetColor("_Color", Color.Lerp(Color.gray, new Color(.5f, .5f, .5f, 0), (Time.time - tempTime) / 1.5f));
			scrollingTapToContinue.renderer.material.SetColor("_Color", Color.Lerp(Color.gray, new Color(.5f, .5f, .5f, 0), (Time.time - tempTime) / 1.5f));
			yield return 0;
		}
		finished = true;
		startedIntroScreen = false;
		UIManager.instance.enabled = true;
		// Destroying the object also stops this coroutine.
		Object.Destroy(gameObject);
		yield return 0;
	}
}
