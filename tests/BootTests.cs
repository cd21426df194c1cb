/*
 * Launches the game with empty PlayerPrefs and checks that the shown text reaches the MainMenu
 * scene and screen, has the five English button labels, and mentions no exception.
 */
using Xunit;

public class BootTests
{
	[Fact]
	public void BootReachesTheMainMenuWithItsFiveEnglishButtons()
	{
		Play.FreshBoot();
		string shown = Play.Show();
		Assert.Contains("scene: MainMenu", shown);
		Assert.Contains("screen: MainMenu", shown);
		foreach (string label in new[] { "Play", "Shop", "Settings", "Achievements", "Leaderboard" })
			Assert.Contains("text \"" + label + "\"", shown);
		Assert.DoesNotContain("Exception", shown);
	}
}
