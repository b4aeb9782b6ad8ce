using Xunit;

public class StartTests
{
	[Fact]
	public void ChosenLanguageIsSavedAndEveryLaterTextFollowsIt()
	{
		Play play = new Play().Save("SeenMenuTutorial=1");
		string french = play.Run("press French", Play.ToTable[1..], Play.QuestPage);
		Assert.Contains("[scene] Intro", french);
		Assert.Contains("Rang actuel", french);
		Assert.DoesNotContain("[exception]", french);

		// The next launch reads the saved language before a button is pressed.
		string restarted = play.Run("jump", "press Nothing", "press English", "frames 2", "quit");
		Assert.Contains("unknown command jump", restarted);
		Assert.Contains("no button Nothing", restarted);
		Assert.Contains("language: fr", restarted);
		string english = play.Run(Play.ToTable, Play.QuestPage);
		Assert.Contains("language: en", english);
		Assert.Contains("Current rank", english);
	}

	[Fact]
	public void IntroRunsSplashTitleAndStoryThenHandsOverToTheTable()
	{
		Play play = new Play().Save("SeenMenuTutorial=1");
		// Splash ends by itself; the title waits for a tap; the table takes no input until the story is over.
		string toEnd = play.Run("press English", "wait 6", "show", "tap", "frames 5", "press Book", "wait 14", "tap", "wait 3", Play.QuestPage);
		Assert.Contains("TapToContinue: Tap to continue", toEnd);
		Assert.Contains("button Book does not respond", toEnd);
		Assert.Contains("QuestRank: Current rank", toEnd);
		// Two taps skip the story.
		Assert.Contains("QuestRank: Current rank", play.Run(Play.ToTable, Play.QuestPage));
		Assert.DoesNotContain("QuestRank", play.Run("press English", "wait 6", "tap", "frames 5", "tap", "wait 3", "tap", "wait 3", Play.QuestPage));
	}
}
