using UnityEngine;
using System.Collections;

/// <summary>
/// Loot item that pays out one reward when tapped, then fades its renderers and flies its amount
/// text to the wallet; crow and creature loot are reused rather than destroyed.
/// </summary>
public class LootObject : MonoBehaviour 
{
	// Public value indicating the type of object that this is
	public QuestManager.Quest.QuestLootObject objectType;
	
	// Public reference to a spritetext for the gold value
	public SpriteText message;
	
	// Public reference to the gem hint indicator
	public ParticleEmitter hintArrow;
	
	// Public reference to the gem spark effect
	public ParticleEmitter lootSpark;
	
	// Public value indicating the minimum value of gold that the loot contains
	public int minumumGold;
	
	// Public value indicating the maximum value of gold that the loot contains
	public int maximumGold;
	
	// Public value indicating the minimum value of the orb that this loot contains
	public int minimumOrb;
	
	// Public value indicating the maximum value of the orb that this loot contains
	public int maximumOrb;
	
	// Public list of extra renderers to to fade out when the loot is selected
	public System.Collections.Generic.List<Renderer> extraRenderers;
	
	// Private time that this loot was clicked (real time)
	private float timeClicked;
	
	// Private time that this loot was clicked (scaled time)
	private float gameTimeClicked;
	
	// Public factor that decides how long the loot fade takes
	public float fadeTime = 2.0f;
	
	// Private position of this object when clicked
	private Vector3 positionWhenClicked;
	
	// Public game multiplier for gold
	public static float goldMultiplier = 1f;
	
	// Public value indicating if this loot is a crow (special type of loot)
	public bool isCrow;
	
	// Public value indicating if this loot is a creature (special type of loot)
	public bool isCreature;
	
	// Public chance of the crow dropping a map
	public float crowMapChance = 0.3f;
	
	// Public renderer of the crow arrow
	public Renderer crowArrow;
	
	// Public audiosource of the crow ambient sound
	public AudioSource crowAmbientSound;
	
	// Public audiosource of the creature ambient sound
	public AudioSource creatureAmbientSound;
	
	// Public particle emitter for the feather effect when the crow dies
	public ParticleEmitter deathFeathersOneShot;
	
	// Chance of the crow dropping a ressurection
	public float crowResurrectChance = 0.4f;
	
	// Chance of the creature dropping a ressurection
	public float creatureResurrectChance = 0.4f;
	
	// Public reference to the camera
	public static Camera sceneCamera;
	
	// Public reference to the wave manager
	public static WaveManager waveManager;
	
	// Public control for the speed of the creatures horizontal movement
	public float crowHorizSpeed;
	
	// Public control for the speed of the creatures falling movement
	public float crowFallSpeed;
	
	// Public control for the speed of the creatures horizontal movement
	public float creatureHorizSpeed;
	
	// Public control for the speed of the creatures falling movement
	public float creatureFallSpeed;
	
	// Public reference to the particle effect that makes rocks break
	public ParticleSystem rockBreakingFX;
	
	// Private reference to the crow script
	private Crow crowScript;
	
	// Private reference to the creature script
	private Creature creatureScript;
	
	// Private value indicating if the creature has been clicked
	[System.NonSerialized]
	public bool tapped;
	
	// Private value indicating if feathers have spawned this instance of its life
	private bool spawnedFeathers;
	
	// Private value indicating if the gold fly sound has played for this tap
	private bool playedGoldFlySound;
	
	// Public value containing the minimum copper drop value for this piece of loot (if loot is of that material)
	public int minCopper;
	
	// Public value containing the maximum copper drop value for this piece of loot (if loot is of that material)
	public int maxCopper;
	
	// Public value containing the minimum iron drop value for this piece of loot (if loot is of that material)
	public int minIron;
	
	// Public value containing the maximum iron drop value for this piece of loot (if loot is of that material)
	public int maxIron;
	
	// Public value containing the minimum bronze drop value for this piece of loot (if loot is of that material)
	public int minBronze;
	
