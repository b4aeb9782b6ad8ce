/*
 * Holds the game's saved progress in static members of a MonoBehaviour: settings, map flags, quest
 * counters, statistics, currencies and equipment ownership, each stored in P31Prefs under its own
 * string key. Initialize loads the cached fields and saved hash tables, rebuilds the quest counter
 * dictionary, loads localization text (which sets region), parses the region's inventory CSV into
 * per-slot equipment lists, then starts QuestManager and a persistent InfGameCenter object. Cached
 * properties return the in-memory field and write to P31Prefs on every set, so they read defaults
 * until Initialize has run; the uncached ones read P31Prefs on each access. Equipment entries look
 * up ownership, durability and counts by uniqueName in shared static tables, and the static buy,
 * consume and update methods save each changed table whole.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

/// <summary>
/// Every member is static, so the state is shared by the whole process no matter how many instances
/// of this component exist.
/// </summary>
public class SaveState : MonoBehaviour {

    /// <summary>
    /// Set on the first Initialize call so that later calls return at once; nothing in this class
    /// resets it.
    /// </summary>
    static bool initialized = false;

    /// <summary>
    /// Backing field for Gold, like gems and statues below. Writing the public field directly
    /// changes only memory; the P31Prefs write happens only in the property setter.
    /// </summary>
    static public int gold;
    static public int gems;
    static public int statues;
    /// <summary>
    /// Metal counts, loaded in Initialize and saved through the matching properties under the keys
    /// Iron, Copper, Bronze, Silver, Platinum and Obsidian.
    /// </summary>
    static int iron;
    static int copper;
    static int bronze;
    static int silver;
    static int platinum;
    static int obsidian;

    static Dictionary<string, int> lu;
    
    /// <summary>
    /// Per-slot equipment catalogues filled by LoadInventoryFromCsv: sword rows go to weapons, and
    /// armor, helm, shield and familiar rows go to their own lists. Entries are only ever appended.
    /// </summary>
    public static List<EquipmentIndexItem>weapons = new List<EquipmentIndexItem>();
    public static List<EquipmentIndexItem>axes = new List<EquipmentIndexItem>();
    public static List<EquipmentIndexItem>armors = new List<EquipmentIndexItem>();
    public static List<EquipmentIndexItem>helms = new List<EquipmentIndexItem>();
    public static List<EquipmentIndexItem>shoulders = new List<EquipmentIndexItem>();
    public static List<EquipmentIndexItem>shields = new List<EquipmentIndexItem>();
    public static List<EquipmentIndexItem>familiars = new List<EquipmentIndexItem>();

    /// <summary>
    /// Maps an item uniqueName to its ownership value. BuyItem writes 0 or the purchase type,
    /// LoadInventoryFromCsv raises flagged rows to 2, and ConsumeItem removes the key. It is loaded
    /// from the Inventory key in Initialize.
    /// </summary>
    static Hashtable inventory = new Hashtable();
    /// <summary>
    /// Names that SeenItem has already reported, each mapped to true and saved under
    /// InventoryNewChecked so the report is not repeated after a restart.
    /// </summary>
    static Hashtable inventoryNewChecked = new Hashtable();

    /// <summary>
    /// Maps an item name to a count that NewBuyItem increments. LoadInventoryFromCsv seeds each row
    /// with -1 or 0, and the table is saved under NewInventory.
    /// </summary>
    public static Hashtable newInventory = new Hashtable();
    /// <summary>
    /// Maps an item name to its durability. BuyItem sets it to 100 times the purchase type and
    /// DamageEquipment lowers it; the table is saved under InventoryWithDurability.
    /// </summary>
    public static Hashtable inventoryWithDurability = new Hashtable();

	/// <summary>
	/// Maps a localization key to its text. LoadLocalizationText fills it and turns (nl) into a
	/// newline.
	/// </summary>
	public static Dictionary<string, string>txt = new Dictionary<string, string>();
	/// <summary>
	/// Set by Initialize from LoadLocalizationText. LoadInventoryFromCsv builds its resource name
	/// from it, so the language must load first.
	/// </summary>
	public static string region = "en";
	public static bool isLowEndDevice = false;

    #region settings
	/// <summary>
	/// Cached flag, loaded in Initialize with enabled (1) as the default. The glyph flag below
	/// works the same way.
	/// </summary>
	static bool bloodEnabled;
    public static bool BloodEnabled {
        get {
			return bloodEnabled;
		}

        set {
            // The assignment inside the condition updates the cache first, then the resulting bool
            // is written to P31Prefs as 1 or 0.
            P31Prefs.SetInt("BloodEnabled", (bloodEnabled = value) ? 1 : 0);
        }
    }
	
	
	static bool glyphEnabled;
	public static bool GlyphEnabled {
		get {
			return glyphEnabled;
		}
		
		set {
			P31Prefs.SetInt("GlyphEnabled", (glyphEnabled = value) ? 1 : 0);
		}
	}
	
    /// <summary>
    /// Unlike the cached flags, this reads P31Prefs on every access, so it gives the stored value
    /// even before Initialize runs. The other tutorial flags work the same way.
    /// </summary>
    public static bool SeenMenuTutorial {
        get {
            return P31Prefs.GetInt("SeenMenuTutorial", 0) == 1;
        }

        set {
            P31Prefs.SetInt("SeenMenuTutorial", value ? 1 : 0);
        }
    }

	/// <summary>
	/// Not written to P31Prefs in this class, so it starts false on each launch.
	/// </summary>
	public static bool poppedMenuTutorial = false;

    public static bool SeenEquipmentTutorial {
        get {
            return P31Prefs.GetInt("SeenEquipmentTutorial", 0) == 1;
        }

        set {
            P31Prefs.SetInt("SeenEquipmentTutorial", value ? 1 : 0);
        }
    }

    public static bool SeenGameTutorial {
        get {
            return P31Prefs.GetInt("SeenGameTutorial", 0) == 1;
        }

        set {
            P31Prefs.SetInt("SeenGameTutorial", value ? 1 : 0);
        }
    }

    #endregion

    #region unlock maps
    /// <summary>
    /// Each map has three cached flags (unlocked, unveiled, caravan) and a longest-distance value.
    /// All are loaded in Initialize with 0 read as false, and the getters return the cache, so they
    /// read false until Initialize has run.
    /// </summary>
    static bool unlockedBurningSands;
    public static bool UnlockedBurningSands {
        get {
            return unlockedBurningSands;
        }
        
        set {
            P31Prefs.SetInt("UnlockedBurningSands", (unlockedBurningSands = value) ? 1 : 0);
        }
    }
	static bool unveiledBurningSands;
    public static bool UnveiledBurningSands {
        get {
            return unveiledBurningSands;
        }
        
        set {
            P31Prefs.SetInt("UnveiledBurningSands", (unveiledBurningSands = value) ? 1 : 0);
        }
    }
	static bool caravanBurningSands;
	public static bool CaravanBurningSands {
		get {
			return caravanBurningSands;
		}
		
		set {
			P31Prefs.SetInt("CaravanBurningSands", (caravanBurningSands = value) ? 1 : 0);
		}
	}

    static bool unlockedFrostWind;
    public static bool UnlockedFrostWind {
        get {
            return unlockedFrostWind;
        }
        
        set {
            P31Prefs.SetInt("UnlockedFrostWind", (unlockedFrostWind = value) ? 1 : 0);
        }
    }
	static bool unveiledFrostWind;
    public static bool UnveiledFrostWind {
        get {
            return unveiledFrostWind;
        }
        
        set {
            P31Prefs.SetInt("UnveiledFrostWind", (unveiledFrostWind = value) ? 1 : 0);
        }
    }
	static bool caravanFrostWind;
	public static bool CaravanFrostWind {
		get {
			return caravanFrostWind;
		}
		
		set {
			P31Prefs.SetInt("CaravanFrostWind", (caravanFrostWind = value) ? 1 : 0);
		}
	}

    static bool unlockedTitanSpine;
    public static bool UnlockedTitanSpine {
        get {
            return unlockedTitanSpine;
        }
        
        set {
            P31Prefs.SetInt("UnlockedTitanSpine", (unlockedTitanSpine = value) ? 1 : 0);
        }
    }
	
	static bool unveiledTitanSpine;
    public static bool UnveiledTitanSpine {
        get {
            return unveiledTitanSpine;
        }
        
        set {
            P31Prefs.SetInt("UnveiledTitanSpine", (unveiledTitanSpine = value) ? 1 : 0);
        }
    }
	static bool caravanTitanSpine;
	public static bool CaravanTitanSpine {
		get {
			return caravanTitanSpine;
		}
		
		set {
			P31Prefs.SetInt("CaravanTitanSpine", (caravanTitanSpine = value) ? 1 : 0);
		}
	}

    static bool unlockedDragonHold;
    public static bool UnlockedDragonHold {
        get {
            return unlockedDragonHold;
        }
        
        set {
            P31Prefs.SetInt("UnlockedDragonHold", (unlockedDragonHold = value) ? 1 : 0);
        }
    }
	static bool unveiledDragonHold;
    public static bool UnveiledDragonHold {
        get {
            return unveiledDragonHold;
        }
        
        set {
            P31Prefs.SetInt("UnveiledDragonHold", (unveiledDragonHold = value) ? 1 : 0);
        }
    }
	static bool caravanDragonHold;
	public static bool CaravanDragonHold {
		get {
			return caravanDragonHold;
		}
		
		set {
			P31Prefs.SetInt("CaravanDragonHold", (caravanDragonHold = value) ? 1 : 0);
		}
	}
	
	static bool unlockedHavenWood;
    public static bool UnlockedHavenWood {
        get {
            return unlockedHavenWood;
        }

        set {
            P31Prefs.SetInt("UnlockedHavenWood", (unlockedHavenWood = value) ? 1 : 0);
        }
    }
	static bool unveiledHavenWood;
    public static bool UnveiledHavenWood {
        get {
            return unveiledHavenWood;
        }
        
        set {
            P31Prefs.SetInt("UnveiledHavenWood", (unveiledHavenWood = value) ? 1 : 0);
        }
    }
	static bool caravanHavenWood;
	public static bool CaravanHavenWood {
		get {
			return caravanHavenWood;
		}
		
		set {
			P31Prefs.SetInt("CaravanHavenWood", (caravanHavenWood = value) ? 1 : 0);
		}
	}
	
	static bool unlockedHellBog;
    public static bool UnlockedHellBog {
        get {
            return unlockedHellBog;
        }

        set {
            P31Prefs.SetInt("UnlockedHellBog", (unlockedHellBog = value) ? 1 : 0);
        }
    }
	static bool unveiledHellBog;
    public static bool UnveiledHellBog {
        get {
            return unveiledHellBog;
        }
        
        set {
            P31Prefs.SetInt("UnveiledHellBog", (unveiledHellBog = value) ? 1 : 0);
        }
    }
	static bool caravanHellBog;
	public static bool CaravanHellBog {
		get {
			return caravanHellBog;
		}
		
		set {
			P31Prefs.SetInt("CaravanHellBog", (caravanHellBog = value) ? 1 : 0);
		}
	}

    static bool unlockedKrakenReach;
    public static bool UnlockedKrakenReach {
        get {
            return unlockedKrakenReach;
        }

        set {
            P31Prefs.SetInt("UnlockedKrakenReach", (unlockedKrakenReach = value) ? 1 : 0);
        }
    }
	static bool unveiledKrakenReach;
    public static bool UnveiledKrakenReach {
        get {
            return unveiledKrakenReach;
        }
        
        set {
            P31Prefs.SetInt("UnveiledKrakenReach", (unveiledKrakenReach = value) ? 1 : 0);
        }
    }
	static bool caravanKrakenReach;
	public static bool CaravanKrakenReach {
		get {
			return caravanKrakenReach;
		}
		
		set {
			P31Prefs.SetInt("CaravanKrakenReach", (caravanKrakenReach = value) ? 1 : 0);
		}
	}

    static bool unlockedKingTomb;
    public static bool UnlockedKingTomb {
        get {
            return unlockedKingTomb;
        }

        set {
            P31Prefs.SetInt("UnlockedKingTomb", (unlockedKingTomb = value) ? 1 : 0);
        }
    }
	static bool unveiledKingTomb;
    public static bool UnveiledKingTomb {
        get {
            return unveiledKingTomb;
        }
        
        set {
            P31Prefs.SetInt("UnveiledKingTomb", (unveiledKingTomb = value) ? 1 : 0);
        }
    }
	static bool caravanKingTomb;
	public static bool CaravanKingTomb {
		get {
			return caravanKingTomb;
		}
		
		set {
			P31Prefs.SetInt("CaravanKingTomb", (caravanKingTomb = value) ? 1 : 0);
		}
	}

	/// <summary>
	/// Read straight from P31Prefs each time and never cached. It is stored under its own key,
	/// separate from the per-map caravan flags.
	/// </summary>
	public static bool CaravanAllMaps {
		get {
			return P31Prefs.GetInt("CaravanAllMaps", 0) == 1;
		}
		
		set {
			P31Prefs.SetInt("CaravanAllMaps", value ? 1 : 0);
		}
	}

    #endregion

    #region Quests

    /// <summary>
    /// Read and written straight through P31Prefs, with -2 passed as the default when nothing is
    /// stored. The three quest slots use independent keys.
    /// </summary>
    public static int ActiveQuest0 {
        get {
            return P31Prefs.GetInt("ActiveQuest0", -2);
        }

        set {
            P31Prefs.SetInt("ActiveQuest0", value);
        }
    }

    public static int ActiveQuest1 {
        get {
            return P31Prefs.GetInt("ActiveQuest1", -2);
        }

        set {
            P31Prefs.SetInt("ActiveQuest1", value);
        }
    }

    public static int ActiveQuest2 {
        get {
            return P31Prefs.GetInt("ActiveQuest2", -2);
        }

        set {
            P31Prefs.SetInt("ActiveQuest2", value);
        }
    }

	/// <summary>
	/// Maps a quest id, stored as a string, to 1. FinishQuest fills it, and Initialize loads it
	/// from FinishedQuests.
	/// </summary>
	public static Hashtable finishedQuests = new Hashtable();

    // Number of quests completed in the entire game.
    public static int QuestsCompleted {
        get {
            return P31Prefs.GetInt("QuestsCompleted", 0);
        }
        set {
            P31Prefs.SetInt("QuestsCompleted", value);
        }
    }

    // Number of crosses collected in the entire game.
    public static int CrossesCollected {
        get {
            return P31Prefs.GetInt("CrossesCollected", 0);
        }
        set {
            P31Prefs.SetInt("CrossesCollected", value);

            // After storing, the count is read back and LevelLoop goes up by one when the count is
            // a whole multiple of QuestManager.totalCrossesInGame. With a total of 10, setting 20
            // adds a loop and setting 21 does not. Every set to such a multiple adds a loop,
            // including 0 or the same value set again.
            if (P31Prefs.GetInt("CrossesCollected", 0) % QuestManager.totalCrossesInGame == 0) {
                LevelLoop++;
            }
        }
    }

    // Repeat loop the game number.
    public static int LevelLoop {
        get {
            // Defaults to 1 when nothing is stored, so the first pass through the game counts as
            // loop 1.
            return P31Prefs.GetInt("LevelLoop", 1);
        }
        set {
            P31Prefs.SetInt("LevelLoop", value);
        }
    }

    /// <summary>
    /// A counter cached in memory and saved under its own key on every set. It is separate from the
    /// per-level entries in questSaveStrings that share the ChestPickedUp prefix; the other
    /// PickedUp counters below follow the same pattern.
    /// </summary>
    static int chestPickedUp;
    public static int ChestPickedUp {
        get {
            return chestPickedUp;
        }

        set {
            P31Prefs.SetInt("ChestPickedUp", chestPickedUp = value);
        }
    }

    /// <summary>
    /// Each key is a counter name followed by a QuestManager.Quest.QuestLevel enum name, and each
    /// value is a count. It stays null until InitializeQuestSaveStrings runs.
    /// </summary>
    public static Dictionary<string, int> questSaveStrings;

    /// <summary>
    /// If the saved table is missing or lacks any counter-plus-level key, every such key is reset
    /// to 0 and saved. Otherwise every saved entry is copied in as an int.
    /// </summary>
    public static void InitializeQuestSaveStrings() {
        // A new dictionary on every call, so both branches fill an empty table and Add never meets
        // an entry from an earlier call.
        questSaveStrings = new Dictionary<string, int>();
        
        // Adding a name here leaves existing saves without the new keys. The next start then
        // recreates the table and resets every stored counter to 0.
        var counterNames = new string[] {
            "ChestPickedUp",
            "AmphoraPickedUp",
            "PursePickedUp",
            "CrowPickedUp",
            "LifePotionPickedUp",
            "RagePotionPickedUp",
            "MetersWalked",
            "TimesEnteredBloodRage",
            "ArrowHailsSurvived"
        };

        // A null result is treated the same as a table with keys missing.
        var savedStrings = P31Prefs.getDictionary("QuestSaveStrings");
        var needToRecreate = false;
        
        // If hash not gotten, create.
        if (savedStrings == null) {
            needToRecreate = true;
        } else {

            // If keys changed, create.
            foreach (var counterName in counterNames) {
                // Keys are built by plain concatenation: for a level named X, the chest key is
                // ChestPickedUpX.
                foreach (var level in Enum.GetNames(typeof(QuestManager.Quest.QuestLevel))) {
                    if (!savedStrings.ContainsKey(counterName + level)) {
                        Debug.Log("Missing key '" + counterName + level + "'.  Need to recreate hashtable.");
                        needToRecreate = true;
                        // This leaves only the level loop; the outer loop continues, so at most
                        // one missing key per counter name gets logged.
                        break;
                    }
                }
            }
        }

        if (needToRecreate) {
            Debug.Log("Creating / recreating hashtable.");

            foreach (var counterName in counterNames) {
                foreach (var level in Enum.GetNames(typeof(QuestManager.Quest.QuestLevel))) {
                    // Every count starts at 0, and any values the old saved table held are
                    // discarded.
                    questSaveStrings.Add(counterName + level, 0);
                }
            }

            // Save hash table.
            SaveQuestSaveStrings();

        } else {

            Debug.Log("Refreshing questSaveString from hashtable.");
            foreach (string k in savedStrings.Keys) {
                // Values are parsed through ToString because the stored dictionary gives back
                // objects rather than ints. Keys that are saved but no longer listed in
                // counterNames are kept.
                questSaveStrings.Add(k, Int32.Parse(savedStrings[k].ToString()));
            }
        }
    }

    /// <summary>
    /// Copies questSaveStrings into a new Hashtable and stores it whole under QuestSaveStrings. It
    /// needs InitializeQuestSaveStrings to have created the dictionary first, since enumerating a
    /// null dictionary throws.
    /// </summary>
    public static void SaveQuestSaveStrings() {
        Debug.Log("SaveQuestSaveStrings()");
        Hashtable h = new Hashtable();
        foreach (string questString in questSaveStrings.Keys) {
            h.Add(questString, questSaveStrings[questString]);
        }

        P31Prefs.setDictionary("QuestSaveStrings", h);
    }

    static int amphoraPickedUp;
    public static int AmphoraPickedUp {
        get {
            return amphoraPickedUp;
        }

        set {
            P31Prefs.SetInt("AmphoraPickedUp", amphoraPickedUp = value);
        }
    }

    static int pursePickedUp;
    public static int PursePickedUp {
        get {
            return pursePickedUp;
        }

        set {
            P31Prefs.SetInt("PursePickedUp", pursePickedUp = value);
        }
    }

    static int crowPickedUp;
    public static int CrowPickedUp {
        get {
            return crowPickedUp;
        }

        set {
            P31Prefs.SetInt("CrowPickedUp", crowPickedUp = value);
        }
    }

    static int lifePickedUp;
    public static int LifePotionPickedUp {
        get {
            return lifePickedUp;
        }

        set {
            P31Prefs.SetInt("LifePotionPickedUp", lifePickedUp = value);
        }
    }

    static int ragePickedUp;
    public static int RagePotionPickedUp {
        get {
            return ragePickedUp;
        }

        set {
            P31Prefs.SetInt("RagePotionPickedUp", ragePickedUp = value);
        }
    }

    /// <summary>
    /// A float, unlike the other counters, and saved with SetFloat. TotalMetersWalked is a separate
    /// int with its own key.
    /// </summary>
    static float metersWalked;
    public static float MetersWalked {
        get {
            return metersWalked;
        }
        set {
            P31Prefs.SetFloat("MetersWalked", metersWalked = value);
        }
    }

    static int timesEnteredBloodRage;
    public static int TimesEnteredBloodRage {
        get {
            return timesEnteredBloodRage;
        }
        set {
            P31Prefs.SetInt("TimesEnteredBloodRage", timesEnteredBloodRage = value);
        }
    }

    static int arrowHailsSurvived;
    public static int ArrowHailsSurvived {
        get {
            return arrowHailsSurvived;
        }
        set {
            P31Prefs.SetInt("ArrowHailsSurvived", arrowHailsSurvived = value);
        }
    }

    #endregion

	#region Statistics
	/// <summary>
	/// Lifetime statistics, each a cached int loaded in Initialize and written through on every
	/// set. The setters store the given value as is; HighScore does not compare it against the old
	/// score.
	/// </summary>
	static int totalCrowsMurdered;
	public static int TotalCrowsMurdered {
		get {
			return totalCrowsMurdered;
		}
		set {
			P31Prefs.SetInt("TotalCrowsMurdered", totalCrowsMurdered = value);
		}
	}
	
	static int totalCoinsLooted;
	public static int TotalCoinsLooted {
		get {
			return totalCoinsLooted;
		}
		set {
			P31Prefs.SetInt("TotalCoinsLooted", totalCoinsLooted = value);
		}
	}

    static int totalMetersWalked;
     public static int TotalMetersWalked {
        get {
            return totalMetersWalked;
        }
        set {
            P31Prefs.SetInt("TotalMetersWalked", totalMetersWalked = value);
        }
    }
	
	static int highScore;
	public static int HighScore {
		get {
			return highScore;
		}
		set {
			P31Prefs.SetInt("HighScore", highScore = value);
		}
	}
	
	static int totalTimePlayed;
	public static int TotalTimePlayed {
		get {
			return totalTimePlayed;
		}
		set {
			P31Prefs.SetInt("TotalTimePlayed", totalTimePlayed = value);
		}
	}
	
	static int totalInvadersKilled;
	public static int TotalInvadersKilled {
		get {
			return totalInvadersKilled;
		}
		set {
			P31Prefs.SetInt("TotalInvadersKilled", totalInvadersKilled = value);
		}
	}
	
	static int totalPerfectSwipes;
	public static int TotalPerfectSwipes {
		get {
			return totalPerfectSwipes;
		}
		set {
			P31Prefs.SetInt("TotalPerfectSwipes", totalPerfectSwipes = value);
		}
	}

    static int totalHailsSurvived;
    /// <summary>
    /// Saved under the TotalHailsSurvived key, which is the key Initialize reads back.
    /// </summary>
    public static int TotalHailsSurivived {
        get {
            return totalHailsSurvived;
        }
        set {
            P31Prefs.SetInt("TotalHailsSurvived", totalHailsSurvived = value);
        }
    }
	
	#endregion
	
	#region character customization
    /// <summary>
    /// Equipped slots hold an int read from P31Prefs on each access, with a default of 0. Nothing
    /// here checks the value against the slot's list.
    /// </summary>
    public static int EquippedWeapon {
        get {
            return P31Prefs.GetInt("EquippedWeapon", 0);
        }

        set {
            P31Prefs.SetInt("EquippedWeapon", value);
        }
    }

    public static int EquippedArmor {
        get {
            return P31Prefs.GetInt("EquippedArmor", 0);
        }

        set {
            P31Prefs.SetInt("EquippedArmor", value);
        }
    }

    public static int EquippedHelm {
        get {
            return P31Prefs.GetInt("EquippedHelm", 0);
        }

        set {
            P31Prefs.SetInt("EquippedHelm", value);
        }
    }

    public static int EquippedShoulder {
        get {
            return P31Prefs.GetInt("EquippedShoulder", 0);
        }

        set {
            P31Prefs.SetInt("EquippedShoulder", value);
        }
    }
    
    public static int EquippedShield {
        get {
            return P31Prefs.GetInt("EquippedShield", 0);
        }
        
        set {
            P31Prefs.SetInt("EquippedShield", value);
        }
    }

    public static int EquippedFamiliar {
        get {
            return P31Prefs.GetInt("EquippedFamiliar", 0);
        }
        
        set {
            P31Prefs.SetInt("EquippedFamiliar", value);
        }
    }

	
	/// <summary>
	/// Defaults to 2 when unset and is read uncached on every access.
	/// </summary>
	public static int CapeColor {
		get {
			return P31Prefs.GetInt("CapeColor", 2);
		}
		
		set {
			P31Prefs.SetInt("CapeColor", value);
		}
	}
	
	/// <summary>
	/// Volumes default to 0.7 for music and 1 for sound, and the setters store any value without a
	/// range check.
	/// </summary>
	public static float MusicVolume {
		get {
			return P31Prefs.GetFloat("MusicVolume", .7f);
		}
		
		set {
			P31Prefs.SetFloat("MusicVolume", value);
		}
	}
	
	public static float SoundVolume {
		get {
			return P31Prefs.GetFloat("SoundVolume", 1f);
		}
		
		set {
			P31Prefs.SetFloat("SoundVolume", value);
		}
	}
	#endregion
	
	#region Distance references

    /// <summary>
    /// The per-map longest distances use the same cache-and-write-through pattern. Backing fields
    /// declared below their properties still start at 0, and Initialize overwrites them.
    /// </summary>
    static int crowsLandingLongestDistance = 0;
    public static int CrowsLandingLongestDistance {
        get {
            return crowsLandingLongestDistance;
        }
        set {
            P31Prefs.SetInt("CrowsLandingLongestDistance", crowsLandingLongestDistance = value);
        }
    }

    public static int BurningSandsLongestDistance {
        get {
            return burningSandsLongestDistance;
        }
        set {
            P31Prefs.SetInt("BurningSandsLongestDistance", burningSandsLongestDistance = value);
        }
    }
	
	static int burningSandsLongestDistance = 0;

    public static int FrostWindLongestDistance {
        get {
            return frostWindLongestDistance;
        }
        set {
            P31Prefs.SetInt("FrostWindLongestDistance", frostWindLongestDistance = value);
        }
    }
	
	static int frostWindLongestDistance = 0;

    public static int TitanSpineLongestDistance {
        get {
            return titanSpineLongestDistance;
        }
        set {
            P31Prefs.SetInt("TitanSpineLongestDistance", titanSpineLongestDistance = value);
        }
    }
	
	static int titanSpineLongestDistance = 0;

    public static int DragonHoldLongestDistance {
        get {
            return dragonHoldLongestDistance;
        }
        set {
            P31Prefs.SetInt("DragonHoldLongestDistance", dragonHoldLongestDistance = value);
        }
    }

    public static int HavenWoodLongestDistance {
        get {
            return havenWoodLongestDistance;
        }
        set {
            P31Prefs.SetInt("HavenWoodLongestDistance", havenWoodLongestDistance = value);
        }
    }

    public static int KrakenReachLongestDistance {
        get {
            return krakenReachLongestDistance;
        }
        set {
            P31Prefs.SetInt("KrakenReachLongestDistance", krakenReachLongestDistance = value);
        }
    }

    public static int KingTombLongestDistance {
        get {
            return kingTombLongestDistance;
        }
        set {
            P31Prefs.SetInt("KingTombLongestDistance", kingTombLongestDistance = value);
        }
    }

    public static int HellBogLongestDistance {
        get {
            return hellBogLongestDistance;
        }
        set {
            P31Prefs.SetInt("HellBogLongestDistance", hellBogLongestDistance = value);
        }
    }

	static int dragonHoldLongestDistance = 0;

    static int havenWoodLongestDistance = 0;

    static int krakenReachLongestDistance = 0;

    static int kingTombLongestDistance = 0;

    static int hellBogLongestDistance = 0;
	
	#endregion
	
	#region loot
	/// <summary>
	/// Currency properties update the static field and P31Prefs together. No bound is checked, so
	/// negative or wrapped values are stored as given.
	/// </summary>
	public static int Gold {
		get {
			return gold;
		}
		
		set {
			P31Prefs.SetInt("Gold", gold = value);
		}
	}
	
	public static int Gems {
		get {
			return gems;
		}
		set {
			P31Prefs.SetInt("Gems", gems = value);
		}
	}

	public static int Statues {
		get {
			return statues;
		}
		set {
			P31Prefs.SetInt("Statues", statues = value);
		}
	}	

    public static int Iron {
        get {
            return iron;
        }
        set {
            P31Prefs.SetInt("Iron", iron = value);
        }
    }

    public static int Copper {
        get {
            return copper;
        }
        set {
            P31Prefs.SetInt("Copper", copper = value);
        }
    }

    public static int Silver {
        get {
            return silver;
        }
        set {
            P31Prefs.SetInt("Silver", silver = value);
        }
    }

    public static int Bronze {
        get {
            return bronze;
        }
        set {
            P31Prefs.SetInt("Bronze", bronze = value);
        }
    }

    public static int Platinum {
        get {
            return platinum;
        }
        set {
            P31Prefs.SetInt("Platinum", platinum = value);
        }
    }

    public static int Obsidian {
        get {
            return obsidian;
        }
        set {
            P31Prefs.SetInt("Obsidian", obsidian = value);
        }
    }

	#endregion

	#region initialization

    /// <summary>
    /// Loads every cached field and saved table, then runs the dependent steps in a fixed order.
    /// After the first call it returns at once.
    /// </summary>
    static public void Initialize()
    {
		if (initialized) {
			return;
		}
		
		// The flag is set before any loading, so a call made while loading is under way returns at
		// once instead of loading a second time.
		initialized = true;

		// Completed quests.
		finishedQuests = P31Prefs.getDictionary("FinishedQuests");
		// A null result from P31Prefs is replaced with an empty Hashtable, here and for each table
		// below, so later lookups and writes need no null checks.
		if (finishedQuests == null) {
			finishedQuests = new Hashtable();
		}

		// Inventory
		inventory = P31Prefs.getDictionary("Inventory");
        inventoryWithDurability = P31Prefs.getDictionary("InventoryWithDurability");

        if(inventoryWithDurability == null)
        {
            inventoryWithDurability = new Hashtable();
        }

		if (inventory == null) {
			inventory = new Hashtable();
		}

		// Inventory New Unlocked Checked
		inventoryNewChecked = P31Prefs.getDictionary("InventoryNewChecked");
		if (inventoryNewChecked == null) {
			inventoryNewChecked = new Hashtable();
		}
		
        // New inventory
        newInventory = P31Prefs.getDictionary("NewInventory");
        if (newInventory == null) {
            newInventory = new Hashtable();
        }
        
        #region settings initialization
        // Blood and glyph default to enabled (1), while the map flags below default to 0.
        bloodEnabled = P31Prefs.GetInt("BloodEnabled", 1) == 1;
		
		glyphEnabled = P31Prefs.GetInt("GlyphEnabled", 1) == 1;
		
        #endregion settings initialization

        #region loot initialization
        gold = P31Prefs.GetInt("Gold", 0);
        gems = P31Prefs.GetInt("Gems", 0);
		statues = P31Prefs.GetInt("Statues", 0);

        crowsLandingLongestDistance = P31Prefs.GetInt("CrowsLandingLongestDistance", 0);

        unlockedBurningSands = P31Prefs.GetInt("UnlockedBurningSands", 0) == 1;
        unveiledBurningSands = P31Prefs.GetInt("UnveiledBurningSands", 0) == 1;
        caravanBurningSands = P31Prefs.GetInt("CaravanBurningSands", 0) == 1;
        burningSandsLongestDistance = P31Prefs.GetInt("BurningSandsLongestDistance", 0);
		
        unlockedFrostWind = P31Prefs.GetInt("UnlockedFrostWind", 0) == 1;
        unveiledFrostWind = P31Prefs.GetInt("UnveiledFrostWind", 0) == 1;
        caravanFrostWind = P31Prefs.GetInt("CaravanFrostWind", 0) == 1;
        frostWindLongestDistance = P31Prefs.GetInt("FrostWindLongestDistance", 0);
		
        unlockedTitanSpine = P31Prefs.GetInt("UnlockedTitanSpine", 0) == 1;
        unveiledTitanSpine = P31Prefs.GetInt("UnveiledTitanSpine", 0) == 1;
        caravanTitanSpine = P31Prefs.GetInt("CaravanTitanSpine", 0) == 1;
        titanSpineLongestDistance = P31Prefs.GetInt("TitanSpineLongestDistance", 0);
		
        unlockedDragonHold = P31Prefs.GetInt("UnlockedDragonHold", 0) == 1;
        unveiledDragonHold = P31Prefs.GetInt("UnveiledDragonHold", 0) == 1;
        caravanDragonHold = P31Prefs.GetInt("CaravanDragonHold", 0) == 1;
        dragonHoldLongestDistance = P31Prefs.GetInt("DragonHoldLongestDistance", 0);
		
        unlockedHavenWood = P31Prefs.GetInt("UnlockedHavenWood", 0) == 1;
        unveiledHavenWood = P31Prefs.GetInt("UnveiledHavenWood", 0) == 1;
        caravanHavenWood = P31Prefs.GetInt("CaravanHavenWood", 0) == 1;
        havenWoodLongestDistance = P31Prefs.GetInt("HavenWoodLongestDistance", 0);

        unlockedKrakenReach = P31Prefs.GetInt("UnlockedKrakenReach", 0) == 1;
        unveiledKrakenReach = P31Prefs.GetInt("UnveiledKrakenReach", 0) == 1;
        caravanKrakenReach = P31Prefs.GetInt("CaravanKrakenReach", 0) == 1;
        krakenReachLongestDistance = P31Prefs.GetInt("KrakenReachLongestDistance", 0);

        unlockedKingTomb = P31Prefs.GetInt("UnlockedKingTomb", 0) == 1;
        unveiledKingTomb = P31Prefs.GetInt("UnveiledKingTomb", 0) == 1;
        caravanKingTomb = P31Prefs.GetInt("CaravanKingTomb", 0) == 1;
        kingTombLongestDistance = P31Prefs.GetInt("KingTombLongestDistance", 0);

        unlockedHellBog = P31Prefs.GetInt("UnlockedHellBog", 0) == 1;
        unveiledHellBog = P31Prefs.GetInt("UnveiledHellBog", 0) == 1;
        caravanHellBog = P31Prefs.GetInt("CaravanHellBog", 0) == 1;
        hellBogLongestDistance = P31Prefs.GetInt("HellBogLongestDistance", 0);

        chestPickedUp = P31Prefs.GetInt("ChestPickedUp", 0);
        amphoraPickedUp = P31Prefs.GetInt("AmphoraPickedUp", 0);
        pursePickedUp = P31Prefs.GetInt("PursePickedUp", 0);
        crowPickedUp = P31Prefs.GetInt("CrowPickedUp", 0);
        lifePickedUp = P31Prefs.GetInt("LifePotionPickedUp", 0);
        ragePickedUp = P31Prefs.GetInt("RagePotionPickedUp", 0);

        metersWalked = P31Prefs.GetFloat("MetersWalked", 0);
        timesEnteredBloodRage = P31Prefs.GetInt("TimesEnteredBloodRage", 0);
        arrowHailsSurvived = P31Prefs.GetInt("ArrowHailsSurvived", 0);

		totalCrowsMurdered = P31Prefs.GetInt("TotalCrowsMurdered", 0);
		totalCoinsLooted = P31Prefs.GetInt("TotalCoinsLooted", 0);
        totalMetersWalked = P31Prefs.GetInt("TotalMetersWalked", 0);
		highScore = P31Prefs.GetInt("HighScore", 0);
		totalTimePlayed = P31Prefs.GetInt("TotalTimePlayed", 0);
		totalInvadersKilled = P31Prefs.GetInt("TotalInvadersKilled", 0);
		totalPerfectSwipes = P31Prefs.GetInt("TotalPerfectSwipes", 0);

        totalHailsSurvived = P31Prefs.GetInt("TotalHailsSurvived", 0);

        iron = P31Prefs.GetInt("Iron", 0);
        silver = P31Prefs.GetInt("Silver", 0);
        bronze = P31Prefs.GetInt("Bronze", 0);
        obsidian = P31Prefs.GetInt("Obsidian", 0);
        platinum = P31Prefs.GetInt("Platinum", 0);
        copper = P31Prefs.GetInt("Copper", 0);
		
        // The steps from here on depend on their order. The language load sets region, which
        // LoadInventoryFromCsv uses to name its resource. The inventory load in turn needs
        // inventory and newInventory, which are loaded above.
        InitializeQuestSaveStrings();
        #endregion

        // Load language.
		region = LoadLocalizationText();

		// Load inventory.
		LoadInventoryFromCsv();
		
		// Runs after the quest counters, the localization text and the equipment lists are loaded.
		QuestManager.Init();
		
        // Creates an object named InfGameCenter that DontDestroyOnLoad keeps across scene loads,
        // then starts its component. The initialized guard means this happens once per launch.
        GameObject InfGameCenterObject = new GameObject();
        DontDestroyOnLoad(InfGameCenterObject);
        InfGameCenterObject.name = "InfGameCenter";
        InfGameCenterObject.AddComponent<InfGameCenter>();
        // AddComponent already returns the component; GetComponent fetches that same component so
        // Initialize can be called on it.
        InfGameCenterObject.GetComponent<InfGameCenter>().Initialize();
    }

    #endregion

    /// <summary>
    /// One catalogue entry built from a CSV row. Fixed data such as costs and level lives in
    /// fields, while ownership, durability and counts live in SaveState's shared tables keyed by
    /// uniqueName, so two entries with the same name share that state.
    /// </summary>
    public class EquipmentIndexItem
    {
        public bool haveItem;
        public string uniqueName;
        public string displayName;
        public string realFlavorText;
        public int requiredLevel; 
        /// <summary>
        /// Set by SeenItem for the current session only; the lasting record is inventoryNewChecked.
        /// </summary>
        public bool seenItem;
        public int goldCost;

        public int currentDurability;
        public int damagePerBattle;
        public int gemCost;
        /// <summary>
        /// Checked by SeenItem. The CSV load in this class does not set it, so it stays false
        /// unless set elsewhere.
        /// </summary>
        public bool owned;
        public string beastName;
        public float statBonus;
        public float timeSlowDuration;
        public bool permanent;
        public int ironCost;
        public int copperCost;
        public int bronzeCost;
        public int silverCost;
        public int platinumCost;
        public int obsidianCost;


        /// <summary>
        /// familiarType keeps the default dragon, the first enum member, unless
        /// LoadInventoryFromCsv finds a positive time slow duration.
        /// </summary>
        public enum FamiliarType { dragon, wraith };
        public FamiliarType familiarType;

        public EquipmentIndexItem(string s)
        {
            // The CSV loader sets uniqueName again right after construction, to the same value.
            uniqueName = s;
        }

        public override string ToString()
        {
            return (uniqueName + " " + haveItem);
        }

        /// <summary>
        /// Reads the ownership value from SaveState.inventory. A missing key gives null, which
        /// Convert.ToInt32 turns into 0. The setter changes memory only; BuyItem or ConsumeItem is
        /// what saves the table.
        /// </summary>
        public int ItemOwned
        {
            get
            {
                return Convert.ToInt32(SaveState.inventory[uniqueName]);
            }
            set
            {
                SaveState.inventory[uniqueName] = value;
            }
        }

        /// <summary>
        /// Same lookup on inventoryWithDurability, with a missing key read as 0. The setter alone
        /// does not save, so DamageEquipment saves through UpdateInventoryDurability.
        /// </summary>
        public int ItemDurability
        {
            get
            {
                return Convert.ToInt32(SaveState.inventoryWithDurability[uniqueName]);
            }
            set
            {
                SaveState.inventoryWithDurability[uniqueName] = value;
            }
        }

        


        /// <summary>
        /// Reads the count in newInventory, with a missing key read as 0. The table is saved only
        /// when NewBuyItem, NewSpendItems or LoadInventoryFromCsv stores it.
        /// </summary>
        public int TotalInInventory
        {
            get
            {
                return Convert.ToInt32(SaveState.newInventory[uniqueName]);
            }
            set
            {
                SaveState.newInventory[uniqueName] = value;
            }
        }

        /// <summary>
        /// Lowers durability by damagePerBattle, clamps it at 0 and saves it. For example, 100 with
        /// damage 30 gives 70, and 20 with damage 30 gives -10, clamped to 0. Values above 100,
        /// such as the 200 that purchase type 2 gives, are left unchanged.
        /// </summary>
        public void DamageEquipment()
        {
           
            if (ItemDurability <= 100)
            {
                ItemDurability -= damagePerBattle;

            }

            if (ItemDurability < 0)
            {
                ItemDurability = 0;
            }

            // Saves the whole durability table to P31Prefs, even when the value did not change.
            SaveState.UpdateInventoryDurability(uniqueName, ItemDurability);
           
        }

    }

    /// <summary>
    /// Sets the item's ownership to purchaseType and its durability to 100 times that, then saves
    /// both tables. Type 0 gives 0 durability and type 2 gives 200. Buying again overwrites the
    /// values rather than adding to them.
    /// </summary>
    static public void BuyItem(string item, int purchaseType)
    {
        inventory[item] = purchaseType;

        SaveState.UpdateInventoryDurability(item, (100 * purchaseType));
        P31Prefs.setDictionary("Inventory", inventory);
    }

    /// <summary>
    /// Removes the ownership entry entirely, so ItemOwned then reads 0 and InventoryContains
    /// returns false. The durability and newInventory entries stay, and an absent item leaves
    /// everything unchanged.
    /// </summary>
    static public void ConsumeItem(string item)
    {
        if (InventoryContains(item))
        {
            inventory.Remove(item);
            P31Prefs.setDictionary("Inventory", inventory);
        }
    }

    static public bool InventoryContains(string item)
    {
        return inventory.Contains(item);
    }

    /// <summary>
    /// Adds one to the item's count and saves the table. A missing entry counts as 0, so the result
    /// is 1, and a -1 seeded by LoadInventoryFromCsv becomes 0.
    /// </summary>
    static public void NewBuyItem(string item)
    {
        int newAmount = Convert.ToInt32(newInventory[item]);
        Debug.Log(newAmount);
        newAmount++;
        newInventory[item] = newAmount;

        P31Prefs.setDictionary("NewInventory", newInventory);
    }

    /// <summary>
    /// Stores the durability in memory and then saves the table whole, overwriting any earlier
    /// value for that name.
    /// </summary>
    static public void UpdateInventoryDurability(string name, int durability, bool permanent = false)
    {
        inventoryWithDurability[name] = durability;

        P31Prefs.setDictionary("InventoryWithDurability", inventoryWithDurability);
    }

    /// <summary>
    /// Only saves newInventory. Callers change the counts first, for example through
    /// TotalInInventory, and then call this to make them last.
    /// </summary>
    static public void NewSpendItems()
    {
        P31Prefs.setDictionary("NewInventory", newInventory);
    }

    /// <summary>
    /// Returns false once for an item that has newly become available: not flagged this session,
    /// not recorded before, level reached, not owned and ownership 0. That call records the name
    /// and saves it, so every later call returns true, even after a restart. Below the required
    /// level nothing is recorded, so a false can still come later.
    /// </summary>
    static public bool SeenItem(EquipmentIndexItem item)
    {
        if (!item.seenItem && !inventoryNewChecked.ContainsKey(item.uniqueName) && QuestManager.CurrentPlayerLevel >= item.requiredLevel && !item.owned && item.ItemOwned == 0)
        {
            item.seenItem = true;
            inventoryNewChecked[item.uniqueName] = true;
            P31Prefs.setDictionary("InventoryNewChecked", inventoryNewChecked);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Keys are the id as text, so 7 becomes "7", and lookups must use the string form too.
    /// Finishing the same quest twice only rewrites 1.
    /// </summary>
    static public void FinishQuest(int questId)
    {
        finishedQuests[questId.ToString()] = 1;
        P31Prefs.setDictionary("FinishedQuests", finishedQuests);
    }

    /// <summary>
    /// Parses the region's inventory CSV into the slot lists and makes sure each item has entries
    /// in inventory and newInventory. Each row after the header is split on commas, so no field may
    /// contain a comma, and (nl) in text becomes a newline. Rows of any other type fall through the
    /// switch unused.
    /// </summary>
    static public void LoadInventoryFromCsv()
    {
        // Resources.Load gives null for a missing resource and the cast gives null for a non-text
        // one; either way, reading text below throws.
        TextAsset textAsset = Resources.Load("inventory_" + region) as TextAsset;
        StringReader stringReader = new StringReader(textAsset.text);
        string lineString;
        // noNewInventorySaved is true only when no new-item table was saved, as on a first run.
        bool noNewInventorySaved = (newInventory.Count == 0);

        // Discards the header row.
        stringReader.ReadLine ();
        while ((lineString = stringReader.ReadLine ()) != null){
            
            string[] stringArray = lineString.Split(',');

            // A row shorter than its type needs throws IndexOutOfRangeException, and a malformed
            // number throws FormatException, stopping the load part way.
            switch (stringArray[1])
            {
                // Equipment row layout: 0 name, 1 type, 2 gold cost, 3 flag, 4 required level, 5
                // stat bonus, 6 gem cost, 7 damage per battle, 8 display name, 9 flavour text, and
                // 10 to 15 the copper, bronze, iron, silver, platinum and obsidian costs.
                case "sword":
                    weapons.Add(new EquipmentIndexItem(stringArray[0]));
                    weapons[weapons.Count - 1].uniqueName = stringArray[0];

                    // The first time a name appears, it is registered with ownership 0 and
                    // durability 0.
                    if (!InventoryContains(weapons[weapons.Count - 1].uniqueName))
                        SaveState.BuyItem(weapons[weapons.Count - 1].uniqueName, 0);

                    // After the step above the name is always present, so this test reduces to
                    // ownership 0. A 1 in column 3 then raises the ownership to 2 with 200
                    // durability, while an item already owned keeps its value.
                    if (!SaveState.InventoryContains(weapons[weapons.Count - 1].uniqueName) || weapons[weapons.Count - 1].ItemOwned == 0)
                    {
                        if (Int32.Parse(stringArray[3]) == 1)
                            SaveState.BuyItem(weapons[weapons.Count - 1].uniqueName, 2);
                    }
                    weapons[weapons.Count - 1].goldCost = Int32.Parse(stringArray[2]);

                    // noNewInventorySaved was captured before the loop, so on a first run every
                    // row calls Add, and a name repeated in the file throws because Hashtable.Add
                    // rejects an existing key. On later runs only names missing from the save are
                    // added. New entries get -1 when column 3 is 1, otherwise 0.
                    if (noNewInventorySaved || !newInventory.ContainsKey(stringArray[0]))
                        newInventory.Add(stringArray[0],(Int32.Parse(stringArray[3]) == 1) ? -1 : 0);

                    weapons[weapons.Count - 1].requiredLevel = Int32.Parse(stringArray[4]);
                    weapons[weapons.Count - 1].statBonus = float.Parse(stringArray[5]);
                    weapons[weapons.Count - 1].gemCost = Int32.Parse(stringArray[6]);
                    weapons[weapons.Count - 1].displayName = stringArray[8];
                    weapons[weapons.Count - 1].damagePerBattle = Int32.Parse(stringArray[7]);
                    weapons[weapons.Count - 1].realFlavorText = stringArray[9].Replace("(nl)", "\n");
                    weapons[weapons.Count -1].copperCost = Int32.Parse(stringArray[10]);
                    weapons[weapons.Count -1].bronzeCost = Int32.Parse(stringArray[11]);
                    weapons[weapons.Count -1].ironCost = Int32.Parse(stringArray[12]);
                    weapons[weapons.Count -1].silverCost = Int32.Parse(stringArray[13]);
                    weapons[weapons.Count -1].platinumCost = Int32.Parse(stringArray[14]);
                    weapons[weapons.Count -1].obsidianCost = Int32.Parse(stringArray[15]);
                    break;
                // Same steps as the sword case, plus the armor-only durability step below.
                case "armor":
                    armors.Add(new EquipmentIndexItem(stringArray[0]));
                    armors[armors.Count - 1].uniqueName = stringArray[0];

                    if (!InventoryContains(armors[armors.Count - 1].uniqueName))
                        SaveState.BuyItem(armors[armors.Count - 1].uniqueName, 0);

                    if (!SaveState.InventoryContains(armors[armors.Count - 1].uniqueName) || armors[armors.Count - 1].ItemOwned == 0)
                    {
                        if (Int32.Parse(stringArray[3]) == 1)
                            SaveState.BuyItem(armors[armors.Count - 1].uniqueName, 2);
                    }

                    armors[armors.Count - 1].goldCost = Int32.Parse(stringArray[2]);

                    if (noNewInventorySaved || !newInventory.ContainsKey(stringArray[0]))
                        newInventory.Add(stringArray[0],(Int32.Parse(stringArray[3]) == 1) ? -1 : 0);

                    armors[armors.Count - 1].requiredLevel = Int32.Parse(stringArray[4]);
                    armors[armors.Count - 1].statBonus = float.Parse(stringArray[5]);
                    armors[armors.Count - 1].gemCost = Int32.Parse(stringArray[6]);
                    armors[armors.Count - 1].displayName = stringArray[8];
                    armors[armors.Count - 1].damagePerBattle = Int32.Parse(stringArray[7]);
                    armors[armors.Count - 1].realFlavorText = stringArray[9].Replace("(nl)", "\n");
                    // Every load sets armor with ownership 2 to 200 durability and saves it,
                    // replacing whatever durability was stored.
                    if (armors[armors.Count - 1].ItemOwned == 2)
                    {
                        // The property set and the call below store the same value; only the call
                        // also saves the table.
                        armors[armors.Count - 1].ItemDurability = 200;
                        SaveState.UpdateInventoryDurability(stringArray[0], 200);
                    }
                    armors[armors.Count -1].copperCost = Int32.Parse(stringArray[10]);
                    armors[armors.Count -1].bronzeCost = Int32.Parse(stringArray[11]);
                    armors[armors.Count -1].ironCost = Int32.Parse(stringArray[12]);
                    armors[armors.Count -1].silverCost = Int32.Parse(stringArray[13]);
                    armors[armors.Count -1].platinumCost = Int32.Parse(stringArray[14]);
                    armors[armors.Count -1].obsidianCost = Int32.Parse(stringArray[15]);
                    break;
                // Same steps and columns as the sword case.
                case "helm":
                    helms.Add(new EquipmentIndexItem(stringArray[0]));
                    helms[helms.Count - 1].uniqueName = stringArray[0];

                    if (!InventoryContains(helms[helms.Count - 1].uniqueName))
                        SaveState.BuyItem(helms[helms.Count - 1].uniqueName, 0);

                    if (!SaveState.InventoryContains(helms[helms.Count - 1].uniqueName) || helms[helms.Count - 1].ItemOwned == 0)
                    {
                        if (Int32.Parse(stringArray[3]) == 1)
                            SaveState.BuyItem(helms[helms.Count - 1].uniqueName, 2);
                    }

                    helms[helms.Count - 1].goldCost = Int32.Parse(stringArray[2]);

                    if (noNewInventorySaved || !newInventory.ContainsKey(stringArray[0]))
                        newInventory.Add(stringArray[0],(Int32.Parse(stringArray[3]) == 1) ? -1 : 0);

                    helms[helms.Count - 1].requiredLevel = Int32.Parse(stringArray[4]);
                    helms[helms.Count - 1].statBonus = float.Parse(stringArray[5]);
                    helms[helms.Count - 1].gemCost = Int32.Parse(stringArray[6]);
                    helms[helms.Count - 1].displayName = stringArray[8];
                    helms[helms.Count - 1].damagePerBattle = Int32.Parse(stringArray[7]);
                    helms[helms.Count - 1].realFlavorText = stringArray[9].Replace("(nl)", "\n");
                    helms[helms.Count -1].copperCost = Int32.Parse(stringArray[10]);
                    helms[helms.Count -1].bronzeCost = Int32.Parse(stringArray[11]);
                    helms[helms.Count -1].ironCost = Int32.Parse(stringArray[12]);
                    helms[helms.Count -1].silverCost = Int32.Parse(stringArray[13]);
                    helms[helms.Count -1].platinumCost = Int32.Parse(stringArray[14]);
                    helms[helms.Count -1].obsidianCost = Int32.Parse(stringArray[15]);
                    break;
                // Same columns as the sword case; damage is read before the display name, which
                // changes nothing.
                case "shield":
                    shields.Add(new EquipmentIndexItem(stringArray[0]));
                    shields[shields.Count - 1].uniqueName = stringArray[0];

                    if (!InventoryContains(shields[shields.Count - 1].uniqueName))
                        SaveState.BuyItem(shields[shields.Count - 1].uniqueName, 0);

                    if (!SaveState.InventoryContains(shields[shields.Count - 1].uniqueName) || shields[shields.Count - 1].ItemOwned == 0)
                    {
                        if (Int32.Parse(stringArray[3]) == 1)
                            SaveState.BuyItem(shields[shields.Count - 1].uniqueName, 2);
                    }

                    shields[shields.Count - 1].goldCost = Int32.Parse(stringArray[2]);

                    if (noNewInventorySaved || !newInventory.ContainsKey(stringArray[0]))
                        newInventory.Add(stringArray[0],(Int32.Parse(stringArray[3]) == 1) ? -1 : 0);

                    shields[shields.Count - 1].requiredLevel = Int32.Parse(stringArray[4]);
                    shields[shields.Count - 1].statBonus = float.Parse(stringArray[5]);
                    shields[shields.Count - 1].gemCost = Int32.Parse(stringArray[6]);
                    shields[shields.Count - 1].damagePerBattle = Int32.Parse(stringArray[7]);
                    shields[shields.Count - 1].displayName = stringArray[8];
                    shields[shields.Count - 1].realFlavorText = stringArray[9].Replace("(nl)", "\n");
                    shields[shields.Count -1].copperCost = Int32.Parse(stringArray[10]);
                    shields[shields.Count -1].bronzeCost = Int32.Parse(stringArray[11]);
                    shields[shields.Count -1].ironCost = Int32.Parse(stringArray[12]);
                    shields[shields.Count -1].silverCost = Int32.Parse(stringArray[13]);
                    shields[shields.Count -1].platinumCost = Int32.Parse(stringArray[14]);
                    shields[shields.Count -1].obsidianCost = Int32.Parse(stringArray[15]);
                    break;
            // Familiar rows match equipment rows up to column 8, then use 9 for the beast name, 10
            // for flavour text and 11 for time slow duration, with no metal costs.
            case "familiar":
                familiars.Add(new EquipmentIndexItem(stringArray[0]));
                familiars[familiars.Count - 1].uniqueName = stringArray[0];

                if (!InventoryContains(familiars[familiars.Count - 1].uniqueName))
                    BuyItem(familiars[familiars.Count - 1].uniqueName, 0);

                if (!InventoryContains(familiars[familiars.Count - 1].uniqueName) || familiars[familiars.Count - 1].ItemOwned == 0)
                {
                    if (Int32.Parse(stringArray[3]) == 1)
                        BuyItem(familiars[familiars.Count - 1].uniqueName, 2);
                }

                familiars[familiars.Count - 1].goldCost = Int32.Parse(stringArray[2]);

                if (noNewInventorySaved || !newInventory.ContainsKey(stringArray[0]))
                    newInventory.Add(stringArray[0],(Int32.Parse(stringArray[3]) == 1) ? -1 : 0);

                familiars[familiars.Count - 1].requiredLevel = Int32.Parse(stringArray[4]);
                familiars[familiars.Count - 1].statBonus = float.Parse(stringArray[5]);
                familiars[familiars.Count - 1].gemCost = Int32.Parse(stringArray[6]);
                familiars[familiars.Count - 1].damagePerBattle = Int32.Parse(stringArray[7]);
                familiars[familiars.Count - 1].displayName = stringArray[8];
                familiars[familiars.Count - 1].beastName = stringArray[9];
                familiars[familiars.Count - 1].realFlavorText = stringArray[10].Replace("(nl)", "\n");
                familiars[familiars.Count - 1].timeSlowDuration = float.Parse(stringArray[11]);

                // Any positive duration marks the familiar as a wraith; zero or a negative value
                // leaves the default dragon.
                if (familiars[familiars.Count - 1].timeSlowDuration > 0)
                {
                    familiars[familiars.Count - 1].familiarType = EquipmentIndexItem.FamiliarType.wraith;
                }

                    break;
            }
        }
        // Saves newInventory once after all rows, including the entries seeded above.
        P31Prefs.setDictionary("NewInventory", newInventory);
    }

	/// <summary>
	/// Reads the language code, loads the matching localization_ resource and adds each key|text
	/// line to txt. It returns the code, which Initialize stores in region.
	/// </summary>
	public static string LoadLocalizationText()
	{
		// Reads PlayerPrefs directly, not P31Prefs, with en as the default.
		string language = PlayerPrefs.GetString("language", "en");
		TextAsset textAsset = Resources.Load("localization_" + language) as TextAsset;
		
		StringReader stringReader = new StringReader(textAsset.text);
		string lineString;
		
		while ((lineString = stringReader.ReadLine()) != null)
		{
			// Blank lines and lines starting with * are skipped.
			if (lineString.Length == 0 || lineString[0] == '*')
			{
				continue;
			}
			
			// Only the first two parts are used, so text after a second | is dropped, and a line
			// without | throws IndexOutOfRangeException.
			string[] splitStringArray = lineString.Split('|');
			
			// Dictionary.Add throws on a repeated key, so keys must be unique in the file. txt is
			// not cleared first, so a second call throws on the first key it already holds.
			txt.Add(splitStringArray[0], splitStringArray[1].Replace("(nl)", "\n"));
		}
		
		return language;
	}

}
