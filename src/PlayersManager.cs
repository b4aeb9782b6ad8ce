/*
 * Listens to Game Center events, logs each one, and builds a table of friends' scores keyed by
 * alias for the current quest level. When player data arrives, playerDataLoaded asks for each
 * player's score on the leaderboard id that GetCurrentLevelString picks for
 * QuestManager.currentLevel. The replies reach scoresForPlayerIdLoaded, which writes them into
 * friendInfo. GetPlayersData then hands that table to subscribers of playersData. Because the
 * requests are asynchronous, GetPlayersData only sees scores that have already arrived.
 */
using System;

using UnityEngine;
using System.Collections.Generic;


public class PlayersManager : MonoBehaviour {

    public static PlayersManager playersManager;
    /// <summary>
    /// Maps alias to score. It is filled only by scoresForPlayerIdLoaded and cleared only in Awake,
    /// so later loads add or overwrite entries but never remove ones left by earlier loads.
    /// </summary>
    Dictionary<string, int> friendInfo = new Dictionary<string, int>();
  
    /// <summary>
    /// Raised only by GetPlayersData. Subscribers receive the manager's own dictionary instance, so
    /// a subscriber that edits it changes the stored table.
    /// </summary>
    public static event Action<Dictionary<string, int>> playersData;

    void Awake()
    {
        // Only the first instance to wake is kept in the static field. Later instances are not
        // stored there but still subscribe to every event in OnEnable.
        if (playersManager == null)
        {
            playersManager = this;
        }


        friendInfo.Clear();
    }

    /// <summary>
    /// The GameCenterManager events are static, so every enabled instance receives them, not just
    /// the one stored in playersManager. Re-enabling does not double the handlers because OnDisable
    /// removes each one.
    /// </summary>
    void OnEnable()
    {
       
        // Listen to all events for illustration purposes
        GameCenterManager.loadPlayerDataFailed += loadPlayerDataFailed;
        GameCenterManager.playerDataLoaded += playerDataLoaded;
        GameCenterManager.playerAuthenticated += playerAuthenticated;
        GameCenterManager.playerFailedToAuthenticate += playerFailedToAuthenticate;
        GameCenterManager.playerLoggedOut += playerLoggedOut;
        GameCenterManager.profilePhotoLoaded += profilePhotoLoaded;
        GameCenterManager.profilePhotoFailed += profilePhotoFailed;
        GameCenterManager.loadCategoryTitlesFailed += loadCategoryTitlesFailed;
        GameCenterManager.categoriesLoaded += categoriesLoaded;
        GameCenterManager.reportScoreFailed += reportScoreFailed;
        GameCenterManager.reportScoreFinished += reportScoreFinished;
        GameCenterManager.retrieveScoresFailed += retrieveScoresFailed;
        GameCenterManager.scoresLoaded += scoresLoaded;
        GameCenterManager.retrieveScoresForPlayerIdFailed += retrieveScoresForPlayerIdFailed;
        GameCenterManager.scoresForPlayerIdLoaded += scoresForPlayerIdLoaded;
    }

    // Update is called once per frame
    void Update ()
    {


     
    }

    /// <summary>
    /// Every handler added in OnEnable is removed here, keeping the two lists paired one to one.
    /// </summary>
    void OnDisable()
    {
        // Remove all event handlers
        GameCenterManager.loadPlayerDataFailed -= loadPlayerDataFailed;
        GameCenterManager.playerDataLoaded -= playerDataLoaded;
        GameCenterManager.playerAuthenticated -= playerAuthenticated;
        GameCenterManager.playerFailedToAuthenticate -= playerFailedToAuthenticate;
        GameCenterManager.playerLoggedOut -= playerLoggedOut;
        GameCenterManager.profilePhotoLoaded -= profilePhotoLoaded;
        GameCenterManager.profilePhotoFailed -= profilePhotoFailed;
        GameCenterManager.loadCategoryTitlesFailed -= loadCategoryTitlesFailed;
        GameCenterManager.categoriesLoaded -= categoriesLoaded;
        GameCenterManager.reportScoreFailed -= reportScoreFailed;
        GameCenterManager.reportScoreFinished -= reportScoreFinished;
        GameCenterManager.retrieveScoresFailed -= retrieveScoresFailed;
        GameCenterManager.scoresLoaded -= scoresLoaded;
        GameCenterManager.retrieveScoresForPlayerIdFailed -= retrieveScoresForPlayerIdFailed;
        GameCenterManager.scoresForPlayerIdLoaded -= scoresForPlayerIdLoaded;
    }

    void playerAuthenticated()
    {
        Debug.Log("playerAuthenticated");
    }


