using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// This class is responsible for handling all the Amazon and Google specific achievements and leaderboards.
/// The actual entry must have the same name as the below description. 
/// The achievements are grouped categorically.
/// For the purposes of keeping track of our achievements, we created a file: Trello-GooglePlayServicesNames-24Feb2015.cvs
/// It matches the achievements up to these numbers (which are not consecutive.) 
/// </summary>
public class InfGameCenter : MonoBehaviour 
{
	public bool initialized = false;
	/// <summary>
	/// Assigned in Initialize, while Instance is assigned in Awake, so the two can differ before
	/// Initialize runs.
	/// </summary>
	public static InfGameCenter i;
	public List<GameCenterAchievement> achievements = new List<GameCenterAchievement>();
	/// <summary>
	/// Overwritten by the Game Center alias or the Amazon alias once either arrives.
	/// </summary>
	public static string gameCenterName = "A Warrior";	//if there's no gamecenter (i.e. android), we just go as A Warrior
	/// <summary>
	/// Local mirror of the Amazon achievement states, used by UnlockAchivement to skip ids already
	/// unlocked.
	/// </summary>
	public List<AGSAchievement> AGSachievements = new List<AGSAchievement>();
	private static InfGameCenter o_instance;		//the instance of this object as it is staying alive.
	private int i_metaDataTries = 0;
	/// <summary>
	/// Amazon submissions are skipped while this is false; only the ready and not-ready handlers
	/// change it.
	/// </summary>
	public bool b_serviceReady = false;

	//From Here to there - distance achievements
	private const string A1 = "A1";
	private const string A2 = "A2";
	private const string A3 = "A3";
	private const string A4 = "A4";
	private const string A5 = "A5";
	private const string A6 = "A6";
	private const string A7 = "A7";
	private const string A8 = "A8";
	private const string A9 = "A9";
	//Murderer of Crows - % for act completion achievements
	private const string A10 = "A10";
	//Eternal Warrior - Everything
	private const string A13 = "A13";
	//Death's Embrace - Dying for the first time
	private const string A14 = "A14";
	//King's Treasure - Accumulating CurrencyMeters worth
	private const string A15 = "A15";
	//Shiny - Buying an item from the store
	private const string A16 = "A16";
	//Not Afraid of the Dark - dying at night
	private const string A17 = "A17";
	//A Fight in the Shade - dying during an eclipse, after shrine two
	private const string A18 = "A18";
	//From here to there - completing a challenge
	private const string A19 = "A19";


	void Awake()
	{
		//set the singleton instance
		o_instance = this;
	}
	/// <summary>
	/// Returns null until this object's Awake has run.
	/// </summary>
	public static InfGameCenter Instance 
	{
		get
		{
			return o_instance;		//return the instance of the object
		}
	}

	public void Initialize()
	{
		// This guard keeps the service handlers from being subscribed more than once.
		if (initialized) { return; }
		initialized = true;

		//This is the static instance
		i = this;
		
		//If the achievement service is available, login
		if (GameCenterBinding.isGameCenterAvailable()) {
			// The handlers are hooked before authenticateLocalPlayer so the result callback is not
			// missed.
			GameCenterManager.playerAuthenticated += GameCenterManager_playerAuthenticated;

			GameCenterManager.playerFailedToAuthenticate += GameCenterManager_playerFailedToAuthenticate;
			//Login.
			GameCenterBinding.authenticateLocalPlayer();
		}
		// The Game Center check does not depend on the publisher, so a Google or Amazon sign-in
		// can run alongside it.
		if (Global.en_publisher == PublisherType.Google) {
			//Activate the Google Play Games platform in the static instance.
			GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
			GooglePlayGames.PlayGamesPlatform.Activate();
			
			//Debug
			Debug.Log("GPG -- calling init");
			
			//code will automatically check to see if user has signed in prior
			Social.localUser.Authenticate((bool success) => {
			});
		}

		//If the publisher is Amazon and in the build then login.
		else if (Global.en_publisher == PublisherType.Amazon && !Application.isEditor)
		{
			// The handlers are attached before Init so the ready event is not missed; OnDisable
			// removes them under the same condition.
			AGSClient.ServiceReadyEvent += serviceReadyHandler;
			AGSClient.ServiceNotReadyEvent += serviceNotReadyHandler;
			
			AGSProfilesClient.PlayerAliasReceivedEvent += PlayerAliasReceived;
			
			AGSAchievementsClient.RequestAchievementsFailedEvent += RequestAchievementsFailedEvent;
			AGSAchievementsClient.RequestAchievementsSucceededEvent += RequestAchievementsSucceededEvent;
			AGSClient.Init(true,true,false);    
		}

	}



