/*
 * Plays whole runs in Crow's Landing by feeding key presses at set delays, then reads the printed
 * HUD and scene lines to check grading, health, the arrow hail, pausing and the two familiars.
 * Every test starts with the menu help marked as seen, either through Save or through
 * SaveFamiliar.
 */
using Xunit;

// A run: table -> area -> load screen -> level, fought with the arrow keys.
public class RunTests
{
	const string MenuTutorialSeen = "SeenMenuTutorial=1";

	[Fact]
	public void LandingStartsTheRunWithItsHud()
	{
		string output = new Play().Save(MenuTutorialSeen).Run(Play.ToTable, Play.ToCrowsLanding, "show", "press TutorialOk", "wait 1", "show", "wait 4", "show");
		// The trailing newline keeps the night level, CrowsLanding_night, from matching as well.
		Assert.Contains("[scene] CrowsLanding\n", output);
		Assert.Matches("Distance: [1-9][0-9]*m", Play.LastShow(output));
		Assert.Contains("Tutorial: Swipe each arrow", output);
		// Splitting on "[show]" leaves the text before the first show at index 0, so index 2 is
		// what the second show printed, one second after TutorialOk.
		string hud = output.Split("[show]")[2];
		Assert.Contains("Timer: 0:14", hud);
		Assert.Contains("Gold: 0", hud);
		Assert.Contains("Health: 3/3", hud);
	}

	[Fact]
	public void SwipesAreGradedAgainstTheGlyphs()
	{
		// The waits put each key against the glyph in the lane at a set moment; the four grades
		// asserted below depend on these exact delays and the default seed.
		string output = new Play().Save(MenuTutorialSeen).Run(Play.ToTable, "press Candle", Play.ToCrowsLanding, "press TutorialOk", "wait 2.6", "show",
			"key RightArrow", "show", "wait 2.55", "key DownArrow", "show", "wait 3.3", "show", "key DownArrow", "show", "wait 4.5", "show");
		Assert.Contains("GlyphHint: RIGHT", output);
		Assert.Contains("GlyphResult: Perfect!", output);
		Assert.Contains("ScorePopup: +25", output);
		Assert.Contains("GlyphResult: Good!", output);
		Assert.Contains("Score: 25", output);
		Assert.Contains("GlyphResult: Not that one!", output);
		// Health is checked after the wrong key, 2/3, and after the late swipe, 1/3, starting from
		// the 3/3 the HUD shows at the start.
		Assert.Contains("Health: 2/3", output);
		Assert.Contains("GlyphResult: Too slow!", output);
		Assert.Contains("Health: 1/3", output);
	}

	[Fact]
	public void BlockedHailStatsNextWaveAndCombo()
	{
		Play play = new Play().Save(MenuTutorialSeen);
		play.Seed = 19;
		// This script only holds for seed 19; the tap after the wave stats starts the next wave,
		// and its three keys come before the last show.
		string output = play.Run(Play.ToTable, Play.ToCrowsLanding, "press TutorialOk", "wait 2.6", "key LeftArrow", "wait 3.2", "key LeftArrow",
			"wait 13", "show", "tap", "show", "wait 4.3", "key UpArrow", "wait 0.8", "key UpArrow", "wait 0.8", "key RightArrow", "show");
		Assert.Contains("ReportProgress GPG_ACHIEVEMENT_FIGHT_IN_THE_SHADE", output);
		Assert.Contains("WaveStatsLeft: Enemies slain", output);
		Assert.Contains("Victory: VICTORY!", output);
		Assert.Contains("Popup: Wave 2", output);
		Assert.Contains("Timer: 0:20", output);
		string combo = Play.LastShow(output);
		Assert.Contains("BloodRage: BLOOD RAGE", combo);
	}

	[Fact]
	public void UnblockedHailKillsTheHero()
	{
		string output = new Play().Save(MenuTutorialSeen).Run(Play.ToTable, Play.ToCrowsLanding, "press TutorialOk", "wait 10", "show");
		Assert.Contains("[scene] Deathscreen", output);
		Assert.Contains("ReportProgress GPG_ACHIEVEMENT_DEATHS_EMBRACE", output);
	}

	[Fact]
	public void SwipeAsTheHailGlyphRunsOutKillsTheHeroWithoutAnError()
	{
		// The hail glyph leaves the lane on the frame the key comes: the hero dies, the swipe finds no glyph.
		string output = new Play().Save(MenuTutorialSeen).Run(Play.ToTable, Play.ToCrowsLanding, "press TutorialOk", "wait 7", "key UpArrow", "wait 3");
		Assert.Contains("[scene] Deathscreen", output);
	}

	[Fact]
	public void PauseListsTheQuestsResumesAndQuitsToTheTable()
	{
		string output = new Play().Save(MenuTutorialSeen).Run(Play.ToTable, Play.ToCrowsLanding, "press TutorialOk", "wait 1", "key Escape", "show",
			"press Resume", "show", "press Pause", "press Quit", "show", "press QuitYes", "wait 3");
		Assert.Contains("PauseMenu: PAUSED", output);
		Assert.Contains("PauseQuests: Walk 100 metres (0/100)", output);
		Assert.Contains("QuitConfirm: Leave this battle?", output);
		// Searching only from QuitConfirm on means the load screen and table must follow the quit,
		// not the load screen passed on the way in.
		Assert.Contains("[scene] LoadScreen_Static\n[scene] BrokenTable", output.Substring(output.IndexOf("QuitConfirm")));
	}

	[Fact]
	public void WraithSlowsTimeOnceAndIsSpent()
	{
		Play play = new Play().SaveFamiliar(1, "Wraith");
		string output = play.Run(Play.ToTable, Play.ToCrowsLanding, "press TutorialOk", "press Wraith", "show", "wait 11", "show");
		Assert.Contains("WraithEffect: The wraith slows time", output);
		// Nothing named Wraith may remain in the last show, eleven seconds later, so the familiar
		// is gone once used.
		Assert.DoesNotContain("Wraith", Play.LastShow(output));
		Assert.Contains("\"EquippedFamiliar\":0", play.Prefs);
	}

	[Fact]
	public void DragonCarriesTheHeroAheadOnceAndIsSpent()
	{
		Play play = new Play().SaveFamiliar(2, "WarDragon");
		string output = play.Run(Play.ToTable, "press CrowsLandingButton", "wait 2", "press TravelYes", "wait 3", "show", "wait 7", "show");
		Assert.Contains("BeastName: Dragon", output);
		Assert.Contains("Popup: 100m head start!", output);
		// This exact distance holds for the default seed and these waits, with no TutorialOk
		// pressed on the way.
		Assert.Contains("Distance: 114m", Play.LastShow(output));
		Assert.Contains("\"EquippedFamiliar\":0", play.Prefs);
	}
}
