using Xunit;

// The table hub, reached from the start through the language scene and the intro.
public class TableTests
{
	const string Seen = "SeenMenuTutorial=1";

	[Fact]
	public void HelpScrollShowsOnTheFirstVisitOnly()
	{
		Play play = new Play();
		string first = play.Run(Play.ToTable, "show", "press HelpSeenToggle", "press HelpScroll", "wait 5.5", "show");
		Assert.Contains("HelpScroll: Tap the book", first);
		Assert.DoesNotContain("HelpScroll:", Play.LastShow(first));
		Assert.Contains("\"SeenMenuTutorial\":1", play.Prefs);
		Assert.DoesNotContain("HelpScroll:", play.Run(Play.ToTable, "show"));
	}

	[Fact]
	public void PurseShowsGoldAndGemsAndItsBagFollowsTheGold()
	{
		string output = new Play().Save(Seen, "Gold=150", "Gems=3").Run(Play.ToTable, "press Gold", "press Gems", "show", "wait 2.1", "show");
		Assert.Contains("GoldPopup: 150 Gold", output);
		Assert.Contains("GemPopup: 3 gems", output);
		Assert.Contains("PurseMedium: A bag of gold", output);
		Assert.DoesNotContain("Popup:", Play.LastShow(output));
	}

	[Fact]
	public void QuitDialogAsksAndQuits()
	{
		string output = new Play().Save(Seen).Run(Play.ToTable, "key Escape", "show", "press QuitNo", "show", "key Escape", "press QuitYes");
		Assert.Contains("QuitQuestion: Quit the game?", output);
		Assert.DoesNotContain("QuitQuestion", Play.LastShow(output));
		Assert.Contains("[quit]", output);
	}

	[Fact]
	public void CandleChoosesTheDayOrNightLevel()
	{
		string[] travel = { "press CrowsLandingButton", "wait 2", "press TravelYes", "wait 1" };
		Play play = new Play().Save(Seen, "Gold=500");
		Assert.Contains("CrowsLanding_night", play.Run(Play.ToTable, "press Candle", travel));
		Assert.Contains("'CrowsLanding'", play.Run(Play.ToTable, "press Candle", "press Candle", travel));
	}
}