	// Public value containing the maximum bronze drop value for this piece of loot (if loot is of that material)
	public int maxBronze;
	
	// Public value containing the minimum silver drop value for this piece of loot (if loot is of that material)
	public int minSilver;
	
	// Public value containing the maximum silver drop value for this piece of loot (if loot is of that material)
	public int maxSilver;
	
	// Public value containing the minimum platinum drop value for this piece of loot (if loot is of that material)
	public int minPlatinum;
	
	// Public value containing the maximum platinum drop value for this piece of loot (if loot is of that material)
	public int maxPlatinum;
	
	// Public value containing the minimum obsidian drop value for this piece of loot (if loot is of that material)
	public int minObsidian;
	
	// Public value containing the maximum obsidian drop value for this piece of loot (if loot is of that material)
	public int maxObsidian;
	
	// Internal value indicating where the object moved to when clicked
	private Vector3 lastPosition;
	
	// Public reference to a sound when the gold moves
	public AudioClip goldFlySound;
	
	// internal variable to store pixels sizes horizontally
	private static int pseudoHorizontalRes = -1;
	
	
	// internal variables to store some colours for fading out
	private static Color opaque = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1.0f);
	/// <summary>
	/// Both colours keep the same grey so the fade only lowers alpha; the material tint stays
	/// constant while the loot vanishes.
	/// </summary>
	private static Color transparent = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.0f);
	
	private void Awake()
	{
		// If there is not a reference to a scene camera, find one
		if (!sceneCamera)
		{
			// Shared static, so only the first loot in a scene does the lookup; it throws if that
			// camera path is missing.
			sceneCamera = GameObject.Find("CameraRoot/ShakeMe/Camera").camera;   
		}
		
		// If there is a gold message reference, remove it from the parent
		if(message)
		{
			// Detached so the message keeps screen placement while the loot moves or is destroyed;
			// it must then be destroyed separately.
			message.transform.parent = null;	
		}
		
		// If there is a renderer component, add it to the list of renderers
		if(renderer)
		{
			// The own renderer joins the fade list; extraRenderers must be assigned in the
			// inspector or this add throws.
			extraRenderers.Add(renderer);	
		}
		
		// If there is not a reference to the wave manager, find one
		if(!waveManager)
		{
			waveManager = FindObjectOfType(typeof(WaveManager)) as WaveManager;	
		}
		
		// if we've unlocked map 2, don't let crows drop more maps
		if(QuestManager.currentLevel == QuestManager.Quest.QuestLevel.CrowsLanding && SaveState.UnlockedBurningSands)
		{
			// Each check zeroes the map drop once the level this map leads to is already unlocked,
			// so a map is never awarded twice.
			crowMapChance = 0.0f;	
		}
		// if we've unlocked map 2, don't let crows drop more maps
		if(QuestManager.currentLevel == QuestManager.Quest.QuestLevel.BurningSands && SaveState.UnlockedFrostWind)
		{
			crowMapChance = 0.0f;	
		}
		// if we've unlocked map 2, don't let crows drop more maps
		if(QuestManager.currentLevel == QuestManager.Quest.QuestLevel.FrostWindPass && SaveState.UnlockedTitanSpine)
		{
			crowMapChance = 0.0f;	
		}
		// if we've unlocked map 2, don't let crows drop more maps
		if(QuestManager.currentLevel == QuestManager.Quest.QuestLevel.TitanSpine && SaveState.UnlockedDragonHold)
		{
			crowMapChance = 0.0f;	
		}
		if(QuestManager.currentLevel == QuestManager.Quest.QuestLevel.DragonsHold && SaveState.UnlockedHavenWood)
		{
			crowMapChance = 0.0f;	
		}
		if(QuestManager.currentLevel == QuestManager.Quest.QuestLevel.HavenWoods && SaveState.UnlockedHellBog)
		{
			crowMapChance = 0.0f;	
		}
		if(QuestManager.currentLevel == QuestManager.Quest.QuestLevel.HellsBog && SaveState.UnlockedKrakenReach)
		{
			crowMapChance = 0.0f;	
		}
		if(QuestManager.currentLevel == QuestManager.Quest.QuestLevel.KrakensReach && SaveState.UnlockedKingTomb)
		{
			crowMapChance = 0.0f;	
		}
		// Crow and creature scripts are cached only for matching object types; LateUpdate reads
		// them through isCrow and isCreature, so those flags must agree with objectType.
		if(objectType == QuestManager.Quest.QuestLootObject.Crow)
		{
			crowScript = GetComponent<Crow>();
		}
		if(objectType == QuestManager.Quest.QuestLootObject.Creature)
		{
			creatureScript = GetComponent<Creature>();	
		}
		if(pseudoHorizontalRes == -1)
		{
			// Width of a screen scaled to 768 pixels high, e.g. 1024x768 gives 1024 and 1136x640
			// gives 1363; computed once for all loot.
			pseudoHorizontalRes = Mathf.RoundToInt((float)Screen.width/(float)Screen.height*768.0f);
		}
	}
	
	// Reorient the hint arrow to be in the right spot
	public void ReorientHintArrow()
	{
		if(hintArrow)
		{
			hintArrow.transform.localPosition = Vector3.zero;
			// Resetting to zero first keeps the arrow one unit above the loot no matter how often
			// this is called.
			hintArrow.transform.Translate(Vector3.up);
		}
	}
	
	private void Start()
	{
	}
	
	private void LateUpdate()
	{
		// Crow and creature movement runs before the tapped check so they fly and play sound while
		// untapped.
		if(isCrow && !crowScript.isDead)
		{
			UpdateCrow();	
		}
		if(isCreature && !creatureScript.isDead)
		{
			UpdateCreature();	
		}
		// if this loot isn't clicked on, just stop the rest of the code
		if(!tapped) { return; }
		
		// if we've tapped, destroy this after 4 seconds
		if(Time.realtimeSinceStartup - timeClicked > 4.0f 
			&& !isCrow && !isCreature)
		{	
			if(message) 
			{
				Destroy(message.gameObject);	
			}
			
			Destroy(gameObject);
		}
		// destroy the crow if clicked after 20 seconds
		else if(Time.time - gameTimeClicked > 20.0f && isCrow && !crowScript.isDead)
		{
			crowScript.isDead = true;
			crowScript.deathTime = Time.time;
			// Crows and creatures are parked far off-screen and marked dead instead of being
			// destroyed, so the same object respawns after spawnTime.
			transform.position = new Vector3(55423, 1232, 3423);
			crowScript.spawnTime = Random.Range(crowScript.spawnTimeLow, crowScript.spawnTimeHigh);
			crowArrow.enabled = false;
		}
		// destroy the creature if clicked after 20 seconds
		else if(Time.time - gameTimeClicked > 20.0f && isCreature && !creatureScript.isDead)
		{
			creatureScript.isDead = true;
			creatureScript.deathTime = Time.time;
			transform.position = new Vector3(55423, 1232, 3423);
			creatureScript.spawnTime = Random.Range(creatureScript.spawnTimeLow, creatureScript.spawnTimeHigh);	
		}
		
		// the following code is for moving the gold message when it is selected
		
		// show the gold message and make it stay on top of the loot for 1 second after being tapped
		if(Time.realtimeSinceStartup - timeClicked < 1.0f)
		{
			// Message.Text is empty for potions, ores and crow drops, so no fly sound plays for
			// them.
			if(message && message.Text != string.Empty && !playedGoldFlySound)
			{
				playedGoldFlySound = true;
				SoundsAndEffects.s.audio.PlayOneShot(goldFlySound);
			}
			Vector3 goldPosition = sceneCamera.WorldToScreenPoint(positionWhenClicked);
			
			// offset by the width of the screen, and then scale it by the stretch factor
			goldPosition.x -= Screen.width*0.5f;
			// Converts a pixel offset from screen centre into the 768-high text space, keeping the
			// aspect ratio.
			goldPosition.x *= (float)pseudoHorizontalRes/(float)Screen.width;
	
			// offset by the height of the screen, scaled to be in texture space
			goldPosition.y -= Screen.height*0.5f - 30.0f;
			goldPosition.y *= 768.0f/(float)Screen.height;
			
			// fix z distance
			goldPosition.z = -995.0f;
			
			lastPosition = goldPosition;
			if(message)
			{
				message.transform.position = goldPosition;
				message.transform.rotation = Quaternion.identity;
			}
		}
		// otherwise, translate the message from its original position to the wallet over 1 second
		else
		{
			if(message)
			{
				// The lerp parameter runs 0 to 1 during the second second after the tap, so the
				// flight takes exactly one second and clamps at the wallet.
				message.transform.position = Vector3.Lerp(lastPosition, StatisticsManager.statisticsManager.goldText.transform.position, 
					Time.realtimeSinceStartup - 1.0f - timeClicked);
			}
		}
		
		// clean up the spritetext component if it has sat still for more than 1 seconds
		if(Time.realtimeSinceStartup - 1.0f - timeClicked > 1.0f)
		{
			if(message)
			{
				message.Text = string.Empty;
			}
			
			if(!isCrow && !isCreature)
			{
				Destroy(gameObject);	
			}
		}
		
		if(renderer)
		{
			// Past fadeTime the renderers are hidden, and the return skips the colour lerp that
			// would otherwise overshoot.
			if(Time.realtimeSinceStartup - timeClicked > fadeTime)
			{
				foreach(Renderer r in extraRenderers)
				{
					r.enabled = false;
				}
				return;
			}
			foreach(Renderer r in extraRenderers)
			{
				// Accessing .material gives each renderer its own material instance, so other loot
				// sharing it is not faded.
				r.material.color = Color.Lerp(opaque, transparent, (Time.realtimeSinceStartup - timeClicked)/fadeTime);
			}
		}
	}
	
	public void UpdateCrow()
	{
		if(tapped)
		{
			// For 0.2 seconds after the tap the crow keeps drifting, then drops in place; feathers
			// emit once from 0.1 seconds on.
			if(Time.time - gameTimeClicked < 0.2f)
			{
				transform.Translate((-crowHorizSpeed)*Time.deltaTime, 0, 0);	
			}
			if(Time.time - gameTimeClicked > 0.1f && !spawnedFeathers)
			{
				spawnedFeathers = true;
				deathFeathersOneShot.Emit();	
			}
			animation.CrossFade("crowFallingReallyFast", 0.4f);
		}
		else		
		{
			if(crowScript.isFlying)
			{
				transform.Translate((crowScript.flyingForward ? -1 : 1)*(crowHorizSpeed)*Time.deltaTime, 0, 0);
			}
			// Ambient sound follows the pause state every frame, starting again when unpaused.
			if(PauseMenu.paused && crowAmbientSound.isPlaying)
			{
				crowAmbientSound.Stop();
			}
			if(!PauseMenu.paused && !crowAmbientSound.isPlaying)
			{
				crowAmbientSound.Play();	
			}
		}
	}
	
	/// <summary>
	/// Called on respawn; clearing tapped and spawnedFeathers lets the reused crow be tapped and
	/// emit feathers again.
	/// </summary>
	public void ResetCrow()
	{
		tapped = false;
		spawnedFeathers = false;
		crowAmbientSound.Play();
	}
	
	public void UpdateCreature()
	{
		if(tapped)
		{
			if(Time.time - gameTimeClicked < 0.2f)
			{
				transform.Translate((-creatureHorizSpeed)*Time.deltaTime, 0, 0);	
			}
			if(Time.time - gameTimeClicked > 0.1f && !spawnedFeathers)
			{
				spawnedFeathers = true;
				deathFeathersOneShot.Emit();	
			}
			animation.CrossFade("death", 0.1f);
		}
		else
		{
			if(creatureScript.isMoving)
			{
				transform.Translate((creatureScript.movingForward ? -1 : 1)*(creatureHorizSpeed)*Time.deltaTime, 0, 0);
			}
			if(PauseMenu.paused && creatureAmbientSound.isPlaying)
			{
				creatureAmbientSound.Stop();
			}	
			if(!PauseMenu.paused && !creatureAmbientSound.isPlaying)
			{
				creatureAmbientSound.Play();	
			}
		}
	}
	
	public void ResetCreature()
	{
		tapped = false;
		spawnedFeathers = false;
		creatureAmbientSound.Play();	
	}
	
	// Function called when this loot has been clicked
	public void Tapped()
	{
		// ignore other taps
		if(tapped || PauseMenu.paused || Time.timeScale == 0.0f) 
		{ 
			return; 
		}
		
		// disable the hint arrow emitter
		if(hintArrow)
		{
			hintArrow.emit = false;
		}
		
		// disable the loot spark emitter
		if(lootSpark)
		{
			lootSpark.emit = false;
		}
		
		// indicate we have been tapped
		tapped = true;
		
		playedGoldFlySound = false;
		
		// remember the time when we were clicked
		timeClicked = Time.realtimeSinceStartup;
		
		// remember the game time when we were clicked
		gameTimeClicked = Time.time;
		
		// remember our position when we were clicked
		positionWhenClicked = transform.position;
		
		// The reward is processed after the click times are stored so the message and fade logic
		// start from this frame.
		ProcessReward();
		
		if(GetComponent<UIButton3D>())
		{
			// Removing the click sound stops later taps on the same button from playing it.
			GetComponent<UIButton3D>().soundOnClick = null;
		}
		
		StatisticsManager.LootedObject(objectType);
		
		System.Collections.Generic.Dictionary<string, string> ht = new System.Collections.Generic.Dictionary<string, string>();
		ht.Add("Object Type", objectType.ToString());
		
		if(isCrow)
		{
			Vector3 originalPos = crowArrow.transform.localPosition;
			// The arrow starts 10 units back in world space and tweens to its original local
			// position in 0.15 seconds.
			crowArrow.transform.Translate(Vector3.back*10.0f, Space.World);
			crowArrow.enabled = true;
			Hashtable iHt = new Hashtable();
			
			iHt.Add("position", originalPos);
			iHt.Add("easetype", iTween.EaseType.linear);
			iHt.Add("islocal", true);
			iHt.Add("time", 0.15f);
			
			iTween.MoveTo(crowArrow.gameObject, iHt);	
			crowAmbientSound.Stop();
			audio.Play();
			SaveState.TotalCrowsMurdered++;
			// The achievement progress is reported in steps of 20 for the first five crows,
			// reaching 100 at five.
			if(SaveState.TotalCrowsMurdered <= 5)
			{
				InfGameCenter.i.AMurdererOfCrows(SaveState.TotalCrowsMurdered * 20);
			}
		}
        
		if(isCreature)
		{
			Hashtable iHt = new Hashtable();
			
			creatureAmbientSound.Stop();
			audio.Play();
		}
	}
	
	
	private void ProcessReward()
	{
		// if it is a crow, process crow gifts
		if(isCrow)
		{
			Debug.Log(QuestManager.currentLevel);
			
			// if the player is on map 1
			if(Random.Range(0.0f, 1.0f) < crowMapChance)
			{
				Debug.Log("Map Drop Chance is: " + crowMapChance);
				// map 2, enable map 2!
				if(QuestManager.currentLevel == QuestManager.Quest.QuestLevel.CrowsLanding)
				{
					SaveState.UnlockedBurningSands = true;
					QuestPopup.questPopup.popups.Enqueue(SaveState.txt["foundBurningSands"].ToUpper());
					crowMapChance = 0.0f;
					
					return;
				}
				else if(QuestManager.currentLevel == QuestManager.Quest.QuestLevel.BurningSands)
				{
					SaveState.UnlockedFrostWind = true;
					QuestPopup.questPopup.popups.Enqueue(SaveState.txt["foundFrostWind"].ToUpper());
					crowMapChance = 0.0f;
					return;
				}
				else if(QuestManager.currentLevel == QuestManager.Quest.QuestLevel.FrostWindPass)
				{
					SaveState.UnlockedTitanSpine = true;
					QuestPopup.questPopup.popups.Enqueue(SaveState.txt["foundTitanSpine"].ToUpper());
					crowMapChance = 0.0f;
					return;
				}
				else if(QuestManager.currentLevel == QuestManager.Quest.QuestLevel.TitanSpine)
				{
					SaveState.UnlockedDragonHold = true;
					QuestPopup.questPopup.popups.Enqueue(SaveState.txt["foundDragonHold"].ToUpper());
					crowMapChance = 0.0f;
					return;
				}
				else if(QuestManager.currentLevel == QuestManager.Quest.QuestLevel.DragonsHold)
				{
					SaveState.UnlockedHavenWood = true;
					QuestPopup.questPopup.popups.Enqueue(SaveState.txt["foundHavenWood"].ToUpper());
					crowMapChance = 0.0f;
					return;
				}
				else if(QuestManager.currentLevel == QuestManager.Quest.QuestLevel.HavenWoods)
				{
					SaveState.UnlockedHellBog = true;
					QuestPopup.questPopup.popups.Enqueue(SaveState.txt["foundHellBog"].ToUpper());
					crowMapChance = 0.0f;
					return;
				}
				else if(QuestManager.currentLevel == QuestManager.Quest.QuestLevel.HellsBog)
				{
					SaveState.UnlockedKrakenReach = true;
					QuestPopup.questPopup.popups.Enqueue(SaveState.txt["foundKrakenReach"].ToUpper());
					crowMapChance = 0.0f;
					return;
				}
				else if(QuestManager.currentLevel == QuestManager.Quest.QuestLevel.KrakensReach)
				{
					SaveState.UnlockedKingTomb = true;
					QuestPopup.questPopup.popups.Enqueue(SaveState.txt["foundKingTomb"].ToUpper());
					crowMapChance = 0.0f;
					return;
				}
			}
			
			// Only one resurrection statue can be held; each award halves this loot's chance, for
			// example 0.4 then 0.2.
			if(!ScoreScreen.resurrectStatueActive)
			{
				if(Random.Range(0.0f, 1.0f) < crowResurrectChance)
				{
					ScoreScreen.gotResurrectStatueFromCrow = true;
					waveManager.lifeMeterAnkh.enabled = true;
					waveManager.lifeMeterAnkh.SendMessage("ResetZoom");
					ScoreScreen.resurrectStatueActive = true;
					foreach(Renderer r in waveManager.lifeMeters)
					{
		                r.enabled = false;
					}
					// The halved chance lives on this instance, so a reused crow keeps the lower
					// value.
					crowResurrectChance = crowResurrectChance/2.0f; // reduce future drop chance
					QuestPopup.questPopup.popups.Enqueue(SaveState.txt["resurrection"].ToUpper());
					return;
				}
			}
		}
		// if life, add a life
		else if(objectType == QuestManager.Quest.QuestLootObject.LifePotion)
		{
			waveManager.AddLife(1);
			QuestPopup.questPopup.popups.Enqueue("LIFE RECOVERED!");
			return;
		}
		
		// if rage, add rage
		else if(objectType == QuestManager.Quest.QuestLootObject.RagePotion)
		{
			waveManager.playmakerEffect.SendEvent("LifeFlash");
			// Adds one eighteenth of 100,000,000 rage, about 5,555,556 per potion.
			StatisticsManager.statisticsManager.AddRage((1.0f/18.0f)*100000000.0f);
			return;
		}
		
		// if orb, award orb
		if(objectType == QuestManager.Quest.QuestLootObject.Orb)
		{
			waveManager.playmakerEffect.SendEvent("LifeFlash");
			// The int Random.Range excludes the maximum, so orbs give minimumOrb to maximumOrb
			// minus one; an equal pair gives the minimum.
			int orbToAdd = UnityEngine.Random.Range(minimumOrb, maximumOrb);
			SaveState.Gems += orbToAdd;
			
			message.Text = orbToAdd.ToString();
			return;
		}
		
		// the following if statements detail the loot of material from rocks
		// bronze loot
		if(objectType == QuestManager.Quest.QuestLootObject.Bronze)
		{
			// Ore ranges add one so the maximum is included, e.g. 2 to 4 gives 2, 3 or 4.
			int lootToAdd = UnityEngine.Random.Range(minBronze, maxBronze+1);
			SaveState.Bronze += lootToAdd;
			QuestPopup.questPopup.popups.Enqueue(lootToAdd+" "+SaveState.txt["bronzeLoc"].ToUpper());
			
			rockBreakingFX.Play();
			return;
		}
		if(objectType == QuestManager.Quest.QuestLootObject.Iron)
		{
			int lootToAdd = UnityEngine.Random.Range(minIron, maxIron + 1);
			SaveState.Iron += lootToAdd;
			QuestPopup.questPopup.popups.Enqueue(lootToAdd+" "+SaveState.txt["ironLoc"].ToUpper());
			
			rockBreakingFX.Play();
			return;
		}
		if(objectType == QuestManager.Quest.QuestLootObject.Platinum)
		{
			int lootToAdd = UnityEngine.Random.Range(minPlatinum, maxPlatinum + 1);
			SaveState.Platinum += lootToAdd;
			QuestPopup.questPopup.popups.Enqueue(lootToAdd+" "+SaveState.txt["platinumLoc"].ToUpper());
			
			rockBreakingFX.Play();
			return;
		}
		if(objectType == QuestManager.Quest.QuestLootObject.Silver)
		{
			int lootToAdd = UnityEngine.Random.Range(minSilver, maxSilver + 1);
			SaveState.Silver += lootToAdd;
			QuestPopup.questPopup.popups.Enqueue(lootToAdd+" "+SaveState.txt["silverLoc"].ToUpper());
			
			rockBreakingFX.Play();
			return;
		}
		if(objectType == QuestManager.Quest.QuestLootObject.Copper)
		{
			int lootToAdd = UnityEngine.Random.Range(minCopper, maxCopper + 1);
			SaveState.Copper += lootToAdd;
			QuestPopup.questPopup.popups.Enqueue(lootToAdd+" "+SaveState.txt["copperLoc"].ToUpper());
			
			rockBreakingFX.Play();
			return;
		}
		if(objectType == QuestManager.Quest.QuestLootObject.Obsidian)
		{
			int lootToAdd = UnityEngine.Random.Range(minObsidian, maxObsidian + 1);
			SaveState.Obsidian += lootToAdd;
			QuestPopup.questPopup.popups.Enqueue(lootToAdd+" "+SaveState.txt["obsidianLoc"].ToUpper());
			
			rockBreakingFX.Play();
			return;
		}
		
		if(isCreature)
		{
			waveManager.playmakerEffect.SendEvent("LifeFlash");
			int orbToAdd = UnityEngine.Random.Range(minimumOrb, maximumOrb);
			SaveState.Gems += orbToAdd;
			
			QuestPopup.questPopup.popups.Enqueue(SaveState.txt["gemFound"].ToUpper());
			return;
		}
		
		// Only crows and creatures reach here apart from gold loot; creatures already returned, so
		// every gold pickup counts.
		if(!isCrow || !isCreature)
		{
			// regardless of type of loot, if we get here, add an achievment!
			InfGameCenter.i.AShiny();
		}
		
		// Gold includes maximumGold and is scaled by goldMultiplier then rounded; e.g. 10 to 20 at
		// 1.5 gives 15 to 30. A zero multiplier gives no gold.
		int goldToAdd = Mathf.RoundToInt(UnityEngine.Random.Range(minumumGold, maximumGold + 1)*goldMultiplier);
		
		message.Text = goldToAdd.ToString();
		
		SaveState.Gold += goldToAdd;
		
		StatisticsManager.goldLooted += goldToAdd;
		SaveState.TotalCoinsLooted += goldToAdd;
		// Checked on every pickup once the total passes 5000, so the achievement call repeats.
		if(SaveState.TotalCoinsLooted >= 5000)
		{
			InfGameCenter.i.AKingsTreasure();
		}
	}
}
