/*
 * Keeps an ad-reward button clickable only while a video is available, ads are not turned off for
 * the player and a free coin can be claimed. Newbie players have it disabled, and for everyone
 * else the check reruns on a timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIADButton : MonoBehaviour {
    public MultiImageButton button;
    private float _runtime;

    void Start() {
        if (PlayerData.instance.newBie) {
            button.interactable = false;
        } else {
            button.interactable = AdManager.instance.curAd.HasVideo (AlneNorAd.PAGE_MAIN) && !PlayerData.instance.noAds && PlayerData.instance.CanGetFReeCoin ();
        }

        if (!AdManager.ENABLE) {
            this.gameObject.SetActive (false);
        }
    }

    void Update () {
        if (!AdManager.ENABLE) {
            return;
        }

        if (!PlayerData.instance.newBie) {
            _runtime += Time.deltaTime;
            // Rechecked about every 3 seconds, not every frame.
            if (_runtime > 3) {
                button.interactable = AdManager.instance.curAd.HasVideo (AlneNorAd.PAGE_MAIN) && !PlayerData.instance.noAds && PlayerData.instance.CanGetFReeCoin ();
                _runtime = 0;
            }
        }
    }
}
