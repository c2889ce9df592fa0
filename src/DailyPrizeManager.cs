using UnityEngine;
using System;
using System.Collections.Generic;

public class DailyPrizeManager : MonoBehaviour
{
    public const string DAILY_PRIZE_CFG = "Cfg/dailyPrize";
    public const string DAILY_PRIZE_TAKEN_KEY = "DailyPrizeTaken_";
    private static DailyPrizeManager _instance;

    public List<DailyPrizeItem> dailyPrizeList = new List<DailyPrizeItem>();
    public Action onGetPrize;

    public static DailyPrizeManager instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            LoadDailyPrizeCfgs();
        }
    }

    /// <summary>
    /// The game's start, once a run: the first start is recorded and the login streak counted.
    /// </summary>
    void Start()
    {
        PlayerData.instance.firstStartTime = DateTime.UtcNow;
        PlayerData.instance.CalcContinueStartDay();
    }

    /// <summary>
    /// Columns: id, title, gold, diamond.
    /// </summary>
    void LoadDailyPrizeCfgs()
    {
        DataTable table = TableFileReader.ReadTableFileFromRes(DAILY_PRIZE_CFG);
        for (int i = 0; i < table.rows.Count; i++)
        {
            DailyPrizeItem item = new DailyPrizeItem();
            int index = 0;
            item.id = table.GetInt(i, index++);
            item.title = table.GetString(i, index++);
            item.gold = table.GetInt(i, index++);
            item.diamond = table.GetInt(i, index++);
            dailyPrizeList.Add(item);
        }
    }

    /// <summary>
    /// 1 when some prize can be taken, else 2 when some is taken, else 0.
    /// </summary>
    public int haveDailyPrize
    {
        get
        {
            int state = 0;
            for (int i = 0; i < dailyPrizeList.Count; i++)
            {
                int res = CanTakeDailyPrize(dailyPrizeList[i].id);
                if (res == 1)
                {
                    return 1;
                }
                if (res == 0)
                {
                    state = 2;
                }
            }
            return state;
        }
    }

    /// <summary>
    /// 0 taken, 1 takeable, 2 not yet. Prize n belongs to the n-th day of the streak
    /// (continueStartDay counts from 0); a day's prize not taken that day stays takeable.
    /// </summary>
    public int CanTakeDailyPrize(int id)
    {
        if (PlayerPrefs.GetInt(DAILY_PRIZE_TAKEN_KEY + id) == 1)
        {
            return 0;
        }
        if (id <= PlayerData.instance.continueStartDay + 1)
        {
            return 1;
        }
        return 2;
    }

    public void TakeDailyPrize(int id)
    {
        PlayerPrefs.SetInt(DAILY_PRIZE_TAKEN_KEY + id, 1);
        if (onGetPrize != null)
        {
            onGetPrize.Invoke();
        }
    }

    /// <summary>
    /// 0 (the streak broke) clears every taken mark; day n clears only prize n's, so that a streak
    /// kept at its fifth day gives the fifth prize again each day.
    /// </summary>
    public void DelectDailyKey(int day)
    {
        for (int i = 0; i < dailyPrizeList.Count; i++)
        {
            int id = dailyPrizeList[i].id;
            if (day == 0 || id == day)
            {
                PlayerPrefs.SetInt(DAILY_PRIZE_TAKEN_KEY + id, 0);
            }
        }
    }
}
