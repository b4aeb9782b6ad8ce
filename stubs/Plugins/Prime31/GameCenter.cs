// Stand-in for Prime31's Game Center plug-in (sign-in and leaderboards): a local service whose answers arrive on a
// later frame. Alias from env GAME_CENTER_ALIAS (default "Player"); the player's best score per board is kept in
// gamecenter_scores.txt (board=score) and friends come from gamecenter_friends.txt
// (alias|playerId|board=score,board=score), both in the data folder; no friends file, no friends.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GameCenterPlayer
{
	public string playerId;
	public string alias;
	public string displayName;
	public bool isFriend;

	public override string ToString()
	{
		return string.Format("<Player> playerId: {0}, alias: {1}, isFriend: {2}", playerId, alias, isFriend);
	}
}

public class GameCenterScore
{
	public string category;
	public string formattedValue;
	public long value;
	public string playerId;
	public string alias;

	public override string ToString()
	{
		return string.Format("<Score> category: {0}, value: {1}, alias: {2}, playerId: {3}", category, value, alias, playerId);
	}
}

public class GameCenterAchievement
{
}

public class GameCenterLeaderboard
{
	public string leaderboardId;
	public string title;

	public override string ToString()
	{
		return string.Format("<Leaderboard> leaderboardId: {0}, title: {1}", leaderboardId, title);
	}
}

#pragma warning disable 67
public static class GameCenterManager
{
	public static event Action playerAuthenticated;
	public static event Action<string> playerFailedToAuthenticate;
	public static event Action playerLoggedOut;
	public static event Action<List<GameCenterPlayer>> playerDataLoaded;
	public static event Action<string> loadPlayerDataFailed;
	public static event Action<string> profilePhotoLoaded;
	public static event Action<string> profilePhotoFailed;
	public static event Action<List<GameCenterLeaderboard>> categoriesLoaded;
	public static event Action<string> loadCategoryTitlesFailed;
	public static event Action<string> reportScoreFinished;
	public static event Action<string> reportScoreFailed;
	public static event Action<List<GameCenterScore>> scoresLoaded;
	public static event Action<string> retrieveScoresFailed;
	public static event Action<List<GameCenterScore>> scoresForPlayerIdLoaded;
	public static event Action<string> retrieveScoresForPlayerIdFailed;
	public static event Action<List<GameCenterAchievement>> achievementsLoaded;

	internal static void OnPlayerAuthenticated() { if (playerAuthenticated != null) playerAuthenticated(); }
	internal static void OnPlayerDataLoaded(List<GameCenterPlayer> l) { if (playerDataLoaded != null) playerDataLoaded(l); }
	internal static void OnLoadPlayerDataFailed(string e) { if (loadPlayerDataFailed != null) loadPlayerDataFailed(e); }
	internal static void OnReportScoreFinished(string c) { if (reportScoreFinished != null) reportScoreFinished(c); }
	internal static void OnReportScoreFailed(string e) { if (reportScoreFailed != null) reportScoreFailed(e); }
	internal static void OnScoresForPlayerIdLoaded(List<GameCenterScore> l) { if (scoresForPlayerIdLoaded != null) scoresForPlayerIdLoaded(l); }
	internal static void OnRetrieveScoresForPlayerIdFailed(string e) { if (retrieveScoresForPlayerIdFailed != null) retrieveScoresForPlayerIdFailed(e); }
	internal static void OnAchievementsLoaded(List<GameCenterAchievement> l) { if (achievementsLoaded != null) achievementsLoaded(l); }
}
#pragma warning restore 67

public static class GameCenterBinding
{
	const string NotSignedIn = "The local player is not signed in";

	// Signed in while the plug-in session that authenticated lives (a restart of the program ends it).
	static UnityEngine.Object session;

	static string Alias
	{
		get
		{
			string a = Environment.GetEnvironmentVariable("GAME_CENTER_ALIAS");
			return string.IsNullOrEmpty(a) ? "Player" : a;
		}
	}

	static string ScoresFile
	{
		get { return Path.Combine(Application.persistentDataPath, "gamecenter_scores.txt"); }
	}

	static string FriendsFile
	{
		get { return Path.Combine(Application.persistentDataPath, "gamecenter_friends.txt"); }
	}

	/// <summary>
	/// Always true in this stub. The plug-in's version reports whether Game Center can be used on
	/// the device.
	/// </summary>
	public static bool isGameCenterAvailable()
	{
		return true;
	}

	public static void authenticateLocalPlayer()
	{
		PluginLaterFrame.Run(() =>
		{
			session = PluginLaterFrame.Current;
			GameCenterManager.OnPlayerAuthenticated();
		});
	}

