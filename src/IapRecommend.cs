/*
 * Shows the one sale pack chosen by IapManager.GetPromotionIapInfo, with its gold or diamond
 * amount and its old and new prices. Buying sets isRecommontBuy, so InPurchasCallBack closes this
 * window on success and on failure; closing reports a "Close" event through GAPackage.
 */
using UnityEngine;
using UnityEngine.UI;

public class IapRecommend : MonoBehaviour 
{
	public Text txtPrice;
	public Text txtOldPrice;
    public Text txtGetGold;  
    public Text txtGetDiamond;
    public Image iapBg;
    public GameObject goldObj;
    public GameObject diamondObj;

	IapInfo _iapInfo;

    public Sprite[] PromotionIapSprites;

    public static IapRecommend instance
    {
        get { return TSingletonn<IapRecommend>.Instance; }
    }

    void Start () 
	{

	}

	public void ShowRecommenIap()
	{
        // The window is activated before the null check, so when no offer is available it opens
        // showing whatever it held before.
        gameObject.SetActive(true);
        IapInfo info = IapManager.instance.GetPromotionIapInfo();
        if (info != null)
        {
            _iapInfo = info;

                // Gold sale packs 11-13 use the first background and diamond sale packs 14-16 the
                // second.
                if (info.id >= 11 && info.id <= 13)
                {
                    iapBg.sprite = PromotionIapSprites[0];
                }
                else if (info.id >= 14 && info.id <= 16)
                {
                    iapBg.sprite = PromotionIapSprites[1];
                }

            if (_iapInfo.gold != 0)
            {
                goldObj.SetActive(true);
                diamondObj.SetActive(false);
                txtGetGold.text = _iapInfo.gold + string.Empty;
            }
            else if (_iapInfo.diamond != 0)
            {
                goldObj.SetActive(false);
                diamondObj.SetActive(true);
                txtGetDiamond.text = _iapInfo.diamond + string.Empty;
            }
            txtOldPrice.text = "$ " + _iapInfo.oldPrice;  
            txtPrice.text = "$ " + _iapInfo.price;
        }
    }

    public void OnClose()
    {
        // Reports the pack from the last ShowRecommenIap call that found an offer.
        IapManager.instance.GAPackage(_iapInfo.id,"Close","Player");
    }

    public void OnEnterIap()
    {
        // Set before buying so the purchase callbacks know this window was the source.
        PlayerData.instance.isRecommontBuy = true;
        IapManager.instance.InPurchasing(_iapInfo);
    }
}
