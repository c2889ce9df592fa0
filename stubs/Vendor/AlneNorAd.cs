// Stands in for the AlneNor ad SDK (AlneNorAd): banner, native, exit, interstitial and event calls are
// logged; a rewarded video is always available and, when played, finishes and reports back.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ad SDK object. It is a component (AdManager adds it to its own object) so that a video's
/// result comes from its Update on a later frame than the call.
/// </summary>
public class AlneNorAd : MonoBehaviour
{
    /// <summary>Banner position.</summary>
    public const int TOP = 1;
    /// <summary>Ad pages (placements).</summary>
    public const int PAGE_MAIN = 1;
    public const int PAGE_LEVEL = 2;
    /// <summary>The result code a finished rewarded video reports.</summary>
    public const int VIDEO_FINISHED = 1;

    private List<Action> _waiting = new List<Action>();
    private List<Action> _ready = new List<Action>();

    public bool HasVideo(int page)
    {
        return true;
    }

    /// <summary>Plays a rewarded video; on a later frame it has finished and onFinished gets VIDEO_FINISHED.</summary>
    public void ShowVideo(int type, Action<int> onFinished)
    {
        Debug.Log("Ad: ShowVideo(" + type + ")");
        _waiting.Add(() =>
        {
            Debug.Log("Ad: video " + type + " finished");
            onFinished(VIDEO_FINISHED);
        });
    }

    public void ShowInterstitial(string tag, int custom)
    {
        Debug.Log("Ad: ShowInterstitial(" + tag + ", " + custom + ")");
    }

    public void ShowBanner(int position, int page)
    {
        Debug.Log("Ad: ShowBanner(" + position + ", " + page + ")");
    }

    public void HideBanner()
    {
        Debug.Log("Ad: HideBanner");
    }

    public void HideNative()
    {
        Debug.Log("Ad: HideNative");
    }

    public void ShowExit()
    {
        Debug.Log("Ad: ShowExit");
    }

    public void SetNotificationText(string title, string text1, string text2)
    {
        Debug.Log("Ad: SetNotificationText(" + title + ", " + text1 + ", " + text2 + ")");
    }

    public void TrackEvent(string token)
    {
        Debug.Log("Ad: TrackEvent(" + token + ")");
    }

    void Update()
    {
        // Videos started before this Update finish on the next frame's Update.
        List<Action> answers = _ready;
        _ready = _waiting;
        _waiting = new List<Action>();
        foreach (Action answer in answers)
        {
            answer();
        }
    }
}