	public static bool isPlayerAuthenticated()
	{
		return session != null;
	}

	public static string playerAlias()
	{
		return isPlayerAuthenticated() ? Alias : null;
	}

	public static string playerIdentifier()
	{
		return isPlayerAuthenticated() ? "G:" + Alias : null;
	}

	public static void getAchievements()
	{
		// Always reports an empty list here, where Game Center would load the achievements the
		// player has earned.
		PluginLaterFrame.Run(() => GameCenterManager.OnAchievementsLoaded(new List<GameCenterAchievement>()));
	}

	/// <summary>
	/// Empty in this stub. The plug-in's version makes Game Center show a banner when an
	/// achievement is completed.
	/// </summary>
	public static void showCompletionBannerForAchievements()
	{
	}

	public static void reportScore(long score, string leaderboardId)
	{
		if (!isPlayerAuthenticated())
		{
			PluginLaterFrame.Run(() => GameCenterManager.OnReportScoreFailed(NotSignedIn));
			return;
		}
		Dictionary<string, long> best = ReadScores();
		long old;
		if (!best.TryGetValue(leaderboardId, out old) || score > old)
		{
			best[leaderboardId] = score;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, long> kv in best)
			{
				lines.Add(kv.Key + "=" + kv.Value);
			}
			File.WriteAllLines(ScoresFile, lines);
		}
		PluginLaterFrame.Run(() => GameCenterManager.OnReportScoreFinished(leaderboardId));
	}

	/// <summary>
	/// Both image flags are ignored here and no profile photo is ever loaded, unlike the plug-in,
	/// which fetches the photos when asked.
	/// </summary>
	public static void retrieveFriends(bool loadProfileImages, bool loadLargeProfileImages = true)
	{
		PluginLaterFrame.Run(() =>
		{
			if (!isPlayerAuthenticated())
			{
				GameCenterManager.OnLoadPlayerDataFailed(NotSignedIn);
				return;
			}
			List<GameCenterPlayer> players = new List<GameCenterPlayer>();
			foreach (Friend f in ReadFriends())
			{
				players.Add(new GameCenterPlayer { playerId = f.id, alias = f.alias, displayName = f.alias, isFriend = true });
			}
			GameCenterManager.OnPlayerDataLoaded(players);
		});
	}

	public static void retrieveScoresForPlayerId(string playerId, string leaderboardId)
	{
		PluginLaterFrame.Run(() =>
		{
			if (!isPlayerAuthenticated())
			{
				GameCenterManager.OnRetrieveScoresForPlayerIdFailed(NotSignedIn);
				return;
			}
			List<Friend> everyone = ReadFriends();
			everyone.Add(new Friend { alias = Alias, id = playerIdentifier(),
				boards = ReadScores() });
			List<GameCenterScore> scores = new List<GameCenterScore>();
			Friend p = everyone.Find(f => f.id == playerId);
			long v;
			if (p != null && p.boards.TryGetValue(leaderboardId ?? "", out v))
			{
				scores.Add(new GameCenterScore { category = leaderboardId, value = v, formattedValue = v.ToString(), playerId = p.id, alias = p.alias });
			}
			GameCenterManager.OnScoresForPlayerIdLoaded(scores);
		});
	}

	class Friend
	{
		public string alias;
		public string id;
		public Dictionary<string, long> boards;
	}

	static List<Friend> ReadFriends()
	{
		List<Friend> friends = new List<Friend>();
		if (!File.Exists(FriendsFile))
		{
			return friends;
		}
		foreach (string raw in File.ReadAllLines(FriendsFile))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}
			string[] parts = line.Split('|');
			if (parts.Length < 2)
			{
				continue;
			}
			friends.Add(new Friend { alias = parts[0].Trim(), id = parts[1].Trim(),
				boards = ReadBoards(parts.Length > 2 ? parts[2].Split(',') : new string[0]) });
		}
		return friends;
	}

	// The local player's best score per board.
	static Dictionary<string, long> ReadScores()
	{
		return ReadBoards(File.Exists(ScoresFile) ? File.ReadAllLines(ScoresFile) : new string[0]);
	}

	static Dictionary<string, long> ReadBoards(string[] entries)
	{
		Dictionary<string, long> boards = new Dictionary<string, long>();
		foreach (string entry in entries)
		{
			string[] kv = entry.Split('=');
			long v;
			if (kv.Length == 2 && long.TryParse(kv[1].Trim(), out v))
			{
				boards[kv[0].Trim()] = v;
			}
		}
		return boards;
	}
}
