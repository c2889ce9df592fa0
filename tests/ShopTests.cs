/*
 * Drives the shop and the promotional offers: the IAP window, the novice, special, gold-package
 * and recommended packs, and the common dialogs. In these tests a buy is paid when PayWith calls
 * PayNextPurchase first. Buys made without it end in the failed-payment dialog, and the
 * refused-purchase checks depend on that. Timed offers are tested by moving their PlayerData end
 * time, or the stored first-start time, into the past and running a few frames. The tests then
 * check the flags, the visible objects and the next start time.
 */
using System;
using System.Linq;
using SA.Common.Pattern;
using UnityEngine;
using Xunit;

public class ShopTests
{
    static string[] Texts(string window, params string[] names)
    {
        // Finds the window by object name, then each child by name under its transform, and reads
        // that child's UI Text.
        return names.Select(n => TestGame.Find(window).transform.Find(n).GetComponent<UnityEngine.UI.Text>().text).ToArray();
    }

    /// <summary>The shop's slots: middle packs, divider, key, life, and the content's width.</summary>
    static float[] Layout()
    {
        // X positions of the four slots, with the content's width appended, give five numbers to
        // compare at once.
        float[] x = new[] { "MId_IapInfos", "line", "motorkey_Iap", "motorlife_Iap" }.Select(n => TestGame.Find(n).transform.localPosition.x).ToArray();
        return x.Append(((RectTransform)TestGame.Find("IapContent").transform).sizeDelta.x).ToArray();
    }

    /// <summary>Presses a buy button with the billing stand-in told to take the money.</summary>
    static void PayWith(string command)
    {
        // Called before the command, so the purchase the command starts is the one that gets paid.
        AndroidInAppPurchaseManager.Client.PayNextPurchase();
        TestGame.Run(command, "seconds 1");
    }

    static void OpenShop()
    {
        TestGame.ToMainMenu();
        TestGame.Run("call MainPanel.OpenIapWnd", "seconds 1");
    }

