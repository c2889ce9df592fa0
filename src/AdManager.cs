using System;
using UnityEngine;

/// <summary>
/// The game's ad front, on the persistent "Managers" object: it makes the ad SDK object in Awake and
/// plays rewarded videos and interstitials through it.
/// </summary>
public class AdManager : MonoBehaviour
{
    public const int ADDMONEY_TYPE = 1;
    public const int FREEBIKE_TYPE = 2;
    public const int INTERSECT_CUSTOM_ENDLEVEL = 1;

    public static bool ENABLE = true;

    private static AdManager _instance;
    public static AdManager instance
    {
        get
        {
            return _instance;
        }
    }

    private AlneNorAd _curAd;
    public AlneNorAd curAd
    {
        get
        {
            return _curAd;
        }
    }

    void Awake()
    {
        _instance = this;
        _curAd = gameObject.AddComponent<AlneNorAd>();
    }

    /// <summary>
    /// Plays a rewarded video of the given type; onFinished gets the SDK's result code when it ends.
    /// </summary>
    public void PlayVideo(int type, Action<int> onFinished)
    {
        _curAd.ShowVideo(type, onFinished);
    }

    public void ShowInterstitial(string tag, int custom)
    {
        _curAd.ShowInterstitial(tag, custom);
    }
}
