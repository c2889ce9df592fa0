/*
 * Drives a loading bar that fills from 0 to 1 at half a unit per second, so it takes two seconds.
 * It shows a random tip when it starts, and when full it resets and calls
 * LevelManager.LoadingOver(false).
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelLoding : MonoBehaviour
{
    public Slider _slider;
    public Text txtTip;
    public Text txtRedTips;

    void Start()
    {
        txtTip.text = string.Empty;
        txtRedTips.text = string.Empty;
    }

    void Update()
    {
        if (_slider.value == 0)
        {
            txtRedTips.text = "Tips : ";

            int num = Language.instance._tipsInfos.Count;

            // The integer Random.Range excludes its upper bound, so this picks an id from 1 to the
            // tip count, which assumes tip ids run from 1 to that count.
            txtTip.text = Language.instance.GetTipsText(Random.Range(1, num+1));
        }
        _slider.value = Mathf.MoveTowards(_slider.value, 1, Time.deltaTime / 2);

        if (_slider.value == 1)
        {
            // Resetting to 0 means that, if the object stays active, the next frame picks a new
            // tip and the bar starts filling again.
            _slider.value = 0;
            txtTip.text = string.Empty;
            txtRedTips.text = string.Empty;

            LevelManager.instance.LoadingOver(false);
        }
    }
}