	/// <summary>
	/// In Game Center, a failed attempt to authenticate for whatever reason gets to here.
	/// </summary>
	/// <param name="obj">Object.</param>
	void GameCenterManager_playerFailedToAuthenticate(string obj)
	{
		Debug.Log("????? "+obj);
	}

	/// <summary>
	/// Grab the game Center Name
	/// </summary>
	public void GameCenterManager_playerAuthenticated()
	{
		Debug.Log("Player "+GameCenterBinding.playerAlias()+"/"+GameCenterBinding.playerIdentifier()+" authenticated!");
		gameCenterName = GameCenterBinding.playerAlias();
		GameCenterManager.achievementsLoaded += GameCenterManager_achievementsLoaded;
		// The loaded list arrives through GameCenterManager_achievementsLoaded.
		GameCenterBinding.getAchievements();
		GameCenterBinding.showCompletionBannerForAchievements();

	}

	/// <summary>
	/// Used for game center, is not used since we don't display the achievements in game, unless we change this
	/// </summary>
	/// <param name="obj">Object.</param>
	void GameCenterManager_achievementsLoaded (List<GameCenterAchievement> obj)
	{
		achievements = obj;
	}



	/// <summary>
	/// Scores sent while the player is signed out of Google, or while the Amazon service is not
	/// ready, are dropped, not queued. Game Center gets them through newUpdateLeaderboards.
	/// </summary>
	public void UpdateLeaderboards(int score, int distance, int kills, int timeSurvived)
	{
		newUpdateLeaderboards(kills, distance);
		//We use Highest Score, Most Kills, BestDistance, TimeSurvived
		if (Global.en_publisher == PublisherType.Google) {
			if(GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated() != true){
				Debug.Log("GPG -- not sending leaderboard data, user not signed in");
				return;
			}
			Social.ReportScore(score,"GPG_LEADERBOARD_HIGH_SCORE",(bool success) => {
			});
			
			Social.ReportScore(distance,"GPG_LEADERBOARD_BEST_DISTANCE",(bool success) => {
			});

			Social.ReportScore(kills,"GPG_LEADERBOARD_KILLS",(bool success) => {
			});

			Social.ReportScore(timeSurvived,"GPG_LEADERBOARD_TIME_SURVIVED",(bool success) => {
			});

		}else if (Global.en_publisher == PublisherType.Amazon){
			
			if (b_serviceReady == false){
				Debug.Log("AGS -- not updating leaderboards, service not ready");
				return;
			}
			AGSLeaderboardsClient.SubmitScore("highestscore", score);
			AGSLeaderboardsClient.SubmitScore("BestDistance", distance);
			AGSLeaderboardsClient.SubmitScore("MostKills", kills);
			AGSLeaderboardsClient.SubmitScore("TimeSurvived", timeSurvived);
		}

	}





