using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One stage tile of the career pages: its number, whether it is still locked, and how hard it is
/// for the bike in use.
/// </summary>
public class LevelNode : MonoBehaviour
{
    public Button btn;
    public Text txtLevel;
    public GameObject lockFlag;
    public GameObject hardFlag;
    public GameObject impossibleFlag;

    private LevelInfo _levelInfo;
    private bool _hard;
    private bool _impossible;

    void Start()
    {
        btn.onClick.AddListener(OnEnterLevel);
    }

    /// <summary>
    /// The bike's first attribute (its speed) against the stage's speeds: below minSpeed the stage
    /// is impossible, below maxSpeed it is hard.
    /// </summary>
    public void Init(int levelIndex, LevelInfo info)
    {
        _levelInfo = info;
        txtLevel.text = levelIndex + string.Empty;
        bool locked = !PlayerData.instance.IsUnlock(levelIndex);
        lockFlag.SetActive(locked);
        btn.interactable = !locked;

        VehicleInfo vehicle = PlayerData.instance.curVehicle;
        int speed = vehicle != null ? vehicle.attr[0] : VehicleManager.instance.GetVehicleInfo(PlayerData.instance.curUseVehicle).startAttr[0];
        _impossible = speed < info.minSpeed;
        _hard = !_impossible && speed < info.maxSpeed;
        impossibleFlag.SetActive(_impossible);
        hardFlag.SetActive(_hard);
    }

    /// <summary>
    /// Plays the stage, or first shows the difficulty warning while the player still wants it.
    /// </summary>
    void OnEnterLevel()
    {
        if (PlayerData.instance.showUIdiff && (_hard || _impossible))
        {
            UIManager.instance.levelDiffcultyWindow.SetActive(true);
            UILevelDifficlty.instance.SetInfo(_levelInfo, _impossible);
        }
        else
        {
            LevelManager.instance.LoadLevel(_levelInfo);
        }
    }
}
