/*
 * Drives one store entry. Init fills its labels and badges from an IapInfo, and the button sends
 * that pack to IapManager.InPurchasing. An entry whose specailIap equals noviceID fills itself in
 * Start, and the key and life entries refresh their owned count on every physics step.
 */
using UnityEngine;
using UnityEngine.UI;

public class IapNode : MonoBehaviour
{
    public Button buyBtn;
    public Text txtPrice;
    public Text txtGet;
    public Text txtAddPercent;
    public Text txtTotalNum;
    public Image iconImg;
    public Image hotImg;
    public Image valueImg;
    public Image colorbarImg;
    public Image noadsImg;

    private IapInfo _iapInfo;

    /// <summary>
    /// Fixed pack id set on the entry; FixedUpdate shows the owned count when it equals addKeyID or
    /// addLifeId.
    /// </summary>
    public int specailIap = 0;

    public Sprite[] PromotionIapSprites = null;

    void Start ()
    {
        buyBtn.onClick.AddListener(OnEnterIap);
        // The novice panel's node names its pack; no other script fills it.
        if (specailIap == IapManager.noviceID)
        {
            Init(IapManager.instance.GetIapInfoFromID(specailIap));
        }
    }

    public void Init(IapInfo iapInfo)
    {
        // Sale gold packs 11-13 and sale diamond packs 14-16 take the first and second promotion
        // icons, so these need at least two sprites; other packs keep the prefab icon.
        if (iapInfo.id >= 11 && iapInfo.id <= 13)
        {
            iconImg.sprite = PromotionIapSprites[0];
        }
        else if (iapInfo.id >= 14 && iapInfo.id <= 16)
        {
            iconImg.sprite = PromotionIapSprites[1];
        }
        _iapInfo = iapInfo;
        hotImg.gameObject.SetActive(_iapInfo.hot == 1);
        valueImg.gameObject.SetActive(_iapInfo.value == 1);
        colorbarImg.gameObject.SetActive(_iapInfo.colorbar == 1);
        noadsImg.gameObject.SetActive(_iapInfo.noads == 1);
        // Gold is shown when the pack gives any; diamonds are shown only for packs without gold,
        // and the label is hidden when the pack gives neither.
        if (_iapInfo.gold != 0)
        {
            txtGet.text = _iapInfo.gold + string.Empty;
        }
        else if(_iapInfo.diamond != 0)
        {
            txtGet.text = _iapInfo.diamond + string.Empty;
        }
        else
        {
            txtGet.gameObject.SetActive(false);
        }
        if (_iapInfo.addpercent != 0)
        {
            txtAddPercent.gameObject.SetActive(true);
            txtAddPercent.text = "+ " + _iapInfo.addpercent + " %";
        }
        txtPrice.text = "$ "+_iapInfo.price;
    }



    void OnEnterIap()
    {
        IapManager.instance.InPurchasing(_iapInfo);
    }
    void FixedUpdate()
    {
        // 匹配特卖 
        if (specailIap == IapManager.addKeyID)
        {
            // Polled so the count follows changes made by InPurchasCallBack without any callback
            // to this entry.
            txtTotalNum.text = PlayerData.instance.unlockMotorKey + string.Empty;
        }
        else if (specailIap == IapManager.addLifeId)
        {
            txtTotalNum.text = PlayerData.instance.addMotorLife + string.Empty;
        }
    }
}