    [Fact]
    public void AShopPackIsRefusedWithTheFailedDialogTheCountersAndTheSpecialOffer()
    {
        TestGame.Start();
        OpenShop();
        // Node 3 is priced $ 19.99 for 240000.
        Assert.Equal(new[] { "$ 19.99", "240000" }, Texts("iapNode3", "txtPrice", "txtGet"));

        TestGame.Run("click buyBtn_iapNode3", "seconds 1");
        // With no PayNextPurchase the buy fails. The shop window closes, the fail text shows, gold
        // stays at 1000, and a count of 1 is stored under PAYFAIL followed by 3.
        Assert.False(TestGame.Active("ipaWnd"));
        Assert.True(TestGame.Active("txtPayFail") && !TestGame.Active("txtPaySucss"));
        Assert.Equal(1000, PlayerData.instance.gold);
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerData.PAYFAIL + 3));
        // Only billing answers a purchase.
        Assert.Contains("error: ", TestGame.Run("call IapManager.InPurchasCallBack 3"));
        Assert.Equal(1000, PlayerData.instance.gold);

        // Confirming the failure dialog closes it, counts one cancelled payment, and opens the
        // special offer with its icon.
        TestGame.Run("call PayBackWnd:UICommonWnd.OnDoSth");
        Assert.False(TestGame.Active("PayBackWnd"));
        Assert.Equal(1, PlayerData.instance.totalCancelPayKey);
        Assert.True(TestGame.Active("SpecialIapPanel") && PlayerData.instance.showSpecialIapIcon);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void AGoldPackPaidGrantsItsGoldTheTotalsAndNoAds()
    {
        TestGame.Start();
        OpenShop();
        PayWith("click buyBtn_iapNode4");
        // Node 4 gives 1000 + 650000 = 651000. totalGold becomes 650010 and totalConsume the 49.99
        // paid, and ads are turned off.
        Assert.Equal(651000, PlayerData.instance.gold);
        Assert.Equal(650010, PlayerData.instance.totalGold);
        Assert.Equal(49.99f, PlayerData.instance.totalConsume);
        Assert.True(PlayerData.instance.noAds);
        Assert.True(TestGame.Active("txtPaySucss") && !TestGame.Active("txtPayFail"));
        Assert.Empty(EngineHost.Errors);
    }

    [Theory]
    [InlineData("motorkey_Iap")]
    [InlineData("motorlife_Iap")]
    public void AKeyOrLifePackPaidAddsOneThatItsTileCounts(string tile)
    {
        TestGame.Start();
        OpenShop();
        PayWith("click buyBtn_" + tile);
        // Each tile changes only one of the two counters, so their sum is 1 for either case.
        Assert.Equal(1, PlayerData.instance.unlockMotorKey + PlayerData.instance.addMotorLife);
        Assert.Equal("1", Texts(tile, "txtTotalNum")[0]);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheNovicePackPaidGivesItsBikeAndEndsTheOffer()
    {
        TestGame.Start();
        TestGame.ToMainMenu();
        TestGame.Run("call MainPanel.OpenNoviceIapPanel", "seconds 1");
        // $ 6.99 for 20000 gold, so after paying the balance is 1000 + 20000 = 21000.
        Assert.Equal(new[] { "$ 6.99", "20000" }, Texts("noviceIapNode", "txtPrice", "txtGet"));

        PayWith("click buyBtn_noviceIapNode");
        Assert.False(TestGame.Active("NoviceIapPanel"));
        Assert.False(PlayerData.instance.noviceIap);
        Assert.Equal(21000, PlayerData.instance.gold);
        // Confirming the success dialog shows the pack's bike, the Phantom, owned as vehicle 5.
        TestGame.Run("call PayBackWnd:UICommonWnd.OnDoSth");
        Assert.True(TestGame.Active("bikeWnd"));
        Assert.Equal("Phantom", TestGame.Text("txtBikeName"));
        Assert.NotNull(PlayerData.instance.GetBoughtVehicle(5));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheLastPromotionAndTheDoubleCoinBoughtCloseTheirSlotsAsTheNextStartDoes()
    {
        TestGame.Start();
        // These three flags are turned off and the game restarted before the shop opens, so
        // Left_Iap shows at $ 7.99.
        PlayerData.instance.canBuyGold = PlayerData.instance.canBuyDiamond14 = PlayerData.instance.canBuyDiamond15 = false;
        TestGame.Restart();
        OpenShop();
        Assert.Equal("$ 7.99", Texts("Left_Iap", "txtPrice")[0]);

        PayWith("click buyBtn_Left_Iap");
        Assert.False(TestGame.Active("Left_Iap"));
        // Each closed slot makes the content 300 narrower: 2100 with one closed, 1800 with both.
        // The remaining slots are moved to new positions to match.
        Assert.Equal(new[] { -150f, 150f, 750f, 1050f, 2100f }, Layout());
        // OnCancle closes the success dialog before the second buy.
        TestGame.Run("call PayBackWnd:UICommonWnd.OnCancle");
        PayWith("click buyBtn_Right_Iap");
        Assert.False(TestGame.Active("Right_Iap"));
        Assert.Equal(new[] { 0f, 300f, 600f, 900f, 1800f }, Layout());

        // After a restart both slots stay closed, with the same layout.
        TestGame.Restart();
        OpenShop();
        Assert.False(TestGame.Active("Left_Iap") || TestGame.Active("Right_Iap"));
        Assert.Equal(new[] { 0f, 300f, 600f, 900f, 1800f }, Layout());
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheNoviceOfferCountsDownTwoDaysFromTheFirstStartThenEnds()
    {
        TestGame.Start();
        PlayerData.instance.newBie = false;
        TestGame.ToMainMenu();
        // "47 : 59" means just under 48 hours are left.
        Assert.StartsWith("47 : 59 : ", TestGame.Text("txtNoviceTime"));

        // The stored first-start time is moved two days back, written as UTC file-time ticks. The
        // offer's two days have then run out.
        PlayerPrefs.SetString(PlayerData.FIRST_START_TIME_KEY, DateTime.UtcNow.AddDays(-2).ToFileTimeUtc().ToString());
        TestGame.Run("frames 2");
        Assert.False(PlayerData.instance.noviceIap);
        Assert.False(TestGame.Active("noviceIapObj") || TestGame.Active("txtNoviceTime"));
    }

    [Fact]
    public void TheSpecialRoundOpensWithItsCountdownAndItsEndSchedulesTheNextReminderInDaytime()
    {
        TestGame.Start();
        TestGame.ToMainMenu();
        // An end time one second past opens a new round, whose countdown starts at 23 : 59.
        PlayerData.instance.specailPackageTime = DateTime.Now.AddSeconds(-1);
        TestGame.Run("frames 3");
        Assert.True(TestGame.Active("SpecialIapPanel"));
        Assert.Equal(new[] { "$ 4.99", "$ 9.99", "60000", "60" }, Texts("SpecialIapPanel", "txtPrice", "txtoldPrice", "txtCoin", "txtDiamond"));
        Assert.StartsWith("23 : 59 : ", TestGame.Text("txtSpecialTime"));

        // The round runs out while its panel is open: the panel closes.
        PlayerData.instance.specailPackageTime = DateTime.Now.AddSeconds(-1);
        TestGame.Run("seconds 1");
        Assert.False(PlayerData.instance.haveSpecailPackage || TestGame.Active("spacialIapObj") || TestGame.Active("SpecialIapPanel"));
        // The next round is put between 23.9 and 60 hours ahead.
        Assert.InRange((PlayerData.instance.specailPackageTime - DateTime.Now).TotalHours, 23.9, 60);

        // A round that runs out with its panel closed.
        PlayerData.instance.haveSpecailPackage = PlayerData.instance.showSpecialIapIcon = true;
        PlayerData.instance.specailPackageTime = DateTime.Now.AddSeconds(-1);
        TestGame.Run("frames 2");
        Assert.False(PlayerData.instance.haveSpecailPackage || TestGame.Active("spacialIapObj"));
        DateTime next = PlayerData.instance.specailPackageTime;
        Assert.InRange((next - DateTime.Now).TotalHours, 23.9, 60);
        // Exactly one reminder is scheduled; Single fails on none or more.
        AndroidNotificationBuilder reminder = Singleton<AndroidNotificationManager>.Instance.Scheduled.Single();
        DateTime at = DateTime.Now.AddSeconds(reminder.DelaySeconds);
        // The reminder must fall no earlier than the next round and between 10:00 and 20:59, with
        // two seconds of slack each way. On failure the message shows both times.
        Assert.True(at >= next.AddSeconds(-2) && at.AddSeconds(2).Hour >= 10 && at.AddSeconds(-2).Hour <= 20, at + " for " + next);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheGoldPackageRunsTwoHoursThenPausesADay()
    {
        TestGame.Start();
        PlayerData.instance.gold = 500;
        TestGame.ToMainMenu();
        // With 500 gold, the menu shows the package counting down from 01 : 59, inside its two
        // hours.
        Assert.StartsWith("01 : 59 : ", TestGame.Text("txtGoldPackageTime"));
        TestGame.Run("call MainPanel.OpenGoldPakcageIapPanel");
        // Priced $ 2.99, once $ 5.99, for 112500 gold.
        Assert.Equal(new[] { "$ 2.99", "$ 5.99", "112500" }, Texts("goldPackageWindow", "txtPrice", "txtOldPrice", "txtGetGold"));
        TestGame.Run("click btnCloseGoldPackage");
        Assert.False(TestGame.Active("goldPackageWindow"));

        // Once its end passes, the package hides and its next start is set 23.9 to 24 hours ahead.
        PlayerData.instance.goldPackageTime = DateTime.Now.AddSeconds(-1);
        TestGame.Run("frames 2");
        Assert.False(PlayerData.instance.goldPackageIap || TestGame.Active("goldPackageObj"));
        Assert.InRange((PlayerData.instance.goldPackageTime - DateTime.Now).TotalHours, 23.9, 24);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheGoldPackageWithEveryBikeOwnedIsPricedAndWhenPaidClosesAndPauses()
    {
        TestGame.Start();
        // Every bike is bought, and the package is turned on with an hour left.
        foreach (VehicleCfgInfo bike in VehicleManager.instance._vehicleInfos)
        {
            PlayerData.instance.Buy(bike);
        }
        PlayerData.instance.goldPackageIap = true;
        PlayerData.instance.goldPackageTime = DateTime.Now.AddHours(1);
        TestGame.ToMainMenu();
        TestGame.Run("call MainPanel.OpenGoldPakcageIapPanel");
        Assert.Equal("$ 2.99", Texts("goldPackageWindow", "txtPrice")[0]);

        PayWith("call IapGoldPackage.OnEnterIap");
        // Once paid, gold ends at 113500, and the package closes with the same day-long pause.
        Assert.Equal(113500, PlayerData.instance.gold);
        Assert.False(TestGame.Active("goldPackageWindow") || PlayerData.instance.goldPackageIap);
        Assert.InRange((PlayerData.instance.goldPackageTime - DateTime.Now).TotalHours, 23.9, 24);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheRecommendedPackOffersGoldOrDiamondsAndClosesWhenRefused()
    {
        TestGame.Start();
        TestGame.ToMainMenu();
        TestGame.Run("call IapRecommend.ShowRecommenIap");
        // At the starting gold the recommended pack offers 15000 gold for $ 0.99, once $ 1.99,
        // with the diamond part hidden.
        Assert.Equal(new[] { "$ 0.99", "$ 1.99", "15000" }, Texts("recommendWindow", "txtPrice", "txtOldPrice", "txtGetGold"));
        Assert.False(TestGame.Active("diamondObj"));

        // Not paid, so the window closes and isRecommontBuy ends false.
        TestGame.Run("call IapRecommend.OnEnterIap", "seconds 1");
        Assert.False(TestGame.Active("recommendWindow") || PlayerData.instance.isRecommontBuy);

        // With 20000 gold the same pack offers 15 diamonds, and the gold part is hidden.
        PlayerData.instance.gold = 20000;
        TestGame.Run("call IapRecommend.ShowRecommenIap");
        Assert.Equal("15", TestGame.Text("txtGetDiamond"));
        Assert.False(TestGame.Active("goldObj"));
        TestGame.Run("click btnCloseRecommend");
        Assert.False(TestGame.Active("recommendWindow"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void CommonDialogsRunTheirCallbackOnSureOrExitAndCloseOnCancel()
    {
        TestGame.Start();
        TestGame.ToMainMenu();
        // Cancel closes the free-gold dialog. OnDoSth closes it too, and two frames later gold is
        // 1200.
        TestGame.Run("call MainPanel.OpenFreeGolds", "call freeGoldsWnd:UICommonWnd.OnCancle");
        Assert.False(TestGame.Active("freeGoldsWnd"));
        TestGame.Run("call MainPanel.OpenFreeGolds", "call freeGoldsWnd:UICommonWnd.OnDoSth", "frames 2");
        Assert.False(TestGame.Active("freeGoldsWnd"));
        Assert.Equal(1200, PlayerData.instance.gold);

        // BuyGold 50000 false shows the buy-gold part priced $ 4.99 rather than the buy-car part.
        // OnExit then closes the dialog.
        TestGame.Run("call UIController.OpenGaragePanel", "frames 2", "call GaragePanel.BuyGold 50000 false");
        Assert.True(TestGame.Active("objBuyGold") && !TestGame.Active("objBuyCar"));
        Assert.False(UIManager.instance.BuyCarNeedGoldWnd.txtBuyCar.gameObject.activeInHierarchy);
        Assert.Equal("$ 4.99", TestGame.Text("txtBtn"));
        TestGame.Run("call BuyCarNeedGoldWnd:UICommonWnd.OnExit");
        Assert.False(TestGame.Active("BuyCarNeedGoldWnd"));
        UICommonWnd wnd = UIManager.instance.BuyCarNeedGoldWnd;
        // ShowBuyCash switches the same dialog to its cash part and shows the text passed in.
        wnd.ShowBuyCash("$ 0.99", "60", null, null);
        Assert.True(wnd.objBuyCash.activeSelf && !wnd.objBuyGold.activeSelf);
        Assert.Equal("60", wnd.txtCash.text);
        // Confirming the buy-gold dialog without PayNextPurchase ends in the failed-payment
        // dialog, and OnExit leaves that dialog open.
        TestGame.Run("call GaragePanel.BuyGold 50000 false", "call BuyCarNeedGoldWnd:UICommonWnd.OnDoSth", "seconds 1");
        Assert.True(TestGame.Active("txtPayFail"));
        TestGame.Run("call PayBackWnd:UICommonWnd.OnExit");
        Assert.True(TestGame.Active("PayBackWnd"));
        Assert.Empty(EngineHost.Errors);
    }
}
