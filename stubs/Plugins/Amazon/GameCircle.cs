// Stand-in for Amazon GameCircle (sign-in, achievements, leaderboards): the service is never ready here.
using System;
using System.Collections.Generic;

/// <summary>
/// Imitates Amazon GameCircle as a service that never becomes ready: Init and the profile and
/// achievement requests answer on a later frame with their failure events only, and every other
/// call does nothing, unlike the real plug-in.
/// </summary>
public enum GameCirclePopupLocation { BOTTOM_CENTER }

public class AGSProfile
{
	public string alias;
}

public class AGSAchievement
{
	public string id;
	public bool isUnlocked;
}

#pragma warning disable 67
public static class AGSClient
{
	public static event Action ServiceReadyEvent;
	public static event Action<string> ServiceNotReadyEvent;

	public static void Init(bool supportsLeaderboards, bool supportsAchievements, bool supportsWhispersync)
	{
		PluginLaterFrame.Run(() =>
		{
			if (ServiceNotReadyEvent != null)
			{
				ServiceNotReadyEvent("GameCircle is not available on this platform");
			}
		});
	}

	public static void SetPopUpLocation(GameCirclePopupLocation location)
	{
	}
}

public static class AGSProfilesClient
{
	public static event Action<AGSProfile> PlayerAliasReceivedEvent;
	public static event Action<string> PlayerAliasFailedEvent;

	public static void Initialize()
	{
	}

	public static void RequestLocalPlayerProfile()
	{
		PluginLaterFrame.Run(() => { if (PlayerAliasFailedEvent != null) PlayerAliasFailedEvent("service not ready"); });
	}
}

public static class AGSAchievementsClient
{
	public static event Action<string> RequestAchievementsFailedEvent;
	public static event Action<List<AGSAchievement>> RequestAchievementsSucceededEvent;

	public static void Initialize()
	{
	}

	public static void RequestAchievements()
	{
		PluginLaterFrame.Run(() => { if (RequestAchievementsFailedEvent != null) RequestAchievementsFailedEvent("service not ready"); });
	}

	public static void UpdateAchievementProgress(string achievementId, float progress)
	{
	}

	public static void ShowAchievementsOverlay()
	{
	}
}

public static class AGSLeaderboardsClient
{
	public static void Initialize()
	{
	}

	public static void SubmitScore(string leaderboardId, long score)
	{
	}

	public static void ShowLeaderboardsOverlay()
	{
	}
}
#pragma warning restore 67
