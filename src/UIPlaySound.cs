using UnityEngine;
using UnityEngine.UI;

public class UIPlaySound : MonoBehaviour {
	public  AudioSource sound;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void PlaySound()
	{
		// Plays only when global sound is on. A missing AudioSource is skipped silently.
		if (GameStateManager.enableSound == true && sound != null) {
			sound.Play ();
		}
	}
}
