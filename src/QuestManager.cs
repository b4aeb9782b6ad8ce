using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Quests and player levels. The tables come from Resources/quests.txt in the chosen language.
/// Progress lives in SaveState: the quest counters (global, and per area in questSaveStrings),
/// ActiveQuest0..2, finishedQuests and QuestsCompleted; the level is worked out from
/// CrossesCollected on every read, so QuestScroll sees a level-up right after it adds a cross.
/// </summary>
public static class QuestManager
{
	public class Quest
	{
		public enum QuestLevel { CrowsLanding, BurningSands, FrostWindPass, TitanSpine, DragonsHold, HavenWoods, HellsBog, KrakensReach, KingTomb }

		public enum QuestLootObject { Chest, Amphora, Purse, Crow, Creature, LifePotion, RagePotion, Orb, Copper, Bronze, Iron, Silver, Platinum, Obsidian }

		public int questId;
		public string questName;
		public bool completed;
		// QuestScroll counts this down while it pays the crosses out.
		public int crossReward;
		// A SaveState quest counter, the QuestLevel name it is kept for ("" for any area) and the
		// amount that completes the quest.
		public string counter;
		public string area;
		public int target;

		public string Key
		{
			get
			{
				return counter + area;
			}
		}

		public Quest Copy()
		{
			return (Quest)MemberwiseClone();
		}
	}

	public class PlayerLevel
	{
		public string title;
		public int reward;
		public int gemReward;
		public int crossRequirement;
	}

	public static Quest[] activeQuests = new Quest[3];
	public static List<PlayerLevel> playerLevels;
	public static Quest.QuestLevel currentLevel;
	public static bool nightMode;

	static List<Quest> quests;
	static int totalCrosses;
	static int metersThisRun;

	static readonly string[] counters = { "ChestPickedUp", "AmphoraPickedUp", "PursePickedUp", "CrowPickedUp", "LifePotionPickedUp", "RagePotionPickedUp", "MetersWalked", "TimesEnteredBloodRage", "ArrowHailsSurvived" };

	// SaveState's spelling of each QuestLevel in its Unlocked/Unveiled flags (Crows Landing has none).
	static readonly string[] areaSaveNames = { "", "BurningSands", "FrostWind", "TitanSpine", "DragonHold", "HavenWood", "HellBog", "KrakenReach", "KingTomb" };

	/// <summary>
	/// Sum of every level's crossRequirement; collecting that many starts the levels over.
	/// </summary>
	public static int totalCrossesInGame
	{
		get
		{
			if (playerLevels == null)
			{
				Load();
			}
			return totalCrosses;
		}
	}

	public static int CurrentPlayerLevel
	{
		get
		{
			int crosses;
			return LevelFromCrosses(out crosses);
		}
	}

	public static int CrossesForCurrentLevel
	{
		get
		{
			int crosses;
			LevelFromCrosses(out crosses);
			return crosses;
		}
	}

	public static string NewGamePluses
	{
		get
		{
			return new string('+', SaveState.LevelLoop - 1);
		}
	}

	public static string NewGamePlusesCombat
	{
		get
		{
			return NewGamePluses;
		}
	}

	/// <summary>
	/// Called once by SaveState.Initialize, after the counters and the language are loaded.
	/// </summary>
	public static void Init()
	{
		Load();
		activeQuests = new Quest[3];
		for (int i = 0; i < 3; i++)
		{
			int id = (int)Saved("ActiveQuest" + i);
			Quest saved = quests.Find(q => q.questId == id);
			if (saved != null)
			{
				activeQuests[i] = saved.Copy();
				activeQuests[i].completed = SaveState.finishedQuests.ContainsKey(id.ToString());
			}
		}
		for (int i = 0; i < 3; i++)
		{
			if (activeQuests[i] == null)
			{
				FillSlot(i);
			}
		}
	}

