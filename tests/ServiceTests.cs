/*
 * Checks what the game writes to and reads from its game service files in the data folder: sign-in
 * under the alias, achievement progress lines, the score file written after a run, and friends
 * turned into tombs along the level.
 */
using System.IO;
using Xunit;

// Sign-in, achievements, leaderboards and friends' tombs, through the game service stand-ins.
public class ServiceTests
{
	const string MenuTutorialSeen = "SeenMenuTutorial=1";

	[Fact]
	public void FriendsBecomeTombsAndTheRunsBestDistanceTheOwnTomb()
	{
		// Each friend line is name|id|category=value, in the same cldist category the run's score
		// is reported under below.
		Play play = new Play().Save(MenuTutorialSeen).Friends("Eve|E1|cldist=8", "Alice|A1|cldist=20", "Bob|B1|cldist=21", "Cara|C1|cldist=22", "Dan|D1|cldist=30");
		play.Alias = "Rowan";
		string output = play.Run(Play.ToTable, "press Candle", Play.ToCrowsLanding, "press TutorialOk", "show", "wait 2", "show", "wait 4", "show",
			"wait 8", "show", "press Sword", "wait 3", "show");
		Assert.Contains("Player Rowan/G:Rowan authenticated!", output);
		Assert.Contains("PlayerName: Eve", output);
		// The three friends at 20, 21 and 22 share one tomb line, joined by " / ".
		Assert.Contains("PlayerName: Alice / Bob / Cara", output);
		Assert.Contains("RunPlayer: Rowan", output);
		Assert.Contains("reportScoreFinished for category: cldist", output);
		Assert.Contains("cldist=38", File.ReadAllText(Path.Combine(play.DataDir, "gamecenter_scores.txt")));
		// Tombs behind the hero are gone.
		string[] shows = output.Split("[show]");
		// shows[0] is the text before the first show, so shows[4] is the fourth show, after "wait
		// 8", and shows[5] the one after Sword.
		Assert.DoesNotContain("PlayerName: Eve", shows[4]);
		Assert.Contains("PlayerName: Dan", shows[4]);
		Assert.Contains("PlayerName: A WARRIOR", shows[5]);
	}

	[Fact]
	public void ACallToArmsIsReportedOutsideCrowsLanding()
	{
		string output = new Play().Save(MenuTutorialSeen, "UnlockedBurningSands=1", "UnveiledBurningSands=1", "Gold=150").Run(Play.ToTable,
			"press BurningSandsButton", "wait 2", "press TravelYes", "wait 4");
		Assert.Contains("[scene] BurningSand", output);
		Assert.Contains("ReportProgress GPG_ACHIEVEMENT_CALL_TO_ARMS 100", output);
	}

	[Fact]
	public void ACrowAndADeathReportTheirShareOfTheirAchievements()
	{
		string output = new Play().Save(MenuTutorialSeen).Run(Play.ToTable, Play.ToCrowsLanding, "press TutorialOk", "press Crow", "wait 30");
		Assert.Contains("ReportProgress GPG_ACHIEVEMENT_MURDERER_OF_CROWS 20", output);
		Assert.Contains("ReportProgress GPG_ACHIEVEMENT_FROM_HERE_TO_THERE 3\n", output);
	}

	[Fact]
	public void TenKillsAreATasteOfBlood()
	{
		Play play = new Play().Save(MenuTutorialSeen);
		play.Seed = 19;
		// Frame counts rather than seconds pin every key to an exact frame under seed 19.
		string output = play.Run(Play.ToTable, Play.ToCrowsLanding, "press TutorialOk", "frames 78", "key LeftArrow", "frames 91", "key LeftArrow",
			"frames 399", "tap", "frames 127", "key UpArrow", "frames 23", "key UpArrow", "frames 23", "key RightArrow", "frames 129", "key DownArrow",
			"frames 23", "key RightArrow", "frames 129", "key DownArrow", "frames 23", "key LeftArrow", "frames 23", "key DownArrow", "frames 104",
			"key DownArrow", "frames 407", "tap", "frames 94", "key LeftArrow", "frames 10");
		Assert.Contains("ReportProgress GPG_ACHIEVEMENT_TASTE_OF_BLOOD 100", output);
	}
}
