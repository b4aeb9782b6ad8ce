/*
 * Runs a menu drawn as the pages of a book, with the BookPage objects in pageBuffer and
 * currentRightPage indexing the right page of the open spread (the left page is always the one
 * before it). Each button handler first puts menu pages into pageBuffer slots 2–3 (going forward)
 * or 0–1 (going back), then sends SwipeLeft or SwipeRight to bookPlaymaker and sets changingPage.
 * The swipe getters and the Finished/Banish methods then position pages, swap textures and clear
 * changingPage. Snapshot turns on four render cameras, and Update turns them off again a second
 * later unless a real-time flag keeps camera one or two on.
 */
using UnityEngine;

public class BookManager : MonoBehaviour
{
	public TableCamera tableCamera;
	public PlayMakerFSM bookPlaymaker;

	public PlayMakerFSM resetCampaign;	//Holding this PlayMakerFSM in 'BookManager' is probably a bad idea, but hey.

	[System.Serializable]
	public class MenuPages
	{
		public BookPage titlePage;
		public BookPage mainSelectionPage;
		public BookPage optionsPageLeft;
		public BookPage optionsPageRight;
		public BookPage creditsPageLeft;
		public BookPage creditsPageRight;
		public BookPage questsPageLeft;
		public BookPage questsPageRight;
		public BookPage helpPageLeft;
		public BookPage helpPageRight;
	}

	public MenuPages menuPages;	//Not the most elegant object naming convention, but I think it's better than a flat, 10-long list of BookPages here.
	public Renderer toggleBloodInner;
	public Renderer toggleGlyphInner;
	public AudioSource tableMusic;
	public EZUISlider musicKnob;
	public EZUISlider sfxKnob;
	public GameObject resetCampaignPopup;

	public Transform leftPageLocation;
	public Vector3 leftPagePosition;
	public Vector3 leftPageRotation;
	public Vector3 leftPageLocalScale;
	public Transform rightPageLocation;
	public Vector3 rightPagePosition;
	public Vector3 rightPageRotation;
	public Vector3 rightPageLocalScale;

	public BookPage[] pageBuffer;
	public Transform projectionLeftPageSideOne;
	public Transform projectionLeftPageSideTwo;
	public Transform projectionRightPageSideOne;
	public Transform projectionRightPageSideTwo;
	/// <summary>
	/// Index into pageBuffer of the visible right page: Start sets it to 1, and it only moves in
	/// steps of two (BanishSwipingLeft adds 2, CanSwipeRight subtracts 2).
	/// </summary>
	private int currentRightPage;
	public Renderer bookRenderer;
	public Renderer pageRenderer;
	public Texture pageLeftOne;
	public Texture pageLeftTwo;
	public Texture pageRightOne;
	public Texture pageRightTwo;
	public Camera renderCameraOne;
	public Camera renderCameraTwo;
	public Camera renderCameraThree;
	public Camera renderCameraFour;
	/// <summary>
	/// Time of the last Snapshot; Update switches the render cameras off once more than one second
	/// has passed since this.
	/// </summary>
	private float startTime;
	private bool initialSnapshot;
	private bool realTimeRenderLeftOne;
	private bool realTimeRenderRightOne;
	/// <summary>
	/// Set when a button sends a swipe event and cleared only by FinishedSwipingLeft or
	/// FinishedSwipingRight; while it is set, the page buttons return early.
	/// </summary>
	private bool changingPage;
	/// <summary>
	/// Turns on Update's live polling of the volume knobs while the options spread is open.
	/// </summary>
	private bool viewingOptions;