	/// <summary>
	/// Posts to Game Center whatever the publisher. Kills always go to one board. Distance goes
	/// only to the board for QuestManager.currentLevel, and a level not listed posts no distance.
	/// </summary>
	public void newUpdateLeaderboards(int maxKills, int distance)
	{
		Debug.Log("2222222222222222222222222222222");
		GameCenterBinding.reportScore(maxKills, "maxkills");
		if (QuestManager.currentLevel == QuestManager.Quest.QuestLevel.CrowsLanding) {
			GameCenterBinding.reportScore(distance, "cldist");		
		}

		if (QuestManager.currentLevel == QuestManager.Quest.QuestLevel.BurningSands) {
			GameCenterBinding.reportScore(distance, "bsdist");		
		}

		if (QuestManager.currentLevel == QuestManager.Quest.QuestLevel.FrostWindPass) {
			GameCenterBinding.reportScore(distance, "fwdist");		
		}

		if (QuestManager.currentLevel == QuestManager.Quest.QuestLevel.HavenWoods) {
			GameCenterBinding.reportScore(distance, "hwdist");		
		}

		if (QuestManager.currentLevel == QuestManager.Quest.QuestLevel.HellsBog) {
			GameCenterBinding.reportScore(distance, "hbdist");		
		}

		if (QuestManager.currentLevel == QuestManager.Quest.QuestLevel.KrakensReach) {
			GameCenterBinding.reportScore(distance, "krdist");		
		}

		if (QuestManager.currentLevel == QuestManager.Quest.QuestLevel.TitanSpine) {
			GameCenterBinding.reportScore(distance, "tsdist");		
		}

		if (QuestManager.currentLevel == QuestManager.Quest.QuestLevel.DragonsHold) {
			GameCenterBinding.reportScore(distance, "dhdist");
		}

		if (QuestManager.currentLevel == QuestManager.Quest.QuestLevel.KingTomb) {
			GameCenterBinding.reportScore(distance, "ktdist");
		}
	}

	/// <summary>
	/// Used for three specific achievements: the 10, 50, 300 kills. 
	/// </summary>
	/// <param name="enemiesKilled">Enemies killed.</param>
	public void KillXEnemies(int enemiesKilled)
	{
		// Tests for exact counts, so it must be called at every kill count; a jump from 49 to 51
		// never unlocks the 50 achievement. Outside Google, the third threshold is 100 rather than
		// 300.
		if (Global.en_publisher == PublisherType.Google) {
			Debug.Log("Am I Tracking here?" + enemiesKilled);
			//10 enemies killed
			if(enemiesKilled == 10){
				Social.ReportProgress("GPG_ACHIEVEMENT_TASTE_OF_BLOOD", 100.0f, (bool success) => {});
				Debug.Log("achievement: taste of blood");
			}
			
			//50 enemies killed
			if (enemiesKilled == 50) {
				Social.ReportProgress("GPG_ACHIEVEMENT_I_HUNGER", 100.0f, (bool success) => {});
				Debug.Log("achievement: i hunger");
			}

			//300 enemies killed
			if (enemiesKilled == 300) {
				Social.ReportProgress("GPG_ACHIEVEMENT_FOR_SPARTA", 100.0f, (bool success) => {});
				Debug.Log("achievement: for sparta!");
			}	
		}else{

			//10 enemies killed
			if (enemiesKilled == 10)
			{
				if(UnlockAchivement("A1", 100f))
				{
					if (Application.isEditor)
					{
						Debug.Log("achievement: taste of blood");
					}
				}
			}
			
			//50 enemies killed
			if (enemiesKilled == 50)
			{
				if(UnlockAchivement("A2", 100f))
				{
					if (Application.isEditor)
					{
						Debug.Log("achievement: i hunger");
					}
				}
			}

			//100 enemies killed
			if (enemiesKilled == 100)
			{
				if(UnlockAchivement("A3", 100f))
				{
					if (Application.isEditor)
					{
						Debug.Log("achievement: for sparta!");
					}
				}
			}	
		}
	}

	public void AlwaysRemember()
	{
		if (Global.en_publisher == PublisherType.Google) {
			Social.ReportProgress("GPG_ACHIEVEMENT_ALWAYS_REMEMBER", 100.0f, (bool success) => {});
		}else{
			if(UnlockAchivement("A4", 100f))
			{
				if (Application.isEditor)
				{
					Debug.Log("achievement: you always remember your first");
				}
			}	
		}
	}