    void playerFailedToAuthenticate(string error)
    {
        Debug.Log(string.Format("playerFailedToAuthenticate: {0}", error));
    }


    void playerLoggedOut()
    {
        Debug.Log("playerLoggedOut");
    }


    void playerDataLoaded(List<GameCenterPlayer> players)
    {
        Debug.Log("playerDataLoaded");
        foreach (var p in players)
        {
            Debug.Log(p);
            // Sends one request per player, each for the current level's leaderboard id. Results
            // arrive later through scoresForPlayerIdLoaded or retrieveScoresForPlayerIdFailed, so
            // friendInfo is not yet filled when this loop ends. A level missing from
            // GetCurrentLevelString sends an empty id.
            GameCenterBinding.retrieveScoresForPlayerId(p.playerId, GetCurrentLevelString(QuestManager.currentLevel));
        }
    }


    void loadPlayerDataFailed(string error)
    {
        Debug.Log(string.Format("loadPlayerDataFailed: {0}", error));
    }


    void profilePhotoLoaded(string path)
    {
        Debug.Log(string.Format("profilePhotoLoaded: {0}", path));
    }


    void profilePhotoFailed(string error)
    {
        Debug.Log(string.Format("profilePhotoFailed: {0}", error));
    }


    void categoriesLoaded(List<GameCenterLeaderboard> leaderboards)
    {
        Debug.Log("categoriesLoaded");
        foreach (var lb in leaderboards)
        {
            Debug.Log(lb);
        }
    }


    void loadCategoryTitlesFailed(string error)
    {
        Debug.Log(string.Format("loadCategoryTitlesFailed: {0}", error));
    }


    /// <summary>
    /// Only logs. These results never reach friendInfo; only per-player results do.
    /// </summary>
    void scoresLoaded(List<GameCenterScore> scores)
    {
        Debug.Log("scoresLoaded");
        foreach (var s in scores)
        {
            Debug.Log(s);
        }
    }


    void retrieveScoresFailed(string error)
    {
        Debug.Log(string.Format("retrieveScoresFailed: {0}", error));
    }


    void retrieveScoresForPlayerIdFailed(string error)
    {
        Debug.Log(string.Format("retrieveScoresForPlayerIdFailed: {0}", error));
    }


    void scoresForPlayerIdLoaded(List<GameCenterScore> scores)
    {
        Debug.Log("scoresForPlayerIdLoaded");
        foreach (var s in scores)
        {
            Debug.Log(s);
            Debug.Log("s.value=" + s.value);
            // A repeated alias overwrites the earlier value. The value goes through its text form
            // into int.Parse, which throws if that text is not an integer within int range. A
            // value of 3000000000, for example, would throw, and the rest of this batch would be
            // skipped.
            friendInfo[s.alias] = int.Parse(s.value.ToString());
          

        }
    }


    void reportScoreFinished(string category)
    {
        Debug.Log(string.Format("reportScoreFinished for category: {0}", category));
    }


    void reportScoreFailed(string error)
    {
        Debug.Log(string.Format("reportScoreFailed: {0}", error));
    }




    /// <summary>
    /// Turns a quest level into its leaderboard id, for example HavenWoods gives "hwdist" and
    /// KingTomb gives "ktdist". Any level not listed gives an empty string.
    /// </summary>
    public string GetCurrentLevelString(QuestManager.Quest.QuestLevel level)
    {
        Debug.Log("000000000001111111111111111111");
        switch (level)
        {
            case QuestManager.Quest.QuestLevel.BurningSands:
                return "bsdist";
            case QuestManager.Quest.QuestLevel.CrowsLanding:
                return "cldist";
            case QuestManager.Quest.QuestLevel.FrostWindPass:
                return "fwdist";
            case QuestManager.Quest.QuestLevel.HavenWoods:
                return "hwdist";
            case QuestManager.Quest.QuestLevel.HellsBog:
                return "hbdist";
            case QuestManager.Quest.QuestLevel.KrakensReach:
                return "krdist";
            case QuestManager.Quest.QuestLevel.TitanSpine:
                return "tsdist";
            case QuestManager.Quest.QuestLevel.DragonsHold:
                return "dhdist";
            case QuestManager.Quest.QuestLevel.KingTomb:
                return "ktdist";
            default:
                return string.Empty;
        }
    }


    /// <summary>
    /// Does nothing when no one subscribes to playersData. Otherwise it passes whatever scores have
    /// arrived so far, which may be an empty table if none have loaded.
    /// </summary>
    public void GetPlayersData()
    {
        if (playersData != null)
        {
            playersData(friendInfo);
        }
    }
}
