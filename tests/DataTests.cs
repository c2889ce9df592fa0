/*
 * Checks that purchases, upgrades, unlocked stages and start-time stamps survive TestGame.Restart
 * unchanged, and that notification texts and loading tips match the English column of the language
 * tables. The English helper reads those tables directly from the output folder, so the expected
 * strings come from the same files the game loads rather than from literals in the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SA.Common.Pattern;
using UnityEngine;
using Xunit;

public class DataTests
{
    /// <summary>The English column of a language table, by id, read straight from the file beside the binaries.</summary>
    static Dictionary<int, string> English(string table)
    {
        // The header row is skipped, then column 0 is parsed as the id and column 1 is taken as
        // the text. ToDictionary throws on a duplicate id, and a row without a tab throws on
        // cells[1].
        return File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Cfg", table + ".txt")).Skip(1)
            .Select(line => line.Split('\t')).ToDictionary(cells => int.Parse(cells[0]), cells => cells[1]);
    }

    [Fact]
    public void GoldStagesBikesWithTheirUpgradesAndGlovesAreThereAfterARestart()
    {
        TestGame.Start();
        PlayerData.instance.newBie = false;
        PlayerData.instance.gold = 20000;
        PlayerData.instance.UnlockLevel(2);
        TestGame.ToMainMenu();
        // In order, the commands buy and equip bike 1, upgrade attribute 0 twice, switch to the
        // glove page and click glove 3.
        TestGame.Run("call UIController.OpenGaragePanel", "seconds 1", "call GaragePanel.OnBuy", "call GaragePanel.OnUse",
            "call GaragePanel.OnLevelUp 0", "call GaragePanel.OnLevelUp 0", "call GaragePanel.ChangeGaragePanelType 2", "click node_3");
        int gold = PlayerData.instance.gold;
        // In command order: 1000 for the bike, 1100 and 2200 for the two upgrades and 8000 for the
        // glove, leaving 20000 - 12300 = 7700.
        Assert.Equal(20000 - 1000 - 1100 - 2200 - 8000, gold);

        TestGame.Restart();
        PlayerData p = PlayerData.instance;
        Assert.Equal(gold, p.gold);
        Assert.True(p.IsUnlock(2));
        Assert.False(p.IsUnlock(3));
        VehicleInfo bike = p.curVehicle;
        Assert.Same(VehicleManager.instance.GetVehicleInfo(1), bike.cfg);
        Assert.Equal(new[] { 2, 0, 0 }, bike.attrLevel);
        // Two levels of attribute 0 show up as level 2 and a first value of 116, while the other
        // two attributes stay at level 0.
        Assert.Equal(new[] { 116, 20, 30 }, bike.attr);
        Assert.Null(p.GetBoughtVehicle(2));
        Assert.NotNull(p.GetBoughtGlove(1));
        Assert.NotNull(p.GetBoughtGlove(3));
        Assert.Null(p.GetBoughtGlove(2));
        Assert.Equal(3, p.curUseGlove);

        TestGame.ToMainMenu();
        Assert.Equal(gold.ToString(), TestGame.Text("txtCoin"));
        Assert.Equal("Scout", p.curPreviewMotor.name);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheFirstStartAndTheOfferClockAreKeptExactlyAcrossARestart()
    {
        TestGame.Start();
        // Assert.Equal on DateTime compares ticks, so the saved times must round-trip without
        // losing any sub-second part.
        DateTime first = PlayerData.instance.firstStartTime, special = PlayerData.instance.specailPackageTime;
        TestGame.Restart();
        Assert.Equal(first, PlayerData.instance.firstStartTime);
        Assert.Equal(special, PlayerData.instance.specailPackageTime);
    }

    [Fact]
    public void TextsAndTipsComeFromTheLanguageTables()
    {
        Dictionary<int, string> texts = English("Language"), tips = English("tip");
        TestGame.Start();
        TestGame.ToMainMenu();
        // Single() throws unless exactly one notification is scheduled after reaching the main
        // menu.
        AndroidNotificationBuilder offer = Singleton<AndroidNotificationManager>.Instance.Scheduled.Single();
        Assert.Equal(texts[61], offer.Title);
        Assert.Equal(texts[93], offer.Message);
        Assert.Equal(string.Empty, Language.instance.GetText(1));

        // Every tip the loading screen may draw (ids 1 to the count) is a row of the table, not its header.
        Assert.Equal(tips.Count, Language.instance._tipsInfos.Count);
        for (int id = 1; id <= tips.Count; id++)
        {
            Assert.Equal(tips[id], Language.instance.GetTipsText(id));
        }
        // Opening level 1 shows the loading screen, and its tip must be one of the table's texts.
        TestGame.Run("call UIController.OnClickPlay", "call MainPanel.OpenGameCareer", "seconds 1", "click Level_1");
        Assert.Contains(TestGame.Text("txtTip"), tips.Values);
        Assert.Empty(EngineHost.Errors);
    }
}