	public int CurrentRightPage
	{
		get
		{
			return currentRightPage;
		}
	}
	public int CurrentLeftPage
	{
		get
		{
			return (currentRightPage - 1);
		}
	}
	public bool CanSwipeLeft
	{
		get
		{
			// The getter has side effects. In the four listed camera states, if the right page is
			// not the last buffer entry, it places the next two pages on the side-two projections,
			// snapshots and plays the swipe sound. Example: with right page 1, pages 2 and 3 are
			// staged. currentRightPage does not change here; BanishSwipingLeft advances it.
			if(tableCamera.state == TableCamera.TableCameraState.ViewingBook ||
				tableCamera.state == TableCamera.TableCameraState.TweeningToLeftPage ||
				tableCamera.state == TableCamera.TableCameraState.ViewingLeftPage ||
				tableCamera.state == TableCamera.TableCameraState.TweeningToBook)
			{
				if(CurrentRightPage != (pageBuffer.Length - 1))
				{
					pageBuffer[CurrentLeftPage + 2].Initialize(true, false);
					pageBuffer[CurrentLeftPage + 3].Initialize(false, false);
					Snapshot();
					audio.Play();
					return true;
				}
			}
			return false;
		}
	}

	private void OnApplicationPause(bool paused)
	{
		//Re-render the book pages when the app gets paused, so they don't come back cropped.
		if(paused)
		{
			startTime = Time.time;
			Snapshot();
		}
	}

	public bool CanSwipeRight
	{
		get
		{
			if(tableCamera.state == TableCamera.TableCameraState.ViewingBook ||
				tableCamera.state == TableCamera.TableCameraState.TweeningToLeftPage ||
				tableCamera.state == TableCamera.TableCameraState.ViewingLeftPage ||
				tableCamera.state == TableCamera.TableCameraState.TweeningToBook)
			{
				// Only works when the left page is not the first. Example with right page 3: pages
				// 2 and 3 are banished, and the following spread is skipped because 3 is the last
				// index of a four-page buffer. currentRightPage becomes 1, pages 0 and 1 go to
				// side one, and pages 2 and 3 go back to side two.
				if(CurrentLeftPage != 0)
				{
					pageBuffer[CurrentLeftPage].Banish();
					pageBuffer[CurrentLeftPage + 1].Banish();
					if(CurrentRightPage < (pageBuffer.Length - 1))
					{
						pageBuffer[CurrentLeftPage + 2].Banish();
						pageBuffer[CurrentLeftPage + 3].Banish();
					}
					currentRightPage -= 2;
					pageBuffer[CurrentLeftPage].Initialize(true, true);
					pageBuffer[CurrentLeftPage + 1].Initialize(false, true);
					pageBuffer[CurrentLeftPage + 2].Initialize(true, false);
					pageBuffer[CurrentLeftPage + 3].Initialize(false, false);
					Snapshot();
					audio.Play();
					return true;
				}
			}
			return false;
		}
	}

	public void FinishedSwipingLeft()
	{
		// Shows the side-two textures on page material 1 and book material 2, re-renders, and lets
		// buttons work again.
		pageRenderer.materials[1].mainTexture = pageLeftTwo;
		bookRenderer.materials[2].mainTexture = pageRightTwo;
		Snapshot();
		changingPage = false;
	}

	/// <summary>
	/// Moves the book forward one spread. It banishes the old spread, adds 2 to currentRightPage
	/// (for example 1 to 3), moves the new spread from side two to side one, and restores the
	/// side-one textures.
	/// </summary>
	public void BanishSwipingLeft()
	{
		pageBuffer[CurrentLeftPage].Banish();
		pageBuffer[CurrentLeftPage + 1].Banish();
		currentRightPage += 2;
		pageBuffer[CurrentLeftPage].Initialize(true, true);
		pageBuffer[CurrentLeftPage + 1].Initialize(false, true);
		pageRenderer.materials[1].mainTexture = pageLeftOne;
		bookRenderer.materials[2].mainTexture = pageRightOne;
		Snapshot();
	}

	public void FinishedSwipingRight()
	{
		// Removes the spread that CanSwipeRight staged after the new current one, then unlocks the
		// buttons.
		pageBuffer[CurrentLeftPage + 2].Banish();
		pageBuffer[CurrentLeftPage + 3].Banish();
		Snapshot();
		changingPage = false;
	}

