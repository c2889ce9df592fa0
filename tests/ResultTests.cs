/*
 * Checks the race result screen by calling UISettlement.Show with fixed race figures, then reading
 * the gold breakdown, PlayerData counters and the windows the result opens. Play puts a
 * bike-owning player into a stage. Result ends the race with Unity's random seeded, so the
 * chance-based offers come out the same on every run. Replay restarts the same stage through
 * UISettlement.Reset. Tests chain Replay and Result to build win streaks and failure counts,
 * because those counters carry over from race to race.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The race result screen (UISettlement.Show, called with the race's figures as the race would) and
/// the free-bike trial window.
/// </summary>
public class ResultTests
{
    /// <summary>
    /// Looked up on each access, so after a replay or a move to the next stage it returns whichever
    /// UISettlement the scene holds then.
    /// </summary>
    static UISettlement S { get { return UnityEngine.Object.FindObjectOfType<UISettlement>(); } }

    /// <summary>A player who owns the first bike, at the end of the stage's loading screen.</summary>
    static void Play(int stage, Action setup = null)
    {
        TestGame.Start();
        // The bike is bought before setup runs, and setup runs before LoadLevel, so the values
        // setup sets are in place when the stage loads.
        PlayerData.instance.Buy(VehicleManager.instance.GetVehicleInfo(1));
        if (setup != null)
        {
            setup();
        }
        LevelManager.instance.LoadLevel(LevelManager.instance.GetLevelFromGroup(stage));
        // Three seconds carries the run past the loading screen, as
        // LoadingScreenShowsATipThenStartsTheLevel shows.
        TestGame.Run("seconds 3");
    }

    /// <summary>The race ends: 3.5 km, 120 s, 12 overtakes, 20 s fast, 15 s in the opposite lane, 300 stage gold.</summary>
    static void Result(bool win, int score = 0, int seed = 0)
    {
        // Seeding makes the random rolls taken during Show repeatable. Seed 0 is used when a test
        // doesn't depend on them.
        UnityEngine.Random.InitState(seed);
        // The bool prints as True or False, giving e.g. "call UISettlement.Show True 300 3.5 120
        // 12 20 15 3750". The 2.5 seconds let the screen finish paying out.
        TestGame.Run("call UISettlement.Show " + win + " 300 3.5 120 12 20 15 " + score, "seconds 2.5");
    }

    static void Replay()
    {
        // Reset replays the current stage, and the three seconds cover its loading screen.
        TestGame.Run("call UISettlement.Reset", "seconds 3");
    }

    [Fact]
    public void WonStagePaysByTheCoefficientsUnlocksTheNextAndLevelsUpWithAPrizeAndABike()
    {
        Play(1);
        int gold = PlayerData.instance.gold;
        Result(true, 3750);

        // For stage 1, 350 + 60 + 200 + 225 + 550 = 1385, which is the rise in gold checked next.
        Assert.Equal(new[] { "350", "60", "200", "225", "550" },
            new[] { S.txtDisGold.text, S.txtOverGold.text, S.txtHighGold.text, S.txtOppoGold.text, S.txtMissionGold.text });
        Assert.Equal(gold + 1385, PlayerData.instance.gold);
        Assert.True(S.nextWin.gameObject.activeSelf);
        Assert.Equal(2, PlayerData.instance.curLevel);
        Assert.True(PlayerData.instance.IsUnlock(2));
        // The level-up prize comes a second later, after which gold is 1385 + 1500 = 2885 above
        // the start.
        Assert.False(TestGame.Active("levelupPanel"));

        TestGame.Run("seconds 1");
        Assert.Equal("1500", S.txtLevelupGold.text);
        Assert.Equal(gold + 2885, PlayerData.instance.gold);
        TestGame.Run("call UISettlement.HideLevelUPPanel");
        // Closing the level-up panel shows the bike window with the Falcon.
        Assert.Equal("Falcon", UIManager.instance.bikeWnd.txtBikeName.text);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void FirstClearPrizeComesOncePerStage()
    {
        Play(4, () => { PlayerData.instance.curLevel = 4; PlayerData.instance.UnlockLevel(4); });
        Result(true);
        // The first clear of stage 4 pays 700 mission gold. GoToNextLevel moves on to stage 5,
        // whose first clear pays 750 and one diamond.
        Assert.Equal("700", S.txtMissionGold.text);

        TestGame.Run("call UISettlement.GoToNextLevel", "seconds 3");
        int diamonds = PlayerData.instance.diamond;
        Result(true);
        Assert.Equal("750", S.txtMissionGold.text);
        Assert.Equal(diamonds + 1, PlayerData.instance.diamond);

        Replay();
        Result(true);
        // A replay of stage 5 pays only the 300 stage gold passed to Show, and no second diamond.
        Assert.Equal("300", S.txtMissionGold.text);
        Assert.Equal(diamonds + 1, PlayerData.instance.diamond);
    }

    [Fact]
    public void LostStagesBelowTenOfferTheNovicePackThenTheUpgradeGuideToTheGarage()
    {
        Play(2);
        Result(false);
        // Losing stage 2 shows × for the mission, the fail restart button and the novice pack, and
        // curLevel stays at 1.
        Assert.Equal("×", S.txtMission.text);
        Assert.True(S.restartFail.gameObject.activeSelf);
        Assert.True(TestGame.Active("NoviceIapPanel"));
        Assert.Equal(1, PlayerData.instance.curLevel);

        Replay();
        Result(false);
        Assert.False(TestGame.Active("NoviceIapPanel"));
        // The second loss shows the upgrade guide instead of the pack, with two failures counted.
        Assert.True(S.guideUpObj.activeSelf);
        Assert.Equal(2, PlayerData.instance.totalLevelFailedCount);

        // GuideToGarage sets guideToUpAttribute, and two frames later the garage scene is loaded.
        TestGame.Run("call UISettlement.GuideToGarage", "frames 2");
        Assert.Equal("StartGarage", EngineHost.CurrentScene);
        Assert.True(PlayerData.instance.guideToUpAttribute);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void FreeBikeWindowLendsTheBikeAfterAVideoThenOffersItForSixtySecondsThroughBilling()
    {
        // noviceIap is turned off before the stage loads.
        Play(12, () => PlayerData.instance.noviceIap = false);
        Result(false);
        Replay();
        Result(false, 0, 12); // rolls 99 for the bike, then 33: below the 50 of the promotion pack
        Assert.True(TestGame.Active("recommendWindow"));
        Assert.False(UIManager.instance.freeBkeWnd.gameObject.activeSelf);
        Replay();
        Result(false, 0, 14); // rolls 4: below the 30 of a third failure
        UITryBikeFreeWnd wnd = UIManager.instance.freeBkeWnd;
        // On the third loss, the free-bike window offers the Falcon with its exit button shown.
        Assert.True(wnd.objExit.activeSelf);
        Assert.Equal("Falcon", wnd.txtname.text);

        // The first OnSure hides the exit button. A second OnSure, three seconds later, leaves the
        // free bike in use.
        TestGame.Run("call UITryBikeFreeWnd.OnSure", "frames 2");
        Assert.False(wnd.objExit.activeSelf);
        TestGame.Run("call UITryBikeFreeWnd.OnSure", "seconds 3");
        Assert.True(PlayerData.instance.UseFreeBike);

        Result(true);
        wnd = UIManager.instance.freeBkeWnd;
        // After the win, the window offers the bike at $ 1.99 with 59 seconds left. OnSure without
        // PayNextPurchase fails, and bike 2 stays unbought.
        Assert.Equal("$ 1.99", wnd.txtprice.text);
        Assert.Equal("time left : 00:59", wnd.txttime.text);
        TestGame.Run("call UITryBikeFreeWnd.OnSure", "frames 3");
        Assert.False(wnd.gameObject.activeSelf);
        Assert.True(UIManager.instance.PayBackWnd.txtPayFail.gameObject.activeSelf);
        Assert.Null(PlayerData.instance.GetBoughtVehicle(2));

        // Confirming the failed-payment dialog brings the offer back, and closing the offer clears
        // totalLevelFailedCount.
        TestGame.Run("call PayBackWnd:UICommonWnd.OnDoSth");
        Assert.True(wnd.gameObject.activeSelf);
        TestGame.Run("call UITryBikeFreeWnd.OnClose");
        Assert.False(wnd.gameObject.activeSelf);
        Assert.Equal(0, PlayerData.instance.totalLevelFailedCount);

        // A later purchase that fails does not bring the closed offer back.
        IapManager.instance.InPurchasing(IapManager.instance.GetIapInfoFromID(11));
        TestGame.Run("frames 3", "call PayBackWnd:UICommonWnd.OnDoSth");
        Assert.False(wnd.gameObject.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void EndlessPaysDoubleAndKeepsTheBestDistance()
    {
        Play(60);
        Result(false);
        // On stage 60 the same race pays twice the stage-1 figures (700 = 2 × 350, 120, 400, 450)
        // and no mission gold, even on a loss.
        Assert.Equal(new[] { "700", "120", "400", "450", "0" },
            new[] { S.txtDisGold.text, S.txtOverGold.text, S.txtHighGold.text, S.txtOppoGold.text, S.txtMissionGold.text });
        // 3.5 km becomes bestDistance. The same distance on the replay is not a new record, and
        // the replay stays on group 60.
        Assert.Equal(3.5f, PlayerData.instance.bestDistance);
        Assert.True(S.newRecord.gameObject.activeSelf);

        Replay();
        Result(false);
        Assert.False(S.newRecord.gameObject.activeSelf);
        Assert.Equal(60, LevelManager.instance.curLevel.group);
    }

    [Fact]
    public void DoubleCoinPaysTwiceAndCountsTheLabelUp()
    {
        Play(1, () => PlayerData.instance.haveBuyDoubleCoin = true);
        int gold = PlayerData.instance.gold;
        Result(true);
        // With double coin, the stage-1 win pays 2 × 1385 = 2770.
        Assert.Equal(gold + 2770, PlayerData.instance.gold);
        // The total label counts up, so it reads 2770 only after three more seconds.
        TestGame.Run("seconds 3");
        Assert.Equal("2770", S.txtTotalGold.text);
    }

    [Fact]
    public void ThirdWinInARowAboveStageTenHoldsTheGoldForTheDoubleRewardsVideo()
    {
        Play(11);
        Result(true);
        Replay();
        Result(false);
        // The loss resets the streak to 0, so the three wins that follow are the ones counted.
        Assert.Equal(0, PlayerData.instance.continuousPassLevelCount);
        Replay();
        Result(true);
        Replay();
        Result(true);
        Replay();
        int gold = PlayerData.instance.gold;
        Result(true);
        Assert.True(UIManager.instance.DoubleAwardWnd.gameObject.activeSelf);
        // The third win in a row opens the double-reward window and holds back the gold.
        Assert.Equal(gold, PlayerData.instance.gold);

        TestGame.Run("call DoubleAwardWnd:UICommonWnd.OnDoSth", "frames 3");
        // Confirming the window pays 2 × 1135 = 2270 above the held balance.
        Assert.Equal(gold + 2 * 1135, PlayerData.instance.gold);
    }

    [Fact]
    public void RatePromptOnAWinAfterMoreThanFiveResultsIsAnsweredAndHeldBackForTheDay()
    {
        Play(11, () =>
        {
            // Five finished results and a streak of two, so this win is the sixth result and the
            // third win in a row.
            PlayerData.instance.rateFinishLevelCount = 5;
            PlayerData.instance.continuousPassLevelCount = 2;
        });
        Result(true);
        Assert.True(TestGame.Active("ratePanel"));
        // The rate prompt shows in place of the double-reward window.
        Assert.False(UIManager.instance.DoubleAwardWnd.gameObject.activeSelf);

        TestGame.Run("click btnRate");
        Assert.False(TestGame.Active("ratePanel"));
        Replay();
        Result(true);
        // After rating, the next win gives no prompt and the double-reward window shows.
        Assert.False(TestGame.Active("ratePanel"));
        Assert.True(UIManager.instance.DoubleAwardWnd.gameObject.activeSelf);
    }
}
