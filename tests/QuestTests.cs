/*
 * Drives the example game through Play to check that quest progress made in a run is counted, paid
 * out on the table's scroll and listed in the pause menu and the book. Each test writes a save
 * into its own data folder, feeds one command script, then checks the printed text and the saved
 * prefs file.
 */
using Xunit;

// Quests: progress in runs, the table's scroll, the book's quest page and the pause menu.
public class QuestTests
{
	const string MenuTutorialSeen = "SeenMenuTutorial=1";

	[Fact]
	public void QuestFinishedInARunIsPaidByTheScrollWithALevelUpAndNewQuests()
	{
		Play play = new Play().Save(MenuTutorialSeen, "CrossesCollected=2");
		play.Seed = 2;
		string output = play.Run(Play.ToTable, Play.ToCrowsLanding, "press TutorialOk", "press Crow", "wait 0.2", "show", "key Escape", "press Quit",
			"press QuitYes", "wait 4", "show", "press LevelUpOk", "wait 4", "show");
		Assert.Contains("Popup: COMPLETED QUEST: SLAY A CROW", output);
		Assert.Contains("LevelUpMessage: You reached level 2: Squire! /  / You receive 100 gold and 1 gems.", output);
		string scroll = Play.LastShow(output);
		Assert.Contains("ScrollLevel: LEVEL 2: Squire", scroll);
		Assert.Contains("ScrollQuest1: Break 2 amphorae (0/2)", scroll);
		// Prefs strips all whitespace, so the key and value match however the game lays the file
		// out.
		Assert.Contains("\"Gold\":123", play.Prefs);
	}

	[Fact]
	public void ArrowHailsAndMetresCountTowardsQuests()
	{
		// Seed 19 with these key timings is the same opening as BlockedHailStatsNextWaveAndCombo,
		// with ActiveQuest1 preset in the save.
		Play hail = new Play().Save(MenuTutorialSeen, "ActiveQuest1=4");
		hail.Seed = 19;
		string output = hail.Run(Play.ToTable, Play.ToCrowsLanding, "press TutorialOk", "wait 2.6", "key LeftArrow", "wait 3.2", "key LeftArrow",
			"wait 9", "show", "wait 10", "key Escape", "show");
		Assert.Contains("Popup: COMPLETED QUEST: SURVIVE AN ARROW HAIL", output);
		Assert.Contains("PauseQuests: Walk 100 metres (0/100) /  / Survive an arrow hail (1/1)", output);

		// A new Play gets its own temporary folder, so this save starts apart from the first one;
		// SaveFamiliar also marks the menu help as seen.
		Play walk = new Play().SaveFamiliar(2, "WarDragon");
		output = walk.Run(Play.ToTable, "press CrowsLandingButton", "wait 2", "press TravelYes", "wait 20", "press Shield", "wait 3", Play.QuestPage);
		Assert.Contains("QuestList: Walk 100 metres (100/100)", output);
		Assert.Contains("\"QuestsCompleted\":1", walk.Prefs);
	}
}
