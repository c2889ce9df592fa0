/*
 * Special purchase offer panel with a countdown. Start clears the flags that request the panel,
 * gives it a fresh 24-hour deadline if the stored one has passed, and fills the price texts;
 * FixedUpdate then refreshes the countdown and, once the deadline passes or the package flag is
 * off, schedules the next offer and closes the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class UISpeciaIapPanel : MonoBehaviour
{
    private IapInfo specailIapInfo;
    public Text txtCoin;
    public Text txtDiamond;
    public Text txtPrice;
    public Text txtoldPrice;
    public Text txtAddPersent;
    public Text txtTime;

    void Start()
    {
        PlayerData.instance.showSpecailPackage = false;
        PlayerData.instance.firstShowSpecialIapKey = false;
        var s = (PlayerData.instance.specailPackageTime - DateTime.Now);
        if (s.TotalSeconds < 0)
        {
            PlayerData.instance.specailPackageTime = DateTime.Now.AddHours(24);
        }
        specailIapInfo = IapManager.instance.GetSpecailIapInfo();
        txtCoin.text = specailIapInfo.gold + string.Empty;
        txtDiamond.text = specailIapInfo.diamond + string.Empty;
        txtPrice.text = "$ " + specailIapInfo.price;
        txtoldPrice.text = "$ " + specailIapInfo.oldPrice;
        txtAddPersent.text = "+" + specailIapInfo.addpercent + "%";
    }
    private void FixedUpdate()
    {
        TimeSpan leftSecond = (PlayerData.instance.specailPackageTime - DateTime.Now);
        if (leftSecond.TotalSeconds > 0 && PlayerData.instance.haveSpecailPackage)
        {
            // Hours are total hours, so they can exceed 23: 25 h 3 m 7 s shows as 25 : 03 : 07.
            txtTime.text = ((int)leftSecond.TotalHours).ToString().PadLeft(2, '0') + " : " + leftSecond.Minutes.ToString().PadLeft(2, '0') + " : " + leftSecond.Seconds.ToString().PadLeft(2, '0');
        }
        else
        {
            PlayerData.instance.haveSpecailPackage = false;
            PlayerData.instance.showSpecailPackage = false;
            PlayerData.instance.showSpecialIapIcon = false;
            // Range(0, 4) returns 0 to 3, so the next offer is 24, 36, 48 or 60 hours away.
            int randomhour = (UnityEngine.Random.Range(0, 4) + 2) * 12;
            PlayerData.instance.specailPackageTime = System.DateTime.Now.AddHours(randomhour);

            OnClose();
        }
    }

    public void OnClose()
    {
        // Logs the close with the player as source before hiding.
        IapManager.instance.GAPackage(specailIapInfo.id, "Close", "Player");
        UIManager.instance.ControlBGisActive(false);
        gameObject.GetComponent<UIScaler>().ScaleToBig(0,false, AlphaTweenType.ToOne);
    }

    public void Buy()
    {
        IapManager.instance.InPurchasing(specailIapInfo);
    }
}
