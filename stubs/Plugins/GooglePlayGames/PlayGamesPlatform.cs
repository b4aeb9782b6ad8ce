// Stand-in for the Google Play Games plug-in's social platform: activating it makes it UnityEngine.Social's platform,
// and the player never signs in (callbacks get false).
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;
		readonly Local service = new Local();

		public static bool DebugLogEnabled;

		public static PlayGamesPlatform Instance
		{
			get { return instance ?? (instance = new PlayGamesPlatform()); }
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public bool IsAuthenticated()
		{
			return service.localUser.authenticated;
		}

		public ILocalUser localUser { get { return service.localUser; } }
		// With DebugLogEnabled the plug-in logs each call, as the real one does.
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (DebugLogEnabled)
			{
				Debug.Log("[Play Games] ReportProgress " + achievementID + " " + progress);
			}
			service.ReportProgress(achievementID, progress, callback);
		}
		public void ReportScore(long score, string board, Action<bool> callback) { service.ReportScore(score, board, callback); }
		public void ShowAchievementsUI() { }
		public void ShowLeaderboardUI() { }
	}
}
