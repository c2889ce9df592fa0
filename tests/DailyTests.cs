/*
 * Drives the daily-prize panel, the login streak and the free-coin reward through TestGame, and
 * checks both the on-screen text and the state in PlayerData and DailyPrizeManager. The helpers
 * read a day row's widgets and turn every prize's state into one digit string. They also move
 * stored tick timestamps in PlayerPrefs backwards, so a restart or a later check sees days or
 * minutes gone by without waiting. Each test begins with TestGame.Start, and most end by asserting
 * that EngineHost.Errors is empty. The first free-coin test runs inside InZone, so its ten-minute
 * wait is checked under a non-default local time zone.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Daily prizes and the login streak; free coins by video and the video button.</summary>
public class DailyTests
{
    static UIDailyItem Row(int day)
    {
        // Rows are found by the object name "day" followed by the number, so day 3 is the object
        // "day3".
        return TestGame.Find("day" + day).GetComponent<UIDailyItem>();
    }

    static bool Takeable(int day)
    {
        // A prize counts as takeable only when its take button is both shown and interactable, so
        // a button that is shown but disabled fails this check.
        return Row(day).btnTake.activeSelf && Row(day).btnTake.GetComponent<Button>().interactable;
    }

    /// <summary>Each prize's state, 0 taken, 1 takeable, 2 not yet: "12222" on a first day.</summary>
    static string States()
    {
        // Concatenates CanTakeDailyPrize for each entry in list order, one digit per entry, so the
        // first character is day 1 and the string is as long as the prize list.
        return string.Concat(DailyPrizeManager.instance.dailyPrizeList.Select(p => DailyPrizeManager.instance.CanTakeDailyPrize(p.id)));
    }

    /// <summary>Moves a saved time back, as if it were stored that long ago.</summary>
    static void Back(string key, TimeSpan span)
    {
        // The stored text is parsed as a tick count and made older by span.Ticks, so one day
        // subtracts 864000000000 ticks. long.Parse throws if the stored text is not a whole
        // number.
        PlayerPrefs.SetString(key, (long.Parse(PlayerPrefs.GetString(key)) - span.Ticks).ToString());
    }

    /// <summary>The program started again, days after the last start.</summary>
    static void StartAfterDays(int days)
    {
        // The last start time must be moved back before Restart, so the restarted game reads the
        // older value as its previous start.
        Back(PlayerData.LAST_START_TIME_KEY, TimeSpan.FromDays(days));
        TestGame.Restart();
    }

    static bool FreeCoinsButton()
    {
        return TestGame.Find("freeCoinsObj").GetComponent<MultiImageButton>().interactable;
    }

    /// <summary>Runs the body with the machine's clock in another time zone.</summary>
    static void InZone(string zone, Action body)
    {
        string old = Environment.GetEnvironmentVariable("TZ");
        // TimeZoneInfo.ClearCachedData drops the cached local zone, so the new TZ value is read
        // the next time local time is used.
        Environment.SetEnvironmentVariable("TZ", zone);
        TimeZoneInfo.ClearCachedData();
        try
        {
            body();
        }
        finally
        {
            // The finally block restores the old value even when an assertion inside body throws,
            // and clears the cache again so later tests get the machine's own zone; a null old
            // value removes the variable.
            Environment.SetEnvironmentVariable("TZ", old);
            TimeZoneInfo.ClearCachedData();
        }
    }

    [Fact]
    public void BackFromALevelTheDailyPanelOpensAndTodaysPrizeFliesToTheCounter()
    {
        TestGame.Start();
        // With newBie off and startLevel set as on the return from a level, the trip to the main
        // menu is expected to open the daily panel.
        PlayerData.instance.newBie = false;
        PlayerData.instance.goldPackageTime = DateTime.Now.AddHours(1);
        PlayerData.instance.startLevel = true;      // as LevelManager.LoadLevel sets it
        TestGame.ToMainMenu();

        Assert.True(TestGame.Active("dailyPanel"));
        Assert.True(Takeable(1));
        Assert.False(Takeable(2));
        // Day 2 is clicked first, but only day 1's click opens the double-award window, because
        // day 2 is not yet takeable.
        TestGame.Run("click btnTake2", "click btnTake1");
        Assert.True(TestGame.Active("DoubleAwardWnd"));

        // Leaving the double window takes the plain prize. 0.7 seconds later the coin effect is
        // still in flight just left of centre and the counter still reads 1000.
        TestGame.Run("call DoubleAwardWnd:UICommonWnd.OnExit", "seconds 0.7");
        Assert.True(Row(1).takenFlag.activeSelf);
        Assert.False(Row(1).btnTake.activeSelf);
        Transform coin = TestGame.Find("EffectCanvas(Clone)").transform;
        Assert.True(coin.gameObject.activeSelf);
        Assert.True(coin.position.x < 0 && coin.position.x > -300);
        Assert.Equal("1000", TestGame.Text("txtCoin"));

        // After 1.5 seconds more, the effect and the panel are gone and gold is 1000 + 500 = 1500;
        // "02222" marks day 1 as taken and the other days as not yet takeable.
        TestGame.Run("seconds 1.5");
        Assert.False(coin.gameObject.activeSelf);
        Assert.False(TestGame.Active("dailyPanel"));
        Assert.Equal("1500", TestGame.Text("txtCoin"));
        Assert.Equal(1500, PlayerData.instance.gold);
        Assert.Equal("02222", States());
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheVideoDoublesAnEarlierDaysPrizeCoinsAndDiamonds()
    {
        TestGame.Start();
        // Setting continueStartDay to 2 and restarting on the same day leaves the streak on its
        // third day, so days 1 to 3 are takeable.
        PlayerData.instance.continueStartDay = 2;
        TestGame.Restart();     // the same day: the streak stays at its third day
        TestGame.ToMainMenu();
        TestGame.Run("call MainPanel.OpenDailyPanel", "seconds 1", "key A");    // A key: the save stays
        Assert.True(Takeable(1) && Takeable(2) && Takeable(3));
        Assert.False(Takeable(4));

        // OnDoSth on the double window takes the video route; gold is still 1000 right after the
        // call and only changes once the fly-in ends.
        TestGame.Run("click btnTake3", "call DoubleAwardWnd:UICommonWnd.OnDoSth");
        Assert.Equal(1000, PlayerData.instance.gold);
        TestGame.Run("seconds 2.5");
        // By the 2.5-second mark gold has gone from 1000 to 4000 and diamonds to 2. "11022" shows
        // only day 3 taken, with days 1 and 2 still takeable.
        Assert.Equal("4000", TestGame.Text("txtCoin"));
        Assert.Equal("2", TestGame.Text("txtDiamond"));
        Assert.Equal(2, PlayerData.instance.diamond);
        Assert.Equal("11022", States());
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TheStreakGrowsADayAStartBreaksAfterAMissedDayAndStaysAtItsFifthDay()
    {
        TestGame.Start();
        DailyPrizeManager.instance.TakeDailyPrize(1);
        Assert.Equal(2, DailyPrizeManager.instance.haveDailyPrize);

        // A start one day later continues the streak: continueStartDay becomes 1 and day 2 turns
        // takeable, while day 1 stays taken.
        StartAfterDays(1);
        Assert.Equal(1, PlayerData.instance.continueStartDay);
        Assert.Equal("01222", States());
        Assert.Equal(1, DailyPrizeManager.instance.haveDailyPrize);

        // Two days later one day has been missed, so the streak resets to 0 and the states return
        // to the first-day pattern "12222".
        StartAfterDays(2);
        Assert.Equal(0, PlayerData.instance.continueStartDay);
        Assert.Equal("12222", States());

        // Once all five prizes are taken on the fifth streak day, the next day keeps
        // continueStartDay at 4 and reopens only day 5, giving "00001".
        PlayerData.instance.continueStartDay = 4;
        for (int id = 1; id <= 5; id++)
        {
            DailyPrizeManager.instance.TakeDailyPrize(id);
        }
        StartAfterDays(1);
        Assert.Equal(4, PlayerData.instance.continueStartDay);
        Assert.Equal("00001", States());
    }

    [Fact]
    public void FreeCoinsByVideoGive200AndTheButtonWaitsTenMinutesInAnyTimeZone()
    {
        InZone("America/New_York", () =>
        {
            TestGame.Start();
            PlayerData.instance.newBie = false;
            TestGame.ToMainMenu();
            // The main menu is given three seconds before the free-coin button is checked, and
            // gold starts at 1000.
            TestGame.Run("seconds 3");
            Assert.True(FreeCoinsButton());

            TestGame.Run("click freeCoinsObj", "call freeGoldsWnd:UICommonWnd.OnDoSth");
            Assert.Equal(1000, PlayerData.instance.gold);
            // Gold is still 1000 right after the window's action and 1200 two frames later, so the
            // reward of 200 lands a frame or more after the call.
            TestGame.Run("frames 2");
            Assert.Equal(1200, PlayerData.instance.gold);
            Assert.Equal("1200", TestGame.Text("txtCoin"));

            TestGame.Run("seconds 3.1");
            Assert.False(FreeCoinsButton());
            // Right after a claim the button is off. Moving the stored interval time back ten
            // minutes turns it back on by the next 3.1-second check, even with the clock set to
            // New York time.
            Back(PlayerData.FREE_COIN_INTERVAL_TIME_KEY, TimeSpan.FromMinutes(10));
            TestGame.Run("seconds 3.1");
            Assert.True(FreeCoinsButton());
            Assert.Empty(EngineHost.Errors);
        });
    }

    [Fact]
    public void FreeCoinsByVideoFromTheGarageGive200AndStartTheWait()
    {
        TestGame.Start();
        PlayerData.instance.newBie = false;
        TestGame.ToMainMenu();
        // Claiming from the garage goes through the same freeGoldsWnd and pays the same 200. The
        // main menu's button then shows the same wait.
        TestGame.Run("call UIController.OpenGaragePanel", "frames 2", "call GaragePanel.OpenFreeGolds", "call freeGoldsWnd:UICommonWnd.OnDoSth", "frames 2");
        Assert.Equal(1200, PlayerData.instance.gold);
        Assert.Equal("1200", TestGame.Text("txtCoin"));
        TestGame.Run("seconds 3.1");
        Assert.False(FreeCoinsButton());
    }

    [Fact]
    public void TheFifthFreeCoinsOfTheDayLockThemForADay()
    {
        TestGame.Start();
        PlayerData.instance.newBie = false;
        // Four claims are already counted, so this claim is the fifth: it pays 200 and resets
        // totalFreeCoin to 0.
        PlayerData.instance.totalFreeCoin = 4;
        TestGame.ToMainMenu();
        TestGame.Run("call MainPanel.OpenFreeGolds", "call freeGoldsWnd:UICommonWnd.OnDoSth", "frames 2");
        Assert.Equal(1200, PlayerData.instance.gold);
        Assert.Equal(0, PlayerData.instance.totalFreeCoin);

        // Ten minutes back is not enough after the fifth claim; only moving the day timestamp back
        // 24 hours makes CanGetFReeCoin true again.
        Back(PlayerData.FREE_COIN_INTERVAL_TIME_KEY, TimeSpan.FromMinutes(10));
        Assert.False(PlayerData.instance.CanGetFReeCoin());
        Back(PlayerData.FREE_COIN_TIME_KEY, TimeSpan.FromHours(24));
        Assert.True(PlayerData.instance.CanGetFReeCoin());
    }
}
