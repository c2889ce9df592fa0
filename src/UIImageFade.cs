/*
 * Fades an Image's alpha with iTween value tweens that all feed OnFade. Show activates the object
 * and fades from 0 to 1. Hide fades from 1 to 0 and deactivates the object when the tween
 * completes. startInvisible clears the alpha almost at once on Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIImageFade : MonoBehaviour {
    public bool startInvisible = false;
    public Image image;
    public float duration = 0.3f;

    void Start() {
        if (image == null) {
            // Falls back to an Image on the same object when none is assigned.
            image = this.gameObject.GetComponent<Image>();
        }

        if (startInvisible) {
            Hashtable fadeArgs = new Hashtable();
            fadeArgs.Add("delay", 0.0f);
            // A 0.01 s tween rather than a direct assignment, so it still goes through OnFade.
            fadeArgs.Add("time", 0.01f);
            fadeArgs.Add("from", image.color.a);
            fadeArgs.Add("to", 0.0f);
            fadeArgs.Add("easetype", iTween.EaseType.easeInOutSine);
            fadeArgs.Add("onupdatetarget", this.gameObject);
            fadeArgs.Add("onupdate", "OnFade");
            iTween.ValueTo(this.gameObject, fadeArgs);
        }
    }

    void Update() {
    }

    public void Show(float delay) {
        // Hide leaves the object active until its fade completes, so a Show during that fade
        // returns here without starting a fade-in.
        if (this.gameObject.activeSelf == true) {
            return;
        }

        this.gameObject.SetActive(true);
        Hashtable fadeArgs = new Hashtable();
        fadeArgs.Add("delay", delay);
        fadeArgs.Add("time", duration);
        fadeArgs.Add("from", 0.0f);
        fadeArgs.Add("to", 1.0f);
        fadeArgs.Add("easetype", iTween.EaseType.easeInOutSine);
        fadeArgs.Add("onupdatetarget", this.gameObject);
        fadeArgs.Add("onupdate", "OnFade");
        iTween.ValueTo(this.gameObject, fadeArgs);
    }

    public void Hide(float delay) {
        Hashtable fadeArgs = new Hashtable();
        fadeArgs.Add("delay", delay);
        fadeArgs.Add("time", duration);
        fadeArgs.Add("from", 1.0f);
        fadeArgs.Add("to", 0.0f);
        fadeArgs.Add("easetype", iTween.EaseType.easeInOutSine);
        fadeArgs.Add("onupdatetarget", this.gameObject);
        fadeArgs.Add("onupdate", "OnFade");
        fadeArgs.Add("oncomplete", "OnTweenCompleted");
        fadeArgs.Add("oncompletetarget", this.gameObject);
        iTween.ValueTo(this.gameObject, fadeArgs);
    }

    private void OnTweenCompleted() {
        this.gameObject.SetActive(false);
    }

    private void OnFade(float val) {
        if (image != null) {
            Color imageColor = image.color;
            imageColor.a = val;
            image.color = imageColor;
        }
    }
}
