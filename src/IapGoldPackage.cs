/*
 * Shows the recommended gold package offer and forwards a purchase or a close to IapManager.
 * ShowRecommenIap must run first, since it loads the offer the other two methods use.
 */
using UnityEngine;

using UnityEngine.UI;

public class IapGoldPackage:MonoBehaviour
{
    public Text txtPrice;
    public Text txtOldPrice;
    public Text txtGetGold;

    IapInfo _iapInfo;
    public static IapGoldPackage instance
    {
        get
        {
            return TSingletonn<IapGoldPackage>.Instance;
        }
    }
    void Start()
    {

    }

    public void ShowRecommenIap()
    {
        gameObject.SetActive(true);
        PlayerData.instance.showgoldPackage = false;
        _iapInfo = IapManager.instance.GetGoldPackageIapInfo();
        txtGetGold.text = _iapInfo.gold + string.Empty;
        txtOldPrice.text = "$ " + _iapInfo.oldPrice;
        txtPrice.text = "$ " + _iapInfo.price;

    }
    public void OnClose()
    {
        // Only reports the close; it does not hide this object.
        IapManager.instance.GAPackage(_iapInfo.id, "Close", "Player");
    }
    public void OnEnterIap()
    {
        PlayerData.instance.isGoldPackageBuy = true;
        IapManager.instance.InPurchasing(_iapInfo);
    }
}