	private void Awake()
	{
		// Needs an active object with this name and a PlayMakerFSM at Awake; any inspector value
		// in resetCampaign is replaced.
		resetCampaign = GameObject.Find ("ResetCampaignEffect").GetComponent<PlayMakerFSM>();
	}

	// Use this for initialization
	private void Start ()
	{
		// Must come before the Initialize calls, because BookPage.Initialize reads this static
		// field.
		BookPage.bookManager = this;
		pageBuffer[0].Initialize(true, true);
		pageBuffer[1].Initialize(false, true);
		currentRightPage = 1;
		Snapshot();
		startTime = Time.time;
		// The knobs stay disabled until OptionsButton enables them.
		musicKnob.enabled = false;
		sfxKnob.enabled = false;
	}
	
	// Update is called once per frame
	private void Update ()
	{
		// Cameras run for just over a second after each Snapshot so the page textures refresh,
		// then they stop. The real-time flags turn camera one or two back on in the same frame, so
		// those keep rendering every frame.
		if((Time.time - startTime) > 1f)
		{
			renderCameraOne.enabled = false;
			renderCameraTwo.enabled = false;
			renderCameraThree.enabled = false;
			renderCameraFour.enabled = false;
		}
		if(realTimeRenderLeftOne)
		{
			renderCameraOne.enabled = true;
		}
		if(realTimeRenderRightOne)
		{
			renderCameraTwo.enabled = true;
		}
		// Mirrors the saved toggle settings onto the indicator renderers every frame, so
		// ToggleBloodButton and ToggleGlyphButton show without further calls.
		toggleBloodInner.enabled = SaveState.BloodEnabled;
		toggleGlyphInner.enabled = SaveState.GlyphEnabled;
		// While options are open, applies knob values on every tenth frame instead of only when
		// the options are closed.
		if(viewingOptions && ((Time.frameCount % 10) == 0))
		{
			AudioListener.volume = sfxKnob.Value;
			tableMusic.volume = musicKnob.Value;
		}
	}

	private void Snapshot()
	{
		startTime = Time.time;
		renderCameraOne.enabled = true;
		renderCameraTwo.enabled = true;
		renderCameraThree.enabled = true;
		renderCameraFour.enabled = true;
	}

	//And now, our functions, one-shots, etc.
	public void PelvaRenGames()
	{
		Application.OpenURL("http://www.studio.example");
	}

	public void FacebookPage()
	{
		Application.OpenURL("http://www.facebook.com/000000000000000");
	}

	public void TwitterPage()
	{
		Application.OpenURL("http://www.twitter.com/studio_example");
	}

	public void SetEnglishLanguage()
	{
		// Reads the stored language before overwriting it, and logs that previous value.
		string previousLanguage = PlayerPrefs.GetString("language");
		PlayerPrefs.SetString("language", "en");
		Debug.Log("language: " + previousLanguage);
	}

	public void SetFrenchLanguage()
	{
		string previousLanguage = PlayerPrefs.GetString("language");
		PlayerPrefs.SetString("language", "fr");
		Debug.Log("language: " + previousLanguage);
	}

	public void ResetCampaignButton()
	{
		resetCampaignPopup.SetActive(true);
		// Sends the first UI camera's input to the camera on the popup's parent; ResetCampaignYes
		// and ResetCampaignNo point it back at the table camera.
		UIManager.instance.uiCameras[0].camera = resetCampaignPopup.transform.parent.camera;
		TableSounds.s.audio.PlayOneShot(TableSounds.s.equipmentBackButton);
	}

