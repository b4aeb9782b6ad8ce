/*
 * Runs one level's play as a state machine that Update advances each frame through waveState: the
 * intro landing with its slow-motion camera, an optional head start on a beast, combat that spawns
 * single enemies or combos, timed arrow hails, a stats screen between waves, and hero death and
 * resurrection. Awake wires scene objects and loads localized text, and Start rescales the intro
 * camera curve and places the player's own tomb. Swipe callbacks score the result and show a
 * message, and failures go through TakeDamage, which handles health, death and saving records.
 * Friends' tombs are placed from the PlayersManager data callback and destroyed once the hero is
 * past them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;


public class WaveManager : MonoBehaviour
{
	/// <summary>
	/// Pools of result messages; each swipe outcome shows one entry picked at random. Awake
	/// overwrites lastMinuteSwipe, greatSwipe, didntSwipe, incorrectSwipe and killedByArrows from
	/// localized text, so only immediateSwipe and normalSwipe keep their serialized values.
	/// </summary>
	[Serializable]
	public class GlyphResultStrings
	{
		public string[] immediateSwipe;
	
		public string[] normalSwipe;
	
		public string[] greatSwipe;
	
		public string[] lastMinuteSwipe;
	
		public string[] incorrectSwipe;
	
		public string[] didntSwipe;
	
		public string[] killedByArrows;
	}

	/// <summary>
	/// Chooses which per-level longest-distance record PlayerOwnTomb reads and RegisterNewDistance
	/// raises.
	/// </summary>
	public enum Level
	{
		CrowsLanding,
		BurningSands,
		FrostWind,
		TitanSpine,
		DragonHold,
		HavenWood,
		KrakenReach,
		KingTomb,
		HellBog
	}

	/// <summary>
	/// Of these values, only Correct is assigned here, by GoodSwipe and PerfectSwipe during an
	/// arrow hail. The hail branch of Update checks for it when the first volley lands.
	/// </summary>
	public enum SwipeState
	{
		Idle,
		Fail,	
		Perfect,	
		Great,
		Good,
		Early,
		Correct
	}

	/// <summary>
	/// Transitions seen here: StartOfGame goes to Combat or HeadStart, HeadStart goes to Combat,
	/// Combat goes to ArrowHail or BetweenWaves and back again, TakeDamage moves to HeroDeath,
	/// ResurrectHero moves to HeroResurrection, and PreviewMode goes to Idle. Idle and
	/// HeroResurrection have no branch of their own in Update and end up in its final glyph-timeout
	/// branch.
	/// </summary>
	public enum WaveState
	{
		StartOfGame,
		Combat,
		ArrowHail,
		HeroDeath,
		BetweenWaves,
		PreviewMode,
		Idle,
		HeroResurrection,
		HeadStart
	}

	/// <summary>
	/// Any value other than -1 makes Start enter PreviewMode, in which Update spawns
	/// moves[previewMove].
	/// </summary>
	public int previewMove = -1;

	/// <summary>
	/// Any value other than -1 forces every spawn in Combat to be a combo and fixes its index to
	/// this value.
	/// </summary>
	public int comboPreviewMode = -1;

	/// <summary>
	/// While set, PreviewMode spawns again on every frame instead of dropping to Idle after one
	/// spawn.
	/// </summary>
	public bool previewGlitchMode;

	public bool debugMoveTimer;

	public PauseMenu pauseScriptMenu;

	public MainSceneCamera mainSceneCamera;

	public Camera dragonCamera;

	public Camera hudCamera;

	public GameObject tutorialPopup;

	public TweenScale victoryPop;

	public HeroController heroController;

	/// <summary>
	/// Current lives. 0 means dead, and TakeDamage ignores further hits. -1 makes TakeDamage only
	/// shake the camera.
	/// </summary>
	public int heroHealth = 1;

	/// <summary>
	/// Taken from heroHealth in Awake. It is the denominator of the sky tint and the value
	/// HealthFull and AddLife compare against.
	/// </summary>
	private int heroHealthAtStart;

	public int bloodRageMeter;

	public PlayMakerFSM onDeathFsm;

	[NonSerialized]
	public PlayMakerFSM playmakerEffect;

	public EnemyManager enemyManager;

	/// <summary>
	/// Each single-enemy spawn enqueues a copy of its move with a random glyph. NextMove peeks at
	/// the head, Dequeue removes it, and death clears the queue.
	/// </summary>
	public Queue<WaveManagerMove> moveQueue = new Queue<WaveManagerMove>();

	/// <summary>
	/// Combo spawns enqueue here. NextComboMove and NextEnemyMultiMove both read the head of this
	/// queue.
	/// </summary>
	public Queue<WaveManagerMove> comboMoveQueue = new Queue<WaveManagerMove>();

	public GlyphResultStrings glyphResultStrings = new GlyphResultStrings();

	public WaveManagerMove.IntroDrop introDropData;

	public WaveManagerMove[] moves;

	public WaveManagerMove[] comboMoves;

	/// <summary>
	/// Time of the last spawn. Combat waits CurrentWave.TotalTime plus gapBetweenEnemies past it
	/// before spawning again, and several transitions reset it to delay or hasten the next spawn.
	/// </summary>
	[NonSerialized]
	public float lastBroSpawnTime;

	public int currentGlyph;

	[NonSerialized]
	public bool isShowingGlyph;

	[NonSerialized]
	public bool isShowingMultiGlyph;

	private float multiGlyphStartTime;

	public SpriteText glyphResults;

	private float lastGlyphResultsChangeTime;

	private int lastTapToContinueFlash;

	[NonSerialized]
	public int currentSwipeType = (int)InputManager.SwipeType.None;

	private int brosSpawned;

	/// <summary>
	/// Index of the previous pick. The same field is shared by moves and comboMoves, so a combo
	/// index can be compared against a single-move index.
	/// </summary>
	private int lastMove = -1;

	public AudioClip arrowsWarningHorn;

	public AudioClip arrowBreakSound;

	public GameObject arrowsPrefab;

	public PlayMakerFSM highScoreStamp;

	public AudioClip highScoreSound;

	public RageBall rageBall;

	public GameObject[] bloodSplatters;

	public GameObject bloodSmear;

	public GameObject[] lightningBolts;

	public Renderer[] lifeMeters;

	public Renderer lifeMeterAnkh;

	public ParticleEmitter lifeMeterShatter;

	public AudioClip shatterSound;

	public AudioClip arrowSound;

	public GameObject shieldArrowPrefab;

	public Vector3[] shieldArrowOffsets;

	public GameObject bodyArrowPrefab;

	public Vector3[] bodyArrowOffsets;

	public Transform shakeMe;

	public SpriteText initialQuestList;

	/// <summary>
	/// 0 means the quest list has not been filled yet. It is set once aliveForSeconds reaches 2,
	/// and the list is hidden 3.5 s after that.
	/// </summary>
	private float fadeInitialQuestListTime;

	private bool heroDoneAfterDragon;

	[NonSerialized]
	public bool revivedThisRound;

	private bool wraithActive;

	/// <summary>
	/// Seconds of wraith effect left. Update counts it down with deltaTime, and the shield and
	/// effects switch off at zero.
	/// </summary>
	private float wraithDruationRemaining;

	[NonSerialized]
	public SwipeState swipeState;

	/// <summary>
	/// Head-start distance in metres. A value above 0 replaces the landing intro with the beast
	/// ride.
	/// </summary>
	[NonSerialized]
	public int headStart;

	public WaveState waveState;

	private int dudesKilled;

	/// <summary>
	/// Zero-based index. It is shown to the player as waveNumber + 1 and clamped before indexing
	/// WaveData.
	/// </summary>
	private int waveNumber;

	private float waveStartTime;

	/// <summary>
	/// Counted down every frame except during HeroResurrection. Combat ends the wave once it
	/// reaches 0 and all enemies are dead.
	/// </summary>
	private float waveTimeRemaining;

	/// <summary>
	/// Time the wave ended. The stats screen schedules its prompt blink and its 8.5 s auto-continue
	/// from this value.
	/// </summary>
	private float waveEndingTime;

	private float lastArrowHailTime;

	private float arrowStartTime;

	/// <summary>
	/// This flag and the next two each fire their arrow-hail step once. They are cleared together
	/// when a hail starts.
	/// </summary>
	private bool arrowsLaunched;

	private bool secondArrowsLaunched;

	private bool breakingArrows;

	public SpriteText waveText;

	public SpriteText mapNameText;

	public SpriteText invadersKilledText;

	public SpriteText countdownText;

	public SpriteText goldText;

	public bool comboMode;

	/// <summary>
	/// Frame number during Awake. The landing intro keys its freeze and release steps on frame
	/// offsets from it.
	/// </summary>
	private int levelLoadFrame;

	private bool landing;

	private float landingStartTime;

	public bool landingDebugMode;

	public SquibSet landingEffect;

	public AudioClip landingSound;

	private bool squibStarted;

	/// <summary>
	/// Scaled seconds after the landing starts before the landing dust and sound fire.
	/// </summary>
	public float squibStartTime = 1f;

	public SquibSet resurrectionPartOne;

	public SquibSet resurrectionPartTwo;

	public string resurrectionJoint = "Bip01";

	public float partTwoDelay = 1f;

	public AudioClip resurrectionSound;

	public SquibSet healthPickup;

	public AudioClip healthPickupSound;

	public SquibSet ragePickup;

	public AudioClip ragePickupSound;

	public SquibSet rageEffect;

	public string rageEffectJoint = "Bip01";

	public GameObject wraithShield;

	public ParticleSystem wraithEffect;

	public string wraithEffectJoint = "Bip01";

	public GameObject wraithFXContainer;

	public SquibSet wraithFX;

	private float lastLightningStrikeTime;

	private float lightningStrikeGap;

	[NonSerialized]
	public bool tookDamageThisTurn;

	/// <summary>
	/// Distance recorded at the last death, so TotalMetersWalked only gains the stretch walked
	/// since a resurrection.
	/// </summary>
	private int distanceTravelledLastLife;

	/// <summary>
	/// True once the high-score stamp has been shown. It is also true from the start when no high
	/// score is saved, so the stamp never appears on a first run.
	/// </summary>
	private bool beatHighScore;

	/// <summary>
	/// Makes sure MoveHeroAfterDragon runs once. Later frames only replay the walk animation.
	/// </summary>
	private bool updatedHeroAfterDragon;

	/// <summary>
	/// Line count of the between-waves stats screen. linesToDisplay climbs to it, and only then do
	/// the tap prompt and tap-to-continue work.
	/// </summary>
	private int statScreenTotalLines;

	private int linesToDisplay;

	/// <summary>
	/// Holds the player's own tomb, labelled "A WARRIOR", and the friends' tombs. PlayersDidDeath
	/// destroys and removes entries the hero has passed.
	/// </summary>
	private List<GameObject> playerTombs = new List<GameObject>();

	/// <summary>
	/// -999 marks "not yet captured". PlayerOwnTomb stores the hero's x once, so later calls
	/// measure from the same origin.
	/// </summary>
	private float startPos = -999f;

	public Level level = Level.BurningSands;

	public Dragon dragon;

	private Transform heroRoot;

	/// <summary>
	/// Random extra delay picked for each single spawn from the wave's range. Combo spawns keep the
	/// previous value.
	/// </summary>
	private float gapBetweenEnemies;

	private GameObject tomb;

	/// <summary>
	/// Index used by the editor helpers to name or delete an entry of moves. comboMoveToDelete
	/// plays the same role for comboMoves.
	/// </summary>
	public int moveToDelete;

	public int comboMoveToDelete;

	/// <summary>
	/// Keeps wave lookups inside WaveData. For example, with 12 waves and waveNumber 15 this
	/// returns 11, so the last wave's settings repeat.
	/// </summary>
	private int ClampedWaveNumber
	{
		get
		{
			return Mathf.Clamp(waveNumber, 0, WaveData.waveData.waves.Length - 1);
		}
	}

	public WaveData.Wave CurrentWave
	{
		get
		{
			return WaveData.waveData.waves[ClampedWaveNumber];
		}
	}

	public int CurrentComboMove { get; set; }

	/// <summary>
	/// Wires scene references and must finish before Start and Update use them. The hero is found
	/// by the literal name "HeroPrefab3(Clone)". The landing clip length stored here later turns
	/// elapsed time into landing progress. Each effect is parented first and then zeroed locally,
	/// so it sits on the hero or its root joint and follows them.
	/// </summary>
	private void Awake()
	{
		PlayersManager.playersData += PlayersDidDeath;
		GameCenterBinding.retrieveFriends(false);
		Hero.hero.equippedWeapon.RageGlow(false);
		heroRoot = GameObject.Find("HeroPrefab3(Clone)").GetComponent<Hero>().heroRoot;
		tutorialPopup.SetActive(false);
		wraithFXContainer.SetActive(false);
		// The wraith shield is shown from the start only when the equipped familiar is a wraith.
		// ActivateWraith is what starts its timed effect.
		if (SaveState.familiars[SaveState.EquippedFamiliar].familiarType == SaveState.EquipmentIndexItem.FamiliarType.wraith)
		{
			wraithShield.SetActive(true);
		}
		else
		{
			wraithShield.SetActive(false);
		}
		LifetimeStats.timeLevelStarted = Time.realtimeSinceStartup;
		resurrectionPartOne.transform.parent = heroRoot.transform;
		resurrectionPartOne.transform.localPosition = Vector3.zero;
		resurrectionPartTwo.transform.parent = heroRoot.transform;
		resurrectionPartTwo.transform.localPosition = Vector3.zero;
		healthPickup.transform.parent = Hero.hero.transform;
		healthPickup.transform.localPosition = Vector3.zero;
		ragePickup.transform.parent = Hero.hero.transform;
		ragePickup.transform.localPosition = Vector3.zero;
		rageEffect.transform.parent = heroRoot.transform;
		rageEffect.transform.localPosition = Vector3.zero;
		wraithFX.transform.parent = heroRoot.transform;
		wraithFX.transform.localPosition = Vector3.zero;
		playmakerEffect = GameObject.Find("PlaymakerEffect").GetComponent<PlayMakerFSM>();
		(FindObjectOfType(typeof(BattleMusic)) as BattleMusic).Reset();
		mainSceneCamera = FindObjectOfType(typeof(MainSceneCamera)) as MainSceneCamera;
		shakeMe = mainSceneCamera.transform.parent;
		// The HUD's second UI camera is pointed at the main scene camera found above, so this line
		// depends on mainSceneCamera having been assigned first.
		hudCamera.GetComponent<UIManager>().uiCameras[1].camera = mainSceneCamera.camera;
		onDeathFsm = mainSceneCamera.GetComponent<PlayMakerFSM>();
		hudCamera.transform.parent = null;
		levelLoadFrame = Time.frameCount;
		Hero.hero.animation.Stop();
		Hero.hero.altAnimation.Stop();
		heroHealthAtStart = heroHealth;
		heroHealth = heroHealthAtStart;
		introDropData.dropAnimLength = Hero.hero.animation["landing"].length;
		ScoreScreen.gotResurrectStatueFromCrow = false;
		StatisticsManager.waveManager = this;
		distanceTravelledLastLife = 0;
		if (SaveState.HighScore == 0)
		{
			beatHighScore = true;
		}
		if (QuestManager.currentLevel != QuestManager.Quest.QuestLevel.CrowsLanding)
		{
			InfGameCenter.i.ACallToArms();
		}
		// Each pool is split on commas. GoodSwipe draws from greatSwipe, which holds the
		// normalSwipeTexts entries, and PerfectSwipe draws from lastMinuteSwipe.
		glyphResultStrings.lastMinuteSwipe = SaveState.txt["swipeTexts"].Split(',');
		glyphResultStrings.greatSwipe = SaveState.txt["normalSwipeTexts"].Split(',');
		glyphResultStrings.didntSwipe = SaveState.txt["didntSwipeTexts"].Split(',');
		glyphResultStrings.incorrectSwipe = SaveState.txt["missedSwipeTexts"].Split(',');
		glyphResultStrings.killedByArrows = SaveState.txt["killedByArrows"].Split(',');
	}

	/// <summary>
	/// Start decides on preview mode, places the player's own tomb, and normalizes the intro camera
	/// curve. It then hands this manager to the beast and, when a head start is already set,
	/// positions the hero for it.
	/// </summary>
	private void Start()
	{
		lastBroSpawnTime = Time.time;
		if (previewMove != -1)
		{
			waveState = WaveState.PreviewMode;
		}
		PlayerOwnTomb();
		// Normalizes the curve so the last key sits at time 1 and values become whole camera-point
		// numbers. For example, keys at 0, 0.5 and 2 with values 0.01, 0.02 and 0.03 become times
		// 0, 0.25 and 1 with values 1, 2 and 3.
		if (introDropData.cameraPointsCurve.keys.Length > 1)
		{
			Keyframe[] keys = introDropData.cameraPointsCurve.keys;
			float lastKeyTime = keys[keys.Length - 1].time;
			for (int i = 0; i < keys.Length; i++)
			{
				keys[i].time = keys[i].time / lastKeyTime;
				keys[i].value = keys[i].value * 100f;
				keys[i].value = Mathf.RoundToInt(keys[i].value);
			}
			introDropData.cameraPointsCurve.keys = keys;
		}
		dragon = GameObject.Find("Beasts").GetComponent<Dragon>();
		if (dragon)
		{
			dragon.SetManager(this);
		}
		if (headStart > 0)
		{
			heroController.HeadStartPosition();
		}
	}

	/// <summary>
	/// Only has an effect when the equipped familiar is a wraith. The duration is read and the item
	/// consumed before EquippedFamiliar is reset to 0, so a second call finds no wraith and does
	/// nothing. While the effect is active, EnableMultiGlyph gives glyphs 0.2 s more to cross.
	/// </summary>
	public void ActivateWraith()
	{
		if (SaveState.familiars[SaveState.EquippedFamiliar].familiarType == SaveState.EquipmentIndexItem.FamiliarType.wraith)
		{
			wraithActive = true;
			wraithFXContainer.SetActive(true);
			wraithFX.EmitAllAnyDevice(true);
			wraithEffect.Play();
			wraithDruationRemaining = SaveState.familiars[SaveState.EquippedFamiliar].timeSlowDuration;
			SaveState.ConsumeItem(SaveState.familiars[SaveState.EquippedFamiliar].uniqueName);
			SaveState.EquippedFamiliar = 0;
		}
	}

	/// <summary>
	/// Called from Start and again on each death after RegisterNewDistance, so the tomb moves to a
	/// newly set record. With no record (0) no tomb is made. For example, startPos 10 and a record
	/// of 250 place the tomb at x 260.
	/// </summary>
	private void PlayerOwnTomb()
	{
		GameObject ownTomb = null;
		if (playerTombs.Count > 0)
		{
			foreach (GameObject playerTomb in playerTombs)
			{
				if (playerTomb.GetComponentInChildren<SpriteText>().Text.Equals("A WARRIOR"))
				{
					ownTomb = playerTomb;
					break;
				}
			}
		}
		int longestDistance = 0;
		switch (level)
		{
		case Level.CrowsLanding:
			longestDistance = SaveState.CrowsLandingLongestDistance;
			break;
		case Level.BurningSands:
			longestDistance = SaveState.BurningSandsLongestDistance;
			break;
		case Level.DragonHold:
			longestDistance = SaveState.DragonHoldLongestDistance;
			break;
		case Level.FrostWind:
			longestDistance = SaveState.FrostWindLongestDistance;
			break;
		case Level.HavenWood:
			longestDistance = SaveState.HavenWoodLongestDistance;
			break;
		case Level.HellBog:
			longestDistance = SaveState.HellBogLongestDistance;
			break;
		case Level.KingTomb:
			longestDistance = SaveState.KingTombLongestDistance;
			break;
		case Level.KrakenReach:
			longestDistance = SaveState.KrakenReachLongestDistance;
			break;
		case Level.TitanSpine:
			longestDistance = SaveState.TitanSpineLongestDistance;
			break;
		}
		if (startPos == -999f)
		{
			startPos = Hero.hero.transform.position.x;
		}
		if (longestDistance == 0)
		{
			return;
		}
		if (ownTomb == null)
		{
			tomb = UnityEngine.Object.Instantiate(Resources.Load("ItemPrefabs/NewTomb1", typeof(GameObject))) as GameObject;
			// The tomb sits at the best distance from the run's start position.
			tomb.transform.position = new Vector3(startPos + longestDistance, 0.3f, 2f);
			tomb.GetComponentInChildren<SpriteText>().Text = "A WARRIOR";
			playerTombs.Add(tomb);
		}
		else
		{
			ownTomb.transform.position = new Vector3(startPos + longestDistance, 0.3f, 2f);
		}
	}

	/// <summary>
	/// Only raises the record for the current level. Equal or shorter distances leave it unchanged.
	/// </summary>
	private void RegisterNewDistance(int distance)
	{
		switch (level)
		{
		case Level.CrowsLanding:
			if (distance > SaveState.CrowsLandingLongestDistance)
			{
				SaveState.CrowsLandingLongestDistance = distance;
			}
			break;
		case Level.BurningSands:
			if (distance > SaveState.BurningSandsLongestDistance)
			{
				SaveState.BurningSandsLongestDistance = distance;
			}
			break;
		case Level.DragonHold:
			if (distance > SaveState.DragonHoldLongestDistance)
			{
				SaveState.DragonHoldLongestDistance = distance;
			}
			break;
		case Level.FrostWind:
			if (distance > SaveState.FrostWindLongestDistance)
			{
				SaveState.FrostWindLongestDistance = distance;
			}
			break;
		case Level.HavenWood:
			if (distance > SaveState.HavenWoodLongestDistance)
			{
				SaveState.HavenWoodLongestDistance = distance;
			}
			break;
		case Level.HellBog:
			if (distance > SaveState.HellBogLongestDistance)
			{
				SaveState.HellBogLongestDistance = distance;
			}
			break;
		case Level.KingTomb:
			if (distance > SaveState.KingTombLongestDistance)
			{
				SaveState.KingTombLongestDistance = distance;
			}
			break;
		case Level.KrakenReach:
			if (distance > SaveState.KrakenReachLongestDistance)
			{
				SaveState.KrakenReachLongestDistance = distance;
			}
			break;
		case Level.TitanSpine:
			if (distance > SaveState.TitanSpineLongestDistance)
			{
				SaveState.TitanSpineLongestDistance = distance;
			}
			break;
		}
	}

	/// <summary>
	/// Callback for friends' data, mapping each name to a distance. Friends whose distance is no
	/// more than 15 m beyond the hero's get a tomb. For example, with the hero at 100 m a friend at
	/// 112 is placed and one at 120 waits. Placed names are removed from the caller's dictionary so
	/// later callbacks skip them. Removal happens after the loop because changing a Dictionary
	/// while enumerating it throws.
	/// </summary>
	private void PlayersDidDeath(Dictionary<string, int> friends)
	{
		if (!Hero.hero)
		{
			return;
		}
		if (friends != null && friends.Count != 0)
		{
			List<string> placedFriends = new List<string>();
			foreach (string key in friends.Keys)
			{
				if (StatisticsManager.waveManager.getHeroDistanceTravelled() + 15 >= friends[key])
				{
					// A negative distance is skipped.
					if (friends[key] < 0)
					{
						continue;
					}
					placedFriends.Add(key);
					BuiltTombForPlayer(playerTombs, key, friends[key]);
				}
			}
			foreach (string placedFriend in placedFriends)
			{
				friends.Remove(placedFriend);
			}
		}
		// Tombs at least 15 m behind the hero are destroyed. They are collected first and removed
		// afterwards so the index loop does not skip entries.
		if (playerTombs != null && playerTombs.Count != 0)
		{
			List<GameObject> passedTombs = new List<GameObject>();
			for (int i = 0; i < playerTombs.Count; i++)
			{
				// Skips entries that are null or already destroyed, which Unity's overloaded !=
				// treats as null.
				if (!(playerTombs[i] != null))
				{
					continue;
				}
				if (playerTombs[i].transform.position.x + 15f <= Hero.hero.transform.position.x)
				{
					passedTombs.Add(playerTombs[i]);
					UnityEngine.Object.DestroyObject(playerTombs[i]);
				}
			}
			foreach (GameObject passedTomb in passedTombs)
			{
				playerTombs.Remove(passedTomb);
			}
		}
	}

	/// <summary>
	/// Adds the name to a nearby tomb when one exists, up to three lines of names, since a split of
	/// fewer than 3 lines allows one more. Otherwise a new tomb is placed ahead of the hero by
	/// meter, capped at 15. For example, meter 9 puts it at hero x + 9 and meter 40 at hero x + 15.
	/// </summary>
	private void BuiltTombForPlayer(List<GameObject> players, string playerName, int meter)
	{
		GameObject sharedTomb = PlayerTombAtSameArea(players, meter);
		if (sharedTomb != null)
		{
			string text = sharedTomb.transform.Find("TombText/PlayerName").transform.GetComponent<SpriteText>().Text;
			string[] names = text.Split('\n');
			if (names.Length < 3)
			{
				text = text + "\n" + playerName;
				sharedTomb.transform.Find("TombText/PlayerName").transform.GetComponent<SpriteText>().Text = text;
			}
		}
		else if (meter < 15)
		{
			tomb = UnityEngine.Object.Instantiate(Resources.Load("ItemPrefabs/NewTomb1", typeof(GameObject))) as GameObject;
			tomb.transform.position = new Vector3(Hero.hero.transform.position.x + meter, 0.3f, 2f);
			tomb.GetComponentInChildren<SpriteText>().Text = playerName;
			playerTombs.Add(tomb);
		}
		else
		{
			tomb = UnityEngine.Object.Instantiate(Resources.Load("ItemPrefabs/NewTomb1", typeof(GameObject))) as GameObject;
			tomb.transform.position = new Vector3(Hero.hero.transform.position.x + 15f, 0.3f, 2f);
			tomb.GetComponentInChildren<SpriteText>().Text = playerName;
			playerTombs.Add(tomb);
		}
	}

	/// <summary>
	/// Returns the first tomb whose x lies strictly within 3 of 18 + meter, or null. For example,
	/// meter 40 gives a target of 58, which matches tombs with x between 55 and 61.
	/// </summary>
	private GameObject PlayerTombAtSameArea(List<GameObject> players, int meter)
	{
		if (players != null && players.Count != 0)
		{
			for (int i = 0; i < players.Count; i++)
			{
				GameObject playerTomb = players[i];
				// Tombs within 3 m of 18+meter count as the same spot, so close friends share one
				// stone.
				if (playerTomb != null && playerTomb.transform.position.x - 3f < 18 + meter && 18 + meter < playerTomb.transform.position.x + 3f)
				{
					return playerTomb;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Lets other code restart the interval that Combat measures before the next arrow hail.
	/// </summary>
	public float ArrowHailTime
	{
		set
		{
			lastArrowHailTime = value;
		}
	}

	/// <summary>
	/// Each frame it requests friends' data, handles pause, and then runs the shared per-frame work
	/// before branching on waveState. While paused, without a hero, or at timeScale 0, it returns
	/// after stopping footsteps, so timers, ticks and state logic all stop.
	/// </summary>
	private void Update()
	{
		if (PlayersManager.playersManager != null)
		{
			PlayersManager.playersManager.GetPlayersData();
		}
		if (UnityEngine.Input.GetKey(KeyCode.Escape) && !PauseMenu.paused)
		{
			pauseScriptMenu.PauseButton();
			return;
		}
		if (PauseMenu.paused || !Hero.hero || Time.timeScale == 0f)
		{
			if (Hero.hero && Hero.hero.footsteps.isPlaying)
			{
				Hero.hero.footsteps.Stop();
			}
			return;
		}
		if (wraithActive)
		{
			wraithDruationRemaining -= Time.deltaTime;
			if (wraithDruationRemaining <= 0f)
			{
				wraithActive = false;
				wraithEffect.Stop();
				wraithShield.SetActive(false);
				wraithFXContainer.SetActive(false);
				wraithFX.EmitAllAnyDevice(false);
			}
		}
		// Shrinks the result text back to scale 1. Dividing by timeScale makes the shrink follow
		// real time: from the 5 set by MoveGlyphText at 25 per second, it takes 0.16 s. The clamp
		// stops it at 1.
		if (glyphResults.transform.localScale.x != 1f)
		{
			float x = glyphResults.transform.localScale.x;
			x -= Time.deltaTime * (1f / Time.timeScale) * 25f;
			x = Mathf.Clamp(x, 1f, 555f);
			glyphResults.transform.localScale = Vector3.one * x;
		}
		// Fires once, the first frame the run's score is above the saved high score.
		if (!beatHighScore && !(SaveState.HighScore >= StatisticsManager.score))
		{
			beatHighScore = true;
			highScoreStamp.renderer.enabled = true;
			highScoreStamp.SendEvent("Score");
			Hero.hero.audio.PlayOneShot(highScoreSound);
		}
		// Uses real time so slow motion does not keep a result message on screen longer than 2 s.
		if (Time.realtimeSinceStartup - lastGlyphResultsChangeTime > 2f && glyphResults.Text != string.Empty)
		{
			glyphResults.Text = string.Empty;
		}
		if (waveState != WaveState.HeroDeath)
		{
			// Dividing by timeScale makes aliveForSeconds count real seconds. It stops counting
			// during death.
			StatisticsManager.aliveForSeconds += Time.deltaTime / Time.timeScale;
		}
		if (StatisticsManager.aliveForSeconds >= 2f && fadeInitialQuestListTime == 0f)
		{
			InitializeQuestList();
			fadeInitialQuestListTime = Time.time;
		}
		if (Time.time - fadeInitialQuestListTime > 3.5f && initialQuestList.renderer.enabled && fadeInitialQuestListTime != 0f)
		{
			initialQuestList.renderer.enabled = false;
		}
		ProcessHudBar();
		// Enemies and hero only tick once the intro is over and the hero is alive.
		if (waveState != WaveState.HeroDeath && waveState != WaveState.StartOfGame)
		{
			enemyManager.Tick();
			heroController.Tick();
		}
		if (rageEffect)
		{
			if (StatisticsManager.rageActive)
			{
				rageEffect.EmitAll(false);
			}
			else
			{
				rageEffect.StopAll();
			}
		}
		if (waveState != WaveState.HeroResurrection)
		{
			waveTimeRemaining -= Time.deltaTime;
		}
		if (waveState == WaveState.StartOfGame && headStart == 0)
		{
			// Landing intro: on the load frame the landing clip is frozen at speed 0 with the
			// fighting stance queued. After frameDelayFromLevelStart frames it runs at speed 1.
			// From then on each frame drives timeScale and the camera from the intro curves.
			if (Time.frameCount == levelLoadFrame)
			{
				Hero.hero.animation["landing"].speed = 0f;
				Hero.hero.animation.CrossFade("landing");
				Hero.hero.animation.CrossFadeQueued("fightingStance", 1f);
				Hero.hero.altAnimation["landing"].speed = 0f;
				Hero.hero.altAnimation.CrossFade("landing");
				Hero.hero.altAnimation.CrossFadeQueued("fightingStance", 1f);
				landingStartTime = Time.time;
			}
			else if (Time.frameCount - levelLoadFrame == introDropData.frameDelayFromLevelStart)
			{
				Hero.hero.animation["landing"].speed = 1f;
				Hero.hero.altAnimation["landing"].speed = 1f;
				landingStartTime = Time.time;
				landing = true;
			}
			else if (landing)
			{
				// Progress through the landing clip, for example 1 s into a 2 s clip gives 0.5.
				// Time.time is scaled and the next line changes timeScale, so progress slows down
				// during the slow-motion part.
				float amount = (Time.time - landingStartTime) / introDropData.dropAnimLength;
				Time.timeScale = Mathf.Clamp(introDropData.slomoCurve.Evaluate(amount), 0f, 100f);
				int passedKey = 0;
				int nextKey = introDropData.cameraPointsCurve.keys.Length - 1;
				// Finds the last key whose time is already passed; nextKey is the next key, or the
				// same key once the last one is reached.
				for (int i = 0; i < introDropData.cameraPointsCurve.keys.Length; i++)
				{
					if (amount > introDropData.cameraPointsCurve.keys[i].time)
					{
						passedKey = i;
					}
				}
				if (passedKey == introDropData.cameraPointsCurve.keys.Length - 1)
				{
					nextKey = passedKey;
				}
				else
				{
					nextKey = passedKey + 1;
				}
				// Worked case: key times 0, 0.25 and 1 with amount 0.5 give passedKey 1 and
				// nextKey 2. The amount becomes (0.5 - 0.25) / 0.75, about 0.33, so the camera
				// sits a third of the way from key 1's point to key 2's.
				amount -= introDropData.cameraPointsCurve.keys[passedKey].time;
				// Rescales progress to 0..1 within the current key span. When nextKey equals passedKey the
				// span is zero and the division yields infinity or NaN.
				amount /= introDropData.cameraPointsCurve.keys[nextKey].time - introDropData.cameraPointsCurve[passedKey].time;
				mainSceneCamera.CameraLerp(Mathf.RoundToInt(introDropData.cameraPointsCurve.keys[passedKey].value), Mathf.RoundToInt(introDropData.cameraPointsCurve.keys[nextKey].value), amount);
			}
			// The landing effect is detached at the hero's spot so it stays there as the hero
			// walks on. squibStarted keeps it to a single emission.
			if (landing && Time.time - landingStartTime > squibStartTime && !squibStarted)
			{
				landingEffect.transform.position = Hero.hero.transform.position;
				landingEffect.transform.parent = null;
				squibStarted = true;
				landingEffect.EmitAllAnyDevice(true);
				Hero.hero.audio.PlayOneShot(landingSound);
				if (QuestManager.nightMode)
				{
					InfGameCenter.i.ANotAfraid();
				}
			}
			// The intro ends 1.8 scaled seconds after the landing starts. In landingDebugMode,
			// setting levelLoadFrame to the next frame makes the freeze branch fire again and
			// replays the landing.
			if (landing && Time.time - landingStartTime > 1.8f)
			{
				if (!landingDebugMode)
				{
					if (headStart == 0)
					{
						// Entering Combat resets the hail, spawn and wave timers together so the
						// first wave starts from this moment.
						waveState = WaveState.Combat;
						lastArrowHailTime = Time.time;
						waveTimeRemaining = WaveData.waveData.waves[ClampedWaveNumber].length;
						lastBroSpawnTime = Time.time;
						Time.timeScale = 1f;
						Hero.hero.animation.CrossFade("walk", 0.5f);
						Hero.hero.altAnimation.CrossFade("walk", 0.5f);
						TutorialPop();
					}
					else
					{
						waveState = WaveState.HeadStart;
						dragon.InitializeBeast(SaveState.familiars[SaveState.EquippedFamiliar].beastName);
						dragon.Headstart(headStart);
						QuestPopup.questPopup.popups.Enqueue(headStart + "m " + SaveState.txt["headStart"]);
						healthPickup.EmitAll(false);
					}
				}
				else
				{
					levelLoadFrame = Time.frameCount + 1;
					landing = false;
					Hero.hero.animation.Play("walk");
					Hero.hero.animation.Play("landing");
					Hero.hero.altAnimation.Play("walk");
					Hero.hero.altAnimation.Play("landing");
				}
			}
		}
		else if (waveState == WaveState.StartOfGame && headStart > 0)
		{
			waveState = WaveState.HeadStart;
			mainSceneCamera.camera.enabled = false;
			dragonCamera.camera.enabled = true;
			dragon.InitializeBeast(SaveState.familiars[SaveState.EquippedFamiliar].beastName);
			dragon.Headstart(headStart);
			QuestPopup.questPopup.popups.Enqueue(headStart + "m " + SaveState.txt["headStart"]);
			heroController.HeadStartPosition();
		}
		else if (waveState == WaveState.HeadStart)
		{
			if (dragon.doneHeadStart)
			{
				dragonCamera.camera.enabled = false;
				mainSceneCamera.camera.enabled = true;
				if (!updatedHeroAfterDragon)
				{
					heroController.MoveHeroAfterDragon(dragon.exitPoint);
					updatedHeroAfterDragon = true;
				}
				else
				{
					Hero.hero.animation.Play("walk");
				}
			}
			if (heroDoneAfterDragon)
			{
				Time.timeScale = 1f;
				waveState = WaveState.Combat;
				heroController.hero.CrossFade("walk");
				waveStartTime = Time.time;
				dragon.scrollManager.SetFocalPointtoDragon(1, null);
				waveTimeRemaining = WaveData.waveData.waves[ClampedWaveNumber].length;
				lastArrowHailTime = Time.time;
				lastBroSpawnTime = Time.time;
				Hero.hero.GetComponent<Hero>().DiscardUsedDragon();
			}
		}
		else if (waveState == WaveState.Combat)
		{
			StatisticsManager.statisticsManager.DrainRage();
			// A wave ends only when its time is up, every enemy is dead and the hero is not
			// mid-move. The achievement fires when wave index 9 is finished, which the player sees
			// as wave 10.
			if (waveTimeRemaining <= 0f && enemyManager.AllEnemiesDead() && !heroController.isDoingMove)
			{
				if (waveNumber + 1 == 10)
				{
					InfGameCenter.i.AImmortal();
				}
				Hero.hero.animation.CrossFade("walk", 0.7f);
				Hero.hero.altAnimation.CrossFade("walk", 0.7f);
				waveEndingTime = Time.time;
				waveState = WaveState.BetweenWaves;
				statScreenTotalLines = StatisticsManager.statisticsManager.waveStats.LeftString(WaveData.waveData.waves[ClampedWaveNumber].goldBonusPerEnemy, WaveData.waveData.waves[ClampedWaveNumber].goldBonusPerArrowHail);
				StatisticsManager.statisticsManager.waveStats.RightString(WaveData.waveData.waves[ClampedWaveNumber].goldBonusPerEnemy, WaveData.waveData.waves[ClampedWaveNumber].goldBonusPerArrowHail);
				linesToDisplay = 2;
				// The first 2 lines show at once and the rest appear through invoked
				// AddLineToDisplay calls 0.8 s apart. For example, 5 total lines schedule calls at
				// 0.8, 1.6 and 2.4 s, bringing linesToDisplay to 3, 4 and 5.
				for (int i = linesToDisplay; i < statScreenTotalLines; i++)
				{
					Invoke("AddLineToDisplay", 0.8f + (i - 2) * 0.8f);
				}
				StatisticsManager.statisticsManager.waveStatsLeft.Text = StatisticsManager.statisticsManager.waveStats.GetLines(true, 2);
				StatisticsManager.statisticsManager.waveStatsRight.Text = StatisticsManager.statisticsManager.waveStats.GetLines(false, 2);
				StatisticsManager.statisticsManager.waveStats.Reset();
				StatisticsManager.statisticsManager.victoryText.SetActive(true);
				victoryPop.Play();
				// Starting value of the blink counter, floor((7 - 0) * 4) = 28. The BetweenWaves
				// branch compares the falling value against it.
				lastTapToContinueFlash = Mathf.FloorToInt((7f - (Time.time - waveEndingTime)) * 4f);
				Hero.hero.audio.clip = StatisticsManager.statisticsManager.victorySound;
				Hero.hero.audio.PlayOneShot(StatisticsManager.statisticsManager.victoryBurstSound);
				Hero.hero.audio.loop = false;
				Hero.hero.audio.Play();
				System.GC.Collect();
				Resources.UnloadUnusedAssets();
			}
			else if (enemyManager.AllEnemiesDead() && Time.time - lastBroSpawnTime > CurrentWave.TotalTime + gapBetweenEnemies && waveTimeRemaining > 0f)
			{
				if (Time.time - lastArrowHailTime > CurrentWave.arrowHailTime && !QuestManager.nightMode)
				{
					if (enemyManager.AllEnemiesDead())
					{
						// Starting a hail makes the hero wait for one swipe of a random glyph, and
						// resets the hail's once-only step flags.
						waveState = WaveState.ArrowHail;
						SoundsAndEffects.s.audio.PlayOneShot(arrowsWarningHorn);
						heroController.arrowBlockState = HeroController.ArrowBlockState.WaitingForSwipe;
						arrowStartTime = Time.time;
						arrowsLaunched = false;
						secondArrowsLaunched = false;
						breakingArrows = false;
						currentGlyph = GetRandomGlyph();
						NewGlyphAnimator.glyphAnimator.directionQueue.Enqueue(currentGlyph);
						EnableMultiGlyph(1);
						NewGlyphAnimator.glyphAnimator.ActivateGlyph();
					}
				}
				else
				{
					// Each spawn slot becomes a combo with probability comboChance, for example
					// 0.3 makes about three in ten spawns combos.
					comboMode = UnityEngine.Random.Range(0f, 1f) < CurrentWave.comboChance;
					if (comboPreviewMode != -1)
					{
						comboMode = true;
					}
					tookDamageThisTurn = false;
					if (!comboMode)
					{
						gapBetweenEnemies = UnityEngine.Random.Range(CurrentWave.minGapBetweenEnemies, CurrentWave.maxGapBetweenEnemies);
						brosSpawned++;
						lastBroSpawnTime = Time.time;
						int move = UnityEngine.Random.Range(0, moves.Length);
						// Re-rolls until the pick differs from the last one. With a single move
						// the repeat is allowed.
						for (; move == lastMove && moves.Length > 1; move = UnityEngine.Random.Range(0, moves.Length))
						{
						}
						lastMove = move;
						moveQueue.Enqueue(moves[move].Copy(GetRandomGlyph()));
						// The enemy is placed far enough away to reach the hero in 0.25 s at their
						// combined speeds.
						enemyManager.SpawnEnemy(moves[move].enemyMoveId, DistanceFromPlayerToSpawn(0.25f));
						EnableMultiGlyph(1);
						NewGlyphAnimator.glyphAnimator.ActivateGlyph();
					}
					else
					{
						lastBroSpawnTime = Time.time;
						int comboMove = UnityEngine.Random.Range(0, comboMoves.Length);
						for (; comboMove == lastMove && comboMoves.Length > 1; comboMove = UnityEngine.Random.Range(0, comboMoves.Length))
						{
						}
						lastMove = comboMove;
						if (comboPreviewMode != -1)
						{
							comboMove = comboPreviewMode;
						}
						// comboPreviewMode replaces the pick after lastMove is stored, so the
						// forced index never affects re-rolling.
						CurrentComboMove = comboMove;
						enemyManager.ClearAllBackgroundEnemies();
						comboMoveQueue.Enqueue(comboMoves[comboMove].Copy(GetRandomGlyph()));
						enemyManager.comboAttackStarted = false;
						// Spawns every enemy of the multi-move set at the head of comboMoveQueue.
						// Each one starts far enough out to arrive in its own timeToReachHero, and
						// the glyph count matches the number of enemies.
						for (int j = 0; j < NextEnemyMultiMove.moves.Length; j++)
						{
							enemyManager.SpawnComboEnemy(NextEnemyMultiMove.moves[j].moveId, enemyManager.moveList[NextEnemyMultiMove.moves[j].moveId].distanceFromHeroAtStart, NextEnemyMultiMove.moves[j].snapToHeroRoot, DistanceFromPlayerToSpawn(NextEnemyMultiMove.moves[j].timeToReachHero));
							brosSpawned++;
						}
						heroController.comboEnemiesInitializedTime = Time.time;
						heroController.lastMultiGlyphActionHandled = -1;
						EnableMultiGlyph(NextEnemyMultiMove.moves.Length);
						glyphResults.Text = string.Empty;
					}
				}
			}
		}
		else if (waveState == WaveState.PreviewMode)
		{
			lastBroSpawnTime = Time.time;
			moveQueue.Enqueue(moves[previewMove].Copy(UnityEngine.Random.Range(0, 4)));
			enemyManager.SpawnEnemy(moves[previewMove].enemyMoveId, DistanceFromPlayerToSpawn(1f));
			if (!previewGlitchMode)
			{
				waveState = WaveState.Idle;
			}
		}
		else if (waveState == WaveState.ArrowHail)
		{
			if (Time.time - arrowStartTime > 3.5f && !arrowsLaunched)
			{
				arrowsLaunched = true;
				UnityEngine.Object.Instantiate(arrowsPrefab, heroController.hero.transform.position, heroController.hero.transform.rotation);
				Invoke("InvokedArrowSound", 0.1f);
				if (swipeState == SwipeState.Correct)
				{
					(UnityEngine.Object.Instantiate(shieldArrowPrefab, Hero.hero.shieldArrowTargets[0].position, Quaternion.identity) as GameObject).GetComponent<ArrowInShield>().Init(Hero.hero.shieldArrowTargets[0], 1f);
					(UnityEngine.Object.Instantiate(shieldArrowPrefab, Hero.hero.shieldArrowTargets[1].position, Quaternion.identity) as GameObject).GetComponent<ArrowInShield>().Init(Hero.hero.shieldArrowTargets[1], 1.2f);
					(UnityEngine.Object.Instantiate(shieldArrowPrefab, Hero.hero.shieldArrowTargets[2].position, Quaternion.identity) as GameObject).GetComponent<ArrowInShield>().Init(Hero.hero.shieldArrowTargets[2], 1.6f);
				}
				else
				{
					UnityEngine.Object.Instantiate(arrowsPrefab, heroController.hero.transform.position + new Vector3(0.5f, 0f, 0.5f), heroController.hero.transform.rotation);
					TakeDamage();
					glyphResults.Text = glyphResultStrings.killedByArrows[UnityEngine.Random.Range(0, glyphResultStrings.killedByArrows.Length)];
					MoveGlyphText();
					lastGlyphResultsChangeTime = Time.realtimeSinceStartup;
				}
			}
			if (Time.time - arrowStartTime > 5.25f && !secondArrowsLaunched)
			{
				secondArrowsLaunched = true;
				UnityEngine.Object.Instantiate(arrowsPrefab, heroController.hero.transform.position + new Vector3(0.5f, 0f, 0.5f), heroController.hero.transform.rotation);
			}
			if (Time.time - arrowStartTime > 8.05f && !breakingArrows)
			{
				breakingArrows = true;
				heroController.hero.CrossFade("arrowBreak", 0.6f);
				Hero.hero.altAnimation.CrossFade("arrowBreak", 0.6f);
				Invoke("InvokedArrowBreakSound", 1f);
				heroController.arrowBlockState = HeroController.ArrowBlockState.BreakArrows;
				QuestManager.SurvivedArrowHail();
				SaveState.TotalHailsSurivived++;
				StatisticsManager.statisticsManager.waveStats.arrowHailsSurivived++;
				InfGameCenter.i.AFightInTheShade();
			}
			if (Time.time - arrowStartTime > 10f)
			{
				// Setting lastBroSpawnTime 2 s in the past brings the next spawn 2 s sooner after
				// a hail.
				lastBroSpawnTime = Time.time - 2f;
				waveState = WaveState.Combat;
				heroController.hero.CrossFade("walk");
				Hero.hero.altAnimation.CrossFade("walk");
				heroController.arrowBlockState = HeroController.ArrowBlockState.None;
				lastArrowHailTime = Time.time;
			}
		}
		else if (waveState == WaveState.BetweenWaves)
		{
			// The counter drops by one every 0.25 s. The prompt shows on even values and hides on
			// odd ones, once all lines are visible. lastTapToContinueFlash is set only when the
			// wave ends, so this runs every frame after the first drop, and the comparison below
			// avoids reassigning identical text.
			if (Mathf.FloorToInt((7f - (Time.time - waveEndingTime)) * 4f) < lastTapToContinueFlash && linesToDisplay == statScreenTotalLines)
			{
				bool promptShown = Mathf.FloorToInt((7f - (Time.time - waveEndingTime)) * 4f) % 2 == 0;
				string text = StatisticsManager.statisticsManager.waveStats.rightString + "\n\n" + ((!promptShown) ? Color.clear : Color.red) + SaveState.txt["StatToContinue"] + Color.red;
				if (StatisticsManager.statisticsManager.waveStatsRight.Text != text)
				{
					StatisticsManager.statisticsManager.waveStatsRight.Text = text;
				}
			}
			// Continues on a tap once all lines are shown, or on its own 8.5 s after the wave
			// ended.
			if (linesToDisplay == statScreenTotalLines && Input.GetMouseButtonDown(0) || Time.time - waveEndingTime > 8.5f)
			{
				lastBroSpawnTime = Time.time;
				waveNumber++;
				StatisticsManager.wavesCompleted++;
				StatisticsManager.wavesCompletedNoHit++;
				Hero.hero.animation.CrossFade("walk", 0.6f);
				Hero.hero.altAnimation.CrossFade("walk", 0.6f);
				waveState = WaveState.Combat;
				QuestPopup.questPopup.popups.Enqueue(SaveState.txt["wave"] + " " + (waveNumber + 1));
				waveTimeRemaining = WaveData.waveData.waves[ClampedWaveNumber].length;
				StatisticsManager.statisticsManager.waveStatsLeft.Text = string.Empty;
				StatisticsManager.statisticsManager.waveStatsRight.Text = string.Empty;
				StatisticsManager.statisticsManager.victoryText.SetActive(false);
				victoryPop.ResetToBeginning();
				Hero.hero.audio.Stop();
			}
		}
		else if (waveState == WaveState.HeroDeath)
		{
			mainSceneCamera.MoveTowardsDeathCam();
			if (Hero.hero.footsteps.isPlaying)
			{
				Hero.hero.footsteps.Stop();
			}
		}
		else if (isShowingMultiGlyph && NewGlyphAnimator.glyphAnimator.multiGlyphState == -1 && !tookDamageThisTurn)
		{
			lastGlyphResultsChangeTime = Time.realtimeSinceStartup;
			isShowingMultiGlyph = false;
			NewGlyphAnimator.glyphAnimator.Cancel();
			enemyManager.WarpToNearHero(5f);
		}
	}

	/// <summary>
	/// Whole metres, rounded down. PlayersDidDeath compares friends' distances against this value.
	/// </summary>
	public int getHeroDistanceTravelled()
	{
		return Mathf.FloorToInt(heroController.DistanceTravelled);
	}

	/// <summary>
	/// Called by name through Invoke from the wave-end code. Each call reveals one more stats line
	/// on both columns.
	/// </summary>
	public void AddLineToDisplay()
	{
		linesToDisplay++;
		StatisticsManager.statisticsManager.waveStatsLeft.Text = StatisticsManager.statisticsManager.waveStats.GetLines(true, linesToDisplay);
		StatisticsManager.statisticsManager.waveStatsRight.Text = StatisticsManager.statisticsManager.waveStats.GetLines(false, linesToDisplay);
		Hero.hero.audio.PlayOneShot(StatisticsManager.statisticsManager.nextLineSound);
	}

	/// <summary>
	/// Regular success: base score, one point of rage removed, and slow motion eased. During a hail
	/// it also marks the block as Correct.
	/// </summary>
	public void GoodSwipe()
	{
		StatisticsManager.statisticsManager.AddScore(StatisticsManager.statisticsManager.scoreData.normalSwipeBaseScore);
		StatisticsManager.statisticsManager.Scored();
		StatisticsManager.statisticsManager.AddRage(-1f);
		heroController.DampenSlomoCurve(1.5f);
		NewGlyphAnimator.glyphAnimator.DeActivateHint();
		glyphResults.Text = glyphResultStrings.greatSwipe[UnityEngine.Random.Range(0, glyphResultStrings.greatSwipe.Length)];
		MoveGlyphText();
		lastGlyphResultsChangeTime = Time.realtimeSinceStartup;
		StatisticsManager.statisticsManager.waveStats.decentSwipes++;
		if (waveState == WaveState.ArrowHail)
		{
			swipeState = SwipeState.Correct;
		}
	}

	/// <summary>
	/// Perfect success: perfect base score, one point of rage added, and a rage ball launched from
	/// the weapon tip. During a hail it also marks the block as Correct.
	/// </summary>
	public void PerfectSwipe()
	{
		LifetimeStats.perfectSwipes++;
		StatisticsManager.statisticsManager.AddScore(StatisticsManager.statisticsManager.scoreData.perfectSwipeBaseScore);
		StatisticsManager.statisticsManager.Scored();
		StatisticsManager.statisticsManager.AddRage(1f);
		rageBall.Init(Hero.hero.weaponTip);
		heroController.DampenSlomoCurve(1.5f);
		NewGlyphAnimator.glyphAnimator.DeActivateHint();
		glyphResults.Text = glyphResultStrings.lastMinuteSwipe[UnityEngine.Random.Range(0, glyphResultStrings.lastMinuteSwipe.Length)];
		MoveGlyphText();
		lastGlyphResultsChangeTime = Time.realtimeSinceStartup;
		StatisticsManager.statisticsManager.waveStats.perfectSwipes++;
		if (waveState == WaveState.ArrowHail)
		{
			swipeState = SwipeState.Correct;
		}
	}

	/// <summary>
	/// Does nothing once the hero is dead. Otherwise it shows a message, applies damage, and drops
	/// a blood smear with x magnitude 192 to 280 and y magnitude 160 to 224, each with a random
	/// sign, so it lands off-centre in one of four quadrants. For example, 200 with a negative sign
	/// gives x -200.
	/// </summary>
	public void DidntSwipeMultiGlyph()
	{
		if (heroHealth != 0)
		{
			glyphResults.Text = glyphResultStrings.didntSwipe[UnityEngine.Random.Range(0, glyphResultStrings.didntSwipe.Length)];
			MoveGlyphText();
			lastGlyphResultsChangeTime = Time.realtimeSinceStartup;
			TakeDamage();
			NewGlyphAnimator.glyphAnimator.DeActivateHint();
			GameObject smear = UnityEngine.Object.Instantiate(bloodSmear, Vector3.zero, Quaternion.identity) as GameObject;
			smear.transform.position = new Vector3(UnityEngine.Random.Range(192f, 280f) * ((UnityEngine.Random.Range(0, 2) != 1) ? (-1) : 1), UnityEngine.Random.Range(160f, 224f) * ((UnityEngine.Random.Range(0, 2) != 1) ? (-1) : 1), -995f);
			smear.transform.Rotate(0f, 0f, UnityEngine.Random.Range(-30f, 30f), Space.World);
		}
	}

	/// <summary>
	/// Same as DidntSwipeMultiGlyph, but the message comes from the incorrect-swipe pool.
	/// </summary>
	public void MissedMultiGlpyh()
	{
		if (heroHealth != 0)
		{
			glyphResults.Text = glyphResultStrings.incorrectSwipe[UnityEngine.Random.Range(0, glyphResultStrings.incorrectSwipe.Length)];
			MoveGlyphText();
			lastGlyphResultsChangeTime = Time.realtimeSinceStartup;
			TakeDamage();
			NewGlyphAnimator.glyphAnimator.DeActivateHint();
			GameObject smear = UnityEngine.Object.Instantiate(bloodSmear, Vector3.zero, Quaternion.identity) as GameObject;
			smear.transform.position = new Vector3(UnityEngine.Random.Range(192f, 280f) * ((UnityEngine.Random.Range(0, 2) != 1) ? (-1) : 1), UnityEngine.Random.Range(160f, 224f) * ((UnityEngine.Random.Range(0, 2) != 1) ? (-1) : 1), -995f);
			smear.transform.Rotate(0f, 0f, UnityEngine.Random.Range(-30f, 30f), Space.World);
		}
	}

	public void InvokedArrowSound()
	{
		Hero.hero.audio.PlayOneShot(arrowSound);
	}

	public void InvokedArrowBreakSound()
	{
		Hero.hero.audio.PlayOneShot(arrowBreakSound);
	}

	/// <summary>
	/// Restarts the spawn wait, so the next spawn comes a full TotalTime plus gap after the last
	/// combo kill.
	/// </summary>
	public void ComboEnemyKilled()
	{
		lastBroSpawnTime = Time.time;
	}

	public int NextMove
	{
		get
		{
			// Queue.Peek throws when the queue is empty, so callers must only ask while a move is
			// queued. The same holds for NextComboMove and NextEnemyMultiMove.
			return moveQueue.Peek().heroMoveId;
		}
	}

	public int NextComboMove
	{
		get
		{
			return comboMoveQueue.Peek().heroMoveId;
		}
	}

	public EnemyMove.MultiMoveSet NextEnemyMultiMove
	{
		get
		{
			return enemyManager.multiMoveList[comboMoveQueue.Peek().enemyMultiMoveId];
		}
	}

	public void Dequeue()
	{
		moveQueue.Dequeue();
	}

	/// <summary>
	/// Closing speed times time. Dividing by 1/t equals multiplying by t. For example, walk 4 and
	/// run 6 with t 0.25 gives 2.5.
	/// </summary>
	public float DistanceFromPlayerToSpawn(float timeToArrive)
	{
		return (heroController.defaultWalkSpeed + enemyManager.baseRunSpeed) / (1f / timeToArrive);
	}

	public bool HealthFull
	{
		get
		{
			return heroHealth == heroHealthAtStart;
		}
	}

	/// <summary>
	/// Rounds a value from -0.45 to 3.45 to a glyph index from 0 to 3. 0 and 3 come up slightly
	/// less often because their ranges are 0.95 wide against 1 for 1 and 2.
	/// </summary>
	public int GetRandomGlyph()
	{
		return Mathf.RoundToInt(UnityEngine.Random.Range(-0.45f, 3.45f));
	}

	/// <summary>
	/// 0 health ignores the hit, and -1 only shakes the camera. Otherwise one life is lost, the
	/// no-hit streaks reset and rage ends. During a hail any hit is fatal. At 0 health it runs the
	/// whole death sequence: glyphs cancelled, queues and enemies cleared, stats, records, tomb and
	/// high score saved. It then redraws the life meter.
	/// </summary>
	public void TakeDamage()
	{
		if (heroHealth == 0)
		{
			return;
		}
		tookDamageThisTurn = true;
		if (heroHealth == -1)
		{
			ShakeCamera();
			return;
		}
		heroHealth--;
		StatisticsManager.wavesCompletedNoHit = 0;
		StatisticsManager.enemiesDefeatedNoDamage = 0;
		StatisticsManager.statisticsManager.EndRage();
		heroHealth = Mathf.Clamp(heroHealth, 0, 555);
		if (waveState == WaveState.ArrowHail)
		{
			heroHealth = 0;
		}
		if (heroHealth == 0)
		{
			if (waveState == WaveState.ArrowHail)
			{
				(UnityEngine.Object.Instantiate(shieldArrowPrefab, Hero.hero.shieldArrowTargets[0].position, Quaternion.identity) as GameObject).GetComponent<ArrowInShield>().Init(Hero.hero.shieldArrowTargets[0], 1f);
				(UnityEngine.Object.Instantiate(shieldArrowPrefab, Hero.hero.shieldArrowTargets[1].position, Quaternion.identity) as GameObject).GetComponent<ArrowInShield>().Init(Hero.hero.shieldArrowTargets[1], 1.2f);
				(UnityEngine.Object.Instantiate(shieldArrowPrefab, Hero.hero.shieldArrowTargets[2].position, Quaternion.identity) as GameObject).GetComponent<ArrowInShield>().Init(Hero.hero.shieldArrowTargets[2], 1.6f);
				(UnityEngine.Object.Instantiate(bodyArrowPrefab, Hero.hero.bodyArrowTargets[0].position, Quaternion.identity) as GameObject).GetComponent<ArrowInBody>().Init(Hero.hero.bodyArrowTargets[0], 1f);
				(UnityEngine.Object.Instantiate(bodyArrowPrefab, Hero.hero.bodyArrowTargets[1].position, Quaternion.identity) as GameObject).GetComponent<ArrowInBody>().Init(Hero.hero.bodyArrowTargets[1], 1.3f);
				(UnityEngine.Object.Instantiate(bodyArrowPrefab, Hero.hero.bodyArrowTargets[2].position, Quaternion.identity) as GameObject).GetComponent<ArrowInBody>().Init(Hero.hero.bodyArrowTargets[2], 1.6f);
				(UnityEngine.Object.Instantiate(bodyArrowPrefab, Hero.hero.bodyArrowTargets[3].position, Quaternion.identity) as GameObject).GetComponent<ArrowInBody>().Init(Hero.hero.bodyArrowTargets[3], 1.1f);
				(UnityEngine.Object.Instantiate(bodyArrowPrefab, Hero.hero.bodyArrowTargets[4].position, Quaternion.identity) as GameObject).GetComponent<ArrowInBody>().Init(Hero.hero.bodyArrowTargets[4], 1.4f);
			}
			isShowingMultiGlyph = false;
			NewGlyphAnimator.glyphAnimator.Cancel();
			(FindObjectOfType(typeof(BattleMusic)) as BattleMusic).isDead = true;
			QuestManager.WalkedMeters(Mathf.FloorToInt(heroController.DistanceTravelled));
			StatisticsManager.heroDead = true;
			waveState = WaveState.HeroDeath;
			InfGameCenter.i.UpdateLeaderboards(StatisticsManager.score, Mathf.FloorToInt(heroController.DistanceTravelled), StatisticsManager.enemiesDefeated, Mathf.FloorToInt(StatisticsManager.aliveForSeconds));
			heroController.PlayDeathAnimation();
			mainSceneCamera.drawBackground = false;
			onDeathFsm.SendEvent("HeroDeath");
			mainSceneCamera.SetCameraTarget(3f, 0);
			InfGameCenter.i.ADeathsEmbrace();
			Time.timeScale = 1f;
			moveQueue.Clear();
			comboMoveQueue.Clear();
			enemyManager.ClearAllEnemies();
			// Adds only the distance walked since the last death. For example, a first death at
			// 300 adds 300, and after a resurrection a death at 450 adds 150.
			SaveState.TotalMetersWalked += Mathf.FloorToInt(heroController.DistanceTravelled) - distanceTravelledLastLife;
			RegisterNewDistance(Mathf.FloorToInt(heroController.DistanceTravelled));
			PlayerOwnTomb();
			distanceTravelledLastLife = Mathf.FloorToInt(heroController.DistanceTravelled);
			// Integer division, so the achievement receives tens of metres.
			InfGameCenter.i.AFromHereToThere(SaveState.TotalMetersWalked / 10);
			if (StatisticsManager.score > SaveState.HighScore)
			{
				SaveState.HighScore = StatisticsManager.score;
				ScoreScreen.newHighScore = true;
			}
			else
			{
				ScoreScreen.newHighScore = false;
			}
			LifetimeStats.MapStatsUpdate(QuestManager.currentLevel, StatisticsManager.score, StatisticsManager.enemiesDefeated, Mathf.FloorToInt(StatisticsManager.aliveForSeconds), Mathf.FloorToInt(heroController.DistanceTravelled));
		}
		else
		{
			ShakeCamera();
			playmakerEffect.SendEvent("Flash");
		}
		// The float cast keeps the ratio fractional, for example 2 of 4 lives gives a tint of 0.5
		// rather than 0.
		heroController.scrollingManager.skyTint.Tint((float)heroHealth / heroHealthAtStart);
		foreach (Renderer renderer in lifeMeters)
		{
			renderer.enabled = false;
		}
		// Hides every meter, then shows the last one when health is at least Length - 1, or else
		// the one at index heroHealth. For example, with 4 meters health 2 shows lifeMeters[2] and
		// health 5 shows lifeMeters[3]. While the ankh is shown, no lower meter is lit.
		if (heroHealth >= lifeMeters.Length - 1)
		{
			lifeMeters[lifeMeters.Length - 1].enabled = true;
		}
		else if (!lifeMeterAnkh.enabled)
		{
			lifeMeters[heroHealth].enabled = true;
		}
		if (heroHealth < 3)
		{
			lifeMeterShatter.Emit();
			Hero.hero.audio.PlayOneShot(shatterSound);
		}
	}

	/// <summary>
	/// Sets HeroResurrection before AddLife. This order matters because AddLife refuses to heal in
	/// HeroDeath, and in HeroResurrection it also skips the pickup sound and effect. The second
	/// effect burst is invoked after partTwoDelay.
	/// </summary>
	public void ResurrectHero()
	{
		lifeMeterAnkh.enabled = true;
		ScoreScreen.resurrectStatueActive = false;
		lifeMeterAnkh.SendMessage("Zoom");
		mainSceneCamera.camera.enabled = true;
		mainSceneCamera.drawBackground = true;
		hudCamera.enabled = true;
		heroController.PlayResurrectAnimation();
		waveState = WaveState.HeroResurrection;
		AddLife(1);
		revivedThisRound = true;
		StatisticsManager.timesResurrected++;
		StatisticsManager.heroDead = false;
		playmakerEffect.SendEvent("Flash");
		resurrectionPartOne.EmitAllAnyDevice(true);
		Invoke("ResurrectPartTwo", partTwoDelay);
		Hero.hero.audio.PlayOneShot(resurrectionSound);
		(FindObjectOfType(typeof(BattleMusic)) as BattleMusic).Reset();
	}

	public void ResurrectPartTwo()
	{
		resurrectionPartTwo.EmitAllAnyDevice(true);
		Debug.Log("Wavestate is " + waveState);
	}

	/// <summary>
	/// Heals only when not already full and not dead. It then redraws the sky tint and life meter
	/// the same way TakeDamage does, with full health always lighting the last meter.
	/// </summary>
	public void AddLife(int l)
	{
		playmakerEffect.SendEvent("LifeFlash");
		if (heroHealth != heroHealthAtStart && waveState != WaveState.HeroDeath)
		{
			heroHealth += l;
		}
		if (waveState != WaveState.HeroResurrection)
		{
			Hero.hero.audio.PlayOneShot(healthPickupSound);
			healthPickup.EmitAll(true);
		}
		heroController.scrollingManager.skyTint.Tint((float)heroHealth / heroHealthAtStart);
		foreach (Renderer renderer in lifeMeters)
		{
			renderer.enabled = false;
		}
		if (heroHealth >= lifeMeters.Length - 1 || heroHealth == heroHealthAtStart)
		{
			lifeMeters[lifeMeters.Length - 1].enabled = true;
		}
		else
		{
			lifeMeters[heroHealth].enabled = true;
		}
	}

	/// <summary>
	/// A longer crossing time gives the player more time to swipe, and an active wraith adds 0.2 s.
	/// Setting isShowingMultiGlyph arms the timeout check at the end of Update.
	/// </summary>
	public void EnableMultiGlyph(int glyphCount)
	{
		float speed = CurrentWave.glyphCrossScreenTime;
		if (wraithActive)
		{
			speed += 0.2f;
		}
		NewGlyphAnimator.glyphAnimator.NewGlyphSet(glyphCount, speed);
		multiGlyphStartTime = Time.realtimeSinceStartup;
		isShowingMultiGlyph = true;
	}

	/// <summary>
	/// Puts the message at a random spot and tilt. A negative angle is stored as 360 + angle, so
	/// -20 becomes 340. The scale is set to 5, which Update shrinks back to 1.
	/// </summary>
	private void MoveGlyphText()
	{
		glyphResults.transform.localPosition = new Vector3(UnityEngine.Random.Range(-200f, 200f), UnityEngine.Random.Range(-300f, -128f), 27f);
		float angle = UnityEngine.Random.Range(-30f, 30f);
		if (angle < 0f)
		{
			glyphResults.transform.localEulerAngles = new Vector3(0f, 0f, 360f + angle);
		}
		else
		{
			glyphResults.transform.localEulerAngles = new Vector3(0f, 0f, angle);
		}
		glyphResults.transform.localScale = Vector3.one * 5f;
	}

	/// <summary>
	/// Only on the first run. Setting timeScale to 0 makes Update return early until something else
	/// restores the time scale.
	/// </summary>
	private void TutorialPop()
	{
		if (!SaveState.SeenGameTutorial)
		{
			tutorialPopup.SetActive(true);
			Time.timeScale = 0f;
			waveText.Text = SaveState.txt["distance"];
			countdownText.Text = SaveState.txt["timer"];
			goldText.Text = SaveState.txt["gold"];
			StatisticsManager.statisticsManager.scoreText.Text = SaveState.txt["score"];
		}
	}

	private void ProcessHudBar()
	{
		if (Time.timeScale == 0f)
		{
			return;
		}
		string text = string.Empty;
		// Distance text refreshes every 120 frames. The timer and gold texts are only assigned
		// when they change.
		if (Time.frameCount % 120 == 0)
		{
			waveText.Text = Mathf.FloorToInt(heroController.DistanceTravelled) + "m";
		}
		text = SecondsToTime((int)Mathf.Clamp(waveTimeRemaining, 0f, 66666f));
		if (countdownText.Text != text)
		{
			countdownText.Text = text;
		}
		text = SaveState.gold.ToString();
		if (goldText.Text != text)
		{
			goldText.Text = text;
		}
	}

	/// <summary>
	/// Formats whole seconds as m:ss, for example 125 gives "2:05", 120 gives "2:00", 60 gives
	/// "1:00" and 9 gives "0:09". The caller clamps the timer to 0 or more.
	/// </summary>
	public static string SecondsToTime(int seconds)
	{
		if (seconds > 60)
		{
			int secondsLeft = seconds;
			int minutes = 0;
			while (secondsLeft >= 60)
			{
				secondsLeft -= 60;
				minutes++;
			}
			if (secondsLeft == 0)
			{
				return minutes + ":00";
			}
			return (secondsLeft >= 10) ? (minutes + ":" + secondsLeft) : (minutes + ":0" + secondsLeft);
		}
		if (seconds == 60)
		{
			return "1:00";
		}
		return (seconds >= 10) ? ("0:" + seconds) : ("0:0" + seconds);
	}

	/// <summary>
	/// Bumps the per-run, per-wave and lifetime kill counters. The kill achievement is fed the
	/// no-damage streak, which TakeDamage resets to 0.
	/// </summary>
	public void DudeKilled()
	{
		dudesKilled++;
		StatisticsManager.enemiesDefeated++;
		StatisticsManager.enemiesDefeatedNoRage++;
		StatisticsManager.enemiesDefeatedNoDamage++;
		SaveState.TotalInvadersKilled++;
		InfGameCenter.i.KillXEnemies(StatisticsManager.enemiesDefeatedNoDamage);
		StatisticsManager.statisticsManager.waveStats.enemiesKilled++;
	}

	public void SpawnLightningBolt()
	{
		// Picks a random bolt prefab and places it 15 m behind to 20 m ahead of the hero, at a
		// fixed height and depth.
		UnityEngine.Object.Instantiate(lightningBolts[UnityEngine.Random.Range(0, lightningBolts.Length)], new Vector3(Hero.hero.transform.position.x + UnityEngine.Random.Range(-15f, 20f), 25f, 62.5f), Quaternion.identity);
	}

	/// <summary>
	/// Shakes the camera's parent for 0.7 s. On completion iTween calls StopShaking on this object
	/// by name, which zeroes the rotation so no tilt is left behind.
	/// </summary>
	private void ShakeCamera()
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("amount", Vector3.one * 2f);
		hashtable.Add("time", 0.7f);
		hashtable.Add("islocal", true);
		hashtable.Add("oncompletetarget", base.gameObject);
		hashtable.Add("oncomplete", "StopShaking");
		iTween.ShakeRotation(shakeMe.gameObject, hashtable);
	}

	private void StopShaking()
	{
		shakeMe.localEulerAngles = Vector3.zero;
	}

	/// <summary>
	/// Lists up to three active quest names wrapped at 25 characters, skipping empty slots. It
	/// reads indexes 0 to 2, so activeQuests must have at least three slots.
	/// </summary>
	private void InitializeQuestList()
	{
		string text = string.Empty;
		if (QuestManager.activeQuests[0] != null)
		{
			text = text + LoadScreen.WordWrap(QuestManager.activeQuests[0].questName, 25) + "\n\n";
		}
		if (QuestManager.activeQuests[1] != null)
		{
			text = text + LoadScreen.WordWrap(QuestManager.activeQuests[1].questName, 25) + "\n\n";
		}
		if (QuestManager.activeQuests[2] != null)
		{
			text += LoadScreen.WordWrap(QuestManager.activeQuests[2].questName, 25);
		}
		initialQuestList.Text = text;
	}

	/// <summary>
	/// Editor helper. The bounds check uses non-short-circuit |, and both sides are safe to
	/// evaluate. List.Remove deletes the first element equal to moves[moveToDelete], which is the
	/// one at that index unless an equal element sits earlier. The array is then rebuilt one
	/// shorter.
	/// </summary>
	public void EditorDeleteMove()
	{
		if ((moves.Length <= moveToDelete) | (moveToDelete < 0))
		{
			return;
		}
		List<WaveManagerMove> keptMoves = new List<WaveManagerMove>();
		foreach (WaveManagerMove move in moves)
		{
			keptMoves.Add(move);
		}
		keptMoves.Remove(moves[moveToDelete]);
		moves = new WaveManagerMove[keptMoves.Count];
		for (int j = 0; j < keptMoves.Count; j++)
		{
			moves[j] = keptMoves[j];
		}
	}

	/// <summary>
	/// Returns "NOMOVE" when the index is out of range, so the editor can label an invalid
	/// selection.
	/// </summary>
	public string EditorGetMoveName()
	{
		if ((moves.Length <= moveToDelete) | (moveToDelete < 0))
		{
			return "NOMOVE";
		}
		return moves[moveToDelete].referenceName;
	}

	/// <summary>
	/// Same removal as EditorDeleteMove, applied to comboMoves with comboMoveToDelete.
	/// </summary>
	public void EditorDeleteComboMove()
	{
		if ((comboMoves.Length <= comboMoveToDelete) | (comboMoveToDelete < 0))
		{
			return;
		}
		List<WaveManagerMove> keptMoves = new List<WaveManagerMove>();
		foreach (WaveManagerMove move in comboMoves)
		{
			keptMoves.Add(move);
		}
		keptMoves.Remove(comboMoves[comboMoveToDelete]);
		comboMoves = new WaveManagerMove[keptMoves.Count];
		for (int j = 0; j < keptMoves.Count; j++)
		{
			comboMoves[j] = keptMoves[j];
		}
	}

	public string EditorGetComboMoveName()
	{
		if ((comboMoves.Length <= comboMoveToDelete) | (comboMoveToDelete < 0))
		{
			return "NOMOVE";
		}
		return comboMoves[comboMoveToDelete].referenceName;
	}

	/// <summary>
	/// Signal the HeadStart branch of Update waits for before switching to Combat.
	/// </summary>
	public void HeroUpToCameraAfterDragon()
	{
		heroDoneAfterDragon = true;
	}
}
