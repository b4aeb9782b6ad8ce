/*
 * Exercises the table hub's help scroll, purse, quit dialog, candle, book pages, map and popups,
 * starting each run from the language scene with Play.ToTable. Most tests set one counter in the
 * save, then check both what a show prints and what the prefs file holds; several call Run again
 * on the same Play to check what a later launch reads back.
 */
using Xunit;

// The table hub, reached from the start through the language scene and the intro.
public class TableTests
{
	const string MenuTutorialSeen = "SeenMenuTutorial=1";

	[Fact]
	public void HelpScrollShowsOnTheFirstVisitOnly()
	{
		// No Save here, so no prefs file exists beforehand and the game starts as on a first
		// visit; Prefs later reads the file the game wrote.
		Play play = new Play();
		string first = play.Run(Play.ToTable, "show", "press HelpSeenToggle", "press HelpScroll", "wait 5.5", "show");
		Assert.Contains("HelpScroll: Tap the book", first);
		Assert.DoesNotContain("HelpScroll:", Play.LastShow(first));
		Assert.Contains("\"SeenMenuTutorial\":1", play.Prefs);
		// The second launch on the same folder reads SeenMenuTutorial=1 and shows no help scroll.
		Assert.DoesNotContain("HelpScroll:", play.Run(Play.ToTable, "show"));
	}

	[Fact]
	public void PurseShowsGoldAndGemsAndItsBagFollowsTheGold()
	{
		// The "wait 2.1" lets both popups close before the last show.
		string output = new Play().Save(MenuTutorialSeen, "Gold=150", "Gems=3").Run(Play.ToTable, "press Gold", "press Gems", "show", "wait 2.1", "show");
		Assert.Contains("GoldPopup: 150 Gold", output);
		Assert.Contains("GemPopup: 3 gems", output);
		Assert.Contains("PurseMedium: A bag of gold", output);
		// Contains matches part of a line, so "Popup:" covers both GoldPopup and GemPopup.
		Assert.DoesNotContain("Popup:", Play.LastShow(output));
	}

	[Fact]
	public void QuitDialogAsksAndQuits()
	{
		// The first Escape's dialog is declined with QuitNo; the second is accepted, which prints
		// [quit].
		string output = new Play().Save(MenuTutorialSeen).Run(Play.ToTable, "key Escape", "show", "press QuitNo", "show", "key Escape", "press QuitYes");
		Assert.Contains("QuitQuestion: Quit the game?", output);
		Assert.DoesNotContain("QuitQuestion", Play.LastShow(output));
		Assert.Contains("[quit]", output);
	}

	[Fact]
	public void CandleChoosesTheDayOrNightLevel()
	{
		string[] travel = Play.ToCrowsLanding;
		Play play = new Play().Save(MenuTutorialSeen, "Gold=500");
		Assert.Contains("CrowsLanding_night", play.Run(Play.ToTable, "press Candle", travel));
		// Two presses in one run put the candle back, giving the day level; the trailing newline
		// keeps CrowsLanding_night from matching.
		Assert.Contains("[scene] CrowsLanding\n", play.Run(Play.ToTable, "press Candle", "press Candle", travel));
		// After a long time off, a relit candle settles as fast as at the start and can be put out again.
		Assert.Contains("CrowsLanding_night", play.Run(Play.ToTable, "press Candle", "wait 20", "press Candle", "wait 3", "press Candle", travel));
	}

