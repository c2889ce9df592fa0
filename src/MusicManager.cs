/*
 * Starts the background music through a static instance set in Awake.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    private static MusicManager _instance;
    public AudioSource music;

    public static MusicManager instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    public void PlayMusic()
    {
        // Skipping a source that is already playing keeps a repeat call from restarting the track.
        if (!music.isPlaying)
        {
            music.Play();
        }
    }
}
