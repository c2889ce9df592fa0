using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour
{
    public const string LEVEL_CFG = "Cfg/CommonLevel";
    public const string LEVEL_SCENE = "Level";
    private static LevelManager _instance;

    List<LevelInfo> _levelInfos = new List<LevelInfo>();

    public static LevelManager instance
    {
        get
        {
            return _instance;
        }
    }

    public LevelInfo curLevel { get; private set; }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            _levelInfos = Utils.LoadXML<LevelInfo>(LEVEL_CFG);
        }
    }

    /// <summary>
    /// The stages of one page: those numbered start + 1 to start + 10.
    /// </summary>
    public List<LevelInfo> GetGroupLevels(int start)
    {
        List<LevelInfo> list = new List<LevelInfo>();
        for (int i = 0; i < _levelInfos.Count; i++)
        {
            if (_levelInfos[i].group > start && _levelInfos[i].group <= start + GlobalConfig.MAX_LEVEL_COUNT_PET_PAGE)
            {
                list.Add(_levelInfos[i]);
            }
        }
        return list;
    }

    public LevelInfo GetLevelFromGroup(int group)
    {
        for (int i = 0; i < _levelInfos.Count; i++)
        {
            if (_levelInfos[i].group == group)
            {
                return _levelInfos[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Playing a stage ends the newbie phase; a player who still owns no bike is then led to buy
    /// one (newBieBuyMotor, cleared by UIController once a bike is owned).
    /// </summary>
    public void LoadLevel(LevelInfo info)
    {
        curLevel = info;
        PlayerData.instance.startLevel = true;
        PlayerData.instance.newBie = false;
        if (PlayerData.instance.curVehicle == null)
        {
            PlayerData.instance.newBieBuyMotor = true;
        }
        SceneManager.LoadScene(LEVEL_SCENE);
    }

    /// <summary>
    /// The loading screen is over: the panel stays only if asked, and the level starts by
    /// registering its HUD.
    /// </summary>
    public void LoadingOver(bool showLoading)
    {
        UIManager.instance.loadingPanel.gameObject.SetActive(showLoading);
        Object.FindObjectOfType<UIAdapater>().Init();
    }

    public void GoToNextLevel()
    {
        LoadLevel(GetLevelFromGroup(curLevel.group + 1));
    }

    public void ResetLevel()
    {
        LoadLevel(curLevel);
    }
}