	[Fact]
	public void BookOptionsAreSaved()
	{
		Play play = new Play().Save(MenuTutorialSeen);
		string output = play.Run(Play.ToTable, "press Book", "wait 2", "press Options", "wait 2", "show", "press BloodToggle", "press GlyphToggle",
			"slide MusicSlider 0.3", "slide SoundSlider 0.5", "show", "press LanguageFrench", "press BookBack", "wait 2");
		Assert.Contains("BloodOn: [x] Blood", output);
		// The last show follows BloodToggle, and BloodOn is no longer printed in it.
		Assert.DoesNotContain("BloodOn", Play.LastShow(output));
		Assert.Contains("\"BloodEnabled\":0", play.Prefs);
		Assert.Contains("\"GlyphEnabled\":0", play.Prefs);
		Assert.Contains("\"MusicVolume\":0.3", play.Prefs);
		Assert.Contains("\"SoundVolume\":0.5", play.Prefs);
		// The French button in the options is saved, so the next launch reports fr even though
		// English is pressed, as the saved language is read before any button.
		Assert.Contains("language: fr", play.Run("press English", "quit"));
	}

	[Fact]
	public void BookShowsHelpStatsAndCredits()
	{
		// In the stats line below, 12 comes from TotalInvadersKilled and 5:00 from
		// LongestTimeKingTomb=300, that is 300 seconds shown as minutes and seconds.
		string output = new Play().Save(MenuTutorialSeen, "TotalInvadersKilled=12", "LongestTimeKingTomb=300").Run(Play.ToTable, "press Book", "wait 2", "press HelpStats", "wait 1.5", "show",
			"press HelpBack", "wait 1.5", "press Credits", "wait 1.5", "show", "press Studio");
		// The longest time alive is taken over all nine areas.
		Assert.Contains("Stats: 0:00 / 12 / 5:00 /", output);
		Assert.Contains("CreditsText:", output);
		Assert.Contains("[url]", output);
	}

	[Fact]
	public void ResetCampaignStartsTheQuestsOver()
	{
		// With CrossesCollected=5 the quest page shows rank Squire; the reset must bring it back
		// to Peasant and hide Burning Sands again.
		string output = new Play().Save(MenuTutorialSeen, "CrossesCollected=5", "UnlockedBurningSands=1", "UnveiledBurningSands=1").Run(Play.ToTable, Play.QuestPage,
			"press QuestsBack", "wait 1.5", "press Options", "wait 2", "press ResetCampaign", "show", "press ResetYes", "press OptionsBack", "wait 2",
			"press Quests", "wait 1.5", "show", "press BookBack", "wait 2", "press BurningSandsButton", "show");
		Assert.Contains("QuestRank: Current rank: / Squire", output);
		Assert.Contains("ResetQuestion:", output);
		// Searching only after ResetQuestion keeps the earlier Squire page out of the Peasant
		// check.
		Assert.Contains("QuestRank: Current rank: / Peasant", output.Substring(output.IndexOf("ResetQuestion")));
		Assert.Contains("Undiscovered land.", Play.LastShow(output));
	}

	[Fact]
	public void MapRefusesLockedAndUndiscoveredAreasAndTravelsToOpenOnes()
	{
		// LongestTimeBurningSands=95 prints as 1:35 in the map info, and the 100 gold fare takes
		// Gold from 150 to 50.
		Play play = new Play().Save(MenuTutorialSeen, "Gold=150", "UnlockedBurningSands=1", "UnveiledBurningSands=1", "MaxDistanceBurningSands=420",
			"MostEnemiesKilledBurningSands=17", "LongestTimeBurningSands=95", "HighScoreBurningSands=3100");
		string output = play.Run(Play.ToTable, "press LockedLandButton", "show", "wait 3.5", "press FrostWindPassButton", "show", "wait 3.5",
			"press BurningSandsButton", "wait 2", "show", "press TravelYes", "show", "wait 2");
		Assert.Contains("LockedMapPopup: This land is locked.", output);
		Assert.Contains("LockedMapPopup: Undiscovered land.", output);
		Assert.Contains("MapInfo:  / Longest distance: 420m / Most enemies slain: 17 / Longest time alive: 1:35 / High score: 3100", output);
		Assert.Contains("MapUndertext: Travel to Burning Sands for 100 gold. / Your gold: 150", output);
		// The last show comes after paying, and the purse now prints its low bag.
		Assert.Contains("PurseLow:", Play.LastShow(output));
		Assert.Contains("[scene] LoadScreen_Static", output);
		Assert.Contains("\"Gold\":50", play.Prefs);
	}

