/*
 * Plays sound effects through a static instance set in Awake. Each play checks
 * GameStateManager.enableSound, so muting blocks new sounds but does not stop ones already
 * playing.
 */
using UnityEngine;

public class SoundManger : MonoBehaviour
{
    private static SoundManger _instance;
    public AudioSource coinCountSound;
    public AudioSource sealSound;
    public AudioSource winSound;
    public AudioSource failSound;

    public static SoundManger instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    public void PlayCoinCount(bool play)
    {
        if (play)
        {
            // A repeat request while the count sound is playing lets it go on instead of
            // restarting it.
            if (GameStateManager.enableSound && !coinCountSound.isPlaying)
            {
                coinCountSound.Play();
            }
        }
        else
        {
            // Stopping ignores enableSound, so the count sound can still be ended after sound is
            // muted.
            coinCountSound.Stop();
        }
    }

    public void PlaySealSound()
    {
        if (GameStateManager.enableSound)
        {
            sealSound.Play();
        }
    }

    public void PlayCompleteSound(bool win)
    {
        if (GameStateManager.enableSound)
        {
            (win ? winSound : failSound).Play();
        }
    }
}
