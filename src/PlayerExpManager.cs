using UnityEngine;
using System.Collections.Generic;

public class PlayerExpManager : MonoBehaviour
{
    public const string PLAYER_EXP_CFG = "Cfg/playerExp";
    private static PlayerExpManager _instance;

    List<PlayerExpInfo> _expInfos = new List<PlayerExpInfo>();

    public static PlayerExpManager instance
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
            LoadExpCfgs();
        }
    }

    /// <summary>
    /// Columns: level, total exp needed, gold prize, diamond prize; rows in level order from 1.
    /// </summary>
    void LoadExpCfgs()
    {
        DataTable table = TableFileReader.ReadTableFileFromRes(PLAYER_EXP_CFG);
        for (int i = 0; i < table.rows.Count; i++)
        {
            PlayerExpInfo info = new PlayerExpInfo();
            int index = 0;
            info.level = table.GetInt(i, index++);
            info.exp = table.GetInt(i, index++);
            info.gold = table.GetInt(i, index++);
            info.diamond = table.GetInt(i, index++);
            _expInfos.Add(info);
        }
    }

    /// <summary>
    /// Index into the table of the highest level the player's exp reaches.
    /// </summary>
    int GetLevelIndex()
    {
        int exp = PlayerData.instance.playerExp;
        int index = 0;
        while (index + 1 < _expInfos.Count && _expInfos[index + 1].exp <= exp)
        {
            index++;
        }
        return index;
    }

    public int GetPlayerLever()
    {
        return _expInfos[GetLevelIndex()].level;
    }

    /// <summary>
    /// The part of the way from this level's exp to the next level's; 1 at the last level.
    /// </summary>
    public float GetPlayerSliderValue()
    {
        int index = GetLevelIndex();
        if (index + 1 >= _expInfos.Count)
        {
            return 1f;
        }
        float from = _expInfos[index].exp;
        float to = _expInfos[index + 1].exp;
        return (PlayerData.instance.playerExp - from) / (to - from);
    }

    public PlayerExpInfo GetPlayerExpInfoWithLevel(int level)
    {
        for (int i = 0; i < _expInfos.Count; i++)
        {
            if (_expInfos[i].level == level)
            {
                return _expInfos[i];
            }
        }
        return null;
    }
}
