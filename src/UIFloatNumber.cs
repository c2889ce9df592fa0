/*
 * Animates one pooled floating text. Show places it, then tweens it 100 units up in local space
 * while a separate tween fades its alpha. When the move completes, the object goes back to
 * UIFloatNumberManager's pool.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using UnityEngine.UI;
using Phoenix;

public class UIFloatNumber : MonoBehaviour {
    public float moveDelay;
    public float moveTime = 1.0f;
    public iTween.EaseType moveEaseType;
    private float _delay;

    public TextMeshProUGUI txtContent;
    public RectTransform rectTrans;

    private Vector3 _orjPos;
    private Transform _trans;
    private Vector3 moveUpVec = new Vector3(0, 100f, 0);
    private Vector3 _outPos = Vector3.zero;

    void Awake() {
        _trans = this.transform;
    }

    void Start() {
    }

    public void Show(Vector3 startPos, float delay, string content) {
        // Alpha is reset because a recycled object was left fully faded by its previous run.
        var color = txtContent.color;
        color.a = 1.0f;
        txtContent.color = color;
        txtContent.text = content;
        rectTrans.anchoredPosition = startPos;
        // Read after anchoredPosition is set, so the rise starts from the new spot.
        _orjPos = _trans.localPosition;

        _outPos = _orjPos + moveUpVec;

        Hashtable moveArgs = new Hashtable();
        moveArgs.Add("islocal", true);
        moveArgs.Add("position", _outPos);
        moveArgs.Add("delay", delay);
        moveArgs.Add("time", moveTime);
        moveArgs.Add("easetype", moveEaseType);
        moveArgs.Add("oncompletetarget", this.gameObject);
        moveArgs.Add("oncomplete", "OnMovingCompleted");

        iTween.MoveTo(this.gameObject, moveArgs);

        // With moveTime 1, the fade runs from 0.3 s to 0.9 s and reaches zero 0.1 s before the
        // move ends; the fade's delay does not add the delay argument.
        float fadeDelay = 0.3f;
        Hashtable fadeArgs = new Hashtable();
        fadeArgs.Add("easetype", iTween.EaseType.linear);
        fadeArgs.Add("from", 1f);
        fadeArgs.Add("to", 0f);
        fadeArgs.Add("delay", fadeDelay);
        fadeArgs.Add("time", moveTime - fadeDelay - 0.1f);
        fadeArgs.Add("onupdatetarget", this.gameObject);
        fadeArgs.Add("onupdate", "OnFade");
        iTween.ValueTo(this.gameObject, fadeArgs);
    }

    private void OnMovingCompleted() {
        TSingletonn<UIFloatNumberManager>.Instance.Despawn(this.gameObject);
    }

    private void OnFade(float val) {
        if (txtContent != null) {
            Color txtColor = txtContent.color;
            txtColor.a = val;
            txtContent.color = txtColor;
        }
    }
}