	public void ResetCampaignYes()
	{
		// Resets quest data first, then refreshes the single QuestPage found in the scene, closes
		// the popup, restores input, plays the sound and fires the FSM's Flash event.
		QuestManager.ResetCampaign();
		(FindObjectOfType(typeof(QuestPage))as QuestPage).Reset();
		resetCampaignPopup.SetActive(false);
		UIManager.instance.uiCameras[0].camera = MapLocation.tableCamera.camera;
		TableSounds.s.audio.PlayOneShot(TableSounds.s.resetCampaignSFX);
		resetCampaign.SendEvent("Flash");
	}

	public void ResetCampaignNo()
	{
		resetCampaignPopup.SetActive(false);
		UIManager.instance.uiCameras[0].camera = MapLocation.tableCamera.camera;
	}

	public void QuestsButton()
	{
		if(changingPage)
		{
			return;
		}
		// Slots 2 and 3 are filled before SwipeLeft, because CanSwipeLeft stages whatever pages
		// sit at left+2 and left+3.
		pageBuffer[2] = menuPages.questsPageLeft;
		pageBuffer[3] = menuPages.questsPageRight;
		bookPlaymaker.SendEvent("SwipeLeft");
		realTimeRenderLeftOne = true;
		changingPage = true;
	}

	//Options button on the Title Page results in a left + right page tween.
	public void OptionsButton()
	{
		if(changingPage)
		{
			return;
		}
		// Unlike the other forward buttons, this also tweens the camera and turns on the knobs and
		// live volume polling.
		tableCamera.LeftPageTween();
		pageBuffer[2] = menuPages.optionsPageLeft;
		pageBuffer[3] = menuPages.optionsPageRight;
		bookPlaymaker.SendEvent("SwipeLeft");
		realTimeRenderLeftOne = true;
		viewingOptions = true;
		musicKnob.enabled = true;
		sfxKnob.enabled = true;
		changingPage = true;
		TableSounds.s.audio.PlayOneShot(TableSounds.s.equipmentBackButton);
	}

	public void GameCenterButton()
	{
		// Shows achievements only for the Google or Amazon publisher; Amazon also needs its
		// service to be ready, and any other publisher value does nothing.
		if (Global.en_publisher == PublisherType.Google)
		{
			Social.ShowAchievementsUI();
		}
		else if (Global.en_publisher == PublisherType.Amazon)
		{
			if(InfGameCenter.Instance.b_serviceReady){
				AGSAchievementsClient.ShowAchievementsOverlay();
			}
		}
	}
	
	/// <summary>
	/// The same publisher dispatch as GameCenterButton, but for leaderboards.
	/// </summary>
	public void GameCenterButton2()
	{
		if (Global.en_publisher == PublisherType.Google) 
		{
			Social.ShowLeaderboardUI();
		}
		else if (Global.en_publisher == PublisherType.Amazon) 
		{
			//false means not ready. true means amazon game circle is ready. 
			if(InfGameCenter.Instance.b_serviceReady){
				AGSLeaderboardsClient.ShowLeaderboardsOverlay();
			}
		}
	}

	public void HelpStatsButton()
	{
		if(changingPage)
		{
			return;
		}
		pageBuffer[2] = menuPages.helpPageLeft;
		pageBuffer[3] = menuPages.helpPageRight;
		bookPlaymaker.SendEvent("SwipeLeft");
		realTimeRenderLeftOne = true;
		changingPage = true;
		TableSounds.s.audio.PlayOneShot(TableSounds.s.equipmentBackButton);
	}

	//Back button from +HelpPageRight.
	public void HelpBack()
	{
		//Wait for complete else you get a wrong involvement in hiding the page we're about to reveal again.
		if(changingPage)
		{
			return;
		}
		// The title pages go back into slots 0 and 1 before SwipeRight, because CanSwipeRight
		// re-initializes those slots.
		pageBuffer[0] = menuPages.titlePage;
		pageBuffer[1] = menuPages.mainSelectionPage;
		bookPlaymaker.SendEvent("SwipeRight");
		realTimeRenderLeftOne = false;
		changingPage = true;
	}
	