	public void ASuitUp()
	{
		if (Global.en_publisher == PublisherType.Google) {
			Social.ReportProgress("GPG_ACHIEVEMENT_SUIT_UP", 100.0f, (bool success) => {});
		}else{
			if(UnlockAchivement("A5", 100f))
			{
				if (Application.isEditor)
				{
					Debug.Log("achievement: suit up");
				}
			}	
		}
	}

	public void AShieldUp()
	{
		if (Global.en_publisher == PublisherType.Google) {
			Social.ReportProgress("GPG_ACHIEVEMENT_SHIELD_UP", 100.0f, (bool success) => {});
		}else{
			if(UnlockAchivement("A6", 100f))
			{
				if (Application.isEditor)
				{
					Debug.Log("achievement: shield up");
				}
			}	
		}	
	}

	public void AHeadUp()
	{
		if (Global.en_publisher == PublisherType.Google) {
			Social.ReportProgress("GPG_ACHIEVEMENT_HEAD_UP", 100.0f, (bool success) => {});
		}else{
			if(UnlockAchivement("A7", 100f))
			{
				if (Application.isEditor)
				{
					Debug.Log("achievement: head up");
				}
			}	
		}
	}

	public void ABackForMore()
	{
		if (Global.en_publisher == PublisherType.Google) {
			Social.ReportProgress("GPG_ACHIEVEMENT_BACK_FOR_MORE", 100.0f, (bool success) => {});
		}else{
			if(UnlockAchivement("A8", 100f))
			{
				if (Application.isEditor)
				{
					Debug.Log("achievement: back for more");
				}
			}	
		}
	}

	public void ACallToArms()
	{
		if (Global.en_publisher == PublisherType.Google) {
			Social.ReportProgress("GPG_ACHIEVEMENT_CALL_TO_ARMS", 100.0f, (bool success) => {});
		}else{
			if(UnlockAchivement("A9", 100f))
			{
				if (Application.isEditor)
				{
					Debug.Log("achievement: a call to arms");
				}
			}	
		}
	}

	public void AMurdererOfCrows(float percentage)
	{
		if (Global.en_publisher == PublisherType.Google) {
			Social.ReportProgress("GPG_ACHIEVEMENT_MURDERER_OF_CROWS", percentage, (bool success) => {});
		}else{
			if(UnlockAchivement(A10, percentage))
			{
				if (Application.isEditor)
				{
					Debug.Log("achievement: a murderer of crows");
				}
			}
		}
	}

	public void AImmortal()
	{
		if (Global.en_publisher == PublisherType.Google) {
			Social.ReportProgress("GPG_ACHIEVEMENT_IMMORTAL", 100.0f, (bool success) => {});
		}else{
			if(UnlockAchivement(A13, 100f))
			{
				if (Application.isEditor)
				{
					Debug.Log("achievement: immortal");
				}
			}
		}
	}

	public void ADeathsEmbrace()
	{
		if (Global.en_publisher == PublisherType.Google) {
			Social.ReportProgress("GPG_ACHIEVEMENT_DEATHS_EMBRACE", 100.0f, (bool success) => {});
		}else{
			if(UnlockAchivement(A14, 100f))
			{
				//Should Only happen once
				Debug.Log("achievement: death's embrace");

			}
		}
	}

	public void AKingsTreasure()
	{
		if (Global.en_publisher == PublisherType.Google) {
			Social.ReportProgress("GPG_ACHIEVEMENT_KINGS_TREASURE", 100.0f, (bool success) => {});
		}else{
			if(UnlockAchivement(A15, 100f))
			{
				//Should Only happen once
				if (Application.isEditor)
				{
					Debug.Log("achievement: king's treasure");
				}
			}
		}
	}

