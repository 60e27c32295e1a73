using UnityEngine;
using Xunit;

// The start object opens the start menu with the gold readout.
public class StartTests
{
    [Fact]
    public void GameMainOpensTheStartMenuAndTheGoldReadout()
    {
        TestGame.Start();
        Assert.True(TestGame.IsShown("LoginUI/Grid/new"));
        Assert.True(TestGame.IsShown("MainUI"));
        Assert.Equal(Singleton<GameData>.Instance.GetGold().ToString(), TestGame.Label("MainUI/gold/num"));
        // The identifier check is in force: the host's own identifier makes the game quit.
        Assert.True(EngineDriver.QuitRequested);
    }
}
