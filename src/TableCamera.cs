/*
 * Drives the camera over a 3D table scene as a state machine of views: free roaming, the book and
 * its left page, the inventory, nine map locations, a first-run help scroll and an ad panel. Start
 * picks the opening state from save flags and sets the lights and region effects. Update then
 * runs, in order, the candle and lightning effects, the gold and gem popup fades, waiting for the
 * intro, the music fade-up and the tutorial exit, and only in FreeView reads drag and pinch input,
 * clamped to bounds. Each button starts a paired iTween move and rotate, sets a Tweening state and
 * the tweening lock. FinishedItween, called back when the move ends, turns that into the matching
 * Viewing or FreeView state and frees the lock.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The same GameObject must also carry the Camera read through camera, a UIManager and a
/// PlayMakerFSM, because the code fetches all three from this object.
/// </summary>
public class TableCamera : MonoBehaviour {
    /// <summary>
    /// Wanted candle state. While true and not yet flickering, Update grows the light range;
    /// CandleButton flips it.
    /// </summary>
    public bool candleLightOn = true;
    public AudioSource musicLoop;
    /// <summary>
    /// Per-axis bounds applied to localPosition at the end of every FreeView frame, after panning
    /// and zooming.
    /// </summary>
    public Vector3 minimumPosition, maximumPosition;
    /// <summary>
    /// Pointer position in pixels from the last frame. Mouse drag and one-finger drag share it and
    /// reset it on the press frame, so the first delta is zero.
    /// </summary>
    private Vector2 lastMousePosition;
    /// <summary>
    /// Turns a pixel delta into a local x/y Translate. For example, a drag of (10, -4) pixels with
    /// (0.01, 0.02) moves the camera (0.1, -0.08, 0).
    /// </summary>
    public Vector2 worldUnitsPerMousePixel;
    /// <summary>
    /// Index into locations of the last map button that started a tween. It stays -1 until one
    /// does; FinishedItween and GenericBackButton read it.
    /// </summary>
    private int currentMapLocation = -1;

    /// <summary>
    /// Each Tweening state lasts only while an iTween move runs. FinishedItween maps it to the
    /// matching Viewing state, or to FreeView for TweeningToFreeView.
    /// </summary>
    public enum TableCameraState { InitToFreeView, FreeView, TweeningToFreeView, ViewingBook,
                                   TweeningToBook, ViewingLeftPage, TweeningToLeftPage,
                                   ViewingInventory, TweeningToInventory,
                                   ViewingMapLocation, TweeningToMap,
                                   ViewingVungle,
                                   ViewingTutorial}

    public MapReveal mapReveal;
    /// <summary>
    /// Target poses. Their world position and eulerAngles are used as the tween end points.
    /// </summary>
    public Transform bookView, leftPageView, inventoryView;
    public Renderer helpScroll;
    /// <summary>
    /// Start snaps the camera to this pose when it shows the first-run help scroll.
    /// </summary>
    public Transform helpScrollView;
    /// <summary>
    /// True from a tutorial Start until the 3 s scroll fade in Update ends. helpStartTime first
    /// times the 2 s tap delay and is then reset to time that fade.
    /// </summary>
    private bool showedHelpView = false;
    private float helpStartTime;
    public GameObject spinMaster, quitGameMaster,quitCollider,VungleContainer;
    /// <summary>
    /// Its collider is off while at the book so it cannot be tapped again; BookButton turns it back
    /// on when leaving.
    /// </summary>
    public UIButton3D bigBookButton;
    public BoxCollider bookBackButton;
    /// <summary>
    /// Multiplies the per-frame pinch change in pixels into a local z move.
    /// </summary>
    public float cameraZoomSpeed = 2f;
	//not great but works for now
    [System.NonSerialized]
    public bool candleAtBook = false;
    public Camera equipmentScreenCamera;
	public Camera vungleScreenCamera;

	/// <summary>
	/// Input lock. Every tween button returns at once while it is true; it is set when a tween
	/// starts and cleared only in FinishedItween.
	/// </summary>
	bool tweening = false;
    public Light candleLight;
    public ParticleEmitter candleEmitter;
    public Light directionalLight;
    /// <summary>
    /// Set once the fade-in in CandleFlicker reaches 0.5. After that ThunderAndLightning runs every
    /// frame.
    /// </summary>
    private bool directionalLightLit = false;
    public Camera[] turnMeOff;

    /// <summary>
    /// Region k uses entries k and k + 8 and fxContainer[k], so these arrays need at least 16 and 8
    /// entries.
    /// </summary>
    public ParticleSystem[] newOrbParticles;
    public ParticleSystem crowlandingParticles;
    public GameObject[] fxContainer;

    /// <summary>
    /// The nine map buttons index this array from 0 to 8, so it needs nine entries.
    /// </summary>
    public MapLocation[] locations;
    
    public BookManager bookManager;
    public NewEquipmentScreen equipmentScreenManager;

    public TableGold tableGold;
    public SpriteText goldPopupText;
    /// <summary>
    /// Seconds left on the gold popup. It is set to 2 and counted down, and also serves as the Lerp
    /// factor for alpha.
    /// </summary>
    private float goldOpacity = 0f;
    
    public SpriteText gemPopupText;
    private float gemOpacity = 0f;
    
    public Renderer skullGlow;

    /// <summary>
    /// Public so other components can read which view is active.
    /// </summary>
    public TableCameraState state;
	/// <summary>
	/// Set only by TappedHelpScroll. It is one of the two conditions for leaving the tutorial in
	/// Update.
	/// </summary>
	private bool tappedHelpScroll = false;

    /// <summary>
    /// One-shot latch, so the intro-finished setup runs on a single frame.
    /// </summary>
    private bool finishedFadingIntroScreen = false;
    private bool fadingUpMusic = false;

    /// <summary>
    /// Pinch tracking. touchdownDelta set to -1 marks "no pinch in progress", and
    /// lastFrameHadTwoTouches blocks one-finger panning after a pinch until every finger has
    /// lifted.
    /// </summary>
    private float lastDelta;
    private float touchdownDelta;
    private bool lastFrameHadTwoTouches;

    /// <summary>
    /// Runs once. It hides the panels, applies night mode, then chooses between the tutorial and
    /// free view, which decides whether region effects start now or after the scroll fade.
    /// </summary>
    void Start() {
        if (quitGameMaster) {
            quitGameMaster.SetActive(false);
            quitCollider.SetActive(false);
        }
        if (spinMaster)
        {
            spinMaster.SetActive(false);
        }
        if (VungleContainer)
        {
            VungleContainer.SetActive(false);
            quitCollider.SetActive(false);
        }
        // Night mode starts with the candle dark and its particles unrendered; CandleButton clears
        // this.
        if (QuestManager.nightMode) {
            candleLight.enabled = false;
            candleLight.range = 0f;
            candleEmitter.GetComponent<ParticleRenderer>().enabled = false;
        }
        // If an intro screen has started, Update waits until it sets finished before doing
        // anything else.
        IntroScreen.finished = IntroScreen.startedIntroScreen ? false : true;
        // Both lights start dark. Update ramps the candle range and CandleFlicker ramps the
        // directional light.
        directionalLight.intensity = 0f;
        candleLight.range = 0f;
        // Static back-reference that the map locations use to reach this camera.
        MapLocation.tableCamera = this;
        // The tutorial shows only when none of these flags is set. poppedMenuTutorial is set
        // below, so it shows at most once even if it is never completed.
        if (SaveState.SeenMenuTutorial || SaveState.poppedMenuTutorial || MapReveal.revealing) {
            state = TableCameraState.FreeView;
            helpScroll.gameObject.SetActive(false);
        }
        else {
            foreach (ParticleSystem system in newOrbParticles) {
                system.particleSystem.enableEmission = false;
            }
            // UI input is off during the tutorial, but Update's intro-finished step turns
            // UIManager back on.
            UIManager.instance.enabled = false;
            state = TableCameraState.ViewingTutorial;
            gameObject.transform.position = helpScrollView.position;
            gameObject.transform.rotation = helpScrollView.rotation;
            showedHelpView = true;
            helpStartTime = Time.time;
            SaveState.poppedMenuTutorial = true;
            foreach (GameObject go in fxContainer) {
                go.SetActive(false);
            }
        }
        // Region effects are enabled from the Unlocked flags only outside the tutorial. After the
        // tutorial, the scroll fade in Update enables them from the Unveiled flags instead.
        if (SaveState.UnlockedBurningSands && state != TableCameraState.ViewingTutorial) {
            newOrbParticles[0].particleSystem.enableEmission = true;
            newOrbParticles[8].particleSystem.enableEmission = true;
            fxContainer[0].SetActive(true);
        }
        if (SaveState.UnlockedFrostWind && state != TableCameraState.ViewingTutorial) {
            newOrbParticles[1].particleSystem.enableEmission = true;
            newOrbParticles[9].particleSystem.enableEmission = true;
            fxContainer[1].SetActive(true);
        }
        if (SaveState.UnlockedTitanSpine && state != TableCameraState.ViewingTutorial) {
            newOrbParticles[2].particleSystem.enableEmission = true;
            newOrbParticles[10].particleSystem.enableEmission = true;
            fxContainer[2].SetActive(true);
        }
        if (SaveState.UnlockedDragonHold && state != TableCameraState.ViewingTutorial) {
            newOrbParticles[3].particleSystem.enableEmission = true;
            newOrbParticles[11].particleSystem.enableEmission = true;
            fxContainer[3].SetActive(true);
        }
        if (SaveState.UnlockedHavenWood && state != TableCameraState.ViewingTutorial) {
            newOrbParticles[4].particleSystem.enableEmission = true;
            newOrbParticles[12].particleSystem.enableEmission = true;
            fxContainer[4].SetActive(true);
        }
        if (SaveState.UnlockedHellBog && state != TableCameraState.ViewingTutorial) {
            newOrbParticles[5].particleSystem.enableEmission = true;
            newOrbParticles[13].particleSystem.enableEmission = true;
            fxContainer[5].SetActive(true);
        }
        if (SaveState.UnlockedKrakenReach && state != TableCameraState.ViewingTutorial) {
            newOrbParticles[6].particleSystem.enableEmission = true;
            newOrbParticles[14].particleSystem.enableEmission = true;
            fxContainer[6].SetActive(true);
        }
        if (SaveState.UnlockedKingTomb && state != TableCameraState.ViewingTutorial) {
            newOrbParticles[7].particleSystem.enableEmission = true;
            newOrbParticles[15].particleSystem.enableEmission = true;
            fxContainer[7].SetActive(true);
        }
    }
	/// <summary>
	/// Subscriptions are paired with OnDisable. EnterMap disables this component, which also drops
	/// the ad callbacks during the scene fade.
	/// </summary>
	void OnEnable(){
		Vungle.onAdStartedEvent += onAdStartedEvent;
		// this event is triggered when the SDK has closed the advert.
		Vungle.onAdEndedEvent += onAdEndedEvent;
		//This event is triggered after an ad view is completed and includes 2 data points about the view, amountViewed and duration
		Vungle.onAdViewedEvent += onAdViewedEvent;
		// this event is triggered after Vungle caches an available video
		Vungle.onCachedAdAvailableEvent += onCachedAdAvailableEvent;
	}
	
	
	void OnDisable(){
		// remove all event handlers
		Vungle.onAdStartedEvent -= onAdStartedEvent;
		Vungle.onAdEndedEvent -= onAdEndedEvent;
		Vungle.onAdViewedEvent -= onAdViewedEvent;
		Vungle.onCachedAdAvailableEvent -= onCachedAdAvailableEvent;
	}
	void onAdStartedEvent(){
		Debug.Log( "onAdStartedEvent" );
	}
	/// <summary>
	/// Closing resets state to FreeView and hides the ad panel and quit collider.
	/// </summary>
	void onAdEndedEvent(){
		Debug.Log( "onAdEndedEvent" );
		VungleScreenClose();
	}
	// watched is the amount in seconds that the user has seen of the video.  length is the total length of the video in secconds
	void onAdViewedEvent( double watched, double length ){
		Debug.Log( "onAdViewedEvent. watched: " + watched + ", length: " + length );
        // One gem for each viewed event, whatever watched and length are. The popup is then shown
        // and the panel closed.
        SaveState.Gems++;
        VungleReward();
		VungleScreenClose();
	}
	void onCachedAdAvailableEvent(){
		Debug.Log( "onCachedAdAvailableEvent" );
	}
	
	
    /// <summary>
    /// Only raises the flag. Update leaves the tutorial once this is set and more than 2 s have
    /// passed since helpStartTime.
    /// </summary>
    void TappedHelpScroll() {
        tappedHelpScroll = true;
    }

    /// <summary>
    /// When the tutorial exits, Update saves whether this glow is on as SeenMenuTutorial.
    /// </summary>
    void ToggledHelpScroll() {
        skullGlow.enabled = !skullGlow.enabled;
    }

    /// <summary>
    /// The order matters: the visual effects and popups run every frame, the intro and tutorial
    /// blocks return early, and input is read only past the FreeView gate.
    /// </summary>
    void Update() {
        // The candle ramps up at 1.5 range per second until 2.2, about 1.47 s from zero, and then
        // CandleFlicker takes over.
        if (candleLightOn && !flickerMode) {
            candleLight.range += Time.deltaTime * 1.5f;
            if (candleLight.range >= 2.2f) {
                flickerMode = true;
                // In night mode the candle flag and emitter switch off as soon as the ramp ends.
                // flickerMode stays true, so this ramp does not start again.
                if (QuestManager.nightMode) {
                    candleLightOn = false;
                    candleEmitter.emit = false;                    
                }
            }
        }
        else if (!candleLightOn && !flickerMode) {
            // Fades out at the same rate, floored at 0, and runs only after CandleButton has
            // cleared flickerMode.
            candleLight.range = Mathf.Max(0f, candleLight.range - Time.deltaTime * 1.5f);
        }

        if (flickerMode) {
            CandleFlicker();
        }

        if (directionalLightLit) {
            ThunderAndLightning();
        }

        if (goldOpacity > 0f) {
            goldOpacity -= Time.deltaTime;
            // Color.gray is (0.5, 0.5, 0.5, 1), so alpha equals goldOpacity, clamped by Lerp to 1.
            // The 2 s popup stays fully opaque for 1 s, then fades; with 0.25 left, alpha is 0.25.
            goldPopupText.renderer.material.color = Color.Lerp(new Color(0.5f, 0.5f, 0.5f, 0f), Color.gray, goldOpacity);
        }
        else {
            goldPopupText.renderer.enabled = false;
        }

        if (gemOpacity > 0f) {
            gemOpacity -= Time.deltaTime;
            // Same fade as the gold popup. VungleReward also drives gemOpacity, so it restarts any
            // gem popup already on screen.
            gemPopupText.renderer.material.color = Color.Lerp(new Color(0.5f, 0.5f, 0.5f, 0f), Color.gray, gemOpacity);
        }
        else {
            gemPopupText.renderer.enabled = false;
        }

        // Until the intro ends, this camera's visibility follows IntroScreen and all UI input
        // stays off. Nothing below runs.
        if (!IntroScreen.finished) {
            camera.enabled = IntroScreen.enableTableCamera;
            UIManager.instance.enabled = false;
            return;
        }

        else if (IntroScreen.finished && !finishedFadingIntroScreen) {
            // This runs on the first frame after the intro only, because finishedFadingIntroScreen
            // is set below. The music fade-up after it runs on every frame until it is done.
            mapReveal.BeginReveal();
            // Checked so that a loop that is already playing is not restarted.
            if (!musicLoop.isPlaying)
            {
                musicLoop.Play();
            }
            fadingUpMusic = true;
            
            UIManager.instance.enabled = true;
            finishedFadingIntroScreen = true;
        }

        // Volume rises 0.3 per second while playing, so 0 to 0.6 takes 2 s. A volume already above
        // the saved level is snapped down to it.
        if (fadingUpMusic) {
            if (musicLoop.isPlaying && musicLoop.volume < SaveState.MusicVolume)
            {
                musicLoop.volume += Time.deltaTime * 0.3f;
            }
            if (musicLoop.volume >= SaveState.MusicVolume)
            {
                musicLoop.volume = SaveState.MusicVolume;
                fadingUpMusic = false;
            }
        }

        if (state == TableCameraState.ViewingTutorial) {
            // Needs both a tap and 2 s since Start. helpStartTime is then reset so the 3 s scroll
            // fade below starts now.
            if (tappedHelpScroll && Time.time - helpStartTime > 2f) {
                helpStartTime = Time.time;
                // This moves state to TweeningToFreeView, which stops this block from returning on
                // later frames.
                HelpScrollToFreeView();
                SaveState.SeenMenuTutorial = skullGlow.enabled;
                skullGlow.transform.parent.gameObject.SetActive(false);
                helpScroll.collider.enabled = false;
                foreach (ParticleSystem system in newOrbParticles) {
                    system.particleSystem.enableEmission = false;
                }
                foreach (GameObject go in fxContainer) {
                    go.SetActive(false);
                }
            }
            return;
        }
        if (showedHelpView) {
            // Alpha is 1 minus elapsed / 3; for example, 1.5 s in gives 0.5. This runs while the
            // exit tween is moving.
            helpScroll.material.color = new Color(1, 1, 1, 1 - ((Time.time - helpStartTime) / 3f));
            // At 3 s the scroll hides and the region effects come on from the Unveiled flags.
            if (Time.time - helpStartTime >= 3f) {
                showedHelpView = false;
                helpScroll.enabled = false;
                crowlandingParticles.enableEmission = true;
                if (SaveState.UnveiledBurningSands) {
                    newOrbParticles[0].particleSystem.enableEmission = true;
                    newOrbParticles[8].particleSystem.enableEmission = true;
                    fxContainer[0].SetActive(true);
                }
                if (SaveState.UnveiledFrostWind) {
                    newOrbParticles[1].particleSystem.enableEmission = true;
                    newOrbParticles[9].particleSystem.enableEmission = true;
                    fxContainer[1].SetActive(true);
                }
                if (SaveState.UnveiledTitanSpine) {
                    newOrbParticles[2].particleSystem.enableEmission = true;
                    newOrbParticles[10].particleSystem.enableEmission = true;
                    fxContainer[2].SetActive(true);
                }
                if (SaveState.UnveiledDragonHold) {
                    newOrbParticles[3].particleSystem.enableEmission = true;
                    newOrbParticles[11].particleSystem.enableEmission = true;
                    fxContainer[3].SetActive(true);
                }
                if (SaveState.UnveiledHavenWood) {
                    newOrbParticles[4].particleSystem.enableEmission = true;
                    newOrbParticles[12].particleSystem.enableEmission = true;
                    fxContainer[4].SetActive(true);
                }
                if (SaveState.UnveiledHellBog) {
                    newOrbParticles[5].particleSystem.enableEmission = true;
                    newOrbParticles[13].particleSystem.enableEmission = true;
                    fxContainer[5].SetActive(true);
                }
                if (SaveState.UnveiledKrakenReach) {
                    newOrbParticles[6].particleSystem.enableEmission = true;
                    newOrbParticles[14].particleSystem.enableEmission = true;
                    fxContainer[6].SetActive(true);
                }
                if (SaveState.UnveiledKingTomb) {
                    newOrbParticles[7].particleSystem.enableEmission = true;
                    newOrbParticles[15].particleSystem.enableEmission = true;
                    fxContainer[7].SetActive(true);
                }
            }
        }
        // Pan, zoom, clamping and Escape run only in FreeView, with this camera enabled as UI
        // camera 0 and both the quit and ad panels hidden.
        if (state != TableCameraState.FreeView || !camera.enabled || UIManager.instance.uiCameras[0].camera != camera 
            || quitGameMaster.active || VungleContainer.active) {
            return;
        }
        // lastFrameHadTwoTouches is cleared only when every finger is up, so one-finger panning
        // stays off after a pinch until then.
        if (Input.touchCount == 0) {
            lastFrameHadTwoTouches = false;
        }
        if (Input.touchCount == 0 && Input.GetMouseButton(0)) {
        	if (Input.GetMouseButtonDown(0)) {
        		lastMousePosition = Input.mousePosition;
        	}
        	Vector2 mouseDelta = (Vector2)Input.mousePosition - lastMousePosition;
        	// Translate works in the camera's own space, so the pan follows its local x and y
        	// axes.
        	transform.Translate(mouseDelta.x * worldUnitsPerMousePixel.x,
        	                    mouseDelta.y * worldUnitsPerMousePixel.y, 0f);
        	lastMousePosition = Input.mousePosition;
        }
        if (Input.touchCount == 1 && !lastFrameHadTwoTouches) {
        	Touch touch = Input.GetTouch(0);
        	if (touch.phase == TouchPhase.Began || lastFrameHadTwoTouches) {
        		lastMousePosition = touch.position;
        	}
        	Vector2 touchDelta = touch.position - lastMousePosition;
        	transform.Translate(touchDelta.x * worldUnitsPerMousePixel.x,
        	                    touchDelta.y * worldUnitsPerMousePixel.y, 0f);
        	lastMousePosition = touch.position;
        }
        float temp = 0f;
        if (Input.touchCount == 2) {
        	Touch touchZero = Input.GetTouch(0);
        	Touch touchOne = Input.GetTouch(1);

        	Vector2 touchPositionDelta = touchZero.position - touchOne.position;
        	Vector2 touchMovementDelta = touchZero.deltaPosition - touchOne.deltaPosition;

        	// Finger distance minus how far the fingers moved relative to each other this frame.
        	// For a symmetric spread from 200 to 220 px this gives 220 - 20 = 200.
        	float currentDelta = touchPositionDelta.magnitude - touchMovementDelta.magnitude;
        	// On the first pinch frame the sentinel seeds lastDelta, so that frame moves by 0.
        	if (touchdownDelta == -1f) {
        		lastDelta = currentDelta;
        		touchdownDelta = currentDelta;
        	}
        	// Both branches give currentDelta - lastDelta. For example, 180 then 200 with
        	// cameraZoomSpeed 2 moves +40 along local z.
        	if (currentDelta > lastDelta) {
        		temp += (currentDelta - lastDelta);
        	}
        	else {
        		temp -= (lastDelta - currentDelta);
        	}
        	temp *= cameraZoomSpeed;
        	transform.Translate(0f, 0f, temp);
        	
        	lastDelta = currentDelta;
        	lastFrameHadTwoTouches = true;
        }
        else {
        	// Any frame without exactly two touches ends the pinch, so the next one reseeds.
        	touchdownDelta = -1f;
        }
        
        // Clamping each axis after the moves snaps overshoot back in the same frame; a local z of
        // 7 with maximumPosition.z 5 becomes 5.
        transform.localPosition = new Vector3(Mathf.Clamp(transform.localPosition.x, minimumPosition.x, maximumPosition.x),
                                              Mathf.Clamp(transform.localPosition.y, minimumPosition.y, maximumPosition.y),
                                              Mathf.Clamp(transform.localPosition.z, minimumPosition.z, maximumPosition.z));
        if (Input.GetKey(KeyCode.Escape)) {
            // Once the quit panel is active, the gate above returns every frame, so all table
            // input stops.
            quitGameMaster.SetActive(true);
            quitCollider.SetActive(true);
        }

    }
	
	/// <summary>
	/// Shows the ad panel without changing state. Update's gate reads the panel's active flag to
	/// block input.
	/// </summary>
	public void PopUpVungle(){
		if (tweening || !camera.enabled || !this.enabled) return;
		VungleContainer.SetActive(true);
		quitCollider.SetActive(true);
	}
	
    private int mapToEnter;
    /// <summary>
    /// Disabling this component stops Update and makes every guarded button return. The fade runs
    /// in the PlayMaker FSM, which is expected to call EnterMapFade.
    /// </summary>
    public void EnterMap(int mapId) {
        mapToEnter = mapId;
        this.enabled = false;
        this.GetComponent<PlayMakerFSM>().SendEvent("StartFade");
    }
    
    public void EnterMapFade() {
        // Loads the scene by name, so "LoadScreen_Static" must be in the build's scene list.
        Application.LoadLevel("LoadScreen_Static");
    }

    /// <summary>
    /// iTween calls this when the move tween ends; the rotate tween has no callback but uses the
    /// same duration. Each Tweening state becomes a Viewing state that no later check here matches,
    /// so one call makes one change.
    /// </summary>
    private void FinishedItween() {
        tweening = false;
        UIManager.instance.enabled = true;
        if (state == TableCameraState.TweeningToFreeView) {
            state = TableCameraState.FreeView;
            spinMaster.SetActive(false);
        }


        if (state == TableCameraState.TweeningToBook) {
            bookBackButton.renderer.enabled = true;
            bookBackButton.enabled = true;
            state = TableCameraState.ViewingBook;
            candleAtBook = true;
        }

        if (state == TableCameraState.TweeningToInventory) {
            state = TableCameraState.ViewingInventory;
            // Rendering and UI raycasts switch to the equipment camera. With this camera off,
            // Update and the guarded buttons here stop acting.
            camera.enabled = false;
            equipmentScreenCamera.enabled = true;
            spinMaster.SetActive(true);
            GetComponent<UIManager>().uiCameras[0].camera = equipmentScreenCamera;
            GetComponent<UIManager>().rayCamera = equipmentScreenCamera;
            equipmentScreenManager.heroRenderCamera.enabled = true;
            equipmentScreenManager.InitializeTutorial();
        }
		
		if (state == TableCameraState.ViewingVungle) {
            GetComponent<UIManager>().uiCameras[2].camera = vungleScreenCamera;
            GetComponent<UIManager>().rayCamera = vungleScreenCamera;			
		}

        if (state == TableCameraState.TweeningToMap) {
            state = TableCameraState.ViewingMapLocation;
            // currentMapLocation was set by the map button that started this tween.
            locations[currentMapLocation].Initialize();
        }

        if (state == TableCameraState.TweeningToLeftPage) {
            state = TableCameraState.ViewingLeftPage;
        }
    }
    
    private bool flickerMode = false;
    private float lastFlickerTime = 0f;
    private float flickerGap = 1f;
    private void CandleFlicker() {
        // The directional light fades in at 0.5 per second and is capped at 0.5, the floor
        // ThunderAndLightning keeps it at, which takes 1 s. Once lit, ThunderAndLightning runs
        // every frame.
        if (!directionalLightLit) {
        	directionalLight.intensity += Time.deltaTime * 0.5f;
        	if (directionalLight.intensity >=0.5f) {
        		directionalLight.intensity = 0.5f;
        		directionalLightLit = true;
        	}
        }
        // A flare sets the range to 2.75 to 3 every flickerGap seconds, with the gap redrawn from
        // 0.5 to 6 s.
        if (Time.time - lastFlickerTime > flickerGap) {
            candleLight.range = Random.Range(2.75f, 3f);
            lastFlickerTime = Time.time;
            flickerGap = Random.Range(0.5f, 6f);
        }
        // A flare decays at 2.5 per second down to 2.35; from 3 that takes 0.26 s.
        if (candleLight.range > 2.35f) {
            candleLight.range -= Time.deltaTime * 2.5f;
        }
        else {
            // Below 2.35 the range swings between 2.2 and 2.35 at 1.25 per second, about 0.12 s
            // per half swing.
            if (brightening) {
                candleLight.range += Time.deltaTime * 1.25f;
            }
            else {
                candleLight.range -= Time.deltaTime * 1.25f;
            }
            if (candleLight.range > 2.35f) {
                brightening = false;
            }
            if (candleLight.range < 2.2f) {
                brightening = true;
            }
        }
    }
    /// <summary>
    /// Direction of CandleFlicker's slow swing. It flips at the 2.2 and 2.35 limits.
    /// </summary>
    private bool brightening = false;

    /// <summary>
    /// Any intensity above 0.5 falls back at 11 per second; 1.6 returns to the 0.5 floor in 0.1 s.
    /// </summary>
    private void ThunderAndLightning() {
        directionalLight.intensity -= Time.deltaTime *11f;
        if (directionalLight.intensity < 0.5f) {
            directionalLight.intensity = 0.5f;
        }
    }

    /// <summary>
    /// Clears the static night mode for the rest of the session. While the candle is still ramping
    /// up, the tap only does that and enables the light.
    /// </summary>
    public void CandleButton() {
        QuestManager.nightMode = false;
    	candleLight.enabled = true;
    	if (!flickerMode && candleLightOn) return;
        // Light flag and emitter flip together. Turning off clears flickerMode so Update's
        // fade-out runs; turning on again ramps up from the current range.
        candleLightOn = !candleLightOn;
        candleEmitter.emit = !candleEmitter.emit;
        candleEmitter.GetComponent<ParticleRenderer>().enabled = true;
        if (!candleLightOn) flickerMode = false;
    }
    
    /// <summary>
    /// Unconditionally returns state to FreeView. The ad events and VungleButton both call it.
    /// </summary>
    public void VungleScreenClose() {
        VungleContainer.SetActive ( false );
        quitCollider.SetActive(false);
    	state = TableCameraState.FreeView;
        TableSounds.s.audio.PlayOneShot(TableSounds.s.equipmentBackButton);
    }
    public void VungleButton() {
        // When no ad is available the panel closes at once. Any gem comes only through
        // onAdViewedEvent.
        if (Vungle.isAdvertAvailable()) {
            TableSounds.s.audio.PlayOneShot(TableSounds.s.equipmentBackButton);
            Vungle.playAd(true, "user-tag", 6);
        }
        else {
            Debug.Log("Playing on PC, No Ad");
            TableSounds.s.audio.PlayOneShot(TableSounds.s.equipmentBackButton);
            VungleScreenClose();
        }
    }

    /// <summary>
    /// Moves and rotates to local zero, the parent's origin and orientation, which is the free-view
    /// pose, over 3 s.
    /// </summary>
    public void HelpScrollToFreeView() {
        if (tweening || !camera.enabled || !this.enabled) {
            return;
        }
        // One table serves both calls. Only the move gets the FinishedItween callback, and the
        // table is cleared before the rotate parameters go in.
        Hashtable moveParams = new Hashtable();
        moveParams.Add("time", 3f);
        moveParams.Add("easetype", iTween.EaseType.easeInOutQuad);
        moveParams.Add("oncompletetarget", this.gameObject);
        moveParams.Add("oncomplete", "FinishedItween");
        moveParams.Add("position", Vector3.zero);
        moveParams.Add("islocal", true);
        iTween.MoveTo(this.gameObject, moveParams);
        moveParams.Clear();
        
        moveParams.Add("time", 3f);
        moveParams.Add("easetype", iTween.EaseType.easeInOutQuad);
        moveParams.Add("rotation", Vector3.zero);
        moveParams.Add("islocal", true);
        state = TableCameraState.TweeningToFreeView;
        iTween.RotateTo(this.gameObject, moveParams);
        moveParams.Clear();
        tweening = true;
    }

    /// <summary>
    /// Goes to the inventory pose from FreeView, or back to local zero from ViewingInventory. The
    /// move branch reads state before the rotate branch changes it.
    /// </summary>
    public void InventoryButton() {
        if (tweening || !camera.enabled || !this.enabled) {
            return;
        }
        Hashtable moveParams = new Hashtable();
        moveParams.Add("time", 1.5f);
        moveParams.Add("easetype", iTween.EaseType.easeInOutQuad);
        moveParams.Add("oncompletetarget", this.gameObject);
        moveParams.Add("oncomplete", "FinishedItween");
        if (state == TableCameraState.FreeView) {
            moveParams.Add("position", inventoryView.position);
        }
        else if (state == TableCameraState.ViewingInventory) {
            moveParams.Add("position", Vector3.zero);
            moveParams.Add("islocal", true);
        }
        iTween.MoveTo(this.gameObject, moveParams);
        moveParams.Clear();
        
        moveParams.Add("time", 1.5f);
        moveParams.Add("easetype", iTween.EaseType.easeInOutQuad);
        if (state == TableCameraState.FreeView) {
            moveParams.Add("rotation", inventoryView.eulerAngles);
            state = TableCameraState.TweeningToInventory;
        }
        else if (state == TableCameraState.ViewingInventory) {
            moveParams.Add("rotation", Vector3.zero);
            moveParams.Add("islocal", true);
            state = TableCameraState.TweeningToFreeView;
        }
        iTween.RotateTo(this.gameObject, moveParams);
        moveParams.Clear();
        tweening = true;
    }

    /// <summary>
    /// Opens the book from FreeView, or closes it from ViewingBook or ViewingLeftPage straight back
    /// to free view, with the matching sound.
    /// </summary>
    public void BookButton() {
        if (tweening || !camera.enabled || !this.enabled) {
            return;
        }
        Hashtable moveParams = new Hashtable();
        moveParams.Add("time", 1.5f);
        moveParams.Add("easetype", iTween.EaseType.easeInOutQuad);
        moveParams.Add("oncompletetarget", this.gameObject);
        moveParams.Add("oncomplete", "FinishedItween");
        if (state == TableCameraState.FreeView) {
            moveParams.Add("position", bookView.position);
            TableSounds.s.audio.PlayOneShot(TableSounds.s.openBook);
        }
        else if (state == TableCameraState.ViewingBook || state == TableCameraState.ViewingLeftPage) {
            moveParams.Add("position", Vector3.zero);
            moveParams.Add("islocal", true);
            TableSounds.s.audio.PlayOneShot(TableSounds.s.closeBook);
        }
        iTween.MoveTo(this.gameObject, moveParams);
        moveParams.Clear();
        
        moveParams.Add("time", 1.5f);
        moveParams.Add("easetype", iTween.EaseType.easeInOutQuad);
        if (state == TableCameraState.FreeView) {
            moveParams.Add("rotation", bookView.eulerAngles);
            state = TableCameraState.TweeningToBook;
            // Hides the big book button's collider while the book is open; the back button appears
            // in FinishedItween.
            bigBookButton.collider.enabled = false;
        }
        else if (state == TableCameraState.ViewingBook || state == TableCameraState.ViewingLeftPage) {
            moveParams.Add("rotation", Vector3.zero);
            moveParams.Add("islocal", true);
            state = TableCameraState.TweeningToFreeView;
            bigBookButton.collider.enabled = true;
            bookBackButton.renderer.enabled = false;
            bookBackButton.enabled = false;
            candleAtBook = false;
            TableSounds.s.audio.PlayOneShot(TableSounds.s.equipmentBackButton);
        }
        iTween.RotateTo(this.gameObject, moveParams);
        moveParams.Clear();
        tweening = true;
    }

    /// <summary>
    /// Toggles between the book and left-page poses. Going back sets TweeningToBook, so
    /// FinishedItween shows the back button again and sets candleAtBook.
    /// </summary>
    public void LeftPageTween() {
        if (tweening || !camera.enabled || !this.enabled) {
            return;
        }
        Hashtable moveParams = new Hashtable();
        moveParams.Add("time", 1.5f);
        moveParams.Add("easetype", iTween.EaseType.easeInOutQuad);
        moveParams.Add("oncompletetarget", this.gameObject);
        moveParams.Add("oncomplete", "FinishedItween");
        if (state == TableCameraState.ViewingBook) {
            moveParams.Add("position", leftPageView.position);
        }
        else if (state == TableCameraState.ViewingLeftPage) {
            moveParams.Add("position", bookView.position);
        }
        iTween.MoveTo(this.gameObject, moveParams);
        moveParams.Clear();
        
        moveParams.Add("time", 1.5f);
        moveParams.Add("easetype", iTween.EaseType.easeInOutQuad);
        if (state == TableCameraState.ViewingBook) {
            moveParams.Add("rotation", leftPageView.eulerAngles);
            state = TableCameraState.TweeningToLeftPage;
        }
        else if (state == TableCameraState.ViewingLeftPage) {
            moveParams.Add("rotation", bookView.eulerAngles);
            state = TableCameraState.TweeningToBook;
        }
        iTween.RotateTo(this.gameObject, moveParams);
        moveParams.Clear();
        tweening = true;
    }
    
    public void GoldAmountButton() {
        goldPopupText.renderer.enabled = true;
        // Shows the saved gold with the localized word and restarts the 2 s fade.
        goldPopupText.Text = SaveState.Gold + " " + SaveState.txt["gold"];
        goldOpacity = 2f;
        TableSounds.s.audio.PlayOneShot(TableSounds.s.tapPurse);
    }
    public void GemAmountButton() {
        gemPopupText.renderer.enabled = true;
        // When SaveState.gems is 1 or less the localized word is used as is; above 1 an "s" is
        // appended.
        if (SaveState.gems <= 1)
        {
        gemPopupText.Text = SaveState.Gems + " " + SaveState.txt["gem"];
        }
        else
        {
            gemPopupText.Text = SaveState.Gems + " " + SaveState.txt["gem"] + "s";
        }
        gemOpacity = 2f;
        TableSounds.s.audio.PlayOneShot(TableSounds.s.tapPurse);
    }
    /// <summary>
    /// Fixed English text, not localized, with the same 2 s fade as GemAmountButton.
    /// </summary>
    public void VungleReward()
    {
        gemPopupText.renderer.enabled = true;
        gemPopupText.Text = "You earned ONE gem";
        gemOpacity = 2f;
        TableSounds.s.audio.PlayOneShot(TableSounds.s.rewardSFX);
    }
    
    /// <summary>
    /// Toggles location 0: from FreeView to its pose, or from ViewingMapLocation back to free view.
    /// The eight location buttons below follow the same pattern with their own index.
    /// </summary>
    public void CrowsLandingButton() {
        if (tweening || !camera.enabled || !this.enabled) {
            return;
        }
        Hashtable moveParams = new Hashtable();
        moveParams.Add("time", 1.5f);
        moveParams.Add("easetype", iTween.EaseType.easeInOutQuad);
        moveParams.Add("oncompletetarget", this.gameObject);
        moveParams.Add("oncomplete", "FinishedItween");
        if (state == TableCameraState.FreeView) {
            moveParams.Add("position", locations[0].transform.position);
        }
        else if (state == TableCameraState.ViewingMapLocation) {
            moveParams.Add("position", Vector3.zero);
            moveParams.Add("islocal", true);
        }
        iTween.MoveTo(this.gameObject, moveParams);
        moveParams.Clear();
        
        moveParams.Add("time", 1.5f);
        moveParams.Add("easetype", iTween.EaseType.easeInOutQuad);
        if (state == TableCameraState.FreeView) {
            moveParams.Add("rotation", locations[0].transform.eulerAngles);
            state = TableCameraState.TweeningToMap;
        }
        else if (state == TableCameraState.ViewingMapLocation) {
            // The location's exit runs at the start of the return tween, not when it ends.
            locations[0].ExitArea();
            moveParams.Add("rotation", Vector3.zero);
            moveParams.Add("islocal", true);
            state = TableCameraState.TweeningToFreeView;
        }
        iTween.RotateTo(this.gameObject, moveParams);
        moveParams.Clear();
        tweening = true;
        // These run in both directions. viewingMapInfo is true only when heading in, and
        // firstTapTime records when the toggle began.
        currentMapLocation = 0;
        locations[currentMapLocation].firstTapTime = Time.time;
        locations[currentMapLocation].viewingMapInfo = state == TableCameraState.TweeningToMap ? true : false;
    }

    /// <summary>
    /// Same toggle for locations[1]; GenericBackButton calls it when currentMapLocation is 1.
    /// </summary>
    public void BurningSandsButton() {
        if (tweening || !camera.enabled || !this.enabled) {
            return;
        }
        Hashtable moveParams = new Hashtable();
        moveParams.Add("time", 1.5f);
        moveParams.Add("easetype", iTween.EaseType.easeInOutQuad);
        moveParams.Add("oncompletetarget", this.gameObject);
        moveParams.Add("oncomplete", "FinishedItween");
        if (state == TableCameraState.FreeView) {
            moveParams.Add("position", locations[1].transform.position);
        }
        else if (state == TableCameraState.ViewingMapLocation) {
            moveParams.Add("position", Vector3.zero);
            moveParams.Add("islocal", true);
        }
        iTween.MoveTo(this.gameObject, moveParams);
        moveParams.Clear();
        
        moveParams.Add("time", 1.5f);
        moveParams.Add("easetype", iTween.EaseType.easeInOutQuad);
        if (state == TableCameraState.FreeView) {
            moveParams.Add("rotation", locations[1].transform.eulerAngles);
            state = TableCameraState.TweeningToMap;
        }
        else if (state == TableCameraState.ViewingMapLocation) {
            locations[1].ExitArea();
            moveParams.Add("rotation", Vector3.zero);
            moveParams.Add("islocal", true);
            state = TableCameraState.TweeningToFreeView;
        }
        iTween.RotateTo(this.gameObject, moveParams);
        moveParams.Clear();
        tweening = true;
        currentMapLocation = 1;
        locations[currentMapLocation].firstTapTime = Time.time;
        locations[currentMapLocation].viewingMapInfo = state == TableCameraState.TweeningToMap ? true : false;
    }

    /// <summary>
    /// Same toggle for locations[2], used by GenericBackButton when currentMapLocation is 2.
    /// </summary>
    public void FrostWindPassButton() {
        if (tweening || !camera.enabled || !this.enabled) {
            return;
        }
        Hashtable moveParams = new Hashtable();
        moveParams.Add("time", 1.5f);
        moveParams.Add("easetype", iTween.EaseType.easeInOutQuad);
        moveParams.Add("oncompletetarget", this.gameObject);
        moveParams.Add("oncomplete", "FinishedItween");
        if (state == TableCameraState.FreeView) {
            moveParams.Add("position", locations[2].transform.position);
        }
        else if (state == TableCameraState.ViewingMapLocation) {
            moveParams.Add("position", Vector3.zero);
            moveParams.Add("islocal", true);
        }
        iTween.MoveTo(this.gameObject, moveParams);
        moveParams.Clear();
        
        moveParams.Add("time", 1.5f);
        moveParams.Add("easetype", iTween.EaseType.easeInOutQuad);
        if (state == TableCameraState.FreeView) {
            moveParams.Add("rotation", locations[2].transform.eulerAngles);
            state = TableCameraState.TweeningToMap;
        }
        else if (state == TableCameraState.ViewingMapLocation) {
            locations[2].ExitArea();
            moveParams.Add("rotation", Vector3.zero);
            moveParams.Add("islocal", true);
            state = TableCameraState.TweeningToFreeView;
        }
        iTween.RotateTo(this.gameObject, moveParams);
        moveParams.Clear();
        tweening = true;
        currentMapLocation = 2;
        locations[currentMapLocation].firstTapTime = Time.time;
        locations[currentMapLocation].viewingMapInfo = state == TableCameraState.TweeningToMap ? true : false;
    }

    /// <summary>
    /// Same toggle for locations[3], used by GenericBackButton when currentMapLocation is 3.
    /// </summary>
    public void TitanSpineButton() {
        if (tweening || !camera.enabled || !this.enabled) {
            return;
        }
        Hashtable moveParams = new Hashtable();
        moveParams.Add("time", 1.5f);
        moveParams.Add("easetype", iTween.EaseType.easeInOutQuad);
        moveParams.Add("oncompletetarget", this.gameObject);
        moveParams.Add("oncomplete", "FinishedItween");
        if (state == TableCameraState.FreeView) {
            moveParams.Add("position", locations[3].transform.position);
        }
        else if (state == TableCameraState.ViewingMapLocation) {
            moveParams.Add("position", Vector3.zero);
            moveParams.Add("islocal", true);
        }
        iTween.MoveTo(this.gameObject, moveParams);
        moveParams.Clear();
        
        moveParams.Add("time", 1.5f);
        moveParams.Add("easetype", iTween.EaseType.easeInOutQuad);
        if (state == TableCameraState.FreeView) {
            moveParams.Add("rotation", locations[3].transform.eulerAngles);
            state = TableCameraState.TweeningToMap;
        }
        else if (state == TableCameraState.ViewingMapLocation) {
            locations[3].ExitArea();
            moveParams.Add("rotation", Vector3.zero);
            moveParams.Add("islocal", true);
            state = TableCameraState.TweeningToFreeView;
        }
        iTween.RotateTo(this.gameObject, moveParams);
        moveParams.Clear();
        tweening = true;
        currentMapLocation = 3;
        locations[currentMapLocation].firstTapTime = Time.time;
        locations[currentMapLocation].viewingMapInfo = state == TableCameraState.TweeningToMap ? true : false;
    }

    /// <summary>
    /// Same toggle for locations[4], used by GenericBackButton when currentMapLocation is 4.
    /// </summary>
    public void DragonsHoldButton() {
        if (tweening || !camera.enabled || !this.enabled) {
            return;
        }
        Hashtable moveParams = new Hashtable();
        moveParams.Add("time", 1.5f);
        moveParams.Add("easetype", iTween.EaseType.easeInOutQuad);
        moveParams.Add("oncompletetarget", this.gameObject);
        moveParams.Add("oncomplete", "FinishedItween");
        if (state == TableCameraState.FreeView) {
            moveParams.Add("position", locations[4].transform.position);
        }
        else if (state == TableCameraState.ViewingMapLocation) {
            moveParams.Add("position", Vector3.zero);
            moveParams.Add("islocal", true);
        }
        iTween.MoveTo(this.gameObject, moveParams);
        moveParams.Clear();
        
        moveParams.Add("time", 1.5f);
        moveParams.Add("easetype", iTween.EaseType.easeInOutQuad);
        if (state == TableCameraState.FreeView) {
            moveParams.Add("rotation", locations[4].transform.eulerAngles);
            state = TableCameraState.TweeningToMap;
        }
        else if (state == TableCameraState.ViewingMapLocation) {
            locations[4].ExitArea();
            moveParams.Add("rotation", Vector3.zero);
            moveParams.Add("islocal", true);
            state = TableCameraState.TweeningToFreeView;
        }
        iTween.RotateTo(this.gameObject, moveParams);
        moveParams.Clear();
        tweening = true;
        currentMapLocation = 4;
        locations[currentMapLocation].firstTapTime = Time.time;
        locations[currentMapLocation].viewingMapInfo = state == TableCameraState.TweeningToMap ? true : false;
    }

    /// <summary>
    /// Same toggle for locations[5], used by GenericBackButton when currentMapLocation is 5.
    /// </summary>
    public void HavenWoodsButton() {
        if (tweening || !camera.enabled || !this.enabled) {
            return;
        }
        Hashtable moveParams = new Hashtable();
        moveParams.Add("time", 1.5f);
        moveParams.Add("easetype", iTween.EaseType.easeInOutQuad);
        moveParams.Add("oncompletetarget", this.gameObject);
        moveParams.Add("oncomplete", "FinishedItween");
        if (state == TableCameraState.FreeView) {
            moveParams.Add("position", locations[5].transform.position);
        }
        else if (state == TableCameraState.ViewingMapLocation) {
            moveParams.Add("position", Vector3.zero);
            moveParams.Add("islocal", true);
        }
        iTween.MoveTo(this.gameObject, moveParams);
        moveParams.Clear();
        
        moveParams.Add("time", 1.5f);
        moveParams.Add("easetype", iTween.EaseType.easeInOutQuad);
        if (state == TableCameraState.FreeView) {
            moveParams.Add("rotation", locations[5].transform.eulerAngles);
            state = TableCameraState.TweeningToMap;
        }
        else if (state == TableCameraState.ViewingMapLocation) {
            locations[5].ExitArea();
            moveParams.Add("rotation", Vector3.zero);
            moveParams.Add("islocal", true);
            state = TableCameraState.TweeningToFreeView;
        }
        iTween.RotateTo(this.gameObject, moveParams);
        moveParams.Clear();
        tweening = true;
        currentMapLocation = 5;
        locations[currentMapLocation].firstTapTime = Time.time;
        locations[currentMapLocation].viewingMapInfo = state == TableCameraState.TweeningToMap ? true : false;
    }

    /// <summary>
    /// Same toggle for locations[6], used by GenericBackButton when currentMapLocation is 6.
    /// </summary>
    public void HellsBogButton() {
        if (tweening || !camera.enabled || !this.enabled) {
            return;
        }
        Hashtable moveParams = new Hashtable();
        moveParams.Add("time", 1.5f);
        moveParams.Add("easetype", iTween.EaseType.easeInOutQuad);
        moveParams.Add("oncompletetarget", this.gameObject);
        moveParams.Add("oncomplete", "FinishedItween");
        if (state == TableCameraState.FreeView) {
            moveParams.Add("position", locations[6].transform.position);
        }
        else if (state == TableCameraState.ViewingMapLocation) {
            moveParams.Add("position", Vector3.zero);
            moveParams.Add("islocal", true);
        }
        iTween.MoveTo(this.gameObject, moveParams);
        moveParams.Clear();
        
        moveParams.Add("time", 1.5f);
        moveParams.Add("easetype", iTween.EaseType.easeInOutQuad);
        if (state == TableCameraState.FreeView) {
            moveParams.Add("rotation", locations[6].transform.eulerAngles);
            state = TableCameraState.TweeningToMap;
        }
        else if (state == TableCameraState.ViewingMapLocation) {
            locations[6].ExitArea();
            moveParams.Add("rotation", Vector3.zero);
            moveParams.Add("islocal", true);
            state = TableCameraState.TweeningToFreeView;
        }
        iTween.RotateTo(this.gameObject, moveParams);
        moveParams.Clear();
        tweening = true;
        currentMapLocation = 6;
        locations[currentMapLocation].firstTapTime = Time.time;
        locations[currentMapLocation].viewingMapInfo = state == TableCameraState.TweeningToMap ? true : false;
    }

    /// <summary>
    /// Same toggle for locations[7], used by GenericBackButton when currentMapLocation is 7.
    /// </summary>
    public void KrakensReachButton() {
        if (tweening || !camera.enabled || !this.enabled) {
            return;
        }
        Hashtable moveParams = new Hashtable();
        moveParams.Add("time", 1.5f);
        moveParams.Add("easetype", iTween.EaseType.easeInOutQuad);
        moveParams.Add("oncompletetarget", this.gameObject);
        moveParams.Add("oncomplete", "FinishedItween");
        if (state == TableCameraState.FreeView) {
            moveParams.Add("position", locations[7].transform.position);
        }
        else if (state == TableCameraState.ViewingMapLocation) {
            moveParams.Add("position", Vector3.zero);
            moveParams.Add("islocal", true);
        }
        iTween.MoveTo(this.gameObject, moveParams);
        moveParams.Clear();
        
        moveParams.Add("time", 1.5f);
        moveParams.Add("easetype", iTween.EaseType.easeInOutQuad);
        if (state == TableCameraState.FreeView) {
            moveParams.Add("rotation", locations[7].transform.eulerAngles);
            state = TableCameraState.TweeningToMap;
        }
        else if (state == TableCameraState.ViewingMapLocation) {
            locations[7].ExitArea();
            moveParams.Add("rotation", Vector3.zero);
            moveParams.Add("islocal", true);
            state = TableCameraState.TweeningToFreeView;
        }
        iTween.RotateTo(this.gameObject, moveParams);
        moveParams.Clear();
        tweening = true;
        currentMapLocation = 7;
        locations[currentMapLocation].firstTapTime = Time.time;
        locations[currentMapLocation].viewingMapInfo = state == TableCameraState.TweeningToMap ? true : false;
    }

    /// <summary>
    /// Same toggle for locations[8], used by GenericBackButton when currentMapLocation is 8.
    /// </summary>
    public void KingTombButton() {
        if (tweening || !camera.enabled || !this.enabled) {
            return;
        }
        Hashtable moveParams = new Hashtable();
        moveParams.Add("time", 1.5f);
        moveParams.Add("easetype", iTween.EaseType.easeInOutQuad);
        moveParams.Add("oncompletetarget", this.gameObject);
        moveParams.Add("oncomplete", "FinishedItween");
        if (state == TableCameraState.FreeView) {
            moveParams.Add("position", locations[8].transform.position);
        }
        else if (state == TableCameraState.ViewingMapLocation) {
            moveParams.Add("position", Vector3.zero);
            moveParams.Add("islocal", true);
        }
        iTween.MoveTo(this.gameObject, moveParams);
        moveParams.Clear();
        
        moveParams.Add("time", 1.5f);
        moveParams.Add("easetype", iTween.EaseType.easeInOutQuad);
        if (state == TableCameraState.FreeView) {
            moveParams.Add("rotation", locations[8].transform.eulerAngles);
            state = TableCameraState.TweeningToMap;
        }
        else if (state == TableCameraState.ViewingMapLocation) {
            locations[8].ExitArea();
            moveParams.Add("rotation", Vector3.zero);
            moveParams.Add("islocal", true);
            state = TableCameraState.TweeningToFreeView;
        }
        iTween.RotateTo(this.gameObject, moveParams);
        moveParams.Clear();
        tweening = true;
        currentMapLocation = 8;
        locations[currentMapLocation].firstTapTime = Time.time;
        locations[currentMapLocation].viewingMapInfo = state == TableCameraState.TweeningToMap ? true : false;
    }
    
    /// <summary>
    /// Backs out by calling the same toggle that opened the current view. The book manager gets its
    /// own back step first.
    /// </summary>
    public void GenericBackButton() {
        if (state == TableCameraState.ViewingBook || state == TableCameraState.ViewingLeftPage) {
            bookManager.GenericBackButton();
            BookButton();
        }
        else if (state == TableCameraState.ViewingMapLocation) {
            if (currentMapLocation == 0) {
                CrowsLandingButton();
            }
            else if (currentMapLocation == 1) {
                BurningSandsButton();
            }
            else if (currentMapLocation == 2) {
                FrostWindPassButton();
            }
            else if (currentMapLocation == 3) {
                TitanSpineButton();
            }
            else if (currentMapLocation == 4) {
                DragonsHoldButton();
            }
            else if (currentMapLocation == 5) {
                HavenWoodsButton();
            }
            else if (currentMapLocation == 6) {
                HellsBogButton();
            }
            else if (currentMapLocation == 7) {
                KrakensReachButton();
            }
            else if (currentMapLocation == 8) {
                KingTombButton();
            }
        }
        // Hidden in every case, even when the toggle above returned early because a tween was
        // running.
        bookBackButton.renderer.enabled = false;
        bookBackButton.enabled = false;
    }
    /// <summary>
    /// Draws six distinct numbers from 1 to 49 without replacement. The int Random.Range excludes
    /// its maximum, so the index is always valid; drawing index 0 first gives 1 and leaves 2 to 49.
    /// </summary>
    public int[] SixRandomNumbers() {
        int[] result = new int[6];
        List<int> numbers = new List<int>(49);
        for (int i = 1; i < 50; i++) {
            numbers.Add(i);
        }
        for (int i = 0; i < 6; i++) {
            int lottoIndex = Random.Range(0, numbers.Count);
            result[i] = numbers[lottoIndex];
            numbers.RemoveAt(lottoIndex);
        }
        return result;
    }

    /// <summary>
    /// Application.Quit ends the player build; in the editor it is ignored.
    /// </summary>
    public void exitGameButton()
    {
        Application.Quit();
        
    }

}
