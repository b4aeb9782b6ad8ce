/*
 * Registers a day scene, a night scene and a death scene for each of the nine areas, and builds
 * each level from empty objects. The builders wire the hero, camera rig, dragon, HUD, wave and
 * enemy data, scrolling ground, scenery and loot by assigning components to each other's fields.
 * Objects made through Prefab are collected in a shared static list, and Seal hands them to
 * Host.Prefab at the end of each builder. The death builder adds a score screen whose buttons
 * raise FSM events. It looks up the level's WaveManager so that one of those events can resurrect
 * the hero.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// The level scenes (one builder for the nine areas, day and night) and the death scenes that
// MainSceneCamera.LoadDeathscreen adds on top of them.
public static partial class Scenes
{
	static void RegisterLevels()
	{
		// The loop runs over scenes, so deathScenes and waveLevels must hold at least as many
		// entries, in the same area order.
		for(int i = 0; i < LevelBuild.scenes.Length; i++)
		{
			// Copies the index so that each lambda captures its own area; capturing i itself would
			// give every lambda the value 9 once the loop ends.
			int area = i;
			Host.RegisterScene(LevelBuild.scenes[i], () => LevelBuild.Scene(area, false));
			Host.RegisterScene(LevelBuild.scenes[i] + "_night", () => LevelBuild.Scene(area, true));
			// A single death builder serves all nine names; it takes no area.
			Host.RegisterScene(LevelBuild.deathScenes[i], LevelBuild.DeathScene);
		}
	}

	static class LevelBuild
	{
		// Day scene names as MainSceneCamera.LoadDeathscreen and the map spell them, in QuestLevel order; the night scene adds "_night".
		internal static readonly string[] scenes = { "CrowsLanding", "BurningSand", "FrostWind", "TitanSpine", "DragonsHold",
			"HavensWood", "HellsBog", "KrakensReach", "KingTomb" };
		/// <summary>
		/// Each spelling, including the mixed "DeathScene" and "Deathscene" casing, is registered
		/// exactly as written here.
		/// </summary>
		internal static readonly string[] deathScenes = { "Deathscreen", "BurningSand_DeathScene", "FrostWind_DeathScene",
			"TitanSpine_DeathScene", "DragonsHold_Deathscene", "HavenWoods_Deathscene", "HellsBog_Deathscene",
			"KrakensReach_Deathscene", "KingTomb_DeathScene" };
		// WaveManager's own names of the areas (the key of the best distance), in the same order.
		static readonly string[] waveLevels = "CrowsLanding BurningSands FrostWind TitanSpine DragonHold HavenWood HellBog KrakenReach KingTomb".Split(' ');

		// The hero starts at x 18: WaveManager.PlayerTombAtSameArea places friends' tombs at 18 + metres.
		const float heroX = 18f;

		/// <summary>
		/// A hidden label still exists with its text; only its renderer is off, so Program's "show"
		/// command skips it.
		/// </summary>
		static SpriteText Label(string name, GameObject parent, string text = "", bool shown = true)
		{
			SpriteText label = Build.Text(name, parent, text);
			label.renderer.enabled = shown;
			return label;
		}

		/// <summary>
		/// Sets the world position and returns the same object, so it can wrap a Build call inline.
		/// </summary>
		static GameObject At(GameObject go, float x, float y, float z = 0f)
		{
			go.transform.position = new Vector3(x, y, z);
			return go;
		}

		// Prefabs made by this build, taken out of the scene once their components are all added.
		static List<GameObject> prefabs = new List<GameObject>();

		// A prefab: made here, then taken out of the scene by Seal (Instantiate copies it).
		static GameObject Prefab(string name, float lifeSpan = 0f)
		{
			// Every prefab gets a blank renderer; a positive lifeSpan also adds SelfDelete with
			// that value.
			GameObject go = Build.Obj(name);
			prefabs.Add(go);
			Build.Rend(go);
			if(lifeSpan > 0f)
			{
				go.AddComponent<SelfDelete>().lifeSpan = lifeSpan;
			}
			return go;
		}

		/// <summary>
		/// Passes every object collected since the last Seal to Host.Prefab and empties the shared
		/// list, so the next builder starts clean. Any Prefab call made after this point would wait
		/// for a later Seal.
		/// </summary>
		static void Seal()
		{
			foreach(GameObject go in prefabs)
			{
				Host.Prefab(go);
			}
			prefabs.Clear();
		}

		/// <summary>
		/// Adds one empty clip of the given length per space-separated name: "slash thrust bash
		/// block" with 0.6 gives four 0.6-long clips.
		/// </summary>
		static void Clips(Animation animation, string names, float length)
		{
			foreach(string name in names.Split(' '))
			{
				animation.AddClip(new AnimationClip { length = length }, name);
			}
		}

		/// <summary>
		/// The ParticleSystem sits on a child named after the squib plus "Particles".
		/// </summary>
		static SquibSet Squib(string name)
		{
			SquibSet squib = Build.Obj<SquibSet>(name);
			Build.Obj<ParticleSystem>(name + "Particles", squib.gameObject);
			return squib;
		}

		/// <summary>
		/// Child i sits at first + step * i locally. With ShieldPoint's values, ShieldPoint2 is at
		/// (0.4, 1.6, -0.3).
		/// </summary>
		static Transform[] Points(string name, int count, GameObject parent, Vector3 first, Vector3 step)
		{
			Transform[] points = new Transform[count];
			for(int i = 0; i < count; i++)
			{
				points[i] = Build.Obj(name + i, parent).transform;
				points[i].localPosition = first + step * i;
			}
			return points;
		}

		/// <summary>
		/// The order matters: PlaymakerEffect must exist before Hud looks it up by name, and
		/// wave.heroHealth must be set before Hud sizes the life meters.
		/// </summary>
		internal static void Scene(int area, bool night)
		{
			// GAME_SEED makes a run repeatable (the same commands give the same run).
			string seed = Environment.GetEnvironmentVariable("GAME_SEED");
			if(!string.IsNullOrEmpty(seed))
			{
				// int.Parse throws if GAME_SEED is set to something that is not a whole number.
				Random.seed = int.Parse(seed);
			}

			Hero hero = MakeHero();
			Build.Obj<PlayMakerFSM>("PlaymakerEffect");
			Build.Audio(Build.Obj<BattleMusic>("BattleMusic").gameObject).clip.length = 180f;
			SoundsAndEffects sounds = Build.Obj<SoundsAndEffects>("SoundsAndEffects");
			Build.Audio(sounds.gameObject);
			sounds.metalSparkPrefab = Prefab("MetalSpark", 1f);
			sounds.blankAudioPrefab = Prefab("BlankAudio", 1f);
			sounds.metalSparkPrefab.AddComponent<AudioSource>();
			sounds.blankAudioPrefab.AddComponent<AudioSource>();
			// Runs after both prefabs are assigned; it gives blank clips only to AudioClip fields
			// still empty on SoundsAndEffects.
			Build.FillClips(sounds);

			// Camera rig: ScrollingManager follows the hero with CameraRoot; the camera takes its shots under ShakeMe.
			GameObject root = At(Build.Obj("CameraRoot"), heroX + 1.5f, 0f);
			GameObject shake = Build.Obj("ShakeMe", root);
			shake.transform.localPosition = Vector3.zero;
			GameObject camGo = Build.Obj("Camera", shake);
			camGo.tag = "MainCamera";
			Camera cam = camGo.AddComponent<Camera>();
			cam.fieldOfView = 40f;
			// Shots: 0 holds the run, 1-5 the landing path, 6 the dragon, 8 the death.
			Vector3[] shotAt = { new Vector3(0f, 3f, -10f), new Vector3(0f, 5f, -11f), new Vector3(1f, 9f, -13f), new Vector3(-2f, 12f, -15f),
				new Vector3(3f, 2f, -7f), new Vector3(0f, 15f, -18f), new Vector3(0f, 8f, -20f), new Vector3(2f, 3f, -8f), new Vector3(1f, 1.5f, -5f) };
			Transform[] shots = new Transform[shotAt.Length];
			// Pitch is clamp(y * 3, 5, 40). Shot 0 (y 3) gets 9°, shot 5 (y 15) is capped at 40°,
			// and shot 8 (y 1.5) is raised to 5° and also turned -15° in yaw.
			for(int i = 0; i < shots.Length; i++)
			{
				shots[i] = Build.Obj("Shot" + i, shake).transform;
				shots[i].localPosition = shotAt[i];
				shots[i].localEulerAngles = new Vector3(Mathf.Clamp(shotAt[i].y * 3f, 5f, 40f), i == 8 ? -15f : 0f, 0f);
			}
			// The camera starts on shot 2, the first point of the landing path.
			camGo.transform.localPosition = shotAt[2];
			camGo.AddComponent<MainSceneCamera>().shotAngles = shots;
			// HeroDeath on the camera's FSM leads to LoadDeathscreen on the camera object itself.
			camGo.AddComponent<PlayMakerFSM>().On("HeroDeath", camGo, "LoadDeathscreen", 2f);

			GameObject beasts = At(Build.Obj("Beasts"), heroX, 6f);
			Dragon dragon = beasts.AddComponent<Dragon>();
			dragon.beasts = new GameObject[] { Build.Rend("Dragon", beasts).gameObject };
			dragon.nameText = Label("BeastName", beasts);
			Camera dragonCam = Build.Obj<Camera>("DragonCamera", beasts);
			// Starts disabled; the wave manager is handed this camera below.
			dragonCam.enabled = false;

			Camera hudCam = Build.Obj<Camera>("HUDCamera");
			hudCam.depth = 1f;
			GameObject hud = hudCam.gameObject;
			UIManager ui = hud.AddComponent<UIManager>();
			// Both the HUD camera and the main camera are listed, while rays are cast from the HUD
			// camera only.
			ui.uiCameras = new EZCameraSettings[] { new EZCameraSettings { camera = hudCam }, new EZCameraSettings { camera = cam } };
			ui.rayCamera = hudCam;

			WaveData waves = Build.Obj<WaveData>("WaveData");
			waves.waves = Waves(area);
			EnemyManager enemies = Build.Obj<EnemyManager>("EnemyManager");
			Enemies(enemies);

			GameObject managers = Build.Obj("WaveManager");
			HeroController controller = managers.AddComponent<HeroController>();
			WaveManager wave = managers.AddComponent<WaveManager>();
			controller.waveManager = wave;
			controller.hero = hero.animation;
			controller.heroMoves = new string[] { "slash", "thrust", "bash" };
			enemies.waveManager = wave;
			wave.heroController = controller;
			wave.enemyManager = enemies;
			wave.level = (WaveManager.Level)Enum.Parse(typeof(WaveManager.Level), waveLevels[area]);
			// Three health means four life meters in Hud: 0/3 up to 3/3.
			wave.heroHealth = 3;
			wave.dragonCamera = dragonCam;
			wave.hudCamera = hudCam;
			// Ids 0 to 2 fit both three-entry arrays: heroMoves (slash, thrust, bash) and the
			// enemy moveList (Raider, Brute, Cultist).
			wave.moves = new WaveManagerMove[] {
				new WaveManagerMove { referenceName = "Slash", heroMoveId = 0, enemyMoveId = 0 },
				new WaveManagerMove { referenceName = "Thrust", heroMoveId = 1, enemyMoveId = 1 },
				new WaveManagerMove { referenceName = "Bash", heroMoveId = 2, enemyMoveId = 2 } };
			// enemyMultiMoveId 0 and 1 index multiMoveList, whose entries are named Pair and Trio
			// in that order.
			wave.comboMoves = new WaveManagerMove[] {
				new WaveManagerMove { referenceName = "Pair", heroMoveId = 0, enemyMultiMoveId = 0 },
				new WaveManagerMove { referenceName = "Trio", heroMoveId = 1, enemyMultiMoveId = 1 } };
			// The landing: slow motion in its middle, the camera down the shots 2, 1, 0.
			wave.introDropData = new WaveManagerMove.IntroDrop {
				cameraPointsCurve = new AnimationCurve(new Keyframe(0f, 0.02f), new Keyframe(0.5f, 0.01f), new Keyframe(1f, 0f)),
				slomoCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.4f, 0.5f), new Keyframe(0.7f, 0.5f), new Keyframe(1f, 1f)),
				frameDelayFromLevelStart = 5 };
			// Each of these goes into the prefab list and is only handed on by Seal at the end of
			// Scene.
			wave.shieldArrowPrefab = Prefab("ShieldArrow");
			wave.shieldArrowPrefab.AddComponent<ArrowInShield>();
			wave.bodyArrowPrefab = Prefab("BodyArrow");
			wave.bodyArrowPrefab.AddComponent<ArrowInBody>();
			wave.arrowsPrefab = Prefab("ArrowVolley", 3f);
			wave.lightningBolts = new GameObject[] { Prefab("LightningBolt", 1f), Prefab("ForkedLightning", 1f) };
			wave.bloodSmear = Prefab("BloodSmear", 2f);
			wave.bloodSplatters = new GameObject[] { Prefab("BloodSplatter", 2f) };
			wave.landingEffect = Squib("LandingDust");
			wave.resurrectionPartOne = Squib("ResurrectionGlow");
			wave.resurrectionPartTwo = Squib("ResurrectionBurst");
			wave.healthPickup = Squib("HealthPickup");
			wave.ragePickup = Squib("RagePickup");
			wave.rageEffect = Squib("RageEffect");
			wave.wraithFX = Squib("WraithFX");
			// Runs after every clip-bearing assignment above, so only fields still empty receive
			// placeholders.
			Build.FillClips(wave);
			Hud(hud, wave);

			Scrolling(root, hero, night, area);
			Build.Obj<PlayersManager>("PlayersManager");
			// Roaming loot starts at x 43 for the crow and 53 for the creature.
			RoamingLoot(true, heroX + 25f);
			RoamingLoot(false, heroX + 35f);
			// Comes after Hud, Enemies and Loot, since all of them call Prefab.
			Seal();
			// The tomb is made with Build.Obj, not Prefab, so it is not passed through Seal; it is
			// registered under its resource path instead.
			Host.RegisterAsset("ItemPrefabs/NewTomb1", Tomb());
		}

		static Hero MakeHero()
		{
			// The hero stands at heroX with its bones under "Bip01", which holds the weapon and
			// its tip.
			GameObject go = At(Build.Obj("HeroPrefab3(Clone)"), heroX, 0f);
			Build.Rend(go);
			Animation animation = go.AddComponent<Animation>();
			Build.Audio(go);
			Hero hero = go.AddComponent<Hero>();
			GameObject bones = Build.Obj("Bip01", go);
			hero.heroRoot = bones.transform;
			hero.altAnimation = Build.Obj<Animation>("HeroCape", go);
			// The body and the cape get the same set of clip names and lengths.
			foreach(Animation a in new Animation[] { animation, hero.altAnimation })
			{
				Clips(a, "landing fightingStance walk", 1f);
				Clips(a, "slash thrust bash block", 0.6f);
				Clips(a, "death resurrect arrowBreak", 1.5f);
			}
			hero.footsteps = Build.Audio(Build.Obj("Footsteps", go));
			hero.footsteps.loop = true;
			GameObject weapon = Build.Obj("Weapon", bones);
			foreach(string glow in new string[] { "RageGlow", "AuraGlow" })
			{
				GameObject g = Build.Obj(glow, weapon);
				// Both weapon glows start with emission off.
				g.AddComponent<ParticleEmitter>().emit = false;
				g.AddComponent<ParticleAnimator>();
			}
			hero.equippedWeapon = weapon.AddComponent<EquipmentPiece>();
			hero.weaponTip = Build.Obj("WeaponTip", weapon).transform;
			hero.shieldArrowTargets = Points("ShieldPoint", 3, go, new Vector3(0.4f, 1.2f, -0.3f), new Vector3(0f, 0.2f, 0f));
			hero.bodyArrowTargets = Points("BodyPoint", 5, go, new Vector3(0f, 0.6f, 0f), new Vector3(0f, 0.25f, 0f));
			return hero;
		}

		// Waves get longer and faster; the glyphs cross a little faster in the later areas.
		static WaveData.Wave[] Waves(int area)
		{
			// pace runs from 1 in area 0 down to 0.76 in area 8.
			float pace = 1f - area * 0.03f;
			WaveData.Wave[] waves = new WaveData.Wave[4];
			for(int i = 0; i < waves.Length; i++)
			{
				// The first wave teaches: single enemies and an early arrow hail; combos come from the second.
				// Times are kept off whole frames (1/30 s) so that no outcome hinges on float rounding.
				waves[i] = new WaveData.Wave { length = 15.05f + 5f * Mathf.Min(i, 2), glyphCrossScreenTime = (2f - 0.2f * i) * pace + 0.015f,
					goldBonusPerEnemy = 2 + i, goldBonusPerArrowHail = 10 + 5 * i, TotalTime = 2.02f - 0.2f * i, arrowHailTime = i == 0 ? 5.05f : 20.05f,
					comboChance = i == 0 ? 0f : 0.4f + 0.1f * i, minGapBetweenEnemies = 0.5f, maxGapBetweenEnemies = 1.2f };
			}
			return waves;
		}

		static void Enemies(EnemyManager enemies)
		{
			string[] kinds = { "Raider", "Brute", "Cultist" };
			enemies.moveList = new EnemyMove[kinds.Length];
			for(int i = 0; i < kinds.Length; i++)
			{
				GameObject enemy = Prefab(kinds[i]);
				Animation animation = enemy.AddComponent<Animation>();
				Clips(animation, "run fightingStance attack", 0.8f);
				Clips(animation, "death", 1f);
				// Enemy prefabs are turned 180° about y.
				enemy.transform.eulerAngles = new Vector3(0f, 180f, 0f);
				// The start distances are 1.8, 2.1 and 2.4 for Raider, Brute and Cultist.
				enemies.moveList[i] = new EnemyMove { referenceName = kinds[i], enemyPrefab = enemy, distanceFromHeroAtStart = 1.8f + 0.3f * i };
			}
			enemies.multiMoveList = new EnemyMove.MultiMoveSet[2];
			for(int set = 0; set < 2; set++)
			{
				// Set 0 (Pair) has two entries and set 1 (Trio) three. Trio uses moves 0, 1 and 2,
				// reaching the hero at 0.8, 1.6 and 2.4.
				EnemyMove.MultiMoveSet.Entry[] entries = new EnemyMove.MultiMoveSet.Entry[set + 2];
				for(int i = 0; i < entries.Length; i++)
				{
					entries[i] = new EnemyMove.MultiMoveSet.Entry { moveId = i % kinds.Length, timeToReachHero = 0.8f * (i + 1) };
				}
				enemies.multiMoveList[set] = new EnemyMove.MultiMoveSet { referenceName = set == 0 ? "Pair" : "Trio", moves = entries };
			}
		}

		static void Hud(GameObject hud, WaveManager wave)
		{
			wave.waveText = Label("Distance", hud, "0m");
			wave.countdownText = Label("Timer", hud);
			wave.goldText = Label("Gold", hud);
			wave.glyphResults = Label("GlyphResult", hud);
			wave.initialQuestList = Label("QuestList", hud);
			SpriteText stamp = Label("HighScoreStamp", hud, Say("NEW HIGH SCORE!", "NOUVEAU RECORD !"), false);
			wave.highScoreStamp = stamp.gameObject.AddComponent<PlayMakerFSM>();

			StatisticsManager stats = Build.Obj<StatisticsManager>("StatisticsManager", hud);
			stats.scoreText = Label("Score", hud, "0");
			// StatisticsManager and WaveManager write to the same gold label.
			stats.goldText = wave.goldText;
			stats.waveStatsLeft = Label("WaveStatsLeft", hud);
			stats.waveStatsRight = Label("WaveStatsRight", hud);
			stats.victoryText = Label("Victory", hud, Say("VICTORY!", "VICTOIRE !")).gameObject;
			wave.victoryPop = stats.victoryText.AddComponent<TweenScale>();
			wave.victoryPop.from = Vector3.one * 0.5f;
			// The victory tween starts disabled and its text inactive.
			wave.victoryPop.enabled = false;
			stats.victoryText.SetActive(false);
			stats.scorePopupSpawn = Build.Obj("ScorePopupSpawn", hud).transform;
			stats.scorePopups = new ScorePopup[3];
			for(int i = 0; i < stats.scorePopups.Length; i++)
			{
				stats.scorePopups[i] = Label("ScorePopup", hud).gameObject.AddComponent<ScorePopup>();
			}
			Build.FillClips(stats);

			// Health: the meter of the hero's health shows (the last one for full health), the ankh for a statue.
			wave.lifeMeters = new Renderer[wave.heroHealth + 1];
			for(int i = 0; i < wave.lifeMeters.Length; i++)
			{
				// Label i reads "i/3", and only the last one, full health, starts visible.
				wave.lifeMeters[i] = Label("Health", hud, i + "/" + wave.heroHealth, i == wave.lifeMeters.Length - 1).renderer;
			}
			SpriteText ankh = Label("Ankh", hud, Say("Resurrection statue", "Statue de résurrection"), false);
			ankh.gameObject.AddComponent<GemPulse>();
			wave.lifeMeterAnkh = ankh.renderer;
			wave.lifeMeterShatter = Build.Obj<ParticleEmitter>("LifeShatter", hud);
			wave.lifeMeterShatter.emit = false;

			QuestPopup popup = Build.Obj<QuestPopup>("QuestPopup", hud);
			popup.popupScrollGraphic = Build.Rend("PopupScroll", popup.gameObject, false);
			popup.questText = Label("Popup", popup.gameObject, "", false);

			// The glyph lane: glyphs cross it, the frame lights in the perfect window, a hint names the direction.
			NewGlyphAnimator glyphs = Build.Obj<NewGlyphAnimator>("GlyphLane", hud);
			// GameObject.Find returns null if PlaymakerEffect is missing, and then GetComponent
			// throws; Scene creates that object first.
			glyphs.playmakerEffect = GameObject.Find("PlaymakerEffect").GetComponent<PlayMakerFSM>();
			glyphs.downFail = Prefab("DownFail").renderer;
			glyphs.downNormal = Prefab("DownGlyph").renderer;
			glyphs.upFail = Prefab("UpFail").renderer;
			glyphs.upNormal = Prefab("UpGlyph").renderer;
			glyphs.leftFail = Prefab("LeftFail").renderer;
			glyphs.leftNormal = Prefab("LeftGlyph").renderer;
			glyphs.rightFail = Prefab("RightFail").renderer;
			glyphs.rightNormal = Prefab("RightGlyph").renderer;
			glyphs.glyphTop = Build.Rend("FrameTop", glyphs.gameObject);
			glyphs.glypthBottom = Build.Rend("FrameBottom", glyphs.gameObject);
			glyphs.glyphLeft = Build.Rend("FrameLeft", glyphs.gameObject);
			glyphs.glyphRight = Build.Rend("FrameRight", glyphs.gameObject);
			// All four hints share the name GlyphHint and differ only in their text.
			glyphs.upHint = Label("GlyphHint", glyphs.gameObject, "UP").gameObject;
			glyphs.downHint = Label("GlyphHint", glyphs.gameObject, "DOWN").gameObject;
			glyphs.leftHint = Label("GlyphHint", glyphs.gameObject, "LEFT").gameObject;
			glyphs.rightHint = Label("GlyphHint", glyphs.gameObject, "RIGHT").gameObject;
			Build.Obj<MultiGlyphAnimator>("MultiGlyphLane", hud);

			Label("BloodRage", hud, Say("BLOOD RAGE", "RAGE SANGLANTE"), false).gameObject.AddComponent<RageLabel>();
			RageBall rage = Build.Obj<RageBall>("RageBall", hud);
			rage.gameObject.AddComponent<ParticleSystem>().enableEmission = false;
			rage.target = Build.Obj("RageMeter", hud).transform;
			wave.rageBall = rage;

			GameObject cursor = Build.Obj("Cursor", hud);
			cursor.AddComponent<TrailRenderer>();
			cursor.AddComponent<ParticleEmitter>();
			cursor.AddComponent<Cursor>().cursorObject = cursor.transform;

			// The first run's tutorial holds the game (time scale 0) until it is closed.
			wave.tutorialPopup = Label("Tutorial", hud, Say("Swipe each arrow as it crosses the lane (arrow keys). Tap loot for gold. Block the arrow hail with a swipe.",
				"Glissez chaque flèche qui traverse la piste (touches fléchées). Touchez le butin pour l'or. Parez la pluie de flèches d'un geste.")).gameObject;
			GameTutorial tutorial = wave.tutorialPopup.AddComponent<GameTutorial>();
			// The OK button calls Close on the tutorial component attached to the popup itself.
			Build.Button("TutorialOk", wave.tutorialPopup, tutorial, "Close").Text = "OK";

			// The wraith: its button shows while one is equipped; its effect while it slows time.
			wave.wraithShield = Build.Obj("WraithShield", hud);
			WraithTrigger trigger = wave.wraithShield.AddComponent<WraithTrigger>();
			trigger.waveManager = wave;
			// The wraith button calls triggerWraith on the WraithTrigger, which holds the wave
			// manager.
			Build.Button("Wraith", wave.wraithShield, trigger, "triggerWraith").Text = Say("Call the wraith", "Appeler le spectre");
			wave.wraithFXContainer = Label("WraithEffect", hud, Say("The wraith slows time", "Le spectre ralentit le temps")).gameObject;
			wave.wraithEffect = wave.wraithFXContainer.AddComponent<ParticleSystem>();

			// The menu starts hidden; its FSM leads Fade to DisableCameras.
			PauseMenu pause = Label("PauseMenu", hud, Say("PAUSED", "PAUSE"), false).gameObject.AddComponent<PauseMenu>();
			pause.gameObject.AddComponent<PlayMakerFSM>().On("Fade", pause.gameObject, "DisableCameras");
			pause.firstScreen = Build.Obj("PauseFirstScreen", pause.gameObject);
			pause.questsText = Label("PauseQuests", pause.firstScreen);
			Build.Button("Resume", pause.firstScreen, pause, "PauseButton").Text = Say("Resume", "Reprendre");
			Build.Button("Quit", pause.firstScreen, pause, "QuitToTable").Text = Say("Quit to the table", "Retour à la table");
			pause.quitConfirmScreen = Build.Obj("PauseQuitScreen", pause.gameObject);
			Label("QuitConfirm", pause.quitConfirmScreen, Say("Leave this battle?", "Quitter ce combat ?"));
			Build.Button("QuitYes", pause.quitConfirmScreen, pause, "QuitYes").Text = Say("Yes", "Oui");
			Build.Button("QuitNo", pause.quitConfirmScreen, pause, "QuitNo").Text = Say("No", "Non");
			// The HUD's "II" button and Resume both call PauseButton.
			Build.Button("Pause", hud, pause, "PauseButton").Text = "II";
			wave.pauseScriptMenu = pause;
		}

		// Ground strips with loot points, props that follow the camera, a parallax backdrop and the sky.
		static void Scrolling(GameObject root, Hero hero, bool night, int area)
		{
			ScrollingManager scrolling = root.AddComponent<ScrollingManager>();
			scrolling.cameraRoot = root.transform;
			scrolling.heroSpawnPoint = At(Build.Obj("HeroSpawnPoint"), heroX, 0f).transform;
			scrolling.heroTransform = hero.transform;
			scrolling.heroRoot = hero.heroRoot;
			SkyTint sky = Build.Obj<SkyTint>("Sky");
			sky.skyRenderers = new Renderer[] { Build.Rend("SkyDome", sky.gameObject) };
			if(night)
			{
				// Only night changes the sky colours; day keeps SkyTint's own start and end
				// colours.
				sky.startColor = new Color(0.15f, 0.15f, 0.3f, 1f);
				sky.endColor = new Color(0.3f, 0f, 0.05f, 1f);
			}
			sky.Tint(1f);
			scrolling.skyTint = sky;
			scrolling.landscapes = new LandscapeStrip[7];
			for(int i = 0; i < scrolling.landscapes.Length; i++)
			{
				LandscapeStrip strip = Build.Obj<LandscapeStrip>("Ground" + i);
				Build.Rend(strip.gameObject);
				// Strips 0 to 4 sit at x 8, 18, 28, 38 and 48, one width of 10 apart, matching
				// five kept in play. Strips 5 and 6 wait at -1000.
				At(strip.gameObject, i < 5 ? heroX - 10f + 10f * i : -1000f, 0f);
				// Each strip's loot points are at local (-3, 0.4, -1), (0, 0.4, -0.5) and (3, 0.4,
				// 0).
				strip.lootPoints = Points("LootPoint", 3, strip.gameObject, new Vector3(-3f, 0.4f, -1f), new Vector3(3f, 0f, 0.5f));
				scrolling.landscapes[i] = strip;
			}
			scrolling.landscapesToKeepInPlay = 5;
			scrolling.landscapeWidth = 10f;
			scrolling.lootSmallChance = 0.55f;
			scrolling.lootLargeChance = 0.05f;
			Loot(scrolling);
			scrolling.distanceBanner = Label("DistanceMarker", At(Build.Obj("DistanceBanner"), heroX, 2f, 1f));
			scrolling.parallaxObj = At(Build.Rend("Waystone", null).gameObject, heroX, 0f, 3f);
			scrolling.objectsdistanceInterval = 100;

			ParallaxLayer layer = Build.Obj<ParallaxLayer>("Mountains", root);
			layer.transform.localPosition = new Vector3(0f, 5f, 80f);
			layer.speedMultiplier = 0.1f;
			layer.pieceSize = 25f;
			layer.pieces = new Transform[3];
			for(int i = 0; i < 3; i++)
			{
				// Turned round: a piece recycled by -pieceSize*3 in its own x moves ahead of the camera.
				layer.pieces[i] = Build.Rend("Mountain" + i, layer.gameObject).transform;
				// The pieces are pieceSize apart from the root: x 19.5, 44.5 and 69.5.
				layer.pieces[i].position = new Vector3(root.transform.position.x + 25f * i, 5f, 80f);
				layer.pieces[i].eulerAngles = new Vector3(0f, 180f, 0f);
			}
			scrolling.parallaxLayers = new ParallaxLayer[] { layer };

			// Three pieces a tier, props on the near and middle ones (the far tier takes none).
			ScrollingSceneManager scenery = Build.Obj<ScrollingSceneManager>("Scenery");
			scenery.cameraRoot = root.transform;
			RandomizedProp[] props;
			// Even areas use rocks, odd areas trees.
			string prop = area % 2 == 0 ? "Rock" : "Tree";
			// The same props variable is overwritten by each Tier call, so the Near and Mid
			// assignments must read it right after their own Tier. Land and Far leave it full of
			// nulls.
			scenery.landscapes = Tier(scenery.gameObject, "Land", 30f, 3f, 10f, null, out props);
			scenery.neargrounds = Tier(scenery.gameObject, "Near", 30f, 30f, 30f, prop, out props);
			scenery.neargroundProps = new RandomizedProp[] { props[0] };
			scenery.neargroundPropsForward = new RandomizedProp[] { props[1] };
			scenery.neargroundPropsBackward = new RandomizedProp[] { props[2] };
			scenery.neargroundPropAbsMax = new Vector3(0.4f, 0f, 0.4f);
			scenery.midgrounds = Tier(scenery.gameObject, "Mid", 60f, 60f, 50f, prop, out props);
			scenery.midgroundProps = new RandomizedProp[] { props[0] };
			scenery.midgroundPropsForward = new RandomizedProp[] { props[1] };
			scenery.midgroundPropsBackward = new RandomizedProp[] { props[2] };
			scenery.midgroundPropAbsMax = scenery.neargroundPropAbsMax;
			scenery.fargrounds = Tier(scenery.gameObject, "Far", 120f, 120f, 70f, null, out props);
		}

		// Laid out 2, 0, 1 around the start: ScrollingSceneManager moves the piece behind the current one (index - 1).
		static Transform[] Tier(GameObject parent, string name, float width, float scaleX, float z, string prop, out RandomizedProp[] props)
		{
			// Offsets are 0, +1 and -1 widths: the Near tier lands at x 18, 48 and -12.
			Transform[] pieces = new Transform[3];
			props = new RandomizedProp[3];
			for(int i = 0; i < 3; i++)
			{
				pieces[i] = Build.Rend(name + i, parent).transform;
				pieces[i].position = new Vector3(heroX + width * (i == 2 ? -1 : i), 0f, z);
				pieces[i].localScale = new Vector3(scaleX, 1f, 1f);
				if(prop != null)
				{
					props[i] = Build.Obj<RandomizedProp>(prop + i, pieces[i].gameObject);
					Build.Rend(props[i].gameObject);
					props[i].radius = 0.05f;
					props[i].maxHeight = 0.1f;
					props[i].maxRotation = new Vector3(0f, 360f, 0f);
				}
			}
			return pieces;
		}

		// One loot prefab: tapped through its button ("Tapped"), its amount in a message that flies to the wallet.
		static LootObject LootPrefab(string name, QuestManager.Quest.QuestLootObject type, GameObject go = null)
		{
			// When an object is passed in, no prefab is made, and the loot stays a plain scene
			// object outside the prefab list.
			if(go == null)
			{
				go = Prefab(name);
			}
			LootObject loot = go.AddComponent<LootObject>();
			loot.objectType = type;
			loot.extraRenderers = new List<Renderer>();
			loot.message = Label("LootMessage", go);
			loot.rockBreakingFX = Build.Obj<ParticleSystem>("RockBreak", go);
			loot.goldFlySound = Build.Clip("goldFly");
			UIButton3D button = go.AddComponent<UIButton3D>();
			button.scriptWithMethodToInvoke = loot;
			// A tap on the button calls Tapped on the LootObject.
			button.methodToInvoke = "Tapped";
			button.soundOnClick = Build.Audio(go);
			return loot;
		}

		static void Loot(ScrollingManager scrolling)
		{
			List<GameObject> small = new List<GameObject>();
			LootObject purse = LootPrefab("Purse", QuestManager.Quest.QuestLootObject.Purse);
			purse.minumumGold = 5;
			purse.maximumGold = 15;
			LootObject amphora = LootPrefab("Amphora", QuestManager.Quest.QuestLootObject.Amphora);
			amphora.minumumGold = 10;
			amphora.maximumGold = 25;
			LootObject orb = LootPrefab("Orb", QuestManager.Quest.QuestLootObject.Orb);
			orb.minimumOrb = 1;
			orb.maximumOrb = 3;
			small.Add(purse.gameObject);
			small.Add(amphora.gameObject);
			small.Add(orb.gameObject);
			small.Add(LootPrefab("LifePotion", QuestManager.Quest.QuestLootObject.LifePotion).gameObject);
			small.Add(LootPrefab("RagePotion", QuestManager.Quest.QuestLootObject.RagePotion).gameObject);
			foreach(QuestManager.Quest.QuestLootObject ore in new QuestManager.Quest.QuestLootObject[] { QuestManager.Quest.QuestLootObject.Copper,
				QuestManager.Quest.QuestLootObject.Bronze, QuestManager.Quest.QuestLootObject.Iron, QuestManager.Quest.QuestLootObject.Silver,
				QuestManager.Quest.QuestLootObject.Platinum, QuestManager.Quest.QuestLootObject.Obsidian })
			{
				// Each rock's loot type is its own ore, yet all six min and max ore fields are set
				// to 1 and 3. GetField returns null for a missing name, which makes SetValue
				// throw. The boxed 1 and 3 need int-compatible fields.
				LootObject rock = LootPrefab(ore.ToString(), ore);
				foreach(string metal in new string[] { "Copper", "Bronze", "Iron", "Silver", "Platinum", "Obsidian" })
				{
					typeof(LootObject).GetField("min" + metal).SetValue(rock, 1);
					typeof(LootObject).GetField("max" + metal).SetValue(rock, 3);
				}
				small.Add(rock.gameObject);
			}
			// 11 small prefabs in all: purse, amphora, orb, two potions and six ores.
			scrolling.lootSmallPrefabs = small.ToArray();
			LootObject chest = LootPrefab("Chest", QuestManager.Quest.QuestLootObject.Chest);
			chest.minumumGold = 40;
			chest.maximumGold = 80;
			scrolling.lootLargePrefabs = new GameObject[] { chest.gameObject };
		}

		// A crow flying over the path or a creature walking along it: scene loot that comes back after it is taken.
		static void RoamingLoot(bool crow, float x)
		{
			// The crow flies at height 4 and depth 1; the creature walks at 0.3, depth 2.
			GameObject go = At(Build.Obj(crow ? "Crow" : "Creature"), x, crow ? 4f : 0.3f, crow ? 1f : 2f);
			Build.Rend(go);
			go.AddComponent<Animation>();
			LootObject loot = LootPrefab(go.name, crow ? QuestManager.Quest.QuestLootObject.Crow : QuestManager.Quest.QuestLootObject.Creature, go);
			loot.deathFeathersOneShot = Build.Obj<ParticleEmitter>(crow ? "Feathers" : "Blood", go);
			loot.deathFeathersOneShot.emit = false;
			if(crow)
			{
				go.AddComponent<Crow>();
				loot.isCrow = true;
				// The crow's arrow renderer starts hidden.
				loot.crowArrow = Build.Rend("CrowArrow", go, false);
				loot.crowAmbientSound = Build.Audio(Build.Obj("Caw", go));
				loot.crowHorizSpeed = 1.5f;
				loot.crowFallSpeed = 6f;
				loot.minumumGold = 10;
				loot.maximumGold = 30;
			}
			else
			{
				go.AddComponent<Creature>();
				loot.isCreature = true;
				loot.creatureAmbientSound = Build.Audio(Build.Obj("Growl", go));
				loot.creatureHorizSpeed = 1f;
				loot.minimumOrb = 2;
				loot.maximumOrb = 5;
			}
		}

		static GameObject Tomb()
		{
			GameObject tomb = Build.Obj("NewTomb1");
			Build.Rend(tomb);
			Label("PlayerName", Build.Obj("TombText", tomb));
			return tomb;
		}

		// Added on top of the level at death: the run's time, score, kills, gold and name, and the three ways on.
		internal static void DeathScene()
		{
			GameObject root = Build.Obj("ScoreScreen");
			AudioSource music = Build.Audio(root);
			music.clip.length = 60f;
			music.loop = true;
			// Depth 2 draws the score screen above the HUD camera's depth 1.
			root.AddComponent<Camera>().depth = 2f;
			PlayMakerFSM fsm = root.AddComponent<PlayMakerFSM>();
			ScoreScreen screen = root.AddComponent<ScoreScreen>();
			// Sealed at the end of this builder, like the level's prefabs.
			screen.lightningBolts = new GameObject[] { Prefab("ScoreLightning", 0.5f) };
			screen.lightningSpawnPoint = Build.Obj("LightningSpawn", root).transform;
			Label("Fallen", root, Say("YOU HAVE FALLEN", "VOUS ÊTES TOMBÉ"));
			screen.playerName = Label("RunPlayer", root);
			screen.secondsAlive = Label("RunTime", root);
			screen.score = Label("RunScore", root);
			screen.enemiesDefeated = Label("RunKills", root);
			screen.goldLooted = Label("RunGold", root);
			screen.highScoreText = Label("RunHighScore", root, Say("New high score!", "Nouveau record !")).renderer;
			Build.Button("Sword", root, screen, "SwordButton").Text = Say("Fight again", "Combattre encore");
			Build.Button("Shield", root, screen, "ShieldButton").Text = Say("Back to the table", "Retour à la table");
			screen.gargoyleStatue = Build.Obj("GargoyleStatue", root);
			// The statue count is read once, when the screen is built.
			Build.Button("Gargoyle", screen.gargoyleStatue, screen, "GargoyleButton").Text = Say("Rise again (statues: ", "Se relever (statues : ") + SaveState.Statues + ")";
			fsm.On("Sword", root, "RestartLevel", 1f);
			fsm.On("Shield", root, "ReturnToTable", 1f);
			WaveManager wave = Object.FindObjectOfType(typeof(WaveManager)) as WaveManager;
			// Unity's bool test fails when no WaveManager is loaded; then Gargoyle only leads to
			// OnDestroyObject on the score screen.
			if(wave)
			{
				fsm.On("Gargoyle", wave.gameObject, "ResurrectHero", 0.5f);
			}
			// The Gargoyle event also leads to OnDestroyObject on the score screen, with 0.6f
			// against the 0.5f given to ResurrectHero.
			fsm.OnDestroyObject("Gargoyle", root, 0.6f);
			Seal();
		}
	}
}

// The blood rage label of the HUD: shown while StatisticsManager's rage is active.
public class RageLabel : MonoBehaviour
{
	void Update()
	{
		// Runs every frame, so the label starts hidden and then follows the static flag from frame
		// to frame.
		renderer.enabled = StatisticsManager.rageActive;
	}
}
