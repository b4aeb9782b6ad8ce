using System;
using UnityEngine;

/// <summary>
/// Score, rage and counters of one run, kept in the level scene. The statics start over when the
/// level wakes this object; the score screen reads them after death.
/// </summary>
public class StatisticsManager : MonoBehaviour
{
	[Serializable]
	public class ScoreData
	{
		public int normalSwipeBaseScore = 10;
		public int perfectSwipeBaseScore = 25;
		// Every swipesPerMultiplier swipes in a row raise the multiplier by one, up to
		// maxMultiplier; blood rage doubles it.
		public int swipesPerMultiplier = 5;
		public int maxMultiplier = 4;
		// A perfect swipe adds one rage and a good one takes one away; a full meter starts blood
		// rage, which drains by rageDrainPerSecond.
		public float rageToFill = 5f;
		public float rageDrainPerSecond = 0.5f;
	}

	/// <summary>
	/// Counters of the current wave and the two columns of the stats screen between waves.
	/// </summary>
	[Serializable]
	public class WaveStats
	{
		public int enemiesKilled;
		public int decentSwipes;
		public int perfectSwipes;
		public int arrowHailsSurivived;
		public string leftString = string.Empty;
		public string rightString = string.Empty;

		/// <summary>
		/// Builds the labels and returns the number of lines.
		/// </summary>
		public int LeftString(float goldBonusPerEnemy, float goldBonusPerArrowHail)
		{
			leftString = SaveState.txt["statKills"] + "\n" + SaveState.txt["statPerfect"] + "\n" + SaveState.txt["statGood"] + "\n" + SaveState.txt["statHails"] + "\n" + SaveState.txt["statGold"];
			return leftString.Split('\n').Length;
		}

		/// <summary>
		/// Builds the values, and pays the wave's gold bonus it shows (called once for each wave).
		/// </summary>
		public void RightString(float goldBonusPerEnemy, float goldBonusPerArrowHail)
		{
			int bonus = Mathf.RoundToInt(enemiesKilled * goldBonusPerEnemy + arrowHailsSurivived * goldBonusPerArrowHail);
			SaveState.Gold += bonus;
			SaveState.TotalCoinsLooted += bonus;
			goldLooted += bonus;
			rightString = enemiesKilled + "\n" + perfectSwipes + "\n" + decentSwipes + "\n" + arrowHailsSurivived + "\n+" + bonus;
		}

		public string GetLines(bool left, int count)
		{
			string[] lines = (left ? leftString : rightString).Split('\n');
			return string.Join("\n", lines, 0, Mathf.Min(count, lines.Length));
		}

		/// <summary>
		/// Clears the counters for the next wave; the built columns stay for GetLines.
		/// </summary>
		public void Reset()
		{
			enemiesKilled = 0;
			decentSwipes = 0;
			perfectSwipes = 0;
			arrowHailsSurivived = 0;
		}
	}

	public static WaveManager waveManager;
	public static StatisticsManager statisticsManager;

	public static int score;
	public static int enemiesDefeated;
	public static int enemiesDefeatedNoDamage;
	public static int enemiesDefeatedNoRage;
	public static int wavesCompleted;
	public static int wavesCompletedNoHit;
	public static float aliveForSeconds;
	public static bool heroDead;
	public static int timesResurrected;
	public static bool rageActive;
	public static int goldLooted;

	public ScoreData scoreData = new ScoreData();
	public WaveStats waveStats = new WaveStats();

	public SpriteText scoreText;
	public SpriteText goldText;
	public SpriteText waveStatsLeft;
	public SpriteText waveStatsRight;
	public GameObject victoryText;
	public AudioClip victorySound;
	public AudioClip victoryBurstSound;
	public AudioClip nextLineSound;

	// Popups that show each score gain and fly to scoreText.
	public ScorePopup[] scorePopups = new ScorePopup[0];
	public Transform scorePopupSpawn;

	private float rage;
	private int streak;

	// Pickups that count toward quests, each kept in the SaveState counter "<type>PickedUp".
	static readonly QuestManager.Quest.QuestLootObject[] questLoot = { QuestManager.Quest.QuestLootObject.Chest, QuestManager.Quest.QuestLootObject.Amphora, QuestManager.Quest.QuestLootObject.Purse, QuestManager.Quest.QuestLootObject.Crow, QuestManager.Quest.QuestLootObject.LifePotion, QuestManager.Quest.QuestLootObject.RagePotion };

	void Awake()
	{
		statisticsManager = this;
		ScorePopup.statisticsManager = this;
		score = 0;
		enemiesDefeated = 0;
		enemiesDefeatedNoDamage = 0;
		enemiesDefeatedNoRage = 0;
		wavesCompleted = 0;
		wavesCompletedNoHit = 0;
		aliveForSeconds = 0f;
		heroDead = false;
		timesResurrected = 0;
		rageActive = false;
		goldLooted = 0;
		QuestManager.NewRun();
	}

	void Update()
	{
		foreach (ScorePopup popup in scorePopups)
		{
			if (popup.inPlay)
			{
				popup.Tick();
			}
		}
		// Like WaveManager's HUD, the score is left alone while the game is held at time scale 0
		// (the tutorial writes labels into these texts then).
		if (Time.timeScale != 0f && scoreText.Text != score.ToString())
		{
			scoreText.Text = score.ToString();
		}
	}

	public static void LootedObject(QuestManager.Quest.QuestLootObject type)
	{
		if (Array.IndexOf(questLoot, type) >= 0)
		{
			QuestManager.AddProgress(type + "PickedUp", 1);
		}
	}

	public void AddScore(int points)
	{
		int gained = points * Mathf.Min(1 + streak / scoreData.swipesPerMultiplier, scoreData.maxMultiplier) * (rageActive ? 2 : 1);
		score += gained;
		foreach (ScorePopup popup in scorePopups)
		{
			if (!popup.inPlay)
			{
				popup.Init("+" + gained, scorePopupSpawn ? scorePopupSpawn.position : transform.position);
				break;
			}
		}
	}

	public void Scored()
	{
		streak++;
	}

	public void ScoreFailed()
	{
		streak = 0;
	}

	public void AddRage(float amount)
	{
		rage = Mathf.Clamp(rage + amount, 0f, scoreData.rageToFill);
		if (!rageActive && rage >= scoreData.rageToFill)
		{
			rageActive = true;
			QuestManager.AddProgress("TimesEnteredBloodRage", 1);
			RageGlow(true);
		}
	}

	/// <summary>
	/// Called on every combat frame.
	/// </summary>
	public void DrainRage()
	{
		if (rageActive)
		{
			rage -= scoreData.rageDrainPerSecond * Time.deltaTime;
			if (rage <= 0f)
			{
				EndRage();
			}
		}
	}

	public void EndRage()
	{
		rage = 0f;
		if (rageActive)
		{
			rageActive = false;
			RageGlow(false);
		}
	}

	static void RageGlow(bool on)
	{
		if (Hero.hero && Hero.hero.equippedWeapon != null)
		{
			Hero.hero.equippedWeapon.RageGlow(on);
		}
	}
}
