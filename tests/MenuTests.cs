/*
 * Drives the menu screens through TestGame and checks named scene objects,
 * UIController.controlState, the loaded scene and EngineHost's error list. Each test begins with
 * TestGame.Start. Veteran and the tests that set PlayerData fields then call Restart and
 * ToMainMenu, so the menu opens with those values in place. Run takes text commands (call, click,
 * key, toggle, seconds, frames) in the order given. Waits such as "seconds 1" sit between steps
 * that open panels, so the next step finds the panel open. Most tests end by requiring that no
 * engine errors were logged.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>A player past the newbie phase who rides the Scout (speed 100), on the main menu; curLevel is the last stage given.</summary>
    static void Veteran(params int[] stages)
    {
        TestGame.Start();
        // newBie false skips the first-run state that PlayingAStageEndsTheNewbiePhase checks for:
        // garage locked, no gift button, guide arrow shown.
        PlayerData.instance.newBie = false;
        PlayerData.instance.gold = 10000;
        PlayerData.instance.Buy(VehicleManager.instance.GetVehicleInfo(1));
        // Each stage is unlocked in turn and curLevel is overwritten each time. For example,
        // Veteran(10, 2) unlocks both stages but leaves curLevel at 2. With no stages the loop is
        // skipped, and Veteran() only gives a bike-owning player past the newbie phase.
        foreach (int stage in stages)
        {
            PlayerData.instance.curLevel = stage;
            PlayerData.instance.UnlockLevel(stage);
        }
        // Saved before Restart, so the values are stored before the game starts again.
        PlayerData.instance.Save();
        TestGame.Restart();
        TestGame.ToMainMenu();
    }

    static LevelNode Tile(int stage)
    {
        // Tiles are found by the object name "Level_" plus the stage, e.g. Level_60 for the last
        // tile checked.
        return TestGame.Find("Level_" + stage).GetComponent<LevelNode>();
    }

    static void ToCareer()
    {
        // The waits let the mode panel open before the career page is asked for, and let the level
        // panel open before tiles are read.
        TestGame.Run("call UIController.OnClickPlay", "seconds 1", "call MainPanel.OpenGameCareer", "seconds 1");
    }

    [Fact]
    public void MainMenuShowsTheFiguresAndOffersOfAPlayerPastTheNewbiePhase()
    {
        TestGame.Start();
        PlayerData p = PlayerData.instance;
        p.newBie = false;
        p.gold = 2345;
        p.diamond = 7;
        p.playerExp = 750;
        // These three values come back on the mode screen as moodCLevel "4", moodTBest "3" and
        // moodEBest "12.5".
        p.curLevel = 4;
        p.bestDistance = 12.5f;
        p.timetrialBestDistance = 3f;
        TestGame.Restart();
        TestGame.ToMainMenu();

        Assert.Equal("2345", TestGame.Text("txtCoin"));
        Assert.Equal("7", TestGame.Text("txtDiamond"));
        // 750 experience is expected to show as level 2 with the bar a quarter full, compared to
        // three decimal places.
        Assert.Equal("LV:2", TestGame.Text("txtPlayerLevel"));
        Assert.Equal(0.25f, TestGame.Find("expSlider").GetComponent<Slider>().value, 3);
        Assert.True(TestGame.Active("giftBtn"));
        Assert.True(TestGame.Active("noviceIapObj"));
        // Only hours and minutes are fixed at 47 : 59; the seconds depend on how long the run
        // took, so the regex leaves them open.
        Assert.Matches(@"^47 : 59 : \d\d$", TestGame.Text("txtNoviceTime"));
        Assert.True(TestGame.Find("BtnGarage").GetComponent<MultiImageButton>().interactable);

        TestGame.Run("call UIController.OnClickPlay", "seconds 1");
        Assert.Equal(new[] { "4", "3", "12.5" }, new[] { "moodCLevel", "moodTBest", "moodEBest" }.Select(n => TestGame.Find(n).GetComponent<TMPro.TextMeshProUGUI>().text));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ModeScreenCareerPagesAndAStageTilePlayTheStage()
    {
        TestGame.Start();
        TestGame.ToMainMenu();
        TestGame.Run("call UIController.OnClickPlay", "seconds 1");
        // The play button moves to GameMode and hides the bottom bar.
        Assert.Equal(UIControlState.GameMode, UIController.controlState);
        Assert.True(TestGame.Active("gameModelPanel"));
        Assert.False(TestGame.Active("bottomPanel"));

        TestGame.Run("call MainPanel.OpenGameCareer", "seconds 1");
        Assert.Equal(UIControlState.Level, UIController.controlState);
        Assert.True(TestGame.Active("levelPanel"));
        Assert.False(TestGame.Active("gameModelPanel"));
        // A fresh player: tile 60 shows its number, stage 1 is open, and stage 2 is locked and
        // can't be clicked.
        Assert.Equal("60", Tile(60).txtLevel.text);
        Assert.False(Tile(1).lockFlag.activeSelf);
        Assert.True(Tile(2).lockFlag.activeSelf);
        Assert.False(Tile(2).btn.interactable);

        TestGame.Run("click Level_1");
        // An open tile with no warning loads the level scene at once, with curLevel's group set to
        // the stage clicked.
        Assert.Equal(LevelManager.LEVEL_SCENE, EngineHost.CurrentScene);
        Assert.Equal(1, LevelManager.instance.curLevel.group);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void PlayingAStageEndsTheNewbiePhaseAndLeadsABikelessPlayerToTheGarage()
    {
        TestGame.Start();
        TestGame.ToMainMenu();
        // A new player: garage button disabled, no gift button, and the first guide arrow shown.
        Assert.False(TestGame.Find("BtnGarage").GetComponent<MultiImageButton>().interactable);
        Assert.False(TestGame.Active("giftBtn"));
        Assert.True(TestGame.Active("newBieArrow1"));

        // Loading stage 1 ends the newbie phase, and newBieBuyMotor is set because this player
        // owns no bike.
        LevelManager.instance.LoadLevel(LevelManager.instance.GetLevelFromGroup(1));
        Assert.False(PlayerData.instance.newBie);
        Assert.True(PlayerData.instance.newBieBuyMotor);
        Assert.True(PlayerData.instance.startLevel);

        TestGame.Restart();
        TestGame.ToMainMenu();
        // After a restart the menu opens in the garage state with the garage button enabled.
        Assert.Equal(UIControlState.Garage, UIController.controlState);
        Assert.True(TestGame.Find("BtnGarage").GetComponent<MultiImageButton>().interactable);

        // Veteran gives a player who owns the Scout, so loading a stage now leaves newBieBuyMotor
        // false.
        Veteran();
        LevelManager.instance.LoadLevel(LevelManager.instance.GetLevelFromGroup(1));
        Assert.False(PlayerData.instance.newBieBuyMotor);
    }

    [Fact]
    public void BackKeyStepsBackFromEachScreen()
    {
        TestGame.Start();
        TestGame.ToMainMenu();
        // Escape in the same run, straight after OnClickPlay, is expected to leave the state in
        // GameMode.
        TestGame.Run("call UIController.OnClickPlay", "key Escape");
        Assert.Equal(UIControlState.GameMode, UIController.controlState);

        Veteran();
        var log = new StringWriter();
        // The log is swapped for a StringWriter so the exit-ad request made by Escape on the main
        // menu can be read back.
        EngineHost.Log = log;
        TestGame.Run("key Escape");
        Assert.Contains("Ad: ShowExit", log.ToString());
        // From the career page Escape returns to the mode screen, and a second Escape returns to
        // the main menu with the bottom bar back.
        TestGame.Run("call UIController.OnClickPlay", "seconds 1", "call MainPanel.OpenGameCareer", "seconds 1", "key Escape", "seconds 1");
        Assert.Equal(UIControlState.GameMode, UIController.controlState);
        TestGame.Run("key Escape", "seconds 1");
        Assert.Equal(UIControlState.Main, UIController.controlState);
        Assert.True(TestGame.Active("bottomPanel"));
        Assert.False(TestGame.Active("gameModelPanel"));

        // The garage's button, to modes and back, then out of the garage (its Hide clip closes it).
        TestGame.Run("click BtnGarage", "seconds 1", "call UIController.OnClickPlay", "seconds 1");
        Assert.False(TestGame.Active("GaragePanel"));
        // Escape on a mode screen opened from the garage returns to the garage, not to the main
        // menu.
        TestGame.Run("key Escape");
        Assert.Equal(UIControlState.Garage, UIController.controlState);
        Assert.True(TestGame.Active("GaragePanel"));
        TestGame.Run("key Escape", "seconds 1");
        Assert.Equal(UIControlState.Main, UIController.controlState);
        Assert.False(TestGame.Active("GaragePanel"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void WarningBeforeAHardStageLetsThePlayerPlayAnyway()
    {
        Veteran(2);
        ToCareer();
        // At the Scout's speed of 100, stage 2 is flagged hard and stage 1 is not.
        Assert.False(Tile(1).hardFlag.activeSelf);
        Assert.True(Tile(2).hardFlag.activeSelf);

        TestGame.Run("click Level_2");
        Assert.True(TestGame.Active("levelDiffcultyWindow"));
        Assert.True(TestGame.Active("diff"));
        Assert.False(TestGame.Active("impos"));
        // While the warning window is up, the click has not loaded the stage.
        Assert.NotEqual(LevelManager.LEVEL_SCENE, EngineHost.CurrentScene);

        TestGame.Run("call UILevelDifficlty.OnPlayAnyway");
        Assert.Equal(LevelManager.LEVEL_SCENE, EngineHost.CurrentScene);
        Assert.Equal(2, LevelManager.instance.curLevel.group);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void WarningToggleIsKeptAndTheGarageChoiceOpensTheGarage()
    {
        Veteran(2);
        ToCareer();
        // Ticking selectToggle before choosing the garage is what the second half checks: after a
        // restart, Level_2 loads with no warning.
        TestGame.Run("click Level_2", "toggle selectToggle", "call UILevelDifficlty.OnGarage", "seconds 1");
        Assert.Equal("StartGarage", EngineHost.CurrentScene);
        Assert.Equal(UIControlState.Garage, UIController.controlState);
        Assert.True(TestGame.Active("GaragePanel"));

        TestGame.Restart();
        TestGame.ToMainMenu();
        ToCareer();
        TestGame.Run("click Level_2");
        Assert.Equal(LevelManager.LEVEL_SCENE, EngineHost.CurrentScene);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void DifficultyFollowsTheBikesSpeedAndAFirstAttributeUpgrade()
    {
        Veteran(10, 2);
        ToCareer();
        // Stage 10 is marked impossible rather than hard, and its warning shows the impos part
        // instead of diff.
        Assert.True(Tile(10).impossibleFlag.activeSelf);
        Assert.False(Tile(10).hardFlag.activeSelf);
        TestGame.Run("click Level_10");
        Assert.True(TestGame.Active("impos"));
        Assert.False(TestGame.Active("diff"));
        // The warning is hidden directly before the key presses that lead back to the main menu
        // and into the garage.
        UIManager.instance.levelDiffcultyWindow.SetActive(false);

        // Speed 100 + (140 - 100) * 1 / 5 = 108, past stage 2's maxSpeed 104.
        TestGame.Run("key Escape", "seconds 1", "key Escape", "seconds 1", "click BtnGarage", "seconds 1", "call GaragePanel.OnLevelUp 0", "call UIController.OnClickPlay", "seconds 1",
            "call MainPanel.OpenGameCareer");
        Assert.Equal(108, PlayerData.instance.curVehicle.attr[0]);
        // At the upgraded speed, stage 2 no longer carries the hard flag.
        Assert.False(Tile(2).hardFlag.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void LoadingScreenShowsATipThenStartsTheLevel()
    {
        TestGame.Start();
        TestGame.ToMainMenu();
        ToCareer();
        TestGame.Run("click Level_1");
        Assert.True(TestGame.Active("loadingPanel"));
        // The tip label is fixed text, but the tip itself varies, so it is only required to be
        // non-empty.
        Assert.Equal("Tips : ", TestGame.Text("txtRedTips"));
        Assert.NotEqual(string.Empty, TestGame.Text("txtTip"));
        // No HUD exists while loading. After three seconds the panel is gone and UIManager holds
        // the HUD found under that name.
        Assert.Null(UIManager.instance.hud);

        TestGame.Run("seconds 3");
        Assert.False(TestGame.Active("loadingPanel"));
        Assert.Same(TestGame.Find("HUD").GetComponent<HUD>(), UIManager.instance.hud);
        Assert.Empty(EngineHost.Errors);
    }
}
