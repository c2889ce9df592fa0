using Xunit;

public class EntryTests
{
    [Fact]
    public void TapOnTheEntryScreenOpensTheMainMenuWithThePlayersGold()
    {
        TestGame.Start();
        Assert.Equal("TOUCH TO START", TestGame.Text("lblTouchToStart"));
        Assert.False(TestGame.Active("topPanel"));

        TestGame.ToMainMenu();

        Assert.Equal(UIControlState.Main, UIController.controlState);
        Assert.False(TestGame.Active("entryTouchPanel"));
        Assert.True(TestGame.Active("topPanel"));
        Assert.Equal(PlayerData.instance.gold.ToString(), TestGame.Text("txtCoin"));
        Assert.Empty(UnityEngine.EngineHost.Errors);
    }
}
