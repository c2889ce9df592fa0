/*
 * Runs the level-difficulty warning window. SetInfo stores the level and shows either the
 * impossible panel or the difficult panel. The player then either goes to the garage scene or
 * loads the stored level anyway.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UILevelDifficlty : MonoBehaviour {
    private static UILevelDifficlty _instance;
    public GameObject diff;
    public GameObject impos;
    public Toggle selectToggle;

    private LevelInfo _levelInfo;

    public static UILevelDifficlty instance {
        get { return _instance; }
    }
    void Awake() {
        _instance = this;
    }

    void Start() {
        // The toggle is the inverse of showUIdiff: ticked means the window is not shown.
        selectToggle.isOn = !PlayerData.instance.showUIdiff;
    }

    void Update() {
    }

    public void SetInfo(LevelInfo level,bool isimpossible) {
        _levelInfo = level;

        if (isimpossible) {
            impos.SetActive(true);
            diff.SetActive(false);
        }
        else {
            impos.SetActive(false);
            diff.SetActive(true);
        }
    }

    public void OnToggleShow() {
        PlayerData.instance.showUIdiff = selectToggle.isOn ? false : true;
    }

    public void OnGarage() {
        UIManager.instance.levelDiffcultyWindow.SetActive(false);
        AdManager.instance.curAd.ShowBanner (AlneNorAd.TOP, AlneNorAd.PAGE_MAIN);
        PlayerData.instance.enterGarage = true;
        SceneManager.LoadScene("StartGarage");
    }

    /// <summary>
    /// Uses the level from SetInfo, so SetInfo must run first.
    /// </summary>
    public void OnPlayAnyway() {
        UIManager.instance.levelDiffcultyWindow.SetActive(false);
        LevelManager.instance.LoadLevel(_levelInfo);
    }
}
