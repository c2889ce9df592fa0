using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens a panel by shrinking it from bigScale into place and closes it by growing it back out;
/// the parameters follow UISpread.Show.
/// </summary>
public class UIScaler : MonoBehaviour
{
    public float animationDuration = 0.3f;
    public Vector3 bigScale = new Vector3(2, 2, 2);

    public void ScaleToSmall(float delay = 0, bool goOutWhenFinished = false, AlphaTweenType att = AlphaTweenType.None)
    {
        gameObject.SetActive(true);
        transform.localScale = bigScale;
        Scale(Vector3.one, delay, goOutWhenFinished, att == AlphaTweenType.ToOne ? 0 : 1, 1);
    }

    /// <summary>
    /// Closes the panel: it is deactivated once the scale is done. ToOne fades the opening's way
    /// back, 1 to 0.
    /// </summary>
    public void ScaleToBig(float delay, bool goOutWhenFinished, AlphaTweenType att)
    {
        Scale(bigScale, delay, true, 1, att == AlphaTweenType.ToOne ? 0 : 1);
    }

    void Scale(Vector3 scale, float delay, bool goOutWhenFinished, float fromAlpha, float toAlpha)
    {
        Hashtable ht = new Hashtable();
        ht.Add("scale", scale);
        ht.Add("delay", delay);
        ht.Add("time", animationDuration);
        ht.Add("easetype", iTween.EaseType.easeInSine);
        if (goOutWhenFinished)
        {
            ht.Add("oncompletetarget", gameObject);
            ht.Add("oncomplete", "OnScaleCompleted");
        }
        iTween.ScaleTo(gameObject, ht);

        if (fromAlpha != toAlpha)
        {
            Hashtable ht2 = new Hashtable();
            ht2.Add("easetype", iTween.EaseType.easeInSine);
            ht2.Add("from", fromAlpha);
            ht2.Add("to", toAlpha);
            ht2.Add("delay", delay);
            ht2.Add("time", animationDuration);
            ht2.Add("onupdatetarget", gameObject);
            ht2.Add("onupdate", "OnFade");
            iTween.ValueTo(gameObject, ht2);
        }
    }

    private void OnScaleCompleted()
    {
        gameObject.SetActive(false);
    }

    private void OnFade(float val)
    {
        Graphic graphic = GetComponent<Graphic>();
        if (graphic != null)
        {
            Color color = graphic.color;
            color.a = val;
            graphic.color = color;
        }
    }
}
