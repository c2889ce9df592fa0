/*
 * Shows one daily prize row and pays it out. Init stores the prize and sets the take button from
 * DailyPrizeManager's status. OnTake offers the double-reward window when a video can play, and
 * OnDidTake records the claim, swaps the button for the taken flag and plays the gold effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDailyItem : MonoBehaviour {
    public Text txtHeader;
    public Text txtGold;
    public Text txtDiamond;
    public GameObject takenFlag;
    public GameObject btnTake;

    private DailyPrizeItem _prizeItem;

    void Start() {
    }

    void Update() {
    }

    public void OnTake() {
        if (_prizeItem == null) {
            Debug.LogError("Error");
            return;
        }
        // With a video, playing it pays double (100 gold and 5 diamonds become 200 and 10), while
        // closing the window pays the plain amounts; without a video, the plain amounts are paid
        // at once.
        if (AdManager.instance.curAd.HasVideo (AlneNorAd.PAGE_MAIN) && !PlayerData.instance.noAds) {
            UIManager.instance.DoubleAwardWnd.ShowDoubleRewards (() => {
                Umeng.Analytics.Event("PlayVideo", "ADDMONEY");

                AdManager.instance.PlayVideo (AdManager.ADDMONEY_TYPE, (int code) => {
                    OnDidTake (_prizeItem.gold * 2, _prizeItem.diamond * 2);
                });
            }, () => {
                OnDidTake (_prizeItem.gold, _prizeItem.diamond);
            });
        } else {
            OnDidTake (_prizeItem.gold, _prizeItem.diamond);
        }
    }

    private void OnDidTake(int gold, int diamond) {
        DailyPrizeManager.instance.TakeDailyPrize(_prizeItem.id);
        takenFlag.SetActive(true);
        btnTake.SetActive(false);
        // play effect
        UIManager.instance.mainPanel.PlayGoldEffectAndAddGlold(btnTake.transform.position, gold, diamond);
    }

    public void Init(DailyPrizeItem item) {
        _prizeItem = item;
        txtHeader.text = item.title;
        txtGold.text = item.gold.ToString();
        txtDiamond.text = item.diamond.ToString();

        // Any code other than 0, 1 or 2 leaves both objects as they were.
        int res = DailyPrizeManager.instance.CanTakeDailyPrize(item.id);
        if (res == 0) { // had take, show the flag
            btnTake.SetActive(false);
            takenFlag.SetActive(true);
        } else if (res == 1) { // can take
            btnTake.SetActive(true);
            takenFlag.SetActive(false);
            btnTake.GetComponent<Button>().interactable = true;
        } else if (res == 2) { // can't take
            btnTake.SetActive(true);
            takenFlag.SetActive(false);
            btnTake.GetComponent<Button>().interactable = false;
        }
    }
}
