/*
 * Fades an Image's alpha up to targetAlpha while isActive is set, and back down to zero otherwise,
 * at damping alpha units per second; with the defaults, 0 to 0.8 takes about 0.44 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using Phoenix;

public class UIBackground : MonoBehaviour {
    public bool isActive;
    private Image _image;
    public float targetAlpha = 0.8f;
    public float damping = 1.8f;

    void Start() {
        _image = this.gameObject.GetComponent<Image> ();
    }

    void Update() {
        Color col = _image.color;
        if (isActive) {
            col.a = Mathf.Min (targetAlpha, col.a + damping * Time.deltaTime);
        } else {
            col.a = Mathf.Max (0.0f, col.a - damping * Time.deltaTime);  
        }
        _image.color = col;
    }
}