	public void AShiny()
	{
		if (Global.en_publisher == PublisherType.Google) {
			Social.ReportProgress("GPG_ACHIEVEMENT_SHINY", 100.0f, (bool success) => {});
		}else{
			if(UnlockAchivement(A16, 100f))
			{
				if (Application.isEditor)
				{
					Debug.Log("achievement: shiny");
				}
			}	
		}
	}

	public void ANotAfraid()
	{
		if (Global.en_publisher == PublisherType.Google) {
			Social.ReportProgress("GPG_ACHIEVEMENT_NOT_AFRAID", 100.0f, (bool success) => {});
		}else{
			if(UnlockAchivement(A17, 100f))
			{
				if (Application.isEditor)
				{
					Debug.Log("achievement: not afraid of the dark");
				}
			}
		}
	}

	public void AFightInTheShade()
	{
		if (Global.en_publisher == PublisherType.Google) {
			Social.ReportProgress("GPG_ACHIEVEMENT_FIGHT_IN_THE_SHADE", 100.0f, (bool success) => {});
		}else{
			if(UnlockAchivement(A18, 100f))
			{
				//Should Only Happen Once.
				Debug.Log("achievement: fight in the shade");
			}
		}
	}

	public void AFromHereToThere(float percentage)
	{
		if (Global.en_publisher == PublisherType.Google) {
			Social.ReportProgress("GPG_ACHIEVEMENT_FROM_HERE_TO_THERE", percentage, (bool success) => {});
		}else{
			if(UnlockAchivement(A19, percentage))
			{
				//Should Only Happen Once.
				if (Application.isEditor)
				{
					Debug.Log("achievement: from here to there");
				}
			}	
		}
	}

	/// <summary>
	/// Unlocks the achivement.
	/// </summary>
	/// <returns><c>true</c>, if achivement was unlocked, <c>false</c> otherwise.</returns>
	/// <param name="chievoId">Chievo I.</param>
	/// <param name="percentage">Percentage.</param>
	public bool UnlockAchivement(string chievoId, float percentage)
	{
		// Only Amazon reaches a service; any other publisher gets false and nothing is sent. True
		// means an update was sent on this call.
		bool contained = false;

		if (Global.en_publisher == PublisherType.Amazon) 
		{
			if (b_serviceReady == false)
			{
				//don't do anything if service isn't ready
				Debug.Log("AGS -- not updating achievements, service not ready");
				return false;
			}

			// The list holds the ids reported by the service plus any added below; an id already
			// unlocked returns false so it is not sent again.
			foreach(AGSAchievement ach in AGSachievements)
			{
				if (ach.id == chievoId)
				{
					if (ach.isUnlocked){
						return false;	//already unlocked it before
					}

					// An id that is found but not unlocked is left unflagged, so each call sends
					// it again until a fresh list replaces AGSachievements.
					contained = true;
					break;
				}
			}
			
			// A missing id is added, as unlocked once percentage reaches 100, so later calls for it
			// then return false early.
			if (contained == false)
			{
				//add if it's missing
				AGSAchievement achiev = new AGSAchievement();
				achiev.id = chievoId;
				achiev.isUnlocked = percentage >= 100f;
				AGSachievements.Add(achiev);
			}
			
			if (b_serviceReady == true)
			{
				AGSAchievementsClient.UpdateAchievementProgress(chievoId,percentage);
			}
			return true;
		}

		return false;
	}

	/// <summary>
	/// The Amazon subscriptions are removed under the same condition used in Initialize.
	/// initialized stays true, so re-enabling this object does not subscribe them again.
	/// </summary>
	void OnDisable()
	{
		if (Global.en_publisher == PublisherType.Amazon && !Application.isEditor) 
		{
			AGSClient.ServiceReadyEvent -= serviceReadyHandler;
			AGSClient.ServiceNotReadyEvent -= serviceNotReadyHandler;
			
			AGSProfilesClient.PlayerAliasReceivedEvent -= PlayerAliasReceived;
			
			AGSAchievementsClient.RequestAchievementsFailedEvent -= RequestAchievementsFailedEvent;
			AGSAchievementsClient.RequestAchievementsSucceededEvent -= RequestAchievementsSucceededEvent;
		}
	}


