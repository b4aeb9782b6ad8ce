using UnityEngine;

/// <summary>
/// Records kept over every run: per-area bests under the prefs keys that MapLocation and
/// StatsPage read ("MaxDistance", "MostEnemiesKilled", "LongestTime", "HighScore" followed by the
/// QuestLevel name), perfect swipes and total time played.
/// </summary>
public static class LifetimeStats
{
	/// <summary>
	/// Real time at which the level woke (set by WaveManager); MapStatsUpdate counts the time played
	/// since then and moves it on, so a revived run is not counted twice.
	/// </summary>
	public static float timeLevelStarted;

	public static int perfectSwipes
	{
		get
		{
			return SaveState.TotalPerfectSwipes;
		}
		set
		{
			SaveState.TotalPerfectSwipes = value;
		}
	}

	/// <summary>
	/// Called at each death with the run's totals so far.
	/// </summary>
	public static void MapStatsUpdate(QuestManager.Quest.QuestLevel level, int score, int kills, int seconds, int distance)
	{
		Record("MaxDistance" + level, distance);
		Record("MostEnemiesKilled" + level, kills);
		Record("LongestTime" + level, seconds);
		Record("HighScore" + level, score);

		int played = Mathf.FloorToInt(Time.realtimeSinceStartup - timeLevelStarted);
		SaveState.TotalTimePlayed += played;
		timeLevelStarted += played;
	}

	static void Record(string key, int value)
	{
		if (value > P31Prefs.GetInt(key, 0))
		{
			P31Prefs.SetInt(key, value);
		}
	}
}
