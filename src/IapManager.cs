/*
 * Runs in-app purchases for the game's store. The first instance to wake loads the pack catalogue,
 * picks which pack to offer from the player's currency, level and spend, and sends purchases to
 * the Android billing client. A buy request purchases straight away when the client is connected;
 * otherwise it stores the product name and id, connects, and OnBillingConnected starts the
 * purchase. A successful purchase is consumed so it can be bought again, and the consume event
 * calls InPurchasCallBack, which credits the pack, finishes any pending garage purchase, updates
 * offer flags and reports to Umeng analytics. A failed purchase goes to the same method with
 * payFailed set, which closes the offer windows and reports the failure.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IapManager : MonoBehaviour
{
    /// <summary>
    /// Pack ids matching IapInfo.id values in the catalogue; GetProductNameWithID maps each one to
    /// a store product, and InPurchasCallBack and IapNode branch on them.
    /// </summary>
    public const int noviceID = 21;
    public const int doubleCoinID = 22;
    public const int addKeyID = 23;
    public const int addLifeId = 24;

    public const int carIDFive = 35;
    public const int carIDten = 40;
    /// <summary>
    /// Thresholds used by GetPromotionIapInfo: below these amounts the player counts as short of
    /// gold or diamonds.
    /// </summary>
    public const int LowGold = 10000;
    public const int Lowdiamond = 10;

    /// <summary>
    /// Set only by the first Awake, so a second IapManager in the scene never replaces it.
    /// </summary>
    private static IapManager _instance;
    public static IapManager instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Catalogue in file order. The two NeedX-by-position lookups read it by index, so rows 0-4
    /// must be gold packs and rows 5-9 diamond packs, each ascending, for them to return the
    /// smallest pack that covers the need.
    /// </summary>
    public List<IapInfo> _iapInfoList = new List<IapInfo>();
    public List<IapInfo> iapInfoList
    {
        get { return _iapInfoList; }
        set { _iapInfoList = value; }
    }

    /// <summary>
    /// Product name kept while the billing client connects; OnBillingConnected purchases it when it
    /// is not empty.
    /// </summary>
    private string _buyItemName = string.Empty;
    /// <summary>
    /// Id of the pack being bought. The purchase and consume callbacks read it to know what to
    /// credit, because they do not map the SKU back to an id; it is reset to 0 after a successful
    /// credit.
    /// </summary>
    private int _buyItmeId = 0;

    #region Unity Mono
    void Awake()
    {
        // Only the first object becomes the instance and loads the catalogue; a later one keeps
        // its empty default list.
        if (_instance == null)
        {
            _instance = this;
            _iapInfoList = Utils.LoadXML<IapInfo>("Cfg/Iap");
            
        }
    }

    void Start ()
    {
        // Subscribed in Start, after Awake has set the instance, so every billing event reaches
        // this object's handlers.
        AndroidInAppPurchaseManager.ActionProductPurchased += AndroidInAppPurchaseManager_ActionProductPurchased;
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
        AndroidInAppPurchaseManager.ActionProductConsumed += AndroidInAppPurchaseManager_ActionProductConsumed;
    }


    void AndroidInAppPurchaseManager_ActionProductPurchased(BillingResult result)
    {
        if (result.IsSuccess)
        {
            //products were puchased, we need to add them to the player inventory
            //we also need to consume it, so our player would be able to buy it again
            OnProcessingPurchasedProduct(result.Purchase);
        }
        else
        {
            // On failure the remembered id is passed with payFailed set, so the failure windows
            // and analytics run instead of crediting.
            instance.InPurchasCallBack(_buyItmeId, true);
        }

        Debug.Log("Purchased Response: " + result.Response.ToString() + " " + result.Message);
    }
    void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
    {
        // Crediting waits for the consume event, so the pack is granted only after the purchase
        // has been consumed.
        AndroidInAppPurchaseManager.Client.Consume(purchase.SKU);
    }
    void OnBillingConnected(BillingResult obj)
    {
        if (obj.IsSuccess == true)
        {
            Debug.Log("Connected");

            // Resumes a purchase queued by OnBuyItem while disconnected; a connection made with no
            // queued name starts nothing.
            if (string.IsNullOrEmpty(_buyItemName) == false)
            {
                AndroidInAppPurchaseManager.Client.Purchase(_buyItemName);
            }
        }
        else
        {
            Debug.Log("Connection failed");
        }
    }
    void AndroidInAppPurchaseManager_ActionProductConsumed(BillingResult result)
    {
        if (result.IsSuccess)
        {
            // Credits the pack remembered in _buyItmeId; if consuming fails nothing is credited
            // and the failure is only logged.
            InPurchasCallBack(_buyItmeId);
        }
        else
        {
            string Mess = "Product Purchase Failed" + result.Response.ToString() + " " + result.Message;
            Debug.Log(Mess);
        }
    }
    #endregion

    /// <summary>
    /// Linear search that returns null for an unknown id; InPurchasCallBack reads fields of the
    /// result without a null check.
    /// </summary>
    public IapInfo GetIapInfoFromID(int ipaID)
    {
        foreach (IapInfo info in _iapInfoList)
        {
            if (info.id == ipaID)
            {
                return info;
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the first of rows 0-4 whose gold covers the need, or row 4 when none does. For
    /// example, with gold amounts 1000, 5000, 20000, 50000 and 100000, a need of 3000 returns the
    /// 5000 row and a need of 200000 returns the 100000 row.
    /// </summary>
    public IapInfo GetIapInfoWithNeedGold(int needgold)
    {
        for (int i = 0; i <= 4; i++)
        {
            IapInfo info = _iapInfoList[i];
            if (needgold <= info.gold)
            {
                return info;
            }
        }
        return _iapInfoList[4];
    }
    /// <summary>
    /// Same search over rows 5-9 using diamonds, falling back to row 9.
    /// </summary>
    public IapInfo GetIapInfoWithNeedDiamond(int needdiamond)
    {
        for (int i = 5; i <= 9; i++)
        {
            IapInfo info = _iapInfoList[i];
            if (needdiamond <= info.diamond)
            {
                return info;
            }
        }
        return _iapInfoList[9];
    }

    /// <summary>
    /// Picks a sale gold pack. From level 20 it is always 13. At levels 10-19 it is 12 while still
    /// allowed, then 11, then 13. Below level 10 it tries 11, then 12, then 13. For example, level
    /// 12 with canBuyGold12 false and canBuyGold11 true gives 11.
    /// </summary>
    private IapInfo NeedGold(int level)
    {
        if (level  >= 20)
        {
            return GetIapInfoFromID(13);
        }
        else if (level  >= 10 && PlayerData.instance.canBuyGold12)
        {
            return GetIapInfoFromID(12);
        }
        else if(PlayerData.instance.canBuyGold11)
        {
            return GetIapInfoFromID(11);
        }
        else if (PlayerData.instance.canBuyGold12)
        {
            return GetIapInfoFromID(12);
        }
        else 
        {
            return GetIapInfoFromID(13);
        }
    }
    /// <summary>
    /// Same rule as NeedGold for the sale diamond packs 14, 15 and 16 and their flags.
    /// </summary>
    private IapInfo NeedDiamond(int level)
    {
        if (level >= 20)
        {
            return GetIapInfoFromID(16);
        }
        else if (level >= 10 && PlayerData.instance.canBuyDiamond15)
        {
            return GetIapInfoFromID(15);
        }
        else if(PlayerData.instance.canBuyDiamond14)
        {
            return GetIapInfoFromID(14);
        }
        else if (PlayerData.instance.canBuyDiamond15)
        {
            return GetIapInfoFromID(15);
        }
        else 
        {
            return GetIapInfoFromID(16);
        }
    }

   
    /// <summary>
    /// Works out how much gold the player lacks for the next bike step and maps that shortfall to a
    /// coin pack.
    /// </summary>
    public IapInfo GetGoldPackageIapInfo()
    { 
        int bestBikeId = VehicleManager.instance.GetBestBikeOfBoughtID();
        VehicleCfgInfo bestBikeCfg = VehicleManager.instance.GetVehicleInfo(bestBikeId);
        VehicleInfo bestBikeInfo = PlayerData.instance.GetBoughtVehicle(bestBikeId);
        // 计算最好玩家可以购买摩托车需要的金币数
      
        LevelInfo levelInfo = LevelManager.instance.GetLevelFromGroup(PlayerData.instance.curLevel);
        int needGold = 0; 
            // When the best owned bike's id equals the vehicle count, the step is raising its
            // first attribute by one level. If there is no next level, the shortfall stays 0.
            if (bestBikeId == VehicleManager.instance._vehicleInfos.Count)
            {
                int upLevel = bestBikeInfo.attrLevel[0];
                 VehicleLevelUpInfo levelUpInfo = VehicleManager.instance.GetLevelUpInfo(bestBikeId, upLevel + 1);
                 if (levelUpInfo != null)
                 {
                     int tempConsumeGold = levelUpInfo.consumeGold[0];
                     if(PlayerData.instance.gold < levelUpInfo.consumeGold[0])
                     {
                         needGold = levelUpInfo.consumeGold[0] - PlayerData.instance.gold;
                     }
                 }
            }
            else
            {
                // 摩托车没有买
                VehicleCfgInfo nextBikeCfg = VehicleManager.instance.GetVehicleInfo(bestBikeId + 1);
                // Otherwise the step is buying bike bestBikeId + 1. When gold already covers its
                // price, the shortfall stays 0 and the smallest pack, 17, is chosen.
                if (PlayerData.instance.gold < nextBikeCfg.gold )
                {
                    needGold = nextBikeCfg.gold - PlayerData.instance.gold;
                }
            }

        return GoldPackageNeedGold(needGold);
    }
    /// <summary>
    /// Tiers by shortfall: up to 112500 gives 17, up to 250000 gives 18, up to 600000 gives 19, and
    /// anything above gives 20. For example, a shortfall of 300000 gives 19.
    /// </summary>
    IapInfo GoldPackageNeedGold(int needGold)
    {
        if (needGold <= 112500)
        {
            return GetIapInfoFromID(17);
        }
        else if (needGold <= 250000)
        {
            return GetIapInfoFromID(18);
        }
        else if (needGold <= 600000)
        {
            return GetIapInfoFromID(19);
        }
        else
        {
            return GetIapInfoFromID(20);
        }
    }

    /// <summary>
    /// Chooses the sale pack for the recommend window. When diamond offers remain and diamonds are
    /// below 10, it offers gold only if gold offers also remain and gold is below 10000, and
    /// otherwise diamonds. When that case does not hold, it offers gold if allowed, then diamonds,
    /// and returns null when both lines are closed. For example, 5 diamonds and 50000 gold with
    /// both allowed gives NeedDiamond.
    /// </summary>
    public IapInfo GetPromotionIapInfo()
    {
        int playerLevel = PlayerExpManager.instance.GetPlayerLever();
        if (PlayerData.instance.canBuyDiamond && PlayerData.instance.diamond < Lowdiamond)
        {
            if (PlayerData.instance.canBuyGold && PlayerData.instance.gold < LowGold)
            {
                return NeedGold(playerLevel);
            }
            else
            {
                return NeedDiamond(playerLevel);
            }
        }
        else if (PlayerData.instance.canBuyGold)
        {
            return NeedGold(playerLevel);
        }
        else if (PlayerData.instance.canBuyDiamond)
        {
            return NeedDiamond(playerLevel);
        }
        return null;
    }

    /// <summary>
    /// Picks the special package by lifetime spend, which InPurchasCallBack adds to: up to 4.99
    /// gives 25, up to 9.99 gives 26, and more gives 27. A spend of 7.00 gives 26.
    /// </summary>
    public IapInfo GetSpecailIapInfo()
    {
        if (PlayerData.instance.totalConsume <= 4.99)
        {
            return GetIapInfoFromID(25);
        }
        else if (PlayerData.instance.totalConsume <= 9.99)
        {
            return GetIapInfoFromID(26);
        }
        else 
        {
            return GetIapInfoFromID(27);
        }
    }

    /// <summary>
    /// Sends a Umeng "Package" event with the pack id, the open/close label, the type, and the
    /// value returned by PlayerData for that id as Count.
    /// </summary>
    public void GAPackage(int packageId, string openOrclose, string type)
    {
        Dictionary<string, string> args = new Dictionary<string, string>();
        args["PackageID"] = packageId + string.Empty;
        args["OpenORClose"] = openOrclose;
        args["Type"] = type;
        args["Count"] = PlayerData.instance.ADDPayFailedCountWithIapID(packageId) + string.Empty;
        Umeng.Analytics.Event("Package", args);
    }

    //内购购买道具
    public void InPurchasing(IapInfo info)
    {
        // An id missing from GetProductNameWithID yields an empty product name.
        OnBuyItem(GetProductNameWithID(info.id), info.id);
    }

    public void OnBuyItem(string itemName, int itemId)
    {
        Debug.Log("buy:" + itemName);
        // The id is stored on both paths because the purchase and consume callbacks read it. The
        // name is kept only while connecting, so OnBillingConnected can start the purchase once
        // the client is ready.
        if (AndroidInAppPurchaseManager.Client.IsConnected == false)
        {
            AndroidInAppPurchaseManager.Client.Connect();
            _buyItemName = itemName;
            _buyItmeId = itemId;
        }
        else
        {
            // Clearing the name stops a later connection event from starting this purchase a
            // second time.
            _buyItemName = string.Empty;
            AndroidInAppPurchaseManager.Client.Purchase(itemName);
            _buyItmeId = itemId;
        }
    }

    /// <summary>
    /// Maps pack ids to store product ids: 1-10 are the regular packs, 11-16 the sale packs chosen
    /// by NeedGold and NeedDiamond, 17-20 the gold packages, 21-27 single offers including the
    /// special packages, and 31-41 the vehicle packs. Any other id, such as 28-30, returns an empty
    /// string.
    /// </summary>
    public string GetProductNameWithID(int id)
    {
        string name = string.Empty;
        switch (id)
        {
           
            case 1:
                name = "com.racing.motorcycle.rider.coin199";
                break;
            case 2:
                name = "com.racing.motorcycle.rider.coin499";
                break;
            case 3:
                name = "com.racing.motorcycle.rider.coin1999";
                break;
            case 4:
                name = "com.racing.motorcycle.rider.coin4999";
                break;
            case 5:
                name = "com.racing.motorcycle.rider.coin9999";
                break;


            case 6:
                name = "com.racing.motorcycle.rider.cash199";
                break;
            case 7:
                name = "com.racing.motorcycle.rider.cash499";
                break;
            case 8:
                name = "com.racing.motorcycle.rider.cash1999";
                break;
            case 9:
                name = "com.racing.motorcycle.rider.cash4999";
                break;
            case 10:
                name = "com.racing.motorcycle.rider.cash9999";
                break;

            case 11:
                name = "com.racing.motorcycle.rider.salecoin099";
                break;
            case 12:
                name = "com.racing.motorcycle.rider.salecoin299";
                break;
            case 13:
                name = "com.racing.motorcycle.rider.salecoin799";
                break;
            case 14:
                name = "com.racing.motorcycle.rider.salecash099";
                break;
            case 15:
                name = "com.racing.motorcycle.rider.salecash299";
                break;
            case 16:
                name = "com.racing.motorcycle.rider.salecash799";
                break;

            case 17:
                name = "com.racing.motorcycle.rider.coinpack1";
                break;
            case 18:
                name = "com.racing.motorcycle.rider.coinpack2";
                break;
            case 19:
                name = "com.racing.motorcycle.rider.coinpack3";
                break;
            case 20:
                name = "com.racing.motorcycle.rider.coinpack4";
                break;

            case 21:
                name = "com.racing.motorcycle.rider.starter699";
                break;
            case 22:
                name = "com.racing.motorcycle.rider.double499";
                break;
            case 23:
                name = "com.racing.motorcycle.rider.feature199";
                break;
            case 24:
                name = "com.racing.motorcycle.rider.life999";
                break;
            case 25:
                name = "com.racing.motorcycle.rider.package499";
                break;
            case 26:
                name = "com.racing.motorcycle.rider.package999";
                break;
            case 27:
                name = "com.racing.motorcycle.rider.package1499";
                break;

            case 31:
                name = "com.racing.motorcycle.rider.moto1";
                break;
            case 32:
                name = "com.racing.motorcycle.rider.moto2";
                break;
            case 33:
                name = "com.racing.motorcycle.rider.moto3";
                break;
            case 34:
                name = "com.racing.motorcycle.rider.moto4";
                break;
            case 35:
                name = "com.racing.motorcycle.rider.moto5";
                break;
            case 36:
                name = "com.racing.motorcycle.rider.moto6";
                break;
            case 37:
                name = "com.racing.motorcycle.rider.moto7";
                break;
            case 38:
                name = "com.racing.motorcycle.rider.moto8";
                break;
            case 39:
                name = "com.racing.motorcycle.rider.moto9";
                break;
            case 40:
                name = "com.racing.motorcycle.rider.moto10";
                break;                                                                                                                                                            
            case 41:
                name = "com.racing.motorcycle.rider.moto11";
                break;
        }

        return name;
    }

    //内购回调
    public void InPurchasCallBack( int infoID, bool payFailed = false)
    {
        // Failure path. It closes whichever window flagged itself as the purchase source, clears
        // the HUD diamond flag, returns the panel that started the purchase, shows the failure
        // result and reports it, then returns before any crediting.
        if (payFailed)
        {
            if (PlayerData.instance.isRecommontBuy)
            {
                UIManager.instance.recommendWindow.gameObject.SetActive(false);
                PlayerData.instance.isRecommontBuy = false;
            }
            if (PlayerData.instance.isGoldPackageBuy)
            {
                UIManager.instance.goldPackageWindow.gameObject.SetActive(false);
                PlayerData.instance.isGoldPackageBuy = false;
            }
            PlayerData.instance.hudIsBuyingDiamond = false;

            // Special packages 25-27 restore their panel; the novice pack moves its panel out, and
            // other packs move the store window out only when it is showing.
            if (infoID == 25 || infoID == 26 || infoID == 27)
            {
               

                UIManager.instance.ControlBGisActive(false);
                UIManager.instance.SpecialIapPanel.ScaleToBig(0f,false,AlphaTweenType.ToOne);
            }
            else if (infoID == noviceID)
            {
                UIManager.instance.ControlBGisActive(false);
                UIManager.instance.NoviceIapPanel.MoveOut(0,true);
            }
            else if (UIManager.instance.ipaWnd.gameObject.activeSelf)
            {
                UIManager.instance.ipaWnd.MoveOut(0,true);
            }
            if (PlayerData.instance.BuyFreeBike)
            {
                UIManager.instance.freeBkeWnd.gameObject.SetActive(false);   
            }
            // Runs after the failure window closes. A pending free-bike purchase is offered again;
            // otherwise the cancel counter rises.
            UIManager.instance.PayBackWnd.ShowPayBack( false, () =>
            {
                if (PlayerData.instance.BuyFreeBike)
                {
                    VehicleCfgInfo info = VehicleManager.instance.GetFreeVehicleInfo();

                    UIManager.instance.freeBkeWnd.ShowCar(Language.instance.GetText(96), Language.instance.GetText(99), Language.instance.GetText(101), info.id, TryFreeBkeState.Buy);  
                    PlayerData.instance.BuyFreeBike = false;
                }
                else
                {
                    PlayerData.instance.totalCancelPayKey++;
                    // Only the first cancel counts here. It marks the special package for display,
                    // and when firstShowSpecialIapKey is set it also opens the panel for one day
                    // and resets the open counter to 3.
                    if (PlayerData.instance.totalCancelPayKey == 1)
                    {
                        if (PlayerData.instance.firstShowSpecialIapKey)
                        {
                            PlayerData.instance.haveSpecailPackage = true;
                            PlayerData.instance.showSpecialIapIcon = true;
                            PlayerData.instance.totalOpenPayKey = 3;
                            PlayerData.instance.totalCancelPayKey = 1;
                            PlayerData.instance.specailPackageTime = DateTime.Now.AddDays(1);
                            UIManager.instance.ControlBGisActive(true);
                            UIManager.instance.SpecialIapPanel.gameObject.SetActive(true);
                            UIManager.instance.SpecialIapPanel.ScaleToSmall(0f,false,AlphaTweenType.ToOne);
                        }
                        PlayerData.instance.showSpecailPackage = true;
                    }
                   
                }

            });
            // Failure analytics, sending the value PlayerData returns for this id as Count.
            Dictionary<string, string> args = new Dictionary<string, string>();
            args["Result"] = "Failed";
            args["IapID"] = infoID + string.Empty;
            args["Count"] = PlayerData.instance.ADDPayFailedCountWithIapID(infoID) + string.Empty;
            Umeng.Analytics.Event("PayState", args);
            return;
        }

        Debug.Log(infoID + "==========" + GetProductNameWithID(infoID));
        // Cleared so a later failure callback does not report this pack again.
        _buyItmeId = 0;
        IapInfo info = GetIapInfoFromID(infoID);
        // Reports revenue to Umeng with the price and, as the amount, gold plus diamonds.
        Umeng.GA.Pay(info.price, Umeng.GA.PaySource.AppStore, infoID + string.Empty, 1, info.diamond + info.gold);
        Dictionary<string, string> args1 = new Dictionary<string, string>();
        args1["Result"] = "Success";
        args1["IapID"] = infoID + string.Empty;
        args1["Count"] = PlayerData.instance.ADDPaySuccessCountWithIapID(infoID) + string.Empty;
        Umeng.Analytics.Event("PayState", args1);
        #region 内购功能
        // Credits the pack. The lifetime totals and totalConsume rise too, and totalConsume drives
        // GetSpecailIapInfo.
        PlayerData.instance.gold += info.gold;
        PlayerData.instance.diamond += info.diamond;
        PlayerData.instance.totalGold += info.gold;
        PlayerData.instance.totalDiamond += info.diamond;
        PlayerData.instance.totalConsume += info.price;

        // A glove purchase was pending in the garage when the pack was bought. An owned glove is
        // equipped; otherwise it is bought and equipped if the new gold covers its price. The flag
        // is cleared either way.
        if (PlayerData.instance.garageBuyGloveKey)
        {
            GloveCfgInfo hudInfo = GloveManager.instance.GetGloveInfo(PlayerData.instance.garageBuyGloveId);

            if (hudInfo != null)
            {
                GloveCfgInfo gloveInfo = PlayerData.instance.GetBoughtGlove(PlayerData.instance.garageBuyGloveId);
                // 玩家已经拥有
                if (gloveInfo != null)
                {
                    // 直接使用
                    PlayerData.instance.curUseGlove = PlayerData.instance.garageBuyGloveId;
                    // 刷新信息
                    GarageInfos.instance.RefreshGarageInfos();
                }
                else      // 玩家没有拥有
                {
                    // 判断玩家是否有足够的钱
                    if (PlayerData.instance.gold >= hudInfo.price)
                    {
                        GaragePanel.instance.PlayUnLockSound();

                        Umeng.GA.Buy(hudInfo.name, 1, hudInfo.price);
                        // 购买手套
                        PlayerData.instance.BuyGlove(hudInfo);
                        // 使用手套
                        PlayerData.instance.curUseGlove = hudInfo.id;
                        // 刷新信息
                        GarageInfos.instance.RefreshGarageInfos();
                        // 扣除金币
                        PlayerData.instance.gold -= hudInfo.price;
                        PlayerData.instance.Save();
                    }
                }
            }
            PlayerData.instance.garageBuyGloveKey = false;
        }


        // A vehicle purchase for the garage's current bike was pending. If gold now covers it, the
        // bike is bought, the gold deducted and the data saved.
        if (PlayerData.instance.garageIapGetKey)
        {
            VehicleCfgInfo vehicleInfo = VehicleManager.instance.GetVehicleInfo(GaragePanel.instance._curId);
            if (PlayerData.instance.gold >= vehicleInfo.gold)
            {
                Umeng.GA.Buy(vehicleInfo.name, 1, vehicleInfo.gold);
                PlayerData.instance.Buy(vehicleInfo);
                GaragePanel.instance.Refresh(GaragePanel.instance._curId);
                PlayerData.instance.gold -= vehicleInfo.gold;
                
                // The && binds tighter than the ||, so a key is used when the player is below the
                // bike's level with keys left, or whenever the pack was the key pack. The addKeyID
                // branch below then adds one, so a key pack that completes the purchase leaves the
                // key count unchanged.
                if (PlayerExpManager.instance.GetPlayerLever() < vehicleInfo.level && PlayerData.instance.unlockMotorKey > 0 || infoID == addKeyID)
                {
                    PlayerData.instance.unlockMotorKey--;
                }
                PlayerData.instance.Save();   
            }
            else if (infoID == addKeyID)
            {
                PlayerData.instance.unlockMotorKey += 1;
            }      
            PlayerData.instance.garageIapGetKey = false;    
        }
        // A pack flagged noads turns ads off for good.
        if (info.noads == 1)
        {
            PlayerData.instance.noAds = true;
        }

        // The novice pack and vehicle packs (id 31 and up) grant the pack's bikeid vehicle; the
        // novice pack also closes its panel and stops being offered.
        if (infoID == noviceID || infoID >= 31)
        {
            PlayerData.instance.Buy(VehicleManager.instance.GetVehicleInfo(info.bikeid));
            PlayerData.instance.Save();
            if (infoID == noviceID)
            {
                PlayerData.instance.noviceIap = false;
                UIManager.instance.ControlBGisActive(false);
                UIManager.instance.NoviceIapPanel.MoveOut(0, true);
            }
            // A bike bought from the garage novice offer or the free-bike window becomes the
            // current vehicle.
            if (PlayerData.instance.garageBuyNovicePacage)
            {
                PlayerData.instance.curUseVehicle = info.bikeid;
                GaragePanel.instance.Refresh(info.bikeid);
                PlayerData.instance.garageBuyNovicePacage = false;
            }
            if (PlayerData.instance.BuyFreeBike)
            {
                PlayerData.instance.curUseVehicle = info.bikeid;
                PlayerData.instance.BuyFreeBike = false;
                UIManager.instance.freeBkeWnd.gameObject.SetActive(false);   
            }
            // After the success window closes, the new bike is shown.
            UIManager.instance.PayBackWnd.ShowPayBack( true, () =>
            {
                UIManager.instance.ControlBGisActive(true);
                UIManager.instance.bikeWnd.ShowCar(info.bikeid);
            });
        }
        else
        {
            // For other packs, a HUD diamond purchase that was waiting for currency is resumed
            // once the success window closes.
            UIManager.instance.PayBackWnd.ShowPayBack( true, () =>
            {
                if (PlayerData.instance.hudIsBuyingDiamond)
                {
                    HUD.instance.BuyDiamond();
                }
            });
        }
        
        #endregion

        if (infoID == 25 || infoID == 26 || infoID == 27)
        {
            PlayerData.instance.haveSpecailPackage = false;
            PlayerData.instance.showSpecailPackage = false;
            // Random.Range with integers excludes the upper bound, so this gives 0-3, then 2-5,
            // then 24, 36, 48 or 60 hours until the next special package.
            int time = (UnityEngine.Random.Range(0, 4) + 2) * 12;
            PlayerData.instance.specailPackageTime = DateTime.Now.AddHours(time);
        }
        else if (infoID == doubleCoinID)
        {
            // The double-coin pack is a one-time purchase, so the flag is set and its offer
            // removed.
            PlayerData.instance.haveBuyDoubleCoin = true;
            IapInfos.instance.NoDoubleCoinIap();
        }
        else if (infoID == addKeyID)
        {
            PlayerData.instance.unlockMotorKey += 1;
        }
        else if (infoID == addLifeId)
        {
            // The life count is raised, and the garage display refreshes only when the garage UI
            // is active.
            PlayerData.instance.addMotorLife += 1;
            if(UIController.controlState == UIControlState.Garage)
            {
                GaragePanel.instance.RefreshMotorLife();
            }
        }
        else if (infoID >= 11 && infoID <= 20)
        {
            //推荐广告使用道具后 bools 置否
            if (infoID == 11)
            {
                // Each sale pack closes itself and the cheaper ones in its line. Buying 13 or 16
                // also clears canBuyGold or canBuyDiamond, so GetPromotionIapInfo stops offering
                // that line. Ids 17-20 fall through to the gold package branch.
                PlayerData.instance.canBuyGold11 = false;
            }
            else if (infoID == 12)
            {
                PlayerData.instance.canBuyGold11 = false;
                PlayerData.instance.canBuyGold12 = false;
            }
            else if (infoID == 13)
            {
                PlayerData.instance.canBuyGold11 = false;
                PlayerData.instance.canBuyGold12 = false;
                PlayerData.instance.canBuyGold = false;
            }
            else if (infoID == 14)
            {
                PlayerData.instance.canBuyDiamond14 = false;
            }
            else if (infoID == 15)
            {
                PlayerData.instance.canBuyDiamond14 = false;
                PlayerData.instance.canBuyDiamond15 = false;
            }
            else if (infoID == 16)
            {
                PlayerData.instance.canBuyDiamond14 = false;
                PlayerData.instance.canBuyDiamond15 = false;
                PlayerData.instance.canBuyDiamond = false;
            }
            else if (PlayerData.instance.isGoldPackageBuy)
            {
                // A gold package bought from its window closes it and hides the offer for 24
                // hours.
                UIManager.instance.goldPackageWindow.gameObject.SetActive(false);
                PlayerData.instance.isGoldPackageBuy = false;
                PlayerData.instance.goldPackageIap = false;
                PlayerData.instance.showgoldPackage = false;
                PlayerData.instance.goldPackageTime = DateTime.Now.AddHours(24);
            }
            // If the recommend window started the purchase it is closed; otherwise a sale pack
            // (11-16) is removed from the store list.
            if (PlayerData.instance.isRecommontBuy)
            {
                UIManager.instance.recommendWindow.gameObject.SetActive(false);
                PlayerData.instance.isRecommontBuy = false;
            }
            else if (infoID <= 16)
            { 
                IapInfos.instance.NoPromotionIap();
            }
        }
        
    }

}