	/// <summary>
	/// Replaces completed quests (and fills empty slots); a quest still in progress keeps its slot.
	/// </summary>
	public static void UpdateActiveQuests()
	{
		for (int i = 0; i < 3; i++)
		{
			if (activeQuests[i] == null || activeQuests[i].completed)
			{
				FillSlot(i);
			}
		}
	}

	/// <summary>
	/// Progress suffix shown straight after the quest name, e.g. " (1/3)".
	/// </summary>
	public static string QuestCompletionAmount(int questId)
	{
		Quest quest = Array.Find(activeQuests, q => q != null && q.questId == questId);
		if (quest == null)
		{
			quest = quests.Find(q => q.questId == questId);
		}
		if (quest == null)
		{
			return string.Empty;
		}
		int done = quest.completed ? quest.target : Mathf.Min(Progress(quest), quest.target);
		return " (" + done + "/" + quest.target + ")";
	}

	public static void WalkedMeters(int meters)
	{
		// WaveManager reports the whole run's distance at each death, so only the metres since
		// the last report count.
		if (meters > metersThisRun)
		{
			AddProgress("MetersWalked", meters - metersThisRun);
			metersThisRun = meters;
		}
	}

	public static void SurvivedArrowHail()
	{
		AddProgress("ArrowHailsSurvived", 1);
	}

	/// <summary>
	/// Called by StatisticsManager when a level wakes.
	/// </summary>
	public static void NewRun()
	{
		metersThisRun = 0;
	}

	/// <summary>
	/// Adds to a SaveState quest counter and to its entry for the current area, then completes
	/// any active quest that has reached its target.
	/// </summary>
	public static void AddProgress(string counter, int amount)
	{
		Save(counter, Saved(counter) + amount);
		if (SaveState.questSaveStrings != null && SaveState.questSaveStrings.ContainsKey(counter + currentLevel))
		{
			SaveState.questSaveStrings[counter + currentLevel] += amount;
			SaveState.SaveQuestSaveStrings();
		}

		foreach (Quest quest in activeQuests)
		{
			if (quest != null && !quest.completed && Progress(quest) >= quest.target)
			{
				quest.completed = true;
				SaveState.FinishQuest(quest.questId);
				SaveState.QuestsCompleted++;
				// QuestPopup plays the quest sound for a text holding "COMPLETED QUEST".
				if (QuestPopup.questPopup)
				{
					QuestPopup.questPopup.popups.Enqueue("COMPLETED QUEST: " + quest.questName.ToUpper());
				}
			}
		}
	}

	/// <summary>
	/// Starts the campaign over: crosses, levels, quests and their counters, the map's unlocked
	/// areas and the map art.
	/// </summary>
	public static void ResetCampaign()
	{
		SaveState.CrossesCollected = 0;
		// Storing 0 counts as a loop in SaveState, so the loop is set after it.
		SaveState.LevelLoop = 1;
		SaveState.QuestsCompleted = 0;
		SaveState.finishedQuests.Clear();
		P31Prefs.setDictionary("FinishedQuests", SaveState.finishedQuests);
		foreach (string counter in counters)
		{
			Save(counter, 0);
		}
		foreach (string key in new List<string>(SaveState.questSaveStrings.Keys))
		{
			SaveState.questSaveStrings[key] = 0;
		}
		SaveState.SaveQuestSaveStrings();
		foreach (string area in areaSaveNames)
		{
			if (area != string.Empty)
			{
				Save("Unlocked" + area, 0);
				Save("Unveiled" + area, 0);
			}
		}

		activeQuests = new Quest[3];
		UpdateActiveQuests();

		MapReveal mapReveal = UnityEngine.Object.FindObjectOfType(typeof(MapReveal)) as MapReveal;
		if (mapReveal)
		{
			mapReveal.ResetCampaign();
		}
	}

