/*
 * Ends runs by death and checks the score screen, the restart and return buttons, and the records,
 * stats and saved counters left behind. Two tests call Run twice on one Play, so the second launch
 * reads what the first saved in the shared data folder.
 */
using Xunit;

// Death, the score screen and the records a run leaves.
public class ScoreTests
{
	const string MenuTutorialSeen = "SeenMenuTutorial=1";

	[Fact]
	public void ScoreScreenShowsTheRunThenSwordRestartsAndShieldGoesBack()
	{
		Play play = new Play().Save(MenuTutorialSeen);
		string output = play.Run(Play.ToTable, Play.ToCrowsLanding, "press TutorialOk", "press Amphora(Clone)", "wait 2.6", "key UpArrow", "wait 9",
			"show", "press Sword", "wait 18", "show", "press Shield", "wait 2");
		// The summary lines are matched as one block, so their order and two-space indent are
		// checked too.
		Assert.Contains("RunPlayer: Player\n  RunTime: 0:12\n  RunScore: 25\n  RunKills: 1\n  RunGold: 18\n  RunHighScore: New high score!", output);
		Assert.Contains("[scene] CrowsLanding_night", output);
		// The last show is the score screen of the restarted run, which scored 0 and set no high
		// score; its text runs on to the load screen and table that Shield opens.
		Assert.Contains("RunScore: 0", Play.LastShow(output));
		Assert.DoesNotContain("RunHighScore", Play.LastShow(output));
		Assert.Contains("[scene] LoadScreen_Static\n[scene] BrokenTable", Play.LastShow(output));

		// The area's records and the book's stats page show the run after a restart of the program.
		string records = play.Run(Play.ToTable, "press CrowsLandingButton", "wait 2", "show", "press TravelNo", "wait 2", "press Book", "wait 2",
			"press HelpStats", "wait 1.5", "show");
		Assert.Contains("Longest distance: 38m / Most enemies slain: 1 / Longest time alive: 0:12 / High score: 25", records);
		Assert.Contains("Stats: 0:", records);
		// LastShow here is the stats page; its kills and time agree with the 1 kill and 0:12 of
		// the first run.
		Assert.Contains(" / 1 / 0:12 / ", Play.LastShow(records));
	}

	[Fact]
	public void StatueResurrectsTheHeroOnceARun()
	{
		Play play = new Play().Save(MenuTutorialSeen, "Statues=1");
		string output = play.Run(Play.ToTable, Play.ToCrowsLanding, "press TutorialOk", "wait 10", "show", "press Gargoyle", "wait 1.5", "show",
			"wait 12", "show");
		Assert.Contains("Gargoyle: Rise again (statues: 1)", output);
		Assert.Contains("Wavestate is HeroResurrection", output);
		Assert.DoesNotContain("Gargoyle:", Play.LastShow(output));
		Assert.Contains("RunTime: 0:16", Play.LastShow(output));
		// The one statue in the save is spent by the resurrection, leaving 0.
		Assert.Contains("\"Statues\":0", play.Prefs);
		// The metres before the fall are not counted again after it.
		Assert.Contains("\"TotalMetersWalked\":40", play.Prefs);
	}

	[Fact]
	public void HavenWoodsRecordSurvivesARestart()
	{
		Play play = new Play().Save(MenuTutorialSeen, "Gold=500", "UnlockedHavenWood=1", "UnveiledHavenWood=1");
		string[] toHavenWoods = { "press HavenWoodsButton", "wait 2", "press TravelYes", "wait 4" };
		play.Run(Play.ToTable, toHavenWoods, "press TutorialOk", "wait 12", "press Shield", "wait 3");
		Assert.Matches("\"HavenWoodLongestDistance\":[1-9]", play.Prefs);
		// On the second launch Haven Woods prints the A WARRIOR name tag, the same text
		// ServiceTests sees after its first run ends.
		Assert.Contains("PlayerName: A WARRIOR", play.Run(Play.ToTable, toHavenWoods, "wait 4", "show"));
	}
}
