/*
 * Checks the tap from the entry screen into the main menu, and checks that the command runner
 * reports each bad command with an "error: " line and still carries out the rest of its input.
 */
using System.IO;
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

    [Fact]
    public void ABadCommandPrintsWhyAndTheLoopGoesOn()
    {
        TestGame.Start();
        var output = new StringWriter();
        // Each of the first three commands fails for a different reason, and after them "show"
        // still runs and reports the Entry scene.
        new Commands(output).Run(new StringReader("call IapManager.AndroidInAppPurchaseManager_ActionProductConsumed x\n"
            + "call UIScaler.ScaleToSmall x\nframes 99999999999\nshow"));
        // Splitting on the marker gives one more piece than there are matches, so three errors
        // give four pieces.
        Assert.Equal(3, output.ToString().Split("error: ").Length - 1);
        Assert.Contains("scene Entry", output.ToString());
    }
}
