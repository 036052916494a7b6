using Xunit;

public class SmokeTests : GameTest
{
    [Fact]
    public void TitleScreensLeadToTheMainMenu()
    {
        Open(null);
        Run("call TitleScreensManager.LoadNextScene", "wait 1");
        Assert.Equal("MainMenu", SceneName);
    }
}
