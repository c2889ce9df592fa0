/*
 * Covers the garage: buying bikes with gold, keys or real money, scrolling the bike list,
 * attribute upgrades and their costs, buying and equipping gloves, and the newbie guide that leads
 * from a race's result screen into the garage. Most tests enter through OpenGarage, which saves a
 * player past the newbie phase and restarts, so the garage is built from saved state. Purchases
 * are then checked both in PlayerData and on screen, and several checks restart again to confirm
 * they persist. When gold runs short the code offers a gold pack instead of buying, and this is
 * checked by objBuyGold becoming active and gold staying the same.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests
{
    /// <summary>A player past the newbie phase (1000 gold, no bike) opens the garage with the main menu's button.</summary>
    static void OpenGarage(int gold = 1000)
    {
        TestGame.Start();
        PlayerData.instance.gold = gold;
        PlayerData.instance.newBie = false;
        // The save comes before Restart, so the restarted game loads this gold and the newbie
        // flag.
        PlayerData.instance.Save();
        TestGame.Restart();
        TestGame.ToMainMenu();
        TestGame.Run("click BtnGarage", "seconds 1");
        Assert.Equal(UIControlState.Garage, UIController.controlState);
    }

    static float Scroll()
    {
        return TestGame.Find("bike_Scroll").GetComponent<ScrollRect>().horizontalNormalizedPosition;
    }

    static Text Bar(int attr, string text)
    {
        return TestGame.Find("attrBar" + attr).transform.Find(text).GetComponent<Text>();
    }

    static string Cost(int attr)
    {
        return TestGame.Find("upgradeItem" + attr).GetComponent<VehicleUpgradeItem>().txtConsume.text;
    }

    [Fact]
    public void ANewPlayerBuysTheFirstBikeWithGoldAndIsOfferedGoldForTheNext()
    {
        OpenGarage();
        Assert.True(TestGame.Active("typeHighLight1") && !TestGame.Active("typeHighLight0") && TestGame.Active("lockPanel"));
        // The bike list holds 11 nodes, and a red dot marks bike 1 as the one the player can act
        // on.
        Assert.Equal(11, TestGame.Find("content").transform.childCount);
        Assert.True(TestGame.Find("node_1").transform.Find("redDot").gameObject.activeSelf);

        TestGame.Run("call GaragePanel.OnBuy");
        Assert.NotNull(PlayerData.instance.GetBoughtVehicle(1));
        // Bike 1 costs the full 1000, leaving 0.
        Assert.Equal(0, PlayerData.instance.gold);
        Assert.False(TestGame.Active("lockPanel"));
        Assert.True(TestGame.Find("unlockSound").GetComponent<AudioSource>().isPlaying);

        TestGame.Run("call GaragePanel.OnNext");
        Assert.Equal("Falcon", TestGame.Text("txtName"));
        Assert.Equal("Need level 3", TestGame.Text("txtNeedLevel"));
        Assert.Equal("120", Bar(0, "txtCurVal").text);
        // The grey bar shows Falcon's 160 out of a scale of 340, compared to 3 decimal places.
        Assert.Equal(160f / 340f, TestGame.Find("graySlider").GetComponent<Slider>().value, 3);
        TestGame.Run("call GaragePanel.OnBuy");
        Assert.Equal("5000 coin", TestGame.Text("txtBuyCar"));
        // Taking the window's action without the 5000 gold leads to the payment-failure text, and
        // the bike stays unbought.
        TestGame.Run("call BuyCarNeedGoldWnd:UICommonWnd.OnDoSth", "seconds 1");
        Assert.True(TestGame.Active("txtPayFail"));
        Assert.Null(PlayerData.instance.GetBoughtVehicle(2));

        TestGame.Restart();
        Assert.NotNull(PlayerData.instance.GetBoughtVehicle(1));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheBikeListScrollsToTheChosenBikeAndClampsAtBothEnds()
    {
        OpenGarage();
        TestGame.Run("click node_5", "seconds 3");
        // Node 5 scrolls to 2/6, about 0.33. Node 9 clamps at the right end (1) and node 3 at the
        // left end (0), each compared to 2 decimals.
        Assert.Equal(2f / 6f, Scroll(), 2);
        Assert.True(TestGame.Find("node_5").transform.Find("imgSelect").gameObject.activeSelf);
        TestGame.Run("click node_9", "seconds 3");
        Assert.Equal(1f, Scroll(), 2);
        TestGame.Run("click node_3", "seconds 3");
        Assert.Equal(0f, Scroll(), 2);
        TestGame.Run("click node_11");
        // Node 11 is the last bike, so Next is disabled.
        Assert.False(TestGame.Find("btnNext").GetComponent<Selectable>().interactable);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void ShortOfGoldAGoldPackIsOfferedBelowTheBikesLevelAKeyIsSpentOrSold()
    {
        // With 500 of the 1000 the buy opens the gold offer and nothing is bought.
        OpenGarage(500);
        TestGame.Run("call GaragePanel.OnBuy");
        Assert.True(TestGame.Active("objBuyGold"));
        Assert.Null(PlayerData.instance.GetBoughtVehicle(1));

        PlayerData.instance.gold = 30000;
        PlayerData.instance.unlockMotorKey = 1;
        TestGame.Run("click node_2", "call GaragePanel.OnBuy");
        Assert.NotNull(PlayerData.instance.GetBoughtVehicle(2));
        Assert.Equal(0, PlayerData.instance.unlockMotorKey);
        // Buying bike 2 with 30000 gold and one key uses up the key and takes 5000 gold, leaving
        // 25000.
        Assert.Equal(25000, PlayerData.instance.gold);

        TestGame.Run("click node_3", "call GaragePanel.OnBuy", "seconds 1");
        Assert.Null(PlayerData.instance.GetBoughtVehicle(3));
        Assert.True(TestGame.Active("txtPayFail"));
        // Bike 3 fails to buy, records a payment-failure count of 1 under PAYFAIL + addKeyID, and
        // takes no gold.
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerData.PAYFAIL + IapManager.addKeyID));
        Assert.Equal(25000, PlayerData.instance.gold);
    }

    [Fact]
    public void Bikes5And10AreSoldOnlyForMoney()
    {
        OpenGarage(1000000);
        TestGame.Run("click node_5");
        Assert.Equal("$ 6.99", TestGame.Text("txtNoviceTip"));
        TestGame.Run("call GaragePanel.OnBuy", "seconds 1");
        Assert.True(TestGame.Active("NoviceIapPanel"));
        TestGame.Run("click node_10", "call GaragePanel.OnBuy", "seconds 1");
        Assert.True(TestGame.Active("txtPayFail"));
        // The ?? expression is null only if neither bike 5 nor bike 10 was bought, even with a
        // million gold.
        Assert.Null(PlayerData.instance.GetBoughtVehicle(5) ?? PlayerData.instance.GetBoughtVehicle(10));
        Assert.Equal(1000000, PlayerData.instance.gold);
    }

    [Fact]
    public void UpgradesCostTheNextLevelUpToMaxAndOfferGoldWhenShort()
    {
        OpenGarage(20000);
        TestGame.Run("call GaragePanel.OnBuy", "call GaragePanel.ChangeGaragePanelType 0");
        Assert.True(TestGame.Active("levelUpPanel") && !TestGame.Active("bikePanel") && TestGame.Active("typeHighLight0"));
        // After buying bike 1 (1000 of 20000), the first upgrade of attribute 2 costs 660.
        Assert.Equal("660", Cost(2));

        TestGame.Run("call GaragePanel.OnLevelUp 2");
        Assert.Equal(19000 - 660, PlayerData.instance.gold);
        Assert.Equal(1, PlayerData.instance.curVehicle.attrLevel[2]);
        Assert.True(TestGame.Find("leveupSound").GetComponent<AudioSource>().isPlaying && TestGame.Active("leveupEffect"));
        Assert.Equal("34", Bar(2, "txtCurVal").text);
        Assert.Equal(new Color(0f, 1f, 0f), Bar(2, "txtCurVal").color);
        // After the upgrade, gold is 19000 - 660 = 18340 and the value shows 34 in green. The next
        // level costs 1320.
        Assert.Equal("1320", Cost(2));

        for (int i = 0; i < 5; i++)
        {
            TestGame.Run("call GaragePanel.OnLevelUp 0");
        }
        Assert.True(TestGame.Find("upgradeItem0").transform.Find("textMax").gameObject.activeSelf);
        // After five upgrades attribute 0 is at its maximum value of 140, the upgrade button is
        // hidden, and a further OnLevelUp takes no gold.
        Assert.False(TestGame.Find("upgradeItem0").transform.Find("btnLevelUp").gameObject.activeSelf);
        Assert.Equal("140", Bar(0, "txtCurVal").text);
        int gold = PlayerData.instance.gold;
        TestGame.Run("call GaragePanel.OnLevelUp 0");
        Assert.Equal(gold, PlayerData.instance.gold);

        // The first call pays 1320 for level 2; the second is short of gold and opens the gold
        // offer, so the level stays at 2.
        TestGame.Run("call GaragePanel.OnLevelUp 2", "call GaragePanel.OnLevelUp 2");
        Assert.True(TestGame.Active("objBuyGold"));
        Assert.Equal(2, PlayerData.instance.curVehicle.attrLevel[2]);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void GlovesAreEquippedBoughtWithGoldOrOfferedGoldWhenShort()
    {
        OpenGarage(3000);
        TestGame.Run("call GaragePanel.ChangeGaragePanelType 2");
        Assert.True(TestGame.Active("typeHighLight2") && TestGame.Active("gloveDot"));
        // On the glove page the red dot of glove 1 is off, while the page's own dot is on.
        Assert.False(TestGame.Find("node_1").transform.Find("redDot").gameObject.activeSelf);

        TestGame.Run("click node_2");
        Assert.NotNull(PlayerData.instance.GetBoughtGlove(2));
        Assert.Equal(2, PlayerData.instance.curUseGlove);
        // Clicking glove 2 buys and equips it for 2000 (3000 to 1000). Clicking the owned glove 1
        // only equips it again.
        Assert.Equal(1000, PlayerData.instance.gold);
        TestGame.Run("click node_1");
        Assert.Equal(1, PlayerData.instance.curUseGlove);
        Assert.True(TestGame.Find("node_1").transform.Find("imgSelect").gameObject.activeSelf);

        TestGame.Run("click node_3");
        // Glove 3 costs more than the 1000 left, so it opens the gold offer instead.
        Assert.True(TestGame.Active("objBuyGold"));
        Assert.Null(PlayerData.instance.GetBoughtGlove(3));
        TestGame.Restart();
        Assert.NotNull(PlayerData.instance.GetBoughtGlove(2));
    }

    [Fact]
    public void AfterTheFirstRaceTheGuideBuysBikeOneAndUpgradesUnderTheVignette()
    {
        TestGame.Start();
        TestGame.ToMainMenu();
        TestGame.Run("call UIController.OnClickPlay", "call MainPanel.OpenGameCareer", "click Level_1", "seconds 1",
            "call UISettlement.OpenGarage", "seconds 1");
        Quabetec.DeformVignette vignette = TestGame.Find("EffectCamera").GetComponent<Quabetec.DeformVignette>();
        // After the first race the guide covers the garage with the event blocker and the vignette
        // on.
        Assert.True(TestGame.Active("guideBuyMotor") && TestGame.Active("ignoreEventBg") && vignette.enabled);

        TestGame.Run("call GaragePanel.OnGuideBuy", "call GaragePanel.GuideChangeGaragePanelType");
        Assert.NotNull(PlayerData.instance.GetBoughtVehicle(1));
        Assert.True(TestGame.Active("guideUpAttribute") && TestGame.Active("levelUpPanel"));
        // Bike 1 is bought through the guide, and the guided upgrade shows a price of 0.
        Assert.Equal("0", TestGame.Text("txtGuidePrice"));

        TestGame.Run("call GaragePanel.OnLevelUp 1");
        // The guided upgrade ends the guide: the vignette, the blocker and the newBieBuyMotor flag
        // are all cleared.
        Assert.False(vignette.enabled || TestGame.Active("ignoreEventBg") || PlayerData.instance.newBieBuyMotor);
        Assert.Equal(1, PlayerData.instance.curVehicle.attrLevel[1]);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheResultScreensGuideUpgradesAtTheGuidePrice()
    {
        TestGame.Start();
        PlayerData.instance.Buy(VehicleManager.instance.GetVehicleInfo(1));
        PlayerData.instance.gold = 5000;
        TestGame.ToMainMenu();
        TestGame.Run("call UIController.OnClickPlay", "call MainPanel.OpenGameCareer", "click Level_1", "seconds 1",
            "call UISettlement.GuideToGarage", "seconds 1");
        // With the bike already owned, the result screen's guide sets the upgrade price at 1000.
        // Paying it takes 5000 to 4000 and clears guideToUpAttribute.
        Assert.Equal("1000", TestGame.Text("txtGuidePrice"));
        Assert.True(TestGame.Active("levelUpPanel") && TestGame.Find("EffectCamera").GetComponent<Quabetec.DeformVignette>().enabled);
        TestGame.Run("call GaragePanel.OnLevelUp 0");
        Assert.Equal(4000, PlayerData.instance.gold);
        Assert.False(PlayerData.instance.guideToUpAttribute);
    }

    [Fact]
    public void TheNewBikeWindowLeadsToTheGarageOnThatBike()
    {
        TestGame.Start();
        PlayerData.instance.playerExp = 1500;
        TestGame.ToMainMenu();
        TestGame.Run("call UIShowBikeWnd.ShowCar 2 true");
        Assert.Equal("New bike on sale!", TestGame.Text("txtSale"));
        TestGame.Run("call UIShowBikeWnd.OnExit");
        Assert.False(TestGame.Active("bikeWnd"));

        TestGame.Run("call UIShowBikeWnd.ShowCar 2 true", "call UIShowBikeWnd.OpenGarage", "seconds 1");
        // Going on from the sale window loads the StartGarage scene on Falcon, but the bike in use
        // stays 1, since bike 2 is not owned.
        Assert.Equal("StartGarage", EngineHost.CurrentScene);
        Assert.True(TestGame.Active("GaragePanel"));
        Assert.Equal("Falcon", TestGame.Text("txtName"));
        Assert.Equal(1, PlayerData.instance.curUseVehicle);

        // A paid bike in the garage: the window's way on shows it in place.
        GaragePanel garage = GaragePanel.instance;
        AndroidInAppPurchaseManager.Client.PayNextPurchase();
        // A purchase is queued to succeed with PayNextPurchase, and bike 10 is bought with money
        // before the window is opened.
        TestGame.Run("click node_10", "call GaragePanel.OnBuy", "seconds 1", "call PayBackWnd:UICommonWnd.OnDoSth", "click node_2");
        Assert.Equal("You got a new bike!", TestGame.Text("txtSale"));
        TestGame.Run("call UIShowBikeWnd.OpenGarage");
        Assert.Equal("Dragon", TestGame.Text("txtName"));
        Assert.Equal(10, PlayerData.instance.curUseVehicle);
        Assert.False(TestGame.Active("lockPanel") || TestGame.Active("bikeWnd"));
        // The window then shows Dragon in place on the same GaragePanel instance, with bike 10 in
        // use.
        Assert.Same(garage, GaragePanel.instance);
        Assert.Empty(EngineHost.Errors);
    }
}