	[Fact]
	public void MapRefusesTravelWithoutGoldUnlessACaravanGoes()
	{
		// With 50 gold the 100 gold fare to Burning Sands is refused, while CaravanFrostWind=1
		// lets the trip to Frost Wind Pass go free.
		string output = new Play().Save(MenuTutorialSeen, "Gold=50", "UnlockedBurningSands=1", "UnveiledBurningSands=1", "UnlockedFrostWind=1", "UnveiledFrostWind=1",
			"CaravanFrostWind=1").Run(Play.ToTable, "press BurningSandsButton", "wait 2", "show", "press TravelYes", "wait 1", "press TravelNo", "wait 2",
			"press FrostWindPassButton", "wait 2", "show", "press TravelYes", "wait 2");
		Assert.Contains("MapUndertext: You need 100 gold to travel to Burning Sands.", output);
		Assert.Contains("Your caravan takes you to Frost Wind Pass for free.", output);
		// Two pieces mean exactly one load screen, so the refused trip loaded nothing.
		Assert.Equal(2, output.Split("[scene] LoadScreen_Static").Length);
		Assert.Contains("FrostWind", output.Substring(output.IndexOf("[scene] LoadScreen_Static")));
	}

	[Fact]
	public void NewlyUnlockedAreaIsRevealed()
	{
		// Unlocked but not unveiled: after "wait 3" the table offers the reveal, and accepting it
		// leads to a load screen and saves UnveiledBurningSands=1.
		Play play = new Play().Save(MenuTutorialSeen, "Gold=150", "UnlockedBurningSands=1");
		string output = play.Run(Play.ToTable, "wait 3", "show", "press RevealYes", "wait 4");
		Assert.Contains("RevealText: A new battlefield awaits: / Burning Sands!", output);
		Assert.Contains("[scene] LoadScreen_Static", output);
		Assert.Contains("\"UnveiledBurningSands\":1", play.Prefs);
	}

	[Fact]
	public void EquipmentScreenOpensWithItsTutorialOnceAndGoesBack()
	{
		Play play = new Play().Save(MenuTutorialSeen);
		// The last show, taken after EquipmentBack, must not list SpinMaster.
		string output = play.Run(Play.ToTable, "press Inventory", "wait 2", "show", "press EquipmentTutorialOk", "press EquipmentBack", "wait 2", "show");
		Assert.Contains("EquipmentTutorialText:", output);
		Assert.DoesNotContain("SpinMaster", Play.LastShow(output));
		// A later launch on the same folder skips the equipment tutorial.
		Assert.DoesNotContain("EquipmentTutorialText:", play.Run(Play.ToTable, "press Inventory", "wait 2", "show"));
	}

	[Fact]
	public void RestorePurchasesRestoresNothingAndHelpCanBeShownAgain()
	{
		Play play = new Play().Save(MenuTutorialSeen);
		string output = play.Run(Play.ToTable, "press Book", "wait 2", "press Options", "wait 2", "press RestorePurchases", "show", "press RestoreOk",
			"show", "press ReenableHelp");
		Assert.Contains("RestoreText:", output);
		Assert.DoesNotContain("RestoreText:", Play.LastShow(output));
		// ReenableHelp brings the help scroll back on the next launch, though the save marked it
		// as seen.
		Assert.Contains("HelpScroll:", play.Run(Play.ToTable, "show"));
	}

	[Fact]
	public void RewardedAdPopupClosesWithNoAdvert()
	{
		string output = new Play().Save(MenuTutorialSeen).Run(Play.ToTable, "press FreeGem", "show", "press WatchAd", "show");
		Assert.Contains("VungleOffer: Watch a video to earn ONE gem?", output);
		// With no advert to play, WatchAd closes the offer, so the last show no longer lists it.
		Assert.DoesNotContain("VungleOffer", Play.LastShow(output));
	}
}
