/*
 * Fills one garage list item for either a bike or a glove and handles its click. Init picks its
 * branch from the static GaragePanel.garagePanelType, not from its own type argument. It sets
 * which icons, lock, price and red dot show, stores the id and hooks the button to OnEnterItem. A
 * bike click previews that bike through GaragePanel. A glove click equips the glove if owned, buys
 * it if gold covers the price, or else offers a gold purchase sized to the shortfall.
 */
using UnityEngine;

using UnityEngine.UI;

public class GarageNode:MonoBehaviour
{
    public Button Btn;

    public Text txtBikeName;
    public Text txtGlovePrice;
    public Image imgSelect;
    public Image imgGloveLock;

    public Image imgBikeIcon;
    public Image imgGloveIcon;
    public Image imgGloveBoughtIcon;
    public Image imgPriceBg;

    public GameObject redDot;
    public Sprite[] bikeSprites;
    public Sprite[] gloveSprites;

    public Sprite[] selectSprites;

    /// <summary>
    /// Config id of the shown bike or glove; Init sets it and OnEnterItem looks the config up again
    /// on each click.
    /// </summary>
    int infoid;

    GaragePanelType curType;
    void Start()
    {

    }

    /// <summary>
    /// Ids start at 1, so id 1 uses sprite slot 0 and each sprite array needs as many entries as
    /// the highest id.
    /// </summary>
    public void Init(GaragePanelType type, int id)
    {
        infoid = id;
        curType = type;
        if(GaragePanel.garagePanelType == GaragePanelType.Bike)
        {
            VehicleCfgInfo vehicleInfo = VehicleManager.instance.GetVehicleInfo(id);
            imgGloveIcon.gameObject.SetActive(false);
            imgGloveBoughtIcon.gameObject.SetActive(false);
            imgBikeIcon.sprite = bikeSprites[id - 1];

            imgSelect.sprite = selectSprites[0];
            // The frame marks the bike GaragePanel has selected; in the glove branch it marks the
            // glove in use.
            imgSelect.gameObject.SetActive(GaragePanel.instance._curId == vehicleInfo.id);

            VehicleInfo boughtVehicle = PlayerData.instance.GetBoughtVehicle(vehicleInfo.id);
            imgGloveLock.gameObject.SetActive(boughtVehicle == null );
            txtGlovePrice.gameObject.SetActive(false);
            txtBikeName.text = vehicleInfo.name;
            txtBikeName.gameObject.SetActive(true);
            imgPriceBg.gameObject.SetActive(true);
            // Red dot: an unowned bike the player can afford and has the level for; ids 3 and 10
            // never show it.
            redDot.SetActive((boughtVehicle == null
                    && vehicleInfo.id != 3
                    &&vehicleInfo.id != 10
                    && PlayerData.instance.gold >= vehicleInfo.gold
                    && PlayerExpManager.instance.GetPlayerLever() >= vehicleInfo.level));
        }
        else if(GaragePanel.garagePanelType == GaragePanelType.Glove)
        {
            GloveCfgInfo gloveCfg = GloveManager.instance.GetGloveInfo(id);
            imgBikeIcon.gameObject.SetActive(false);
            imgSelect.sprite = selectSprites[1];
            imgSelect.gameObject.SetActive(PlayerData.instance.curUseGlove == gloveCfg.id);
            GloveCfgInfo boughtGlove = PlayerData.instance.GetBoughtGlove(gloveCfg.id);
            if(boughtGlove == null)
            {
                imgGloveIcon.sprite = gloveSprites[id - 1];
                imgGloveBoughtIcon.gameObject.SetActive(false);
                imgGloveIcon.gameObject.SetActive(true);
                imgGloveLock.gameObject.SetActive(true);
                // An unowned glove shows the dot once gold reaches its price, e.g. price 500 with
                // gold 500 shows it.
                redDot.SetActive(PlayerData.instance.gold >= gloveCfg.price);
            }
            else
            {
                imgGloveBoughtIcon.sprite = gloveSprites[id - 1];
                imgGloveBoughtIcon.gameObject.SetActive(true);
                imgGloveIcon.gameObject.SetActive(false);
                imgGloveLock.gameObject.SetActive(false);
               
            }
            txtBikeName.gameObject.SetActive(false);
            txtGlovePrice.text = gloveCfg.price + string.Empty;
            txtGlovePrice.gameObject.SetActive(boughtGlove == null);
            imgPriceBg.gameObject.SetActive(boughtGlove == null);
        }
        // Each call adds one more listener, so a node given Init twice runs OnEnterItem twice per
        // click.
        Btn.onClick.AddListener(OnEnterItem);
    }


    void OnEnterItem()
    {
        GaragePanel.instance.PlayClickSound();
        if(GaragePanel.garagePanelType == GaragePanelType.Bike)
        {
            
            // Bike clicks only preview: Refresh gets the id, LoadMotor gets the config, and
            // nothing is bought.
            GaragePanel.instance.Refresh(infoid);
            VehicleCfgInfo vehicleInfo = VehicleManager.instance.GetVehicleInfo(infoid);
            GaragePanel.instance.LoadMotor(vehicleInfo);

        }
        else if(GaragePanel.garagePanelType == GaragePanelType.Glove)
        {
            GloveCfgInfo gloveCfg = GloveManager.instance.GetGloveInfo(infoid);
            if(gloveCfg != null )
            {
                GloveCfgInfo boughtGlove = PlayerData.instance.GetBoughtGlove(infoid);
                if(boughtGlove != null )
                {
                    PlayerData.instance.curUseGlove = infoid;
                    GarageInfos.instance.RefreshGarageInfos();
                }
                else if(PlayerData.instance.gold >= gloveCfg.price)
                {
                    GaragePanel.instance.PlayUnLockSound();
                    Umeng.GA.Buy(gloveCfg.name, 1, gloveCfg.price);
                    PlayerData.instance.BuyGlove(gloveCfg);
                    PlayerData.instance.curUseGlove = gloveCfg.id;
                    GarageInfos.instance.RefreshGarageInfos();
                    // Gold is taken after the glove is recorded, equipped and the info panel
                    // refreshed; Save then persists it.
                    PlayerData.instance.gold -= gloveCfg.price;
					PlayerData.instance.Save();
                }
                else
                {
                    // Example: price 500 with 320 gold gives a shortfall of 180; IapManager picks
                    // an offer for that amount and its price and gold fill the dialog.
                    int shortGold = gloveCfg.price - PlayerData.instance.gold;
                    IapInfo iapinfo = IapManager.instance.GetIapInfoWithNeedGold(shortGold);
                    UIManager.instance.BuyCarNeedGoldWnd.ShowBuyGold("$ " + iapinfo.price,
                        "Buy  " + iapinfo.gold,
                         () =>
                         {
                             // The glove id is stored in PlayerData before the purchase starts;
                             // the cancel callback does nothing.
                             PlayerData.instance.garageBuyGloveKey = true;
                             PlayerData.instance.garageBuyGloveId = infoid;
                             IapManager.instance.InPurchasing(iapinfo);

                         },
                        () => { });
                }
            }

        }

    }

}
