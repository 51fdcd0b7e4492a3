/*
 * Checks that the first frame already shows the Studio mode and that the game then reaches the
 * main menu.
 */
using System.Collections;
using Globoid;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartsOnTheStudioScreenAndReachesTheMainMenu()
    {
        GamePlay.Play(game => Script(game));
    }

    static IEnumerable Script(MainGame game)
    {
        Assert.IsType<Studio>(GamePlay.Mode(game));
        yield return GamePlay.Until(() => GamePlay.Mode(game) is MainMenu);
    }
}
