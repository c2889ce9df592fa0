using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's head-up display; the race that drives it is not part of these scripts.
/// </summary>
public class HUD : MonoBehaviour
{
    private static HUD _instance;
    public UIBackground backGround;
    public GameObject ratePanel;

    public static HUD instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    public void ControlBGisActive(bool isAct)
    {
        backGround.GetComponent<Image>().raycastTarget = isAct;
        backGround.isActive = isAct;
    }

    public void ShowRate(bool show)
    {
        ratePanel.SetActive(show);
    }

    /// <summary>
    /// The player answered the rate prompt: it closes and is held back past the days played so far.
    /// </summary>
    public void OnRate()
    {
        ShowRate(false);
        PlayerData.instance.rateSpanPassDays = (DateTime.UtcNow - PlayerData.instance.firstStartTime).Days + 1;
    }

    /// <summary>
    /// Called once the diamond pack the HUD asked for has been paid: the purchase is over.
    /// </summary>
    public void BuyDiamond()
    {
        PlayerData.instance.hudIsBuyingDiamond = false;
    }
}