	/// <summary>
	/// Reads Resources/quests.txt: lines "level|crosses|gold|gems|English|French"
	/// and "quest|id|counter|area or -|target|crosses|English|French";
	/// empty lines and lines starting with '*' are skipped.
	/// </summary>
	static void Load()
	{
		playerLevels = new List<PlayerLevel>();
		quests = new List<Quest>();
		totalCrosses = 0;
		int language = SaveState.region == "fr" ? 1 : 0;
		TextAsset data = Resources.Load("quests") as TextAsset;
		foreach (string line in data.text.Split('\n'))
		{
			string[] field = line.Trim().Split('|');
			if (field[0] == "level")
			{
				PlayerLevel level = new PlayerLevel();
				level.crossRequirement = int.Parse(field[1]);
				level.reward = int.Parse(field[2]);
				level.gemReward = int.Parse(field[3]);
				level.title = field[4 + language];
				playerLevels.Add(level);
				totalCrosses += level.crossRequirement;
			}
			else if (field[0] == "quest")
			{
				Quest quest = new Quest();
				quest.questId = int.Parse(field[1]);
				quest.counter = field[2];
				quest.area = field[3] == "-" ? string.Empty : field[3];
				quest.target = int.Parse(field[4]);
				quest.crossReward = int.Parse(field[5]);
				quest.questName = field[6 + language];
				quests.Add(quest);
			}
		}
	}

	static int LevelFromCrosses(out int crosses)
	{
		crosses = SaveState.CrossesCollected % totalCrossesInGame;
		int level = 0;
		while (crosses >= playerLevels[level].crossRequirement)
		{
			crosses -= playerLevels[level].crossRequirement;
			level++;
		}
		return level + 1;
	}

	/// <summary>
	/// Puts the first quest that is not finished, whose area is open and whose counter no other
	/// quest in progress uses, into the slot, and starts its counter from 0. When every quest is
	/// finished the list starts over.
	/// </summary>
	static void FillSlot(int slot)
	{
		Quest next = NextQuest();
		if (next == null && quests.TrueForAll(q => SaveState.finishedQuests.ContainsKey(q.questId.ToString())))
		{
			SaveState.finishedQuests.Clear();
			P31Prefs.setDictionary("FinishedQuests", SaveState.finishedQuests);
			foreach (Quest quest in activeQuests)
			{
				if (quest != null && quest.completed)
				{
					SaveState.FinishQuest(quest.questId);
				}
			}
			next = NextQuest();
		}

		activeQuests[slot] = next == null ? null : next.Copy();
		if (next != null)
		{
			if (next.area == string.Empty)
			{
				Save(next.counter, 0);
			}
			else
			{
				SaveState.questSaveStrings[next.Key] = 0;
				SaveState.SaveQuestSaveStrings();
			}
		}
		Save("ActiveQuest" + slot, next == null ? -1 : next.questId);
	}

	static Quest NextQuest()
	{
		foreach (Quest quest in quests)
		{
			if (SaveState.finishedQuests.ContainsKey(quest.questId.ToString()) || !AreaOpen(quest.area))
			{
				continue;
			}
			if (!Array.Exists(activeQuests, a => a != null && (a.questId == quest.questId || (!a.completed && a.Key == quest.Key))))
			{
				return quest;
			}
		}
		return null;
	}

	static bool AreaOpen(string area)
	{
		if (area == string.Empty)
		{
			return true;
		}
		int index = (int)Enum.Parse(typeof(Quest.QuestLevel), area);
		return index == (int)Quest.QuestLevel.CrowsLanding || Saved("Unlocked" + areaSaveNames[index]) != 0f;
	}

	static int Progress(Quest quest)
	{
		if (quest.area == string.Empty)
		{
			return Mathf.FloorToInt(Saved(quest.counter));
		}
		return SaveState.questSaveStrings[quest.Key];
	}

	// SaveState's quest counters, slots and flags are static properties of type int, float or
	// bool; these read and write one by name.
	static float Saved(string property)
	{
		return Convert.ToSingle(typeof(SaveState).GetProperty(property).GetValue(null, null));
	}

	static void Save(string property, float value)
	{
		PropertyInfo info = typeof(SaveState).GetProperty(property);
		info.SetValue(null, Convert.ChangeType(value, info.PropertyType), null);
	}
}
