/*
 * Plays scripted runs of the game through Play and checks the printed output and the saved
 * preference text for what each kind of loot gives. Each test builds a fresh Play, saves
 * preference entries into it, and sometimes sets Seed. Run then takes the step strings and returns
 * everything printed: screen shortcuts, "press <name>", "wait <seconds>", "key <KeyCode>" and
 * "show". Checks on Play.LastShow(output) look at a narrower part than plain checks on the whole
 * output. play.Prefs is read after the run.
 */
using Xunit;

// Loot along a run, tapped through its button.
public class LootTests
{
	/// <summary>
	/// Every test saves this key=value entry before its run.
	/// </summary>
	const string MenuTutorialSeen = "SeenMenuTutorial=1";

	[Fact]
	public void GoldOrbOreAndRagePotionGiveWhatTheirRulesSay()
	{
		Play play = new Play().Save(MenuTutorialSeen);
		play.Seed = 18;
		string output = play.Run(Play.ToTable, Play.ToCrowsLanding, "press TutorialOk", "press Amphora(Clone)", "press Orb(Clone)",
			"press Obsidian(Clone)", "press RagePotion(Clone)", "show");
		// The gold shown (19) is the same number as TotalCoinsLooted in the saved preferences
		// below.
		Assert.Contains("Gold: 19", output);
		Assert.Contains("Popup: 3 OBSIDIAN", output);
		Assert.Contains("BloodRage: BLOOD RAGE", output);
		// The stored Gems and Obsidian counts, with Obsidian matching the "3 OBSIDIAN" popup
		// above.
		Assert.Contains("\"Gems\":2", play.Prefs);
		Assert.Contains("\"Obsidian\":3", play.Prefs);
		Assert.Contains("\"TotalCoinsLooted\":19", play.Prefs);
		Assert.Contains("\"AmphoraPickedUp\":1", play.Prefs);
	}

	[Fact]
	public void LifePotionGivesBackHealth()
	{
		Play play = new Play().Save(MenuTutorialSeen);
		play.Seed = 18;
		// Candle is pressed on the table before travelling. The first show has to give 2 of 3
		// health after the UpArrow key. The potion's effect is then checked only through
		// Play.LastShow.
		string output = play.Run(Play.ToTable, "press Candle", Play.ToCrowsLanding, "press TutorialOk", "wait 2.6", "key UpArrow", "show", "wait 3",
			"press LifePotion(Clone)", "show");
		Assert.Contains("Health: 2/3", output);
		Assert.Contains("Health: 3/3", Play.LastShow(output));
		Assert.Contains("Popup: LIFE RECOVERED!", Play.LastShow(output));
	}

	[Fact]
	public void CrowDropsTheNextAreasMap()
	{
		Play play = new Play().Save(MenuTutorialSeen);
		play.Seed = 9;
		string output = play.Run(Play.ToTable, Play.ToCrowsLanding, "press TutorialOk", "press Crow", "wait 0.2", "show", "key Escape", "press Quit",
			"press QuitYes", "wait 4", "show");
		Assert.Contains("Popup: A CROW DROPPED A MAP! / BURNING SANDS FOUND!", output);
		Assert.Contains("RevealText: A new battlefield awaits: / Burning Sands!", Play.LastShow(output));
	}

	[Fact]
	public void CrowsStatueRevivesForFree()
	{
		Play play = new Play().Save(MenuTutorialSeen);
		// No Seed is set here, unlike the other crow tests.
		string output = play.Run(Play.ToTable, Play.ToCrowsLanding, "press TutorialOk", "press Crow", "wait 0.2", "show", "wait 14", "show");
		Assert.Contains("Popup: A RESURRECTION STATUE!", output);
		Assert.Contains("Health: 1/3", Play.LastShow(output));
		// Host prints "[scene] <Name>" when a scene loads, so this means the death screen never
		// loaded during the 14 seconds.
		Assert.DoesNotContain("[scene] Deathscreen", output);
	}

	[Fact]
	public void CrowGivesGoldAndCountsForItsQuest()
	{
		Play play = new Play().Save(MenuTutorialSeen);
		play.Seed = 2;
		string output = play.Run(Play.ToTable, Play.ToCrowsLanding, "press TutorialOk", "press Crow", "wait 0.2", "show");
		Assert.Contains("Popup: COMPLETED QUEST: SLAY A CROW", output);
		Assert.Contains("LootMessage: 23", output);
	}

	[Fact]
	public void CreatureGivesAGem()
	{
		Play play = new Play().Save(MenuTutorialSeen);
		string output = play.Run(Play.ToTable, Play.ToCrowsLanding, "press TutorialOk", "press Creature", "wait 0.2", "show");
		Assert.Contains("Popup: YOU FOUND A GEM!", output);
		Assert.Contains("\"Gems\":3", play.Prefs);
	}

	[Fact]
	public void CrowMapsFollowTheMapOrderPastDragonsHold()
	{
		// Extra entries give the gold and the unlock flags needed for the DragonsHoldButton
		// travel.
		Play play = new Play().Save(MenuTutorialSeen, "Gold=500", "UnlockedDragonHold=1", "UnveiledDragonHold=1");
		play.Seed = 11;
		string dragonsHold = play.Run(Play.ToTable, "press DragonsHoldButton", "wait 2", "press TravelYes", "wait 4", "press TutorialOk", "press Crow",
			"wait 0.2", "show", "wait 12");
		Assert.Contains("Popup: A CROW DROPPED A MAP! / HAVEN WOOD FOUND!", dragonsHold);
		// The run also has to print a score report for the dhdist board by the end of the
		// 12-second wait.
		Assert.Contains("reportScoreFinished for category: dhdist", dragonsHold);

		// A second fresh Play with its own saved entries and seed, so nothing carries over from
		// the first run.
		play = new Play().Save(MenuTutorialSeen, "Gold=500", "UnlockedHavenWood=1", "UnveiledHavenWood=1");
		play.Seed = 9;
		string havenWoods = play.Run(Play.ToTable, "press HavenWoodsButton", "wait 2", "press TravelYes", "wait 4", "press TutorialOk", "press Crow",
			"wait 0.2", "show");
		Assert.Contains("Popup: A CROW DROPPED A MAP! / HELL BOG FOUND!", havenWoods);
	}
}
