/*
 * Handles one area on the table map. A tap on the area shows a locked or undiscovered popup, or
 * opens the shared MapHudInfo panel with saved stats and the travel cost. Travel costs 100 gold
 * unless the area is Crow's Landing or its caravan flag allows free entry. Initialize sets
 * freeEntry, which YesButton reads, so Initialize must run before YesButton. Entering plays a
 * dagger-drop tween. Its completion callback, DaggerDropped, stores the scene for LoadScreen and
 * calls tableCamera.EnterMap. Locked locations skip the label setup and fading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapLocation : MonoBehaviour
{
	public QuestManager.Quest.QuestLevel levelForQuests;
	public GameObject areaButton;
	public GameObject entryButton;
	public Transform dagger;
	public Transform daggerStartLocation;
	public Transform daggerDropLocation;
	public string areaName;
	public string sceneName;
	public string nightAreaName;
	public string nightSceneName;
	public int mapId;
	public string requiresCrowFromMap;
	public MapHudInfo mapHudInfo;
	public SpriteText mapName3d;
	public SpriteText mapName3dShadow;
	public bool viewingMapInfo;
	private float textVisibility;
	public bool isLocked;
	/// <summary>
	/// Static and shared by every location. It must be assigned before any button handler runs.
	/// </summary>
	public static TableCamera tableCamera;
	/// <summary>
	/// Set when the dagger tween starts and never cleared here, so EnterArea can only start the
	/// tween once per instance.
	/// </summary>
	private bool tweening;
	[NonSerialized]
	public float firstTapTime;
	private string infoText;
	public bool instantEntry;
	private bool freeEntry;
	
	private void Awake()
	{
		if(isLocked)
			return;
		instantEntry = false;
		mapName3d.SetColor(new Color(1, 1, 1, 0));
		mapName3dShadow.SetColor(new Color(0, 0, 0, 0));
		entryButton.SetActive(false);
	}
	
	private void Update()
	{
		if(isLocked)
			return;
		if(mapName3d)
		{
			float lastVisibility = this.textVisibility;
			// Visibility changes by 0.5 per second, so a full fade takes 2 s. For example, 1 s of
			// viewing from 0 gives 0.5.
			this.textVisibility += Time.deltaTime * ((!viewingMapInfo) ? -1 : 1) * 0.5f;
			this.textVisibility = Mathf.Clamp(this.textVisibility, 0f, 1f);
			// Colors are only pushed when visibility changes, so nothing is set once it rests at 0
			// or 1.
			if(textVisibility != lastVisibility)
			{
				mapName3d.SetColor(new Color(1, 1, 1, textVisibility));
				mapName3dShadow.SetColor(new Color(0, 0, 0, textVisibility));
			}
		}
	}

	public void Initialize()
	{
		// Skips the panel and enters directly. Awake clears this flag for unlocked locations.
		if(instantEntry)
		{
			EnterArea();
			return;
		}
		// The area collider stays off while the panel is open, and ExitArea turns it back on.
		this.areaButton.GetComponent<BoxCollider>().enabled = false;
		this.infoText = string.Empty;
		if(!this.isLocked)
		{
			// The level's enum name is the suffix of the saved stat keys. A missing key reads as
			// 0.
			string mapName = levelForQuests.ToString();
			this.infoText = this.infoText + "\n" + SaveState.txt["longestDistance"] + " " + P31Prefs.GetInt("MaxDistance"+mapName,0) + "m";
			this.infoText = this.infoText + "\n" + SaveState.txt["mostEnemiesKilled"] + " " + P31Prefs.GetInt("MostEnemiesKilled"+mapName,0);
			this.infoText = this.infoText + "\n" + SaveState.txt["longestTimeAlive"] + " " + WaveManager.SecondsToTime(P31Prefs.GetInt("LongestTime"+mapName,0));
			this.infoText = this.infoText + "\n" + SaveState.txt["highScore"] + " " + P31Prefs.GetInt("HighScore"+mapName,0);
		}
		mapHudInfo.gameObject.SetActive(true);
		mapHudInfo.currentMapLocation = this;
		mapHudInfo.infoText.Text = this.infoText;
		mapHudInfo.resurrectionCount.Text = "x" + SaveState.Statues.ToString();
		this.firstTapTime = Time.time;
		
		freeEntry = false;
		// Crow's Landing is always free. The listed areas depend on their caravan flag, and any
		// other level stays not free.
		switch(levelForQuests)
		{
			case QuestManager.Quest.QuestLevel.CrowsLanding:
				freeEntry = true;
				break;
			case QuestManager.Quest.QuestLevel.HavenWoods:
				freeEntry = SaveState.CaravanHavenWood;
				break;
			case QuestManager.Quest.QuestLevel.KrakensReach:
				freeEntry = SaveState.CaravanKrakenReach;
				break;
			case QuestManager.Quest.QuestLevel.HellsBog:
				freeEntry = SaveState.CaravanHellBog;
				break;
			case QuestManager.Quest.QuestLevel.DragonsHold:
				freeEntry = SaveState.CaravanDragonHold;
				break;
			case QuestManager.Quest.QuestLevel.KingTomb:
				freeEntry = SaveState.CaravanKingTomb;
				break;
			case QuestManager.Quest.QuestLevel.BurningSands:
				freeEntry = SaveState.CaravanBurningSands;
				break;
			case QuestManager.Quest.QuestLevel.FrostWindPass:
				freeEntry = SaveState.CaravanFrostWind;
				break;
			case QuestManager.Quest.QuestLevel.TitanSpine:
				freeEntry = SaveState.CaravanTitanSpine;
				break;
		}
		
		// The three branches differ only in the smear and the text under the button. The 100 gold
		// threshold matches the check in YesButton.
		if(freeEntry)
		{
			mapHudInfo.yesButton.spriteText.SetCharacterSize(42.0f);
			mapHudInfo.yesButton.Text = SaveState.txt["travel"];
			mapHudInfo.smear.enabled = false;
			mapHudInfo.undertext.Text = SaveState.txt["travelToCaravan"].Replace("#", areaName);
		}
		else if(SaveState.Gold >= 100)
		{
			mapHudInfo.yesButton.spriteText.SetCharacterSize(42.0f);
			mapHudInfo.yesButton.Text = SaveState.txt["travel"];
			mapHudInfo.smear.enabled = false;
			mapHudInfo.undertext.Text = SaveState.txt["travelToGold"].Replace("#", areaName)+" " + SaveState.Gold;
		}
		else
		{
			mapHudInfo.yesButton.spriteText.SetCharacterSize(42.0f);
			mapHudInfo.yesButton.Text = SaveState.txt["travel"];
			mapHudInfo.smear.enabled = true;
			mapHudInfo.undertext.Text = SaveState.txt["travelToNoGold"].Replace("#", areaName);
		}
	}
	
	public void YesButton()
	{
		// Repeats the check from Initialize. With 99 gold and no caravan, only the failure sound
		// plays and no gold is spent.
		if(!freeEntry && SaveState.Gold < 100)
		{
			TableSounds.s.audio.PlayOneShot(TableSounds.s.equipmentNotEnoughGold);
		}
		else
		{
			if(!freeEntry)
				SaveState.Gold -= 100;
			EnterArea();
			mapHudInfo.gameObject.SetActive(false);
		}
	}
	
	public void NoButton()
	{
		// Points the first UI camera back at the table camera, undoing the swap made when the area
		// was opened.
		UIManager.instance.uiCameras[0].camera = tableCamera.camera;
		tableCamera.GenericBackButton();
	}
	
	public void AreaButtonPressed()
	{
		// Taps count only when the camera is in free view.
		if(tableCamera.state != TableCamera.TableCameraState.FreeView)
		{
			return;
		}
		if(isLocked)
		{
				LockedMapPopup.lockedMapPopup.StartPopup(SaveState.txt["mapLocked"], this.entryButton.transform.position);
		}
		else if(levelForQuests == QuestManager.Quest.QuestLevel.BurningSands && !SaveState.UnlockedBurningSands)
		{
			// Shows the undiscovered message with requiresCrowFromMap in place of #.
			LockedMapPopup.lockedMapPopup.StartPopup(SaveState.txt["mapUndiscovered"].Replace("#", requiresCrowFromMap), this.entryButton.transform.position);
			TableSounds.s.audio.PlayOneShot(TableSounds.s.cantGoThere);
		}
		else if(levelForQuests == QuestManager.Quest.QuestLevel.FrostWindPass && !SaveState.UnlockedFrostWind)
		{
			LockedMapPopup.lockedMapPopup.StartPopup(SaveState.txt["mapUndiscovered"].Replace("#", requiresCrowFromMap), this.entryButton.transform.position);
			TableSounds.s.audio.PlayOneShot(TableSounds.s.cantGoThere);
		}
		else if(levelForQuests == QuestManager.Quest.QuestLevel.TitanSpine && !SaveState.UnlockedTitanSpine)
		{
			LockedMapPopup.lockedMapPopup.StartPopup(SaveState.txt["mapNotAvailable5000"], this.entryButton.transform.position);
			TableSounds.s.audio.PlayOneShot(TableSounds.s.cantGoThere);
		}
		else if(levelForQuests == QuestManager.Quest.QuestLevel.DragonsHold && !SaveState.UnlockedDragonHold)
		{
			LockedMapPopup.lockedMapPopup.StartPopup(SaveState.txt["mapNotAvailable10000"], this.entryButton.transform.position);
			TableSounds.s.audio.PlayOneShot(TableSounds.s.cantGoThere);
		}
		else if(levelForQuests == QuestManager.Quest.QuestLevel.HavenWoods && !SaveState.UnlockedHavenWood)
		{
			LockedMapPopup.lockedMapPopup.StartPopup(SaveState.txt["mapNotAvailable25000"], this.entryButton.transform.position);
			TableSounds.s.audio.PlayOneShot(TableSounds.s.cantGoThere);
		}
		else if(levelForQuests == QuestManager.Quest.QuestLevel.HellsBog && !SaveState.UnlockedHellBog)
		{
			LockedMapPopup.lockedMapPopup.StartPopup(SaveState.txt["mapNotAvailable50000"], this.entryButton.transform.position);
			TableSounds.s.audio.PlayOneShot(TableSounds.s.cantGoThere);
		}
		else if(levelForQuests == QuestManager.Quest.QuestLevel.KrakensReach && !SaveState.UnlockedKrakenReach)
		{
			LockedMapPopup.lockedMapPopup.StartPopup(SaveState.txt["mapNotAvailable100000"], this.entryButton.transform.position);
			TableSounds.s.audio.PlayOneShot(TableSounds.s.cantGoThere);
		}
		else if(levelForQuests == QuestManager.Quest.QuestLevel.KingTomb && !SaveState.UnlockedKingTomb)
		{
			LockedMapPopup.lockedMapPopup.StartPopup(SaveState.txt["mapNotAvailable250000"], this.entryButton.transform.position);
			TableSounds.s.audio.PlayOneShot(TableSounds.s.cantGoThere);
		}
		else
		{
			// An empty message restarts the popup with no text, replacing any message still
			// showing.
			LockedMapPopup.lockedMapPopup.StartPopup(string.Empty, this.entryButton.transform.position);
			// Calls the TableCamera method whose name matches the area button object's name, so
			// the two names must match.
			tableCamera.Invoke(this.areaButton.name, 0f);
			// The first UI camera takes the second's camera while the panel is open. NoButton
			// reverses this.
			UIManager.instance.uiCameras[0].camera = UIManager.instance.uiCameras[1].camera;
		}
	}
	
	public void ExitArea()
	{
		viewingMapInfo = false;
		entryButton.SetActive(false);
		areaButton.GetComponent<BoxCollider>().enabled = true;
		mapHudInfo.infoText.Text = string.Empty;
		mapHudInfo.gameObject.SetActive(false);
	}
	
	public void EnterArea()
	{
		if(tweening)
			return;
		// Turns off the table camera so it stays still during the drop.
		tableCamera.enabled = false;
		dagger.position = this.daggerStartLocation.position;
		dagger.rotation = this.daggerStartLocation.rotation;
		Hashtable tweenParams = new Hashtable();
		tweenParams.Add("position", this.daggerDropLocation.position);
		tweenParams.Add("easetype", iTween.EaseType.linear);
		tweenParams.Add("time", 0.3f);
		tweenParams.Add("oncompletetarget", gameObject);
		// After the 0.3 s move, iTween calls DaggerDropped on this object.
		tweenParams.Add("oncomplete", "DaggerDropped");
		iTween.MoveTo(dagger.gameObject, tweenParams);
		tweenParams.Clear();
		tweenParams.Add("rotation", this.daggerDropLocation.eulerAngles);
		tweenParams.Add("easetype", iTween.EaseType.linear);
		// The rotation runs 0.35 s, so it is still finishing when DaggerDropped fires at 0.3 s.
		tweenParams.Add("time", 0.35f);
		iTween.RotateTo(dagger.gameObject, tweenParams);
		tweening = true;
		audio.Play();
	}
	
	public void DaggerDropped()
	{
		// With the candle light off, the night scene is chosen, and nightMode records the same
		// condition.
		LoadScreen.sceneToLoad = !tableCamera.candleLightOn ? this.nightSceneName : this.sceneName;
		QuestManager.nightMode = !tableCamera.candleLightOn;
		QuestManager.currentLevel = levelForQuests;
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("Level", sceneName);
		dictionary.Add("Is Night", QuestManager.nightMode.ToString());
		// LoadScreen.sceneToLoad is already set at this point, so the load screen will find it.
		tableCamera.EnterMap(mapId);
	}
}
