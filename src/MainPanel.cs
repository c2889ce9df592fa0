/*
 * Drives the main menu screen: it keeps the coin and diamond counters current, moves tweened
 * panels as the shared UIController.controlState switches between Main, GameMode, Level and
 * Garage, and decides which purchase package or daily prize window pops up. Start wires PlayerData
 * and DailyPrizeManager callbacks, and RefreshIcon then runs the popup checks in a fixed priority
 * order. FixedUpdate runs the countdowns for the special, novice and gold packages every physics
 * step, and it flips the PlayerData flags that RefreshIcon and OpenIapWnd later read. Rewards fly
 * in as pooled effects along an iTween path, and the counters then count up. The special package's
 * Android reminder is rescheduled from the same countdown time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using PathologicalGames;
using SA.Common.Pattern;
using Umeng;

/// <summary>
/// Other code reaches the panel through the static instance property, and Start also stores it in
/// UIManager.instance.mainPanel.
/// </summary>
public class MainPanel : MonoBehaviour
{
    /// <summary>
    /// Resolved through TSingletonn&lt;MainPanel&gt;.Instance on every access rather than through a
    /// field set by this class.
    /// </summary>
    public static MainPanel instance
    {
        get
        {
            return TSingletonn<MainPanel>.Instance;
        }
    }

    //Tween animation
    public UIMover backBtn;
    /// <summary>
    /// FixedUpdate sets the isInside flag on this mover and on backBtn and iapBtnInfoObj each step,
    /// based on the current control state.
    /// </summary>
    public UIMover playerInfoObj;
    public UIMover iapBtnInfoObj;
    public UITweener levelPanel;
    public UITweener bottomPanel;
    public UITweener topPanel;
    public UITweener gameModelPanel;
    public UITweener dailyPanel;
    public UITweener PlayerDetailPanel;
    
    public Text txtCoin;
    public Text txtDiamond;
    public Text txtNoviceTime;
    public Text txtSpecialTime;
    public Text txtGoldPackageTime;
    public Text goldPackagetemptxt;
    

    private Animator _curAnimator;

    //Gold effect
    public SpawnPool spawnPool;
    
    public AnimationTools animtionTools;
    public Slider expSlider;
    public GameObject newBieArrow;
    public GameObject newBieArrow1, newBieArrow2;   //新手箭头（去custum，去游戏模式选择）
    public GameObject tipLevelUp;
    public GameObject giftBtn;
    public GameObject noviceIapObj;
    public GameObject spacialIapObj;
    /// <summary>
    /// Shown only while PlayerData.goldPackageIap is set, and its slot can move in FixedUpdate's
    /// layout step.
    /// </summary>
    public GameObject goldPackageObj;     //new add 2016.7.18
    /// <summary>
    /// FixedUpdate moves the gold package icon to this object's position when the special package
    /// icon takes the novice slot.
    /// </summary>
    public GameObject goldPackagetempOjb;   //用于牺牲新手大礼包的位置
    public GameObject challengeGo;      //游戏主界面（挑战模式按钮）
    public GameObject timeTrialGo;      //游戏主界面(试炼模式按钮)
    public GameObject newBieBtn;        //新手start按钮
    public GameObject iconImg;     //玩家详细按钮（游戏主界面 左上角）
    public GameObject goldicon;
    public GameObject freeCoinsObj;
    /// <summary>
    /// End point of the reward fly path built in PlayGoldEffectAndAddGlold.
    /// </summary>
    public GameObject goldFlyEndObj;
    public UIImageFade commonBackground;

    public TMPro.TextMeshProUGUI moodCLevel;
    public TMPro.TextMeshProUGUI moodTBest;
    public TMPro.TextMeshProUGUI moodEBest;
    public Text txtPlayerLevel;

    public MultiImageButton BtnBack;
    public MultiImageButton BtnSetting;
    public MultiImageButton BtnGarage;
    public MultiImageButton BtnAdd;

    public AudioSource AddCoinSound;
    public UIBackground backGround;
    private Animator noviceAnimator;
    private Animator spacialAnimator;
    private Animator goldAnimator;
    /// <summary>
    /// Holds every spawned reward effect, and AnimationEnd despawns the ones that are still active.
    /// </summary>
    private List<Transform> _goldTransList = new List<Transform>();
    /// <summary>
    /// These flags live only as long as this component. Each popup in RefreshIcon needs the flags
    /// of the popups before it to be false, so once one popup has shown, the later ones stay
    /// blocked for the life of this panel.
    /// </summary>
    private bool _shownDailyPanel = false;      //奖励面板是否弹出过一次
    private bool _showNovicepackagePanel = false;       //新人礼包是否弹出过一次
    private bool _showSpecialpackagePanel = false;      //特惠礼包是否弹出过一次
    private bool _showRecommenpackagePanel = false;     //推荐礼包是否弹出过一次
    private bool _showgoldPakcagePanel = false;     //商品礼包是否弹出过一次
    /// <summary>
    /// Written by PlayGoldEffectAndAddGlold and read by the count coroutines when the fly tween
    /// ends, so the values from the most recent call are the ones applied.
    /// </summary>
    private int _addGold;
    private int _addDiamond;
    /// <summary>
    /// When set, OpenGameCareer re-initialises the current level's node once and then clears the
    /// flag.
    /// </summary>
    public bool changebike = false;
    /// <summary>
    /// One fixed id, so SetSpecialIapNotification can cancel the pending reminder before it
    /// schedules a new one.
    /// </summary>
    private int SpecialPackageNotificationId = 0;
    /// <summary>
    /// Locks navigation for new players and fills in the level, experience and mode texts. It
    /// disables the three icon animators so FixedUpdate can pulse them, and registers with
    /// UIManager. It then runs RefreshIcon, which may pop a package, and schedules the special
    /// package reminder.
    /// </summary>
    void Start()
    {
        VehicleManager.instance.IsShowGlodPackage();
        if (PlayerData.instance.newBie == true)
        {
            BtnBack.interactable = false;
            BtnSetting.interactable = false;
            BtnAdd.interactable = false;
            BtnGarage.interactable = false;
            iconImg.GetComponent<Button>().interactable = false;
        }
        expSlider.value = PlayerExpManager.instance.GetPlayerSliderValue();     //设置玩家Exp
        txtPlayerLevel.text = "LV:" + PlayerExpManager.instance.GetPlayerLever();

        moodCLevel.text = PlayerData.instance.curLevel + "";     //设置3个模式的关卡数
        moodTBest.text = PlayerData.instance.timetrialBestDistance + "";
        moodEBest.text = PlayerData.instance.bestDistance + "";

        // The animators start disabled. FixedUpdate turns them on at ten-second marks and off
        // again once the clip finishes.
        noviceAnimator = noviceIapObj.GetComponent<Animator>();
        noviceAnimator.enabled = false;
        spacialAnimator = spacialIapObj.GetComponent<Animator>();
        spacialAnimator.enabled = false;

        goldAnimator = goldPackageObj.GetComponent<Animator>();
        goldAnimator.enabled = false;

        backBtn.isInside = false;

        UIManager.instance.mainPanel = this;
        if (GameStateManager.enableMusic)
        {
            MusicManager.instance.PlayMusic();
        }
        txtCoin.text = PlayerData.instance.gold.ToString();
        // Plain assignment replaces any earlier handler. The handler reads
        // PlayerData.instance.gold and ignores its argument, and the null check skips the update
        // once the Text has been destroyed.
        PlayerData.instance.onChangeGold = delegate (int gold)
        {
            if (txtCoin != null)
            {
                txtCoin.text = PlayerData.instance.gold + "";
            }
        };
        //Diamond Item
        txtDiamond.text = PlayerData.instance.diamond.ToString();
        PlayerData.instance.onChangeDiamond = delegate (int diamond)
        {
            if (txtDiamond != null)
            {
                txtDiamond.text = PlayerData.instance.diamond + "";
            }
        };
        _curAnimator = this.gameObject.GetComponent<Animator>();

        // Greys the gift button once the daily prize has been claimed.
        DailyPrizeManager.instance.onGetPrize = delegate ()
        {
            giftBtn.GetComponent<Image>().color = Color.gray;
        };

        // The novice icon needs all three conditions: the offer is active, the player is past the
        // newbie stage, and newBieBuyMotor is not set.
        noviceIapObj.SetActive(PlayerData.instance.noviceIap && !PlayerData.instance.newBie && !PlayerData.instance.newBieBuyMotor); 
        txtNoviceTime.gameObject.SetActive(PlayerData.instance.noviceIap && !PlayerData.instance.newBie && !PlayerData.instance.newBieBuyMotor);

        RefreshIcon();

        AdManager.instance.curAd.SetNotificationText(Language.instance.GetText(61), Language.instance.GetText(62), Language.instance.GetText(63));       //推送
        
        SetSpecialIapNotification();

    }

    void RefreshIcon()
    {
        if (UIController.controlState == UIControlState.Level)
        {
            return;
        }
        // Nothing here runs in Level state, because of the early return above.
        tipLevelUp.SetActive(VehicleManager.instance.canLevelUpCurVehicle && !PlayerData.instance.newBie);
        int state = DailyPrizeManager.instance.haveDailyPrize;

        // A state of 0, or a player who is still a newbie, hides the gift button. States 1 and 2
        // only change its colour further down.
        giftBtn.SetActive(state == 0 || PlayerData.instance.newBie ? false : true);

        //弹出新人礼包
        if (PlayerData.instance.showNovicePacke && !_showNovicepackagePanel && PlayerData.instance.noviceIap  // 2day
            && UIController.controlState != UIControlState.Level && !PlayerData.instance.guideToUpAttribute
            && !PlayerData.instance.newBieBuyMotor)
        {
            // Clearing PlayerData.showNovicePacke stops this automatic popup from coming back
            // later. It is reported with the "System" source, while OpenNoviceIapPanel reports
            // "Player".
            UIManager.instance.ControlBGisActive(true);
            UIManager.instance.NoviceIapPanel.MoveIn(0.1f, true, true);
            _showNovicepackagePanel = true;
            PlayerData.instance.showNovicePacke = false;
            IapManager.instance.GAPackage((int)iapId.Novicepackage, "Open", "System");  //新人礼包打开打点
        }
        //弹出特惠礼包
        if (PlayerData.instance.showSpecailPackage && !_showSpecialpackagePanel && PlayerData.instance.haveSpecailPackage
            && !_showNovicepackagePanel && UIController.controlState != UIControlState.Level && !PlayerData.instance.guideToUpAttribute
            && !PlayerData.instance.newBieBuyMotor)
        {
            // ResetSpecialIapInfo shows the window and restarts the one-day countdown. The novice
            // check above must not have fired earlier, or this branch is skipped.
            ResetSpecialIapInfo();
        }
        //弹出商品礼包
        if (PlayerData.instance.showgoldPackage && PlayerData.instance.goldPackageIap && !_showNovicepackagePanel && !_showSpecialpackagePanel
            && UIController.controlState != UIControlState.Level && !PlayerData.instance.guideToUpAttribute && !PlayerData.instance.newBieBuyMotor)
        {

            // Clearing showgoldPackage means the automatic gold popup shows once per offer, which
            // FixedUpdate sets up.
            IapInfo IapInfo = IapManager.instance.GetGoldPackageIapInfo();
            UIManager.instance.goldPackageWindow.ShowRecommenIap();
            IapManager.instance.GAPackage(IapInfo.id, "Open", "System");  // 商品礼包打开打点   2day
            PlayerData.instance.showgoldPackage = false;
            _showgoldPakcagePanel = true;

        }
        //弹出推荐礼包
        if (PlayerData.instance.showRecommendPackage && !_showNovicepackagePanel && !_showSpecialpackagePanel && !_showgoldPakcagePanel
            && UIController.controlState != UIControlState.Level && !PlayerData.instance.guideToUpAttribute
             && !PlayerData.instance.newBieBuyMotor)
        {
                // If no promotion info comes back, nothing is shown and showRecommendPackage stays
                // set, so a later RefreshIcon tries again.
                IapInfo IapInfo = IapManager.instance.GetPromotionIapInfo();
                if (IapInfo != null)
                {
                    UIManager.instance.recommendWindow.ShowRecommenIap();
                    IapManager.instance.GAPackage(IapInfo.id, "Open", "System");  // 推荐礼包打开打点
                    _showRecommenpackagePanel = true;
                    PlayerData.instance.showRecommendPackage = false;
                }
        }
        //签到礼包
        if (state == 1)
        {
            // State 1 gives the gift button its white colour.
            giftBtn.GetComponent<Image>().color = Color.white;
            // The daily window opens automatically only once per panel lifetime, only with
            // startLevel set, and only if no package popup has shown yet.
            if (PlayerData.instance.startLevel && !_shownDailyPanel && !_showNovicepackagePanel && !_showSpecialpackagePanel
                && !_showRecommenpackagePanel && !_showgoldPakcagePanel && UIController.controlState != UIControlState.Level && !PlayerData.instance.guideToUpAttribute
                && !PlayerData.instance.newBieBuyMotor)
            {
                OpenDailyPanel();
                _shownDailyPanel = true;
            }

        }
        else if (state == 2)
        {
            giftBtn.GetComponent<Image>().color = Color.gray;
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && UIController.controlState == UIControlState.Main)
        {
        }
    }

    /// <summary>
    /// 开启金币图标动画效果
    /// </summary>
    /// <param name="startPoint">起始点</param>
    public void PlayGoldEffectAndAddGlold(Vector3 startPoint, int addGold, int addDiamond)
    {
        // Stores the amounts, spawns a pooled effect at startPoint and sends it along a
        // three-point path over 1.5 seconds. The amounts are only added to PlayerData after the
        // tween calls AnimationEnd.
        _addGold = addGold;
        _addDiamond = addDiamond;
        // Spawn puts the effect at startPoint, and the position is set again explicitly on the
        // next line.
        Transform gun = spawnPool.Spawn("EffectCanvas", startPoint, Quaternion.identity);
        gun.position = startPoint;
        Vector3[] path = new Vector3[3];
        path[0] = startPoint;
        // The middle point is picked at random inside the box between the start and end points.
        // For a start of (0,0) and an end of (100,50), x falls in 0–100 and y in 0–50, which bends
        // each flight differently.
        path[1] = new Vector3(UnityEngine.Random.Range(startPoint.x, goldFlyEndObj.transform.position.x), UnityEngine.Random.Range(startPoint.y, goldFlyEndObj.transform.position.y), startPoint.z);
        path[2] = goldFlyEndObj.transform.position;
        // iTween finds the completion callback by name on this gameObject, so renaming
        // AnimationEnd would leave the tween without a callback.
        iTween.MoveTo(gun.gameObject, iTween.Hash("path", path, "time", 1.5f, "easeType", iTween.EaseType.easeOutCirc,
            "oncomplete", "AnimationEnd", "oncompletetarget", gameObject));
        _goldTransList.Add(gun);
    }

    /// <summary>
    /// Closes the daily window, which is where rewards are collected. It then despawns the effects
    /// that are still active and starts both counting coroutines.
    /// </summary>
    void AnimationEnd()
    {
        CloseDailyPanel();
        
        for (int i = 0; i < _goldTransList.Count; i++)
        {
            Transform t = _goldTransList[i];
            if (t.gameObject.activeSelf)
            {
                iTween.Stop(t.gameObject);
                spawnPool.Despawn(t);
            }
        }

        StartCoroutine(ShowCoinEffect());
        StartCoroutine(ShowDimondEffect());
    }

    /// <summary>
    /// The new total goes into PlayerData at once, so the stored gold is right even if the
    /// coroutine is stopped. Only the displayed number is animated, from the old value towards the
    /// current PlayerData.gold.
    /// </summary>
    IEnumerator ShowCoinEffect()
    {
        int curShowGold = PlayerData.instance.gold;
        PlayerData.instance.gold += _addGold;
        PlayerData.instance.totalGold += _addGold;
        while (curShowGold != PlayerData.instance.gold)
        {
            PlayCoinCount(true);
            // If the amount is larger than the frame rate, each frame steps 5×amount×deltaTime. At
            // 50 fps, adding 500 steps 50 per frame and takes about 10 frames. A smaller or
            // negative amount steps one per frame, for example 30 frames for 30 coins. The fast
            // step is always above 5, so truncating to int still makes progress.
            if (_addGold > (1 / Time.deltaTime))
            {
                //30ms每秒增加5 * _addGold
                curShowGold = (int)Mathf.MoveTowards(curShowGold, PlayerData.instance.gold, 5 * _addGold * Time.deltaTime);
            }
            else
            {
                curShowGold = (int)Mathf.MoveTowards(curShowGold, PlayerData.instance.gold, 1);
            }
            txtCoin.text = curShowGold + "";
            // Waits about one frame before the next step.
            yield return new WaitForSeconds(Time.deltaTime);
        }
        PlayCoinCount(false);
    }
    /// <summary>
    /// Works the same way as ShowCoinEffect, but for diamonds.
    /// </summary>
    IEnumerator ShowDimondEffect()
    {
        int curShowDimond = PlayerData.instance.diamond;
        PlayerData.instance.diamond += _addDiamond;
        PlayerData.instance.totalDiamond += _addDiamond;
        while (curShowDimond != PlayerData.instance.diamond)
        {
            PlayCoinCount(true);
            if (_addDiamond > (1 / Time.deltaTime))
            {
                //30ms每秒增加5 * _addDiamond
                curShowDimond = (int)Mathf.MoveTowards(curShowDimond, PlayerData.instance.diamond, 5 * _addDiamond * Time.deltaTime);
            }
            else
            {
                curShowDimond = (int)Mathf.MoveTowards(curShowDimond, PlayerData.instance.diamond, 1);
            }

            txtDiamond.text = curShowDimond + "";
            yield return new WaitForSeconds(Time.deltaTime);
        }
        PlayCoinCount(false);
    }

    /// <summary>
    /// Both coroutines call this on every step and share one AudioSource. Play starts only when it
    /// is not already playing. When one counter stops the sound, the other restarts it on its next
    /// step.
    /// </summary>
    private void PlayCoinCount(bool play)
    {
        if (play)
        {
            if (GameStateManager.enableSound && !AddCoinSound.isPlaying)
            {
                AddCoinSound.Play();
            }
        }
        else
        {
            AddCoinSound.Stop();
        }

    }
    void CoinScaleComplete()
    {
        txtCoin.transform.localScale = new Vector3(1, 1, 1);
    }
    void DiamondScaleComplete()
    {
        txtDiamond.transform.localScale = new Vector3(1, 1, 1);
    }
    /// <summary>
    /// Unhooks the gold callback so PlayerData no longer writes to this panel's Text after it is
    /// gone.
    /// </summary>
    void OnDestroy()
    {
        PlayerData.instance.onChangeGold = null;
    }


    /// <summary>
    /// Sets enterGarage before the scene load. TouchToStart reads it to keep the bottom panel
    /// hidden.
    /// </summary>
    [ComBind]
    public void OpenGarage()
    {
        AdManager.instance.curAd.ShowBanner(AlneNorAd.TOP, AlneNorAd.PAGE_MAIN);
        PlayerData.instance.enterGarage = true;
        SceneManager.LoadScene("Garage");
    }

    [ComBind]
    public void OpenFreeGolds()
    {
        // A confirmation window runs first, then the video. The callback adds 200 gold and sets a
        // 10-minute cooldown. On the fifth completed view, the view counter goes back to 0 and
        // freeCoinTime is set to now.
        UIManager.instance.freeGoldsWnd.Show(string.Empty, delegate ()
        {
            Analytics.Event("PlayVideo", "ADDMONEY");//播放视频完成事件
            AdManager.instance.PlayVideo(AdManager.ADDMONEY_TYPE, delegate (int code)
            {
                PlayerData.instance.gold += 200;
                PlayerData.instance.freeCoinIntervalTime = DateTime.Now.AddMinutes(10);  //10分钟后可领取
                PlayerData.instance.totalFreeCoin++;
                if (PlayerData.instance.totalFreeCoin >= 5)                              //看满 5 次后头像图标消失，并重置免费次数
                {
                    PlayerData.instance.totalFreeCoin = 0;
                    PlayerData.instance.freeCoinTime = DateTime.Now;
                }
            });
        });
    }

    [ComBind]
    public void OpenSettingWnd()
    {
        UIManager.instance.settingWindow.SetActive(true);
    }

    [ComBind]
    public void OpenIapWnd()
    {
        AdManager.instance.curAd.HideBanner();
        // Store openings are counted only while a special package is available or the first-show
        // key is set. The third opening, checked by exact equality, sets showSpecailPackage. With
        // the first-show key set, it also makes the package available and returns without opening
        // the store, and FixedUpdate then pops the special package window.
        if (PlayerData.instance.haveSpecailPackage || PlayerData.instance.firstShowSpecialIapKey)
        {
            PlayerData.instance.totalOpenPayKey++;//正常打开支付设置内购入口面板
            if (PlayerData.instance.totalOpenPayKey == 3)
            {
                PlayerData.instance.showSpecailPackage = true;
                if (PlayerData.instance.firstShowSpecialIapKey)
                {
                    PlayerData.instance.haveSpecailPackage = true;
                    return;
                }
            }
        }
        UIManager.instance.ipaWnd.MoveIn(0.1f, true, true);
    }

    [ComBind]
    public void ShowBanner()
    {
        AdManager.instance.curAd.ShowBanner(AlneNorAd.TOP, AlneNorAd.PAGE_MAIN);
    }

    /// <summary>
    /// Goes back one step: Level goes to GameMode, while GameMode and Garage go to Main.
    /// RefreshIcon runs afterwards, so package popups can appear on the way back.
    /// </summary>
    public void BackToMain()
    {
        AdManager.instance.curAd.HideBanner();
        if (UIController.controlState == UIControlState.Level)
        {
            levelPanel.MoveOut(0, true);
            OpenGameMode();
        }
        else if (UIController.controlState == UIControlState.GameMode)
        {
            UIController.controlState = UIControlState.Main;
            commonBackground.Hide(0);
            gameModelPanel.MoveOut(0, true);
            bottomPanel.MoveIn(0.1f, true, true);
        }
        else if (UIController.controlState == UIControlState.Garage)
        {
            UIController.controlState = UIControlState.Main;
            bottomPanel.MoveIn(0.1f, true, true);
        }
        RefreshIcon();
    }
    /// <summary>
    /// Unlike BackToMain, GameMode goes to Garage rather than Main, and Main itself is left as it
    /// is.
    /// </summary>
    public void BackFromGarage()
    {
        if (UIController.controlState == UIControlState.GameMode)
        {
            UIController.controlState = UIControlState.Garage;
            commonBackground.Hide(0);
            gameModelPanel.MoveOut(0, true);
        }
        else if (UIController.controlState == UIControlState.Level)
        {
            levelPanel.MoveOut(0, true);
            OpenGameMode();
        }
    }


    [ComBind]
    public void HideBottomPanel()
    {
        bottomPanel.MoveOut(0, true);
    }

    public void ShowBottomPanel()
    {
    }


    /// <summary>
    /// Also runs RefreshIcon, so hiding the banner can trigger the pending popups.
    /// </summary>
    public void HideBanner()
    {
        AdManager.instance.curAd.HideBanner();
        RefreshIcon();
    }

    /// <summary>
    /// Opened by the player, so it is reported with the "Player" source and leaves the automatic
    /// popup flags untouched.
    /// </summary>
    public void OpenNoviceIapPanel()
    {
        UIManager.instance.ControlBGisActive(true);
        UIManager.instance.NoviceIapPanel.MoveIn(0.1f, true, true);
        IapManager.instance.GAPackage((int)iapId.Novicepackage, "Open", "Player");      //新人礼包打开打点
    }

    /// <summary>
    /// 打开推荐礼包
    /// </summary>
    public void OpenRecommenIapPanel()
    {
    }

    /// <summary>
    /// Clearing showgoldPackage here keeps RefreshIcon from popping the same offer again
    /// automatically.
    /// </summary>
    public void OpenGoldPakcageIapPanel()
    {
        IapInfo IapInfo = IapManager.instance.GetGoldPackageIapInfo();
        UIManager.instance.goldPackageWindow.ShowRecommenIap();
        IapManager.instance.GAPackage(IapInfo.id, "Open", "Player");  // 商品礼包打开打点
        PlayerData.instance.showgoldPackage = false;
    }

    /// <summary>
    /// Shows the same window as ResetSpecialIapInfo but keeps the countdown and the open/cancel
    /// counters as they are.
    /// </summary>
    public void OpenSpecialIapPanel()
    {
        UIManager.instance.ControlBGisActive(true);
        UIManager.instance.SpecialIapPanel.gameObject.SetActive(true);
        UIManager.instance.SpecialIapPanel.ScaleToSmall(0, false, AlphaTweenType.ToOne);
        IapInfo IapInfo = IapManager.instance.GetSpecailIapInfo();
        IapManager.instance.GAPackage(IapInfo.id, "Open", "Player");  //特惠礼包打开打点
    }

    public void OpenPlayerDetailPanel()
    {
        // Uses this panel's own background, not UIManager's.
        ControlBGisActive(true);
        PlayerDetailPanel.MoveIn(0.1f, true, true);
    }
    public void ClosePlayerDetailPanel()
    {
        ControlBGisActive(false);
        PlayerDetailPanel.MoveOut(0, true);
    }

    /// <summary>
    /// Turning on raycastTarget makes the background take the clicks meant for the UI beneath it
    /// while a window is open.
    /// </summary>
    public void ControlBGisActive(bool isAct)
    {
        backGround.GetComponent<Image>().raycastTarget = isAct;
        backGround.isActive = isAct;
    }

    public void OpenDailyPanel()
    {
        ControlBGisActive(true);
        dailyPanel.MoveIn(0.1f, true, true);
    }

    public void CloseDailyPanel()
    {
        ControlBGisActive(false);
        dailyPanel.MoveOut(0, true);
    }


    /// <summary>
    /// For new players, it moves the guide arrow and disables the challenge and time-trial buttons.
    /// Every player then sees the shared background, the mode panel slides in and the bottom panel
    /// slides out.
    /// </summary>
    public void OpenGameMode()
    {
        if (PlayerData.instance.newBie)
        {
            newBieArrow1.SetActive(false);
            newBieArrow2.SetActive(true);
            challengeGo.GetComponent<MultiImageButton>().interactable = false;
            timeTrialGo.GetComponent<MultiImageButton>().interactable = false;
        }
        commonBackground.Show(0);
        UIController.controlState = UIControlState.GameMode;
        gameModelPanel.MoveIn(0.1f, true, true);
        bottomPanel.MoveOut(0, true);
    }
    /// <summary>
    /// Sets Career mode and Level state, swaps the panels and, for new players, moves the guide
    /// arrow back.
    /// </summary>
    public void OpenGameCareer()
    {
        if (PlayerData.instance.newBie)
        {
            newBieArrow2.SetActive(false);
            newBieArrow1.SetActive(true);
        }
        GameStateManager.gameMode = GameMode.Career;
        UIController.controlState = UIControlState.Level;
        gameModelPanel.MoveOut(0, true);
        levelPanel.MoveIn(0.1f, true, true);
        //获取之前信息
        if (changebike)
        {
            changebike = false;
            // Inactive children are included. The node at index curLevel-1 is re-initialised, so
            // child order must match level order: with curLevel 3, levelNodes[2] gets Init(3,
            // info). If curLevel is beyond the node count, no node is touched.
            LevelNode[] levelNodes = gameObject.GetComponentsInChildren<LevelNode>(true);
            LevelInfo levelInfo = LevelManager.instance.GetLevelFromGroup(PlayerData.instance.curLevel);
            for (int i = 0; i < levelNodes.Length; i++)
            {
                if (i == PlayerData.instance.curLevel - 1)
                {
                    LevelNode levelNode = levelNodes[i];
                    levelNode.Init(PlayerData.instance.curLevel, levelInfo);
                }
            }
        }
    }

    /// <summary>
    /// Runs every physics step. It positions the movers, advances the special package cycle,
    /// updates the three countdown icons and fixes the icon slots.
    /// </summary>
    void FixedUpdate()
    {
        // GameMode and Level bring the back button in and send the player info and store button
        // out. Garage does the same but keeps the store button in. Any other state reverses the
        // back button and the player info.
        if (UIController.controlState == UIControlState.GameMode || UIController.controlState == UIControlState.Garage
            || UIController.controlState == UIControlState.Level)
        {
            if (UIController.controlState == UIControlState.GameMode || UIController.controlState == UIControlState.Level)
            {
                iapBtnInfoObj.isInside = false;
            }
            else iapBtnInfoObj.isInside = true;
            backBtn.isInside = true;
            playerInfoObj.isInside = false;
        }
        else
        {
            backBtn.isInside = false;
            playerInfoObj.isInside = true;
            iapBtnInfoObj.isInside = true;
        }


        //特惠礼包倒计时时间判断
        TimeSpan TimeSpan = PlayerData.instance.specailPackageTime - DateTime.Now;
        // While no special package is available, the cycle waits until specailPackageTime passes.
        // It then makes the package available and sets the open and cancel counters back to zero.
        if (PlayerData.instance.haveSpecailPackage == false)
        {
            if (TimeSpan.TotalSeconds <= 0)       //判断本轮次倒计时是否已完成
            {
                PlayerData.instance.haveSpecailPackage = true;
                PlayerData.instance.totalOpenPayKey = 0;
                PlayerData.instance.totalCancelPayKey = 0;
            }

        }
        else
        {
            // While a package is available outside Level state, it pops if the first-show key is
            // set. Otherwise it pops within the listed hours as long as the counters are below
            // their limits.
            if (UIController.controlState != UIControlState.Level)
            {

                int showCurrentHour = DateTime.Now.Hour;
                if (PlayerData.instance.firstShowSpecialIapKey == true)
                {
                    ResetSpecialIapInfo();
                }
                // Local hours 10–14 and 17–20 are inclusive, so 14:59 passes and 15:00 does not.
                // ResetSpecialIapInfo sets the counters to 3 and 1, so this branch cannot pop
                // again until the next round sets them back to zero.
                if ((showCurrentHour >= 10 && showCurrentHour <= 14) || (showCurrentHour >= 17 && showCurrentHour <= 20))
                {
                    if (PlayerData.instance.showSpecailPackage == false && PlayerData.instance.totalOpenPayKey < 3 && PlayerData.instance.totalCancelPayKey < 1)//打开 3 次支付界面 和 取消 1 次 ，则弹出礼包
                    {
                        ResetSpecialIapInfo();
                    }
                }




            }
        }


        if (PlayerData.instance.noAds)
        {
            freeCoinsObj.SetActive(false);
        }

        // A round popped up above has just been given its end time.
        TimeSpan = PlayerData.instance.specailPackageTime - DateTime.Now;
        // While time remains, the countdown shows whole hours, which can go past 24: 1 day 2 h 5
        // min 9 s reads "26 : 05 : 09". On expiry, the flags are cleared and the next round is set
        // 24, 36, 48 or 60 hours ahead, because Random.Range(0, 4) gives 0–3, then +2 and ×12.
        if (PlayerData.instance.showSpecialIapIcon)
        {
            spacialIapObj.SetActive(true);
            txtSpecialTime.gameObject.SetActive(true);
            if (TimeSpan.TotalSeconds > 0 && PlayerData.instance.haveSpecailPackage)
            {
                txtSpecialTime.text = ((int)TimeSpan.TotalHours).ToString().PadLeft(2, '0') + " : " + TimeSpan.Minutes.ToString().PadLeft(2, '0') + " : " + TimeSpan.Seconds.ToString().PadLeft(2, '0');
                // The animator turns on at UTC seconds 5, 15, 25 and so on, five seconds after the
                // novice and gold icons. Every step within that second turns it on again. Once the
                // clip has played through, the animator is disabled and the rotation is set back
                // to zero.
                if ((DateTime.UtcNow.Second + 5) % 10 == 0)
                {
                    spacialAnimator.enabled = true;
                }
                else if (spacialAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                {
                    spacialAnimator.enabled = false;
                    spacialIapObj.transform.rotation = Quaternion.Euler(Vector3.zero);
                }
            }
            else
            {
                PlayerData.instance.haveSpecailPackage = false;
                PlayerData.instance.showSpecailPackage = false;
                PlayerData.instance.showSpecialIapIcon = false;

                int timeAddAmount = (UnityEngine.Random.Range(0, 4) + 2) * 12;
                PlayerData.instance.specailPackageTime = DateTime.Now.AddHours(timeAddAmount);
                //特惠礼包推送
                SetSpecialIapNotification();
            }
        }
        else
        {
            spacialIapObj.SetActive(false);
            txtSpecialTime.gameObject.SetActive(false);
        }
        //新人礼包倒计时时间判断
        if (PlayerData.instance.noviceIap && !PlayerData.instance.newBie)
        {
            // The novice offer runs for two days from firstStartTime, measured against
            // DateTime.UtcNow, while the special and gold timers use DateTime.Now. When it
            // expires, noviceIap is cleared, and this code never sets it again.
            noviceIapObj.SetActive(true);

            txtNoviceTime.gameObject.SetActive(true);
            TimeSpan NoviceTimeSpan = PlayerData.instance.firstStartTime.AddDays(2) - DateTime.UtcNow;

            if (NoviceTimeSpan.TotalSeconds > 0)
            {
                txtNoviceTime.text = ((int)NoviceTimeSpan.TotalHours).ToString().PadLeft(2, '0') + " : " + NoviceTimeSpan.Minutes.ToString().PadLeft(2, '0') + " : " + NoviceTimeSpan.Seconds.ToString().PadLeft(2, '0');

                // Pulses at UTC seconds 0, 10, 20 and so on.
                if (DateTime.UtcNow.Second % 10 == 0)
                {
                    noviceAnimator.enabled = true;
                }
                else if (noviceAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                {
                    noviceAnimator.enabled = false;
                    noviceAnimator.transform.rotation = Quaternion.Euler(Vector3.zero);
                }

            }
            else
            {
                PlayerData.instance.noviceIap = false;
            }
        }
        else
        {
            noviceIapObj.SetActive(false);
            txtNoviceTime.gameObject.SetActive(false);
        }

        // An active gold offer counts down and, when it ends, switches off with the next check set
        // 24 hours ahead. When inactive, it turns back on once that time has passed and
        // IsShowGlodPackage agrees. It then runs for a two-hour window, and showgoldPackage makes
        // RefreshIcon pop it.
        TimeSpan goldPackageTime = PlayerData.instance.goldPackageTime - DateTime.Now;
        if (PlayerData.instance.goldPackageIap)
        {
            goldPackageObj.SetActive(true);
            txtGoldPackageTime.gameObject.SetActive(true);
            if (goldPackageTime.TotalSeconds > 0)
            {
                txtGoldPackageTime.text = ((int)goldPackageTime.TotalHours).ToString().PadLeft(2, '0') + " : " +
                    goldPackageTime.Minutes.ToString().PadLeft(2, '0') + " : " + goldPackageTime.Seconds.ToString().PadLeft(2, '0');
                if ((DateTime.UtcNow.Second) % 10 == 0)
                {
                    goldAnimator.enabled = true;
                }
                else if (goldAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                {
                    goldAnimator.enabled = false;
                    goldAnimator.transform.rotation = Quaternion.Euler(Vector3.zero);
                }

            }
            else
            {
                PlayerData.instance.goldPackageIap = false;
                PlayerData.instance.goldPackageTime = DateTime.Now.AddHours(24);
            }
        }
        else
        {
            goldPackageObj.SetActive(false);
            txtGoldPackageTime.gameObject.SetActive(false);
            if (goldPackageTime.TotalSeconds < 0 && VehicleManager.instance.IsShowGlodPackage())
            {
                PlayerData.instance.goldPackageIap = true;
                PlayerData.instance.showgoldPackage = true;
                PlayerData.instance.goldPackageTime = DateTime.Now.AddHours(2);
            }
        }

        // The icons share slots. With the novice offer gone, the special icon takes the novice
        // slot and the gold icon takes the spare slot. With neither the novice offer nor the
        // special icon showing, the gold icon moves into the novice slot.
        if (!PlayerData.instance.noviceIap && PlayerData.instance.showSpecialIapIcon)
        {
            if (PlayerData.instance.goldPackageIap)
            {
                goldPackageObj.transform.position = goldPackagetempOjb.transform.position;
                txtGoldPackageTime.transform.position = goldPackagetemptxt.transform.position;
            }
            spacialIapObj.transform.position = noviceIapObj.transform.position;
            txtSpecialTime.transform.position = txtNoviceTime.transform.position;
        }
        else if (!PlayerData.instance.noviceIap && !PlayerData.instance.showSpecialIapIcon)
        {
            goldPackageObj.transform.position = noviceIapObj.transform.position;
            txtGoldPackageTime.transform.position = txtNoviceTime.transform.position;
        }

    }

    /// <summary>
    /// Cancels the pending reminder with the same id and schedules a new one, delayed by
    /// PushAddSeconds.
    /// </summary>
    public void SetSpecialIapNotification()
    {
        Singleton<AndroidNotificationManager>.Instance.CancelLocalNotification(SpecialPackageNotificationId, true);

        AndroidNotificationBuilder builder = new AndroidNotificationBuilder(SpecialPackageNotificationId, Language.instance.GetText(61), Language.instance.GetText(93), PushAddSeconds());
        Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification(builder);
    }

    /// <summary>
    /// If the round is still in the future, the delay is the seconds until specailPackageTime plus
    /// a shift that depends on that time's hour. Hour 20 or later moves to 10:00 the next day,
    /// 17–19 and 10–12 add one hour, 13–16 moves to 17:00 and 0–9 moves to 10:00. For a time of
    /// 22:30 that is five hours away, the delay is 18000 + 41400 = 59400, which lands at 10:00 the
    /// next day.
    /// </summary>
    int PushAddSeconds()
    {
        int PushAddTime = 0;
        TimeSpan TimeSpan = PlayerData.instance.specailPackageTime - DateTime.Now;
        if (TimeSpan.TotalSeconds > 0)
        {
            int currentHour = PlayerData.instance.specailPackageTime.Hour;
            PushAddTime = (int)TimeSpan.TotalSeconds;

            if (currentHour > 19)
            {//推送时间减去当前小时时间
                PushAddTime += 3600 * 24 - (PlayerData.instance.specailPackageTime.Hour * 3600 + PlayerData.instance.specailPackageTime.Minute * 60 + PlayerData.instance.specailPackageTime.Second) + 3600 * 10;//加10个小时（明天10点）
            }
            else if (currentHour > 16)
            {
                PushAddTime += 3600;//加1个小时
            }
            else if (currentHour > 12)
            {
                PushAddTime += 3600 * 17 - (PlayerData.instance.specailPackageTime.Hour * 3600 + PlayerData.instance.specailPackageTime.Minute * 60 + PlayerData.instance.specailPackageTime.Second);
            }
            else if (currentHour > 9)
            {
                PushAddTime += 3600;
            }
            else
            {
                PushAddTime += 3600 * 10 - (PlayerData.instance.specailPackageTime.Hour * 3600 + PlayerData.instance.specailPackageTime.Minute * 60 + PlayerData.instance.specailPackageTime.Second);
            }
        }
        else
        {
            // If the time has already passed, the same hour rules are applied to the current time
            // and the computed base is replaced. At 14:20:00, the delay is 61200 − 51600 = 9600
            // seconds, which lands at 17:00.
            int currentHour = DateTime.Now.Hour;
            PushAddTime = (int)TimeSpan.TotalSeconds;

            if (currentHour > 19)
            {//推送时间减去当前小时时间
                PushAddTime = 3600 * 24 - (DateTime.Now.Hour * 3600 + DateTime.Now.Minute * 60 + DateTime.Now.Second) + 3600 * 10;//加10个小时（明天10点）
            }
            else if (currentHour > 16)
            {
                PushAddTime = 3600;
            }
            else if (currentHour > 12)
            {
                PushAddTime = 3600 * 17 - (DateTime.Now.Hour * 3600 + DateTime.Now.Minute * 60 + DateTime.Now.Second);
            }
            else if (currentHour > 9)
            {
                PushAddTime = 3600;
            }
            else
            {
                PushAddTime = 3600 * 10 - (DateTime.Now.Hour * 3600 + DateTime.Now.Minute * 60 + DateTime.Now.Second);
            }
        }
        return PushAddTime;
    }
    //重置 特惠礼包
    void ResetSpecialIapInfo()
    {
        // Shows the special package and starts a one-day countdown. The counters are set to 3 and
        // 1 so FixedUpdate's hour-window check stays blocked, and the flag set at the end blocks
        // the later popups in RefreshIcon.
        PlayerData.instance.showSpecialIapIcon = true;
        PlayerData.instance.totalOpenPayKey = 3;
        PlayerData.instance.totalCancelPayKey = 1;
        PlayerData.instance.specailPackageTime = DateTime.Now.AddDays(1);
        UIManager.instance.ControlBGisActive(true);
        UIManager.instance.SpecialIapPanel.gameObject.SetActive(true);
        UIManager.instance.SpecialIapPanel.ScaleToSmall(0, false, AlphaTweenType.ToOne);
        IapInfo IapInfo = IapManager.instance.GetSpecailIapInfo();
        IapManager.instance.GAPackage(IapInfo.id, "Open", "System");  //特惠礼包打开打点
        _showSpecialpackagePanel = true;
    }

    public void ClickNewBieStart()
    {

    }
    /// <summary>
    /// The top panel always slides in. The bottom panel stays hidden after a return from the garage
    /// or while newBieBuyMotor is set. New players get the guide arrow, and everyone else goes
    /// through RefreshIcon and its popups.
    /// </summary>
    public void TouchToStart()
    {
        if (!PlayerData.instance.enterGarage && !PlayerData.instance.newBieBuyMotor)
        {
            bottomPanel.MoveIn(0.1f, true, true);
        }
        topPanel.MoveIn(0.1f, true, true);

        if (PlayerData.instance.newBie)
        {
            newBieArrow1.SetActive(true);
        }
        else
        {
            RefreshIcon();
        }
    }
}
