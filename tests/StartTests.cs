using Xunit;

public class StartTests
{
	[Fact]
	public void ChosenLanguageIsSavedAndEveryLaterTextFollowsIt()
	{
		Play play = new Play();
		string french = play.Run("press French", Play.ToTable[1..], "show");
		Assert.Contains("[scene] Intro", french);
		Assert.Contains("NIVEAU 1", french);
		Assert.DoesNotContain("[exception]", french);

		// The next launch reads the saved language before a button is pressed.
		string restarted = play.Run("press English", "frames 2", "quit");
		Assert.Contains("language: fr", restarted);
		string english = play.Run(Play.ToTable, "show");
		Assert.Contains("language: en", english);
		Assert.Contains("LEVEL 1", english);
	}
}
