/*
 * Drives one reusable dialog. Each Show variant activates the window, picks the sub-panel and
 * texts to display, and stores the callbacks; the button handlers then run the matching callback
 * and hide the window. Callbacks stay in their fields across shows, so a variant that sets only
 * onSure keeps the onClose from the previous call. OnCancle hides the window without running any
 * callback and also hides the native ad.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UICommonWnd : MonoBehaviour {
    public Text txtContent;
    public Text txtPaySucss;
    public Text txtPayFail;
    //buy Car
    public Text txtBuyCar;
    public Text txtBtn;

    public Text txtGold;
    public Text txtCash;

    public GameObject objBuyCar;
    public GameObject objBuyGold;
    public GameObject objBuyCash;

    private static UICommonWnd _instance;
    public Action onSure;
    public Action onClose;

    public AnimationTools animation;
    public UICommonWnd() {
    }

    void Awake() {
        _instance = this;
    }

    void Start() {

    }
	
    void Update() {

    }

    public void Show(string content, Action doSth) {
        this.gameObject.SetActive(true);
        onSure = doSth;
        if (txtContent != null)
            txtContent.text = content;
    }

    /// <summary>
    /// Only one of the two result texts is left visible; txtContent is not touched here.
    /// </summary>
    public void ShowPayBack(bool payScus, Action doSth) {
        this.gameObject.SetActive(true);
        if (payScus) {
            txtPaySucss.gameObject.SetActive(true);
            txtPayFail.gameObject.SetActive(false);
        } else {
            txtPaySucss.gameObject.SetActive(false);
            txtPayFail.gameObject.SetActive(true);
        }
        onSure = doSth;
    }

    /// <summary>
    /// Resolves the id through Language, then takes the string path.
    /// </summary>
    public void Show(int txtId, Action doSth) {
        string text = Language.instance.GetText(txtId);
        Show(text, doSth);
    }

    public void ShowDoubleRewards(Action doPlay, Action doExit) {
        this.gameObject.SetActive(true);
        onSure = doPlay;
        onClose = doExit;
    }

    public void ShowBuyCarNeedGold(string mes, Action doPlay, Action doExit) {
        this.gameObject.SetActive(true);
        objBuyCar.SetActive(true);
        objBuyGold.SetActive(false);
        objBuyCash.SetActive(false);

        // The label is fixed here, while the gold and cash variants put the price on the button.
        txtBtn.text = "UNLOCK";
        txtBuyCar.text = mes;
        onSure = doPlay;
        onClose = doExit;
    }

    public void ShowBuyGold(string price, string gold, Action doPlay, Action doExit) {
        this.gameObject.SetActive(true);
        objBuyCar.SetActive(false);
        objBuyGold.SetActive(true);
        objBuyCash.SetActive(false);

        txtBtn.text = price;
        txtGold.text = gold;
        onSure = doPlay;
        onClose = doExit;
    }

    public void ShowBuyCash(string price, string gold, Action doPlay, Action doExit) {
        this.gameObject.SetActive(true);
        objBuyCar.SetActive(false);
        objBuyGold.SetActive(false);
        objBuyCash.SetActive(true);
        txtBtn.text = price;
        txtCash.text = gold;
        onSure = doPlay;
        onClose = doExit;
    }

    /// <summary>
    /// The callback runs before the window is hidden, so a Show called from inside onSure is hidden
    /// straight after; with a null onSure the click does nothing and the window stays open.
    /// </summary>
    public void OnDoSth() {
        if (onSure != null) {
            onSure();
            this.gameObject.SetActive(false);
        }
    }

    public void OnExit() {
        if (onClose != null) {
            onClose();
            this.gameObject.SetActive(false);
        }
    }

    public void OnCancle() {
        this.gameObject.SetActive(false);

        AdManager.instance.curAd.HideNative();
    }
}