	//Back button from the Options pages; stores the chosen volumes.
	public void OptionsFinishedButton()
	{
		//Wait for complete else you get a wrong involvement in hiding the page we're about to reveal again.
		if(changingPage)
		{
			return;
		}
		// Saves the knob values and applies them at once, so the volumes hold after polling stops.
		SaveState.MusicVolume = musicKnob.Value;
		SaveState.SoundVolume = sfxKnob.Value;
		AudioListener.volume = SaveState.SoundVolume;
		tableMusic.volume = SaveState.MusicVolume;
		tableCamera.LeftPageTween();
		pageBuffer[0] = menuPages.titlePage;
		pageBuffer[1] = menuPages.mainSelectionPage;
		bookPlaymaker.SendEvent("SwipeRight");
		realTimeRenderLeftOne = false;
		viewingOptions = false;
		musicKnob.enabled = false;
		sfxKnob.enabled = false;
		changingPage = true;
		TableSounds.s.audio.PlayOneShot(TableSounds.s.equipmentBackButton);
	}

	//Back button from the Quests pages.
	public void QuestFinishedButton()
	{
		//Wait for complete else you get a wrong involvement in hiding the page we're about to reveal again.
		if(changingPage)
		{
			return;
		}
		pageBuffer[0] = menuPages.titlePage;
		pageBuffer[1] = menuPages.mainSelectionPage;
		bookPlaymaker.SendEvent("SwipeRight");
		realTimeRenderLeftOne = false;
		changingPage = true;
	}

	//Title Page to Credits Page 1 / 2
	public void CreditsButton()
	{
		if(changingPage)
		{
			return;
		}
		pageBuffer[2] = menuPages.creditsPageLeft;
		pageBuffer[3] = menuPages.creditsPageRight;
		bookPlaymaker.SendEvent("SwipeLeft");
		// Keeps render camera two running every frame instead of camera one.
		realTimeRenderRightOne = true;
		changingPage = true;
		TableSounds.s.audio.PlayOneShot(TableSounds.s.equipmentBackButton);
	}

	//Credits Page 2 to Title Page
	public void CreditsBack()
	{
		if(changingPage)
		{
			return;
		}
		pageBuffer[0] = menuPages.titlePage;
		pageBuffer[1] = menuPages.mainSelectionPage;
		bookPlaymaker.SendEvent("SwipeRight");
		realTimeRenderRightOne = false;
		changingPage = true;
	}

	public void GenericBackButton()
	{
		//May require a better means of checking against subsidiary page involvements, but so far this has proven to be efficient & effective.
		if(currentRightPage != 1)
		{
			if(changingPage)
			{
				return;
			}
			if(musicKnob.Value < 0.05f)
			{
				musicKnob.Value = 0;
			}
			if(sfxKnob.Value < 0.05f)
			{
				sfxKnob.Value = 0;
			}
			SaveState.MusicVolume = musicKnob.Value;
			SaveState.SoundVolume = sfxKnob.Value;
			AudioListener.volume = SaveState.SoundVolume;
			tableMusic.volume = SaveState.MusicVolume;
			pageBuffer[0] = menuPages.titlePage;
			pageBuffer[1] = menuPages.mainSelectionPage;
			bookPlaymaker.SendEvent("SwipeRight");
			realTimeRenderLeftOne = false;
			viewingOptions = false;
			musicKnob.enabled = false;
			sfxKnob.enabled = false;
			changingPage = true;
		}
	}

	public void ToggleBloodButton()
	{
		// Flips the saved flag only; Update shows the change on the next frame.
		SaveState.BloodEnabled = !SaveState.BloodEnabled;
		TableSounds.s.audio.PlayOneShot(TableSounds.s.equipmentBackButton);
	}

	public void ToggleGlyphButton()
	{
		SaveState.GlyphEnabled = !SaveState.GlyphEnabled;
		TableSounds.s.audio.PlayOneShot(TableSounds.s.equipmentBackButton);
	}
}