	/// <summary>
	/// Maps the A constants to Google ids; any other id returns an empty string.
	/// </summary>
	private string GetGoogleAchievementID(string normalID)
	{
		string endID = string.Empty;
		
		switch(normalID)
		{
		case A1:
			endID = "GPG_ACHIEVEMENT_A1";
			break;
			
		case A2:
			endID = "GPG_ACHIEVEMENT_A2";
			break;
			
		case A3:
			endID = "GPG_ACHIEVEMENT_A3";
			break;
			
		case A4:
			endID = "GPG_ACHIEVEMENT_A4";
			break;
			
		case A5:
			endID = "GPG_ACHIEVEMENT_A5";
			break;
			
		case A6:
			endID = "GPG_ACHIEVEMENT_A6";
			break;
			
		case A7:
			endID = "GPG_ACHIEVEMENT_A7";
			break;
			
		case A8:
			endID = "GPG_ACHIEVEMENT_A8";
			break;
			
		case A9:
			endID = "GPG_ACHIEVEMENT_A9";
			break;
			
		case A10:
			endID = "GPG_ACHIEVEMENT_A10";
			break;
			
		case A13:
			endID = "GPG_ACHIEVEMENT_A13";
			break;
			
		case A14:
			endID = "GPG_ACHIEVEMENT_A14";
			break;
			
		case A15:
			endID = "GPG_ACHIEVEMENT_A15";
			break;
			
		case A16:
			endID = "GPG_ACHIEVEMENT_A16";
			break;
			
		case A17:
			endID = "GPG_ACHIEVEMENT_A17";
			break;
			
		case A18:
			endID = "GPG_ACHIEVEMENT_A18";
			break;
			
		case A19:
			endID = "GPG_ACHIEVEMENT_A19";
			break;
		}
		
		return endID;
	}

	private void serviceReadyHandler()
	{
		Debug.Log("AGS -- Service is ready ");
		// The flag is set before the clients start, so submissions are allowed from here on. The
		// clients are initialized before achievements and the profile are requested. Results
		// arrive in RequestAchievementsSucceededEvent and PlayerAliasReceived.
		b_serviceReady = true;
			
		//Get profile with the local user
		AGSProfilesClient.Initialize();

		//Initialize Leaderboards Client
		AGSLeaderboardsClient.Initialize();
		
		//Initialize achievements client
		AGSAchievementsClient.Initialize();
		
		//Set the popup location so we don't have to worry about it floating up in the middle of the screen
		AGSClient.SetPopUpLocation(GameCirclePopupLocation.BOTTOM_CENTER);
		
		//Request the achievements
		AGSAchievementsClient.RequestAchievements();
		
		//Request profile		
		AGSProfilesClient.RequestLocalPlayerProfile();
	}

	private void serviceNotReadyHandler(string error)
	{
		Debug.Log("AGS -- Service is not ready: "+error);
		// Submissions are dropped again until the service reports ready.
		b_serviceReady = false;
	}
	
	private void PlayerAliasReceived(AGSProfile profile)
	{
		gameCenterName = profile.alias;
		Debug.Log("AGS -- player alias received: "+gameCenterName);
	}

	private void RequestAchievementsFailedEvent(string error)
	{
		Debug.Log("AGS -- Request achievements failed event with error: "+error);
	}

	//Request from the AGS service was a success
	private void RequestAchievementsSucceededEvent(List<AGSAchievement> l_list)
	{
		Debug.Log("AGS -- Achievements loaded, count: "+l_list.Count);
		
		// An empty result keeps the current list, including ids added by UnlockAchivement.
		if (l_list.Count == 0)
		{
			return;
		}
		
		// A non-empty result replaces the local list, dropping locally added ids that it lacks.
		AGSachievements = l_list;
	}
}
