/*
 * Runs the garage screen, where the player steps through vehicles in id order, buys or unlocks
 * them, picks one to ride, and raises the attribute levels of owned vehicles. Start chooses the
 * first vehicle to show from player-data flags. Refresh(id) then rebuilds the labels, bars and
 * buttons for that id and reapplies the current tab through ChangeGaragePanelType. Purchases and
 * upgrades spend gold from PlayerData, save it and call Refresh again; when gold falls short they
 * open in-app purchase windows instead. The static garagePanelType and the _curId, _curVehicleCfg
 * and _curVehicle fields are the state every handler reads, and FixedUpdate eases the bike list
 * toward a target scroll position and updates the notification dots.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Quabetec;

public class GaragePanel : MonoBehaviour {

	public AudioSource leveupSound;
	public AudioSource unlockSound;
    public AudioSource clickSound;
    
	public Transform leveupEffect;
	public Text txtName;
	public Text txtPrice;
	public Text txtNeedLevel;
    public Text txtNoviceTip;
	public Text txtLife;
	public UIEnergyBar[] attrBars;
	public VehicleUpgradeItem[] upgradeItems;
	public GameObject guideUpAttribute;
	public GameObject guideBuyMotor;
	public GameObject guideChangeGarageType;
	public Text txtGuidePrice;

	public GameObject noviceObj;
    
    public GameObject btnBuy;
    public GameObject btnUse;
    public GameObject useFlag;
    public GameObject lockPanel;
	public GameObject levelUpPanel;
    public GameObject bikePanel;
	public GameObject ignoreEventBg;
	public Button btnPlay;

	public GameObject btnBuyDot;
	public GameObject upDot;
	public GameObject bikeDot;
	public GameObject gloveDot;

	public Sprite[] vehicleSprites;
	public GameObject[] typeHighLight;
	public Image vehicleSprie;
    public MultiImageButton btnPrev;
    public MultiImageButton btnNext;

    /// <summary>
    /// Id of the vehicle on display. The prev/next logic treats ids as running from 1 to the count
    /// of vehicle infos.
    /// </summary>
    public int _curId = 1;
    VehicleCfgInfo _curVehicleCfg;
    /// <summary>
    /// Owned record of the last owned vehicle that Refresh showed. It is not cleared when an
    /// unowned vehicle is shown, so upgrade code relies on the upgrade panel only being reachable
    /// for owned vehicles.
    /// </summary>
    VehicleInfo _curVehicle;
    GameObject _curMotor;
    /// <summary>
    /// Gold charged for the guided upgrade. If the player has less, the guide charges 80% of their
    /// gold instead, truncated: 700 gold shows and costs 560.
    /// </summary>
    int guidePrice = 1000;

	public static GaragePanelType garagePanelType { get; set; }

    static GaragePanel _instance;
    public static GaragePanel instance {
        get {
            return _instance;
        }
    }

    /// <summary>
    /// Ids of the two vehicles sold for real money rather than gold; Refresh and OnBuy branch on
    /// them.
    /// </summary>
    int carfive = 5;
    /// <summary>
    /// Store item chosen by Refresh for vehicle 5 or 10 and then used by OnBuy, so it only matches
    /// the shown vehicle after Refresh has shown one of those ids.
    /// </summary>
    IapInfo carIapInfo;

    int carten = 10;

    List<float> carPositions = null;
    /// <summary>
    /// Whether the shown vehicle is owned; it gates the upgrade dot in FixedUpdate.
    /// </summary>
    bool _haveCurBie = true;

    void Awake() {
        if (_instance == null) {
            _instance = this;
        }
    }

    void Start () {
		_deform = GameObject.FindGameObjectWithTag("EffectCamera").GetComponent<DeformVignette>();

        carPositions = new List<float>();
        for (int i = 0, leng = VehicleManager.instance._vehicleInfos.Count; i < leng; i++)
        {
            // Maps index i to (i - 3) / (count - 5). With 12 vehicles, index 3 gives 0, index 7
            // gives 4/7 ≈ 0.571 and index 10 gives 1. ChangeGaragePanelType indexes this list by
            // vehicle id and only reads ids 4 to count - 3, which fall strictly between 0 and 1.
            float t = (i - 3) * 1f / (leng - 3 - 3 + 1);
            carPositions.Add(t);
        }

		// During the first-run upgrade guide the attribute tab opens, with the price label
		// following the same 80% rule that OnLevelUp charges. ignoreEventBg blocks other input and
		// the vignette frames the guided button.
		if (PlayerData.instance.guideToUpAttribute) {
			guideUpAttribute.SetActive(true);
			if (PlayerData.instance.gold >= guidePrice) {
				txtGuidePrice.text = string.Empty + guidePrice;
			} else {
				txtGuidePrice.text = string.Empty + (int)(PlayerData.instance.gold * 0.8);
			}

			garagePanelType = GaragePanelType.Attribute;
			ignoreEventBg.SetActive(true);
			_deform.enabled = true;
			_deform.vignetteCenterRadius = new Vector4(0.4f, 0.6f, 0.35f, 0.6f);
		} else {
			// Otherwise the bike tab opens, with the buy-motor guide on top while the newbie
			// purchase step is pending.
			if (PlayerData.instance.newBieBuyMotor) {
				guideBuyMotor.SetActive(true);
				ignoreEventBg.SetActive(true);
				_deform.enabled = true;
			}
			garagePanelType = GaragePanelType.Bike;
		}

        // The shown vehicle is chosen in this order: a pending bike purchase (the vehicle matched
        // to player experience, and the flag is consumed), then vehicle 1 during the newbie buy
        // guide, else the vehicle in use. Only the first two reload the preview model; the last
        // keeps the preview already stored in PlayerData.
        VehicleCfgInfo bikeCfgInfo = VehicleManager.instance.GetVehicleInfoWithPlayerExp();
        if (bikeCfgInfo != null && PlayerData.instance.buyBike)
        {
            PlayerData.instance.buyBike = false;
            Refresh(bikeCfgInfo.id);
            _curVehicleCfg = VehicleManager.instance.GetVehicleInfo(bikeCfgInfo.id);
            _curMotor = PlayerData.instance.curPreviewMotor;
            LoadMotor(_curVehicleCfg);
        }
		else if (PlayerData.instance.newBieBuyMotor) {
			Refresh(1);
			_curVehicleCfg = VehicleManager.instance.GetVehicleInfo(1);
			_curMotor = PlayerData.instance.curPreviewMotor;
			LoadMotor(_curVehicleCfg);
		}
		else {
			Refresh(PlayerData.instance.curUseVehicle);
			_curMotor = PlayerData.instance.curPreviewMotor;
		}


		// The special-offer check runs only when no guide, pending bike purchase or novice offer
		// panel is active.
		if(!PlayerData.instance.buyBike && !PlayerData.instance.guideToUpAttribute && !PlayerData.instance.newBieBuyMotor && !UIManager.instance.NoviceIapPanel.gameObject.activeSelf){
			HaveEnoughGoldToUpAttribute ();
		}
	}


	void OnEnable(){
	}


    public void RefreshMotorLife() {
        // Base life plus the player's extra motor life: life 3 with 2 extra reads "+ 5".
        txtLife.text = "+ " + (_curVehicleCfg.life + PlayerData.instance.addMotorLife);
    }
    /// <summary>
    /// _curVehicleCfg is overwritten even when no config exists for id; in that case it becomes
    /// null and the labels keep their old text.
    /// </summary>
    public void Refresh(int id) {
        _curVehicleCfg = VehicleManager.instance.GetVehicleInfo(id);
        if (_curVehicleCfg != null) {
            _curId = id;
            RefreshPrevAndNextBtnState();
			txtName.text = _curVehicleCfg.name;
			txtPrice.text = _curVehicleCfg.gold + string.Empty;
			VehicleInfo boughtVehicle = PlayerData.instance.GetBoughtVehicle (_curId);

            txtLife.text = "+ " + (_curVehicleCfg.life + PlayerData.instance.addMotorLife);

            txtNeedLevel.text = Language.instance.GetText(68) + " " + _curVehicleCfg.level;

			if (boughtVehicle != null) {
                _haveCurBie = true;
                instance.btnPlay.interactable = true;
				txtNeedLevel.gameObject.SetActive (false);
                btnBuyDot.SetActive(false);
                _curVehicle = boughtVehicle;
				// The three bars share the attribute index used by attrLevel and by the config's
				// startAttr, maxAttr and maxLevelAttr arrays.
				for (int i = 0; i < 3; i++) {
                    attrBars[i].Show(boughtVehicle.attrLevel[i], _curVehicleCfg.startAttr[i], _curVehicleCfg.maxAttr[i], _curVehicleCfg.maxLevelAttr[i], i, false);
                }
                
                lockPanel.SetActive(false);
                vehicleSprie.color = Color.white;
                // Showing an owned vehicle selects it for use right away.
                OnUse();

				RefreshUpgradePanel();
            } else {
                _haveCurBie = false;
                instance.btnPlay.interactable = false;
                txtNoviceTip.gameObject.SetActive(false);
                // Vehicles 5 and 10 show a store price instead of the novice object. Vehicle 5
                // uses the novice pack item while noviceIap is set, otherwise its own item.
                if (_curId == carfive || _curId == carten)
                {
                     noviceObj.SetActive(false);
                     txtNoviceTip.gameObject.SetActive(true);

                    if (_curId == carfive)
                    {
                        if (PlayerData.instance.noviceIap)
                            carIapInfo = IapManager.instance.GetIapInfoFromID(IapManager.noviceID);
                        else
                            carIapInfo = IapManager.instance.GetIapInfoFromID(IapManager.carIDFive);
                    }

                    else if (_curId == carten)
                        carIapInfo = IapManager.instance.GetIapInfoFromID(IapManager.carIDten);
                    
                    txtNoviceTip.text = "$ " + carIapInfo.price;
                }
                else
                {                   
                    noviceObj.SetActive(true);
                }
                vehicleSprie.color = Color.gray;
                btnBuy.SetActive (true);
                useFlag.SetActive(false);
                lockPanel.SetActive(true);
                // The level requirement appears only while the player's level is below the
                // vehicle's required level.
                txtNeedLevel.gameObject.SetActive((PlayerExpManager.instance.GetPlayerLever() < _curVehicleCfg.level));
                
                for (int i = 0; i < 3; i++) {
                    attrBars[i].Show(0, _curVehicleCfg.startAttr[i], _curVehicleCfg.maxAttr[i], _curVehicleCfg.maxLevelAttr[i], i, false);
                }
            }

			// Reapplying the tab updates levelUpPanel, whose visibility depends on whether _curId
			// is owned.
			ChangeGaragePanelType((int)garagePanelType);
		}
	}

	/// <summary>
	/// Item i gets the next-level info for attribute i, so the item order must match the
	/// VehicleAttr values.
	/// </summary>
	void RefreshUpgradePanel() {
		for (int i = 0; i < upgradeItems.Length; i++) {
			upgradeItems[i].SetLevelUpInfo(GetLevelUpInfo((VehicleAttr)i), i);
        }
	}

    void Update () {
    }

    /// <summary>
    /// Set by ChangeGaragePanelType for the bike tab; FixedUpdate eases the scroll toward
    /// _lerp_target until it is close.
    /// </summary>
    bool _lerp = false;
    float _lerp_target;

    void FixedUpdate()
    {
        if (_lerp && garagePanelType == GaragePanelType.Bike)
        {
            // Each step covers a fraction of 5 × deltaTime of the remaining distance, about 10% at
            // a 0.02 s fixed step, so the scroll approaches the target exponentially rather than
            // reaching it exactly.
            GameObject.Find("bike_Scroll").GetComponent<ScrollRect>().horizontalNormalizedPosition = Mathf.Lerp(
               GameObject.Find("bike_Scroll").GetComponent<ScrollRect>().horizontalNormalizedPosition,
               _lerp_target, 5f * Time.deltaTime);

            // The 0.0005 tolerance ends the easing. Leaving the bike tab only pauses it, because
            // _lerp stays set.
            if (Mathf.Abs(GameObject.Find("bike_Scroll").GetComponent<ScrollRect>().horizontalNormalizedPosition - _lerp_target ) < 0.0005f)
            {
                _lerp = false;
            }
        }

		// The upgrade dot also requires the shown vehicle to be owned.
		upDot.SetActive(_haveCurBie && VehicleManager.instance.CanUpGrade());

		bikeDot.SetActive(VehicleManager.instance.CanBuyCar());
		gloveDot.SetActive(VehicleManager.instance.CanBuyGlove());
    }

	/// <summary>
	/// Runs when no upgrade is affordable. The first time, it grants the special package, resets
	/// its counters, starts a one-day expiry and shows the offer. Later, the offer reappears only
	/// while the package is held and its show flag is set.
	/// </summary>
	private void HaveEnoughGoldToUpAttribute(){

		if (!VehicleManager.instance.CanUpGrade ()) {
			
			if(PlayerData.instance.firstShowSpecialIapKey){
				
				PlayerData.instance.haveSpecailPackage = true;
				PlayerData.instance.showSpecialIapIcon = true;
				// 重置次数
				PlayerData.instance.totalOpenPayKey = 3;
				PlayerData.instance.totalCancelPayKey = 1;
				PlayerData.instance.specailPackageTime = DateTime.Now.AddDays (1);
				UIManager.instance.ControlBGisActive(true);
				UIManager.instance.SpecialIapPanel.gameObject.SetActive(true);
				UIManager.instance.SpecialIapPanel.ScaleToSmall(0, false, AlphaTweenType.ToOne);
				
				
			}else{
				
				if(PlayerData.instance.haveSpecailPackage && PlayerData.instance.showSpecailPackage){
					
					UIManager.instance.ControlBGisActive(true);
					UIManager.instance.SpecialIapPanel.gameObject.SetActive(true);
					UIManager.instance.SpecialIapPanel.ScaleToSmall(0, false, AlphaTweenType.ToOne);
					
				}
				
			}
		}

	}

    /// <summary>
    /// Picks the store item for the shortfall and opens the buy window. Confirming stores lockCar
    /// in garageIapGetKey (true from OnBuy, false from OnLevelUp) before starting the purchase;
    /// cancelling does nothing.
    /// </summary>
    public void BuyGold(int needGold,bool lockCar) {
        IapInfo nextInfo = IapManager.instance.GetIapInfoWithNeedGold(needGold);
		UIManager.instance.BuyCarNeedGoldWnd.ShowBuyGold("$ " + nextInfo.price, "Buy  " + nextInfo.gold, () => {
			PlayerData.instance.garageIapGetKey = lockCar;

			IapManager.instance.InPurchasing(nextInfo);
		},() => {
		});
	}

	[ComBind]
	public void BackToEntryScene() {
		// The banner ad is hidden before the Entry scene loads.
		AdManager.instance.curAd.HideBanner();
		SceneManager.LoadScene ("Entry");
	}

	/// <summary>
	/// Vehicles 5 and 10 go straight to a real-money purchase; while noviceIap is set, vehicle 5
	/// opens the novice offer panel instead. Both set garageBuyNovicePacage first. Every other
	/// vehicle is paid for with gold.
	/// </summary>
	[ComBind]
	public void OnBuy() {

        if (_curId == carfive)
        {
            PlayerData.instance.garageBuyNovicePacage = true;
            if (PlayerData.instance.noviceIap)
            {
                UIManager.instance.ControlBGisActive(true);
                UIManager.instance.NoviceIapPanel.MoveIn(0.1f, true, true);
            }
            else
            {
                IapManager.instance.InPurchasing(carIapInfo);
            }
        }
        else if (_curId == carten)
        {
            PlayerData.instance.garageBuyNovicePacage = true;
			IapManager.instance.InPurchasing(carIapInfo);
        }
        else
        {
			
			// Shortfall, used only when gold is short: a price of 3000 with 1800 gold gives 1200.
			int needGold = _curVehicleCfg.gold - PlayerData.instance.gold;
			
			// At or above the vehicle's level, gold alone buys it. Below that level, an unlock key
			// is also required, and one is spent.
			if(PlayerExpManager.instance.GetPlayerLever() >= _curVehicleCfg.level){
				
				if(PlayerData.instance.gold >= _curVehicleCfg.gold){
					
					PlayUnLockSound();
					Umeng.GA.Buy(_curVehicleCfg.name,1,_curVehicleCfg.gold);
					
					// Buy and Refresh run before the gold is deducted; Refresh shows the vehicle
					// as owned and selects it, and the Save that follows persists both.
					PlayerData.instance.Buy(_curVehicleCfg);
					Refresh(_curId);
					
					PlayerData.instance.gold-= _curVehicleCfg.gold;

					
					PlayerData.instance.Save();
					
				}
				else{
					BuyGold(needGold,true);
				}
				
			}else{
				
				if(PlayerData.instance.unlockMotorKey > 0){
					
					if(PlayerData.instance.gold >= _curVehicleCfg.gold){
						
						PlayUnLockSound();
						Umeng.GA.Buy(_curVehicleCfg.name,1,_curVehicleCfg.gold);
						
						PlayerData.instance.Buy(_curVehicleCfg);
						Refresh(_curId);
						
						PlayerData.instance.gold-= _curVehicleCfg.gold;

						
						PlayerData.instance.unlockMotorKey -= 1;
						
						PlayerData.instance.Save();
						
					}else{
						BuyGold(needGold,true);
					}
					
				}else{
					
					// Without a key, the key item is bought through the store even when gold
					// covers the price. If gold is also short, the window shows the coin shortfall
					// and buys gold instead. garageIapGetKey is set before either purchase.
					if(PlayerData.instance.gold >= _curVehicleCfg.gold){
						
						PlayerData.instance.garageIapGetKey = true;
						IapManager.instance.InPurchasing(IapManager.instance.GetIapInfoFromID(IapManager.addKeyID));
						
					}else{
						
						IapInfo nextInfo = IapManager.instance.GetIapInfoWithNeedGold(needGold);
						
						UIManager.instance.BuyCarNeedGoldWnd.ShowBuyCarNeedGold(needGold + " coin",() => {

							PlayerData.instance.garageIapGetKey = true;
							
							IapManager.instance.InPurchasing(nextInfo);
							
						},() => {
						});
						
					}
				}
			}
			
		}
	}

    /// <summary>
    /// Guide purchase of the shown vehicle, skipping OnBuy's level, key and gold branches. It then
    /// moves the guide from the buy step to the tab-change step.
    /// </summary>
    public void OnGuideBuy() {
        PlayUnLockSound();
        PlayerData.instance.Buy(_curVehicleCfg);
        Refresh(_curId);
        PlayerData.instance.gold -= _curVehicleCfg.gold;
        PlayerData.instance.Save();

        Umeng.Analytics.Event("NewBie", "Fourth");
        Umeng.GA.Buy(_curVehicleCfg.name, 1, _curVehicleCfg.gold);

        guideBuyMotor.SetActive(false);
        _deform.vignetteCenterRadius = new Vector4(0.4f, 0.6f, 0.35f, 0.6f);

        guideChangeGarageType.SetActive(true);
    }

    [ComBind]
    public void OnNext() {
		// RefreshPrevAndNextBtnState disables the button at either end, which keeps the id within
		// the configured range.
		Refresh (_curId + 1);
        LoadMotor(_curVehicleCfg);
    }

	[ComBind]
	public void OnPlayNext() {
        OnUse();
	}

    [ComBind]
    public void OnPrev() {
		Refresh (_curId - 1);
        LoadMotor(_curVehicleCfg);
	}
    /// <summary>
    /// Both buttons are enabled first, then the one at an end is disabled. With a single vehicle
    /// only Prev is disabled, because the first branch wins.
    /// </summary>
    void RefreshPrevAndNextBtnState() {
        btnPrev.interactable = true;
        btnNext.interactable = true;
        if (_curId == 1) {
            btnPrev.interactable = false;
        } else if (_curId == VehicleManager.instance._vehicleInfos.Count){
            btnNext.interactable = false;
        }
    }


    /// <summary>
    /// Replaces the preview model and carries over the old model's rotation, defaulting to a
    /// 120-degree yaw when there is no old model. A null config only removes the model.
    /// </summary>
    public void LoadMotor(VehicleCfgInfo vehicleCfg) {
        Vector3 v = new Vector3(0, 120);

        if (_curMotor != null) {
            v = _curMotor.transform.localEulerAngles;
            Destroy(_curMotor);
            _curMotor = null;
        }

        if (vehicleCfg != null) {
            GameObject vehicleModel = VehicleManager.instance.LoadPreviewModel(vehicleCfg, v);
            _curMotor = vehicleModel;
        }
    }

    [ComBind]
    public void OnUse() {
        // The main panel is flagged to rebuild its bike only when the selection actually changes.
        if (PlayerData.instance.curUseVehicle != _curId) {
			MainPanel.instance.changebike = true;
            PlayerData.instance.curUseVehicle = _curId;
        }
    }

    VehicleLevelUpInfo GetLevelUpInfo(VehicleAttr attr) {
        // 获取下一个升级信息.
        int level = _curVehicle.attrLevel[(int)attr];
        // Looks up the current level + 1; a null result means the attribute is already at its last
        // level.
        VehicleLevelUpInfo nextLevelInfo = VehicleManager.instance.GetLevelUpInfo(_curVehicleCfg.id, level + 1);
        return nextLevelInfo;
    }

    /// <summary>
    /// Raises one attribute of the shown owned vehicle. During either guide it charges the guide
    /// price and logs which guide step it was. Otherwise it charges that level's cost for the
    /// attribute, or sends the shortfall to BuyGold and changes nothing.
    /// </summary>
    [ComBind]
    public void OnLevelUp(int attrIndex) {
		VehicleLevelUpInfo upInfo = GetLevelUpInfo((VehicleAttr)attrIndex);

        if (upInfo == null) {
            return;
        }

		if (PlayerData.instance.guideToUpAttribute || PlayerData.instance.newBieBuyMotor) {
			PlayLevelUPSound();
			PlayLeveUpEffect();
			
			guideUpAttribute.SetActive(false);

			if (PlayerData.instance.gold >= guidePrice) {
				PlayerData.instance.gold -= guidePrice;
			} else {
				// Under the guide price, 500 gold pays 400 and leaves 100.
				PlayerData.instance.gold -= (int)(PlayerData.instance.gold * 0.8);
			}

			PlayerData.instance.haveUpBikeAttribute = true;

			PlayerData.instance.guideToUpAttribute = false;
			_deform.enabled = false;
			ignoreEventBg.SetActive(false);

			if (PlayerData.instance.newBieBuyMotor) {

				PlayerData.instance.newBieBuyMotor = false;
				Umeng.Analytics.Event("NewBie", "Fifth");
			} else {
				Dictionary<string, string> eventData = new Dictionary<string, string>();
				eventData["MotorId"] = _curVehicleCfg.id + string.Empty;
				eventData["UPType"] = "SystemGuide";
				eventData["CurLevel"] = PlayerData.instance.GetLastUnlockLevel() + string.Empty;
				Umeng.Analytics.Event("UPMotorAttribute", eventData);
			}

		}else{

			// consumeGold is indexed by attribute, so one level record carries the cost of every
			// attribute.
			if(upInfo.consumeGold[attrIndex] > PlayerData.instance.gold){
				int needGold = upInfo.consumeGold[attrIndex] - PlayerData.instance.gold;
				BuyGold(needGold,false);
				return;
			}else{

				PlayLevelUPSound();
				PlayLeveUpEffect();

				PlayerData.instance.haveUpBikeAttribute = true;

				PlayerData.instance.gold-= upInfo.consumeGold[attrIndex];

				// 更新摩托车ui
				if (attrIndex == 0) {
					// Only attribute 0 flags the main panel to rebuild its bike.
					MainPanel.instance.changebike = true;
				}

				Dictionary<string, string> eventData = new Dictionary<string, string>();
				eventData["MotorId"] = _curVehicleCfg.id + string.Empty;
				eventData["UPType"] = "Player";
				eventData["CurLevel"] = PlayerData.instance.GetLastUnlockLevel() + string.Empty;
				Umeng.Analytics.Event("UPMotorAttribute", eventData);

			}

		}

		_curVehicle.attrLevel[attrIndex]++;
		// Linear interpolation from start to max by level / maxLevel: start 10, max 50, max level
		// 8 and new level 2 give 10 + 40 × 2 / 8 = 20.
		_curVehicle.attr[attrIndex] = _curVehicleCfg.startAttr[attrIndex] + (_curVehicleCfg.maxAttr[attrIndex] - _curVehicleCfg.startAttr[attrIndex]) * _curVehicle.attrLevel[attrIndex] / _curVehicleCfg.maxLevelAttr[attrIndex];

        PlayerData.instance.Save();

		// Refresh redraws every bar with false as the last argument; this attribute's bar is then
		// redrawn with true, reading the owned record back from PlayerData.
		Refresh (_curId);

        VehicleInfo boughtInfo = PlayerData.instance.GetBoughtVehicle(_curId);
        attrBars[attrIndex].Show(boughtInfo.attrLevel[attrIndex], _curVehicleCfg.startAttr[attrIndex], _curVehicleCfg.maxAttr[attrIndex], _curVehicleCfg.maxLevelAttr[attrIndex], attrIndex, true);


	}

	/// <summary>
	/// If the effect is already active, its particle system is restarted; the first time, the
	/// object is just activated.
	/// </summary>
	public void PlayLeveUpEffect() {
		if (leveupEffect.gameObject.activeSelf) {
			Transform target = leveupEffect.FindChild("ParticleSystem");
			ParticleSystem system = target.GetComponent<ParticleSystem>();
			system.Stop();
			system.Play();
		} else {
			leveupEffect.gameObject.SetActive(true);
		}
	}

    [ComBind]
    public void OpenFreeGolds() {
        // Confirming plays a rewarded video when one is available and ads are not removed. The
        // callback adds 200 gold and sets a 10-minute cooldown; every fifth reward it also resets
        // the count and stamps freeCoinTime. Otherwise message 57 is shown.
        UIManager.instance.freeGoldsWnd.Show(string.Empty, () => {
            if (AdManager.instance.curAd.HasVideo(AlneNorAd.PAGE_MAIN) && !PlayerData.instance.noAds) {
				Umeng.Analytics.Event ("PlayVideo", "ADDMONEY");

                AdManager.instance.PlayVideo(AdManager.ADDMONEY_TYPE, delegate(int code) {
                    PlayerData.instance.gold += 200;
                    PlayerData.instance.freeCoinIntervalTime = DateTime.Now.AddMinutes(10);
                    PlayerData.instance.totalFreeCoin++;
                    if (PlayerData.instance.totalFreeCoin >= 5) {
                        PlayerData.instance.totalFreeCoin = 0;
                        PlayerData.instance.freeCoinTime = DateTime.Now;
                    }
                });
            } else {
                UIManager.instance.commonWnd.Show(57, () => {

                });
            }
        });
    }

	[ComBind]
	public void GuideChangeGaragePanelType() {
		if (PlayerData.instance.newBieBuyMotor) {
			guideChangeGarageType.SetActive(false);
			guideUpAttribute.SetActive(true);
			// 需要显示钱够不够升级属性
			if (PlayerData.instance.gold >= guidePrice) {
				txtGuidePrice.text = string.Empty + guidePrice; 
			} else {
				txtGuidePrice.text = string.Empty + (int)(PlayerData.instance.gold * 0.8); 
			}
		}

        ChangeGaragePanelType(0);
	}

	/// <summary>
	/// Stores the tab and highlights it. Attribute shows the upgrade panel only for an owned
	/// vehicle; Bike and Glove show and refresh the list. Bike also sets the scroll target: ids
	/// below 4 go to 0, ids above count - 3 go to 1, and others read carPositions. With 12
	/// vehicles, id 6 gives 3/7 ≈ 0.43.
	/// </summary>
	public void ChangeGaragePanelType(int type = 0) {
		garagePanelType = (GaragePanelType)type;
		SetHighLight(type);
		if (garagePanelType == GaragePanelType.Attribute) {
            VehicleInfo boughtInfo = PlayerData.instance.GetBoughtVehicle(_curId);
            bikePanel.SetActive(false);
			if (boughtInfo != null) {
				levelUpPanel.SetActive (true);
			} else {
				levelUpPanel.SetActive (false);
			}
		}
		if (garagePanelType == GaragePanelType.Bike) {
			levelUpPanel.SetActive (false);
			bikePanel.SetActive (true);
            GarageInfos.instance.RefreshGarageInfos();
            
            if (_curId < 4)
            {
                _lerp_target = 0;               
            }
            else if (_curId > VehicleManager.instance._vehicleInfos.Count - 3)
            {
                _lerp_target = 1;               
            }
            else
            {
                _lerp_target = carPositions[_curId];               
            }
            _lerp = true;
		}

		if (garagePanelType == GaragePanelType.Glove) {
			levelUpPanel.SetActive (false);
			bikePanel.SetActive (true);
            GarageInfos.instance.RefreshGarageInfos();
		}
    }
	/// <summary>
	/// Only the highlight at idx is active; an idx outside the array turns them all off.
	/// </summary>
	public void SetHighLight(int idx) {
		for (int i = 0;i < typeHighLight.Length; i++) {
			typeHighLight[i].SetActive((i == idx));
		}
	}

	public void PlayUnLockSound() {
		if (GameStateManager.enableSound) {
			unlockSound.GetComponent<AudioSource> ().Play ();
		}
	}
    
	public void PlayClickSound(){
		if (GameStateManager.enableSound) {
			clickSound.Play ();
		}
    }
    public void PlayLevelUPSound() {
		if (GameStateManager.enableSound) {
			leveupSound.Play ();
		}
	}

	/// <summary>
	/// Plays the hide animation and puts back the preview of the vehicle in use, so a browsed
	/// vehicle that was not chosen does not stay on screen.
	/// </summary>
	public void BackToMain(){

		GetComponent<AnimationTools> ().Trigger ("Hide");

		LoadMotor (PlayerData.instance.curVehicle.cfg);
	}

	/// <summary>
	/// Found in Start; the guide steps turn it on and off and reposition it.
	/// </summary>
	DeformVignette _deform;
}
