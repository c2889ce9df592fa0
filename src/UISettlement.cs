/*
 * Builds the end-of-level results screen: Show takes a run's stats, turns each into gold with
 * per-category coefficients read in Start, updates the persistent PlayerData counters and rewards,
 * and picks at most a few follow-up popups to schedule. Most popups are coroutines that wait a
 * fixed delay so they appear after the results animate in, and the local show and showLevelup
 * flags keep the rate prompt and double-reward offer from stacking on another popup. The totalGold
 * and missionDiamond fields carry the payout from Show into the double-coin count-up and the
 * double-reward callbacks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;


public class UISettlement : MonoBehaviour
{

    public Text txtScore;
    public Text txtDistance;
    public Text txtDisGold;

    public Text txtOvertake;
    public Text txtOverGold;

    public Text txtHighSpeed;
    public Text txtHighGold;

    public Text txtOpposite;
    public Text txtOppoGold;

    public Text txtMission;
    public Text txtMissionGold;

    public Text txtTotalGold;
    public Text txtDiamond;
    public Text txtTotalDiamond;

    public Text txtLevelupGold;
    public Text txtLevelupDiamond;
    public Text txtLevelupLevel;

    public Text txtBikeName;

    public Image vehicleSprie;

    public GameObject guideUpMoveObj;
    public GameObject guideUpObj;

    public GameObject guideTryMoveObj;
    public GameObject guideTryObj;
    public GameObject guideTryMark;

    public GameObject guideBuyMoveObj;
    public GameObject guideBuyObj;

	public GameObject distanceInfoGO;
	public GameObject btnGarage;

    public GameObject winCup;
    public GameObject txtFailTip;
    public GameObject reddot;
    public GameObject btnEffect;
    public GameObject contentPanel;
    public GameObject blinkLigtht;
    public GameObject moveLight;
    public GameObject diamondObj;
    public GameObject totaldiamondObj;
    public GameObject doubleCoinObj;
    public GameObject doubleCoinEndObj;

	public Transform completeImg;
	public Transform gameoverImg;

	public Transform restartWin;
	public Transform nextWin;
    public Transform restartFail;
	public Transform nextFail;


	public UITweener bottomButtons;

	public UITweener levelupPanel;

	public UIScaler missionCompleted;
	public UIScaler newRecord;

	public UIBackground background;

	/// <summary>
	/// Gold multipliers per unit of each stat, filled in Start from the first four settlement
	/// entries in order: distance, overtake, high speed, opposite direction.
	/// </summary>
	float distance_coefficient;
	float overtake_coefficient;
	float highSpeed_coefficient;
	float oppositeDirection_coefficient;
    /// <summary>
    /// Final gold for the last result, set by Show; doubled in place when double coin is owned, and
    /// read later by ShowDoubleCoin and the ShowDoubleRewards callbacks.
    /// </summary>
    public int totalGold;
    /// <summary>
    /// Diamonds from a first clear; Show adds to it rather than assigning it, and it is paid out
    /// together with the gold.
    /// </summary>
    public int missionDiamond;
    /// <summary>
    /// Direction of the ShowLight1 blink: true while the alpha falls, false while it rises.
    /// </summary>
    bool showcolor = true;

    private void Start()
    {
        // Requires the settlement list to hold at least four entries; Show reads these values, so
        // Start must have run before it.
        distance_coefficient = GoldSettlementManager.instance._goldSettlementInfoList[0].coefficient;
        overtake_coefficient = GoldSettlementManager.instance._goldSettlementInfoList[1].coefficient;
        highSpeed_coefficient = GoldSettlementManager.instance._goldSettlementInfoList[2].coefficient;
        oppositeDirection_coefficient = GoldSettlementManager.instance._goldSettlementInfoList[3].coefficient;
    }

    private void Update()
    {
    }

    [ComBind]
    public void GoToNextLevel()
    {
        LevelManager.instance.GoToNextLevel();
    }

    [ComBind]
    public void Reset()
    {
        LevelManager.instance.ResetLevel();
    }

    /// <summary>
    /// Called once per finished run. win can be turned to true for Endless and TimeTrial when a
    /// record is set, and gold is the mission reward, counted only for mission levels.
    /// </summary>
    public void Show(bool win, int gold,
        float distance = 0, float time = 0, int totalOvertake = 0, float totalSpeedtime = 0, float totalOppositeTime = 0,
       float score = 0)
    {
        btnEffect.SetActive(VehicleManager.instance.canLevelUpCurVehicle);
        // Distance is rounded to two places before display, gold and stored totals; e.g. 3.456 km
        // becomes 3.46 and, with a coefficient of 100, gives 346 gold.
        double distances = Math.Round(distance, 2);
        txtScore.text = (int)score + string.Empty;
        // Experience is 40% of the score, truncated: a score of 1234 gives 493.
        int scoreexp = (int)(score * 0.4);
        txtDistance.text = distances + " KM";
        int disGold = (int)(distances * distance_coefficient);

        txtOvertake.text = (totalOvertake) + string.Empty;
        int OvertakeGold = (int)((totalOvertake) * overtake_coefficient);

        txtHighSpeed.text = Math.Round(totalSpeedtime, 1) + " s";
        int highSpeedGold = (int)(totalSpeedtime * highSpeed_coefficient);

        txtOpposite.text = Math.Round(totalOppositeTime, 1) + " s";
        int oppositeGold = (int)(totalOppositeTime * oppositeDirection_coefficient);



        // Stays 0 for Gold, Endless and TimeTrial levels; only the mission branch fills it.
        int missionGold = 0;
        PlayerData.instance.totalGamePlayed++;
        PlayerData.instance.totalDistance += (float)distances;
        PlayerData.instance.totalTime += (int)Mathf.Round(time);

        background.isActive = true;
        gameObject.SetActive(true);
        distanceInfoGO.SetActive(true);

		LevelType levelType = LevelManager.instance.curLevel.levelType;

        //升级判断
        bool showLevelup = false;
        // Level is read before and after adding the experience, so crossing one or more thresholds
        // queues a single level-up panel.
        int oldLevel = PlayerExpManager.instance.GetPlayerLever();
        PlayerData.instance.playerExp += scoreexp;
        int newLevel = PlayerExpManager.instance.GetPlayerLever();
        if(newLevel > oldLevel)
        {
            showLevelup = true;
            StartCoroutine(ShowLevelUPPanel());
        }


        bool show = false;
        // Score-style levels have no mission, only records; Endless and TimeTrial pay double for
        // every stat.
        if (levelType == LevelType.Gold || levelType == LevelType.Endless || levelType == LevelType.TimeTrial)
        {
            if (levelType == LevelType.Endless || levelType == LevelType.TimeTrial)
            {
                disGold *= 2;
                OvertakeGold *= 2;
                highSpeedGold *= 2;
                oppositeGold *= 2;
            }

			txtMission.text = "-";

            if (levelType == LevelType.Endless)
            {
                // A longer run than the stored best counts as a win, which drives the win visuals,
                // sound and new-record seal below; the record is stored rounded.
                if (distance > PlayerData.instance.bestDistance)
                {
                    win = true;
                    PlayerData.instance.bestDistance = (float)distances;
                }
            }
            else if (levelType == LevelType.TimeTrial)
            {
                // TimeTrial also accepts equalling the best distance as a record.
                if (distance >= PlayerData.instance.timetrialBestDistance)
                {
                    win = true;
                    PlayerData.instance.timetrialBestDistance = (float)distances;
                }
            }

            restartFail.gameObject.SetActive(true);
            if (win)
            {
                StartCoroutine(ShowNewRecord());
            }
		}
        else
        {
			// Mission levels start from the caller's gold reward.
			missionGold = gold;
            if (win)
            {
                // Any win clears the failure streak that the hint and offer logic below relies on.
                PlayerData.instance.curFailedLevelGroup = 0;
                PlayerData.instance.totalLevelFailedCount = 0;
                // The first-clear prize and diamonds are paid only when this level's group is the
                // last unlocked one.
                if (PlayerData.instance.GetLastUnlockLevel() == LevelManager.instance.curLevel.group)
                {
                    missionGold += LevelManager.instance.curLevel.prizeFirst;
                    missionDiamond += LevelManager.instance.curLevel.cashFirst;
                    diamondObj.SetActive(true);
                    totaldiamondObj.SetActive(true);

                    txtDiamond.text = missionDiamond + string.Empty;
                    txtTotalDiamond.text = missionDiamond + string.Empty;
                    // Sends a Umeng analytics event with the player's state; the gold and diamond
                    // sent are balances before this result is paid, since payout happens further
                    // down.
                    Dictionary<string, string> customData = new Dictionary<string, string>();
                    customData["Level"] = LevelManager.instance.curLevel.group + string.Empty;   //关卡
                    customData["PlayerLevel"] = PlayerExpManager.instance.GetPlayerLever() + string.Empty;  //玩家级别
                    customData["MotorID"] = PlayerData.instance.curUseVehicle + string.Empty;   //摩托车id
                    customData["Gold"] = PlayerData.instance.gold + string.Empty;   //金币
                    customData["Cash"] = PlayerData.instance.diamond + string.Empty;     //钻石
                    Umeng.Analytics.Event("PlayerInfo", customData);
                }
                txtMission.text = "√";
                // After a win at most one of these two runs; the free-bike purchase offer also
                // clears UseFreeBike so it appears once.
                if (PlayerData.instance.newBieBuyMotor)
                {
                    show = true;
                    StartCoroutine(ShowGuideBuycar());
                }
                else if (PlayerData.instance.UseFreeBike)
                {
                    PlayerData.instance.UseFreeBike = false;
                    show = true;
                    StartCoroutine(ShowBuyFreeBike());
                }
            }
            else
            {
                if (PlayerData.instance.newBieBuyMotor)
                {
                    show = true;
                    StartCoroutine(ShowGuideTryagain());
                }
                else
                {
                    btnEffect.SetActive(true);
                    // Consecutive failures are counted per level group: failing the same group
                    // again adds one, failing a different group restarts the count at 1.
                    if (PlayerData.instance.curFailedLevelGroup == LevelManager.instance.curLevel.group)
                    {
                        PlayerData.instance.totalLevelFailedCount += 1;
                    }
                    else
                    {
                        PlayerData.instance.curFailedLevelGroup = LevelManager.instance.curLevel.group;
                        PlayerData.instance.totalLevelFailedCount = 0;
                        PlayerData.instance.totalLevelFailedCount += 1;
                    }
                    txtMission.text = "×";
                    // Offers are skipped when a level-up panel is already coming.
                    if (!showLevelup)
                    {
                        // The novice purchase panel opens on a failure while noviceIap is set, and
                        // ShowFirstOnLevelFailed sets firstOnLevelFailed so it does not open
                        // again.
                        if (PlayerData.instance.noviceIap && !PlayerData.instance.firstOnLevelFailed)
                        {
                            show = true;
                            StartCoroutine(ShowFirstOnLevelFailed());
                        }
                        else
                        {
                            // Upgrade hint for groups below 10 after two failures in a row, while
                            // haveUpBikeAttribute is still false.
                            if (!PlayerData.instance.haveUpBikeAttribute && LevelManager.instance.curLevel.group < 10 && PlayerData.instance.totalLevelFailedCount >= 2)
                            {
                                show = true;
                                StartCoroutine(ShowGuideUP());
                            }

                            // From group 10 on, a free bike may be offered when one exists, a
                            // main-page video is ready and the streak is at least 2: 15% chance on
                            // the second failure, 30% from the third.
                            if (LevelManager.instance.curLevel.group >= 10)
                            {
                                VehicleCfgInfo vehicleInfo = VehicleManager.instance.GetFreeVehicleInfo();
                                if (vehicleInfo != null)
                                {
                                    if (PlayerData.instance.totalLevelFailedCount >= 2)
                                    {
                                        if (AdManager.instance.curAd.HasVideo(AlneNorAd.PAGE_MAIN))
                                        {
                                            int random = UnityEngine.Random.Range(0, 100);
                                            if (PlayerData.instance.totalLevelFailedCount == 2)
                                            {
                                                if (random < 15)
                                                {
                                                    show = true;
                                                    StartCoroutine(ShowFreeBike());
                                                }
                                            }
                                            else if (PlayerData.instance.totalLevelFailedCount >= 3)
                                            {
                                                if (random < 30)
                                                {
                                                    show = true;
                                                    StartCoroutine(ShowFreeBike());
                                                }
                                            }
                                            else
                                            {
                                                if (random < 40)
                                                {
                                                    show = true;
                                                    StartCoroutine(ShowFreeBike());
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Promotion pack: 50% chance after two failures when nothing else was
                            // scheduled here; the open is logged before the panel shows.
                            IapInfo iapinfo = IapManager.instance.GetPromotionIapInfo();
                            if (!show && PlayerData.instance.totalLevelFailedCount >= 2 && iapinfo != null)
                            {
                                int random = UnityEngine.Random.Range(0, 100);
                                if (random < 50)
                                {
                                    show = true;
                                    IapManager.instance.GAPackage(iapinfo.id, "Open", "System");
                                    StartCoroutine(ShowRecommenIapPanel());
                                }
                            }
                        }
                    }
                }
            }

			// Mission levels show either next or restart; score-style levels only activate restart
			// above.
			nextWin.gameObject.SetActive(win);
        	restartFail.gameObject.SetActive(!win);

            // A win on the furthest level advances and unlocks the next one until curLevel reaches
            // 60; e.g. winning group 5 with curLevel 5 sets it to 6.
            if(win && PlayerData.instance.curLevel <= LevelManager.instance.curLevel.group && PlayerData.instance.curLevel < 60)
            {
                PlayerData.instance.curLevel = LevelManager.instance.curLevel.group + 1;
                PlayerData.instance.UnlockLevel(PlayerData.instance.curLevel);
            }
		}

        txtDisGold.text = disGold + string.Empty;
        txtOverGold.text = OvertakeGold + string.Empty;
        txtHighGold.text = highSpeedGold + string.Empty;
        txtOppoGold.text = oppositeGold + string.Empty;
        txtMissionGold.text = missionGold + string.Empty;


		// The label first shows the undoubled sum; with double coin the field is doubled below and
		// ShowDoubleCoin counts the label up to it.
		totalGold = disGold + OvertakeGold + highSpeedGold + oppositeGold + missionGold;
        txtTotalGold.text = totalGold + string.Empty;
        SoundManger.instance.PlayCompleteSound(win);
        
		completeImg.gameObject.SetActive(win);
		gameoverImg.gameObject.SetActive(!win);
        winCup.SetActive(win);
        txtFailTip.SetActive(!win);
        reddot.SetActive(VehicleManager.instance.canLevelUpCurVehicle);

		bottomButtons.MoveIn(1.5f, true, true);
		StartCoroutine(ShowContentPanel());

        if (win)
        {
            // ShowLight1 repeats with an interval equal to the current frame time, so it runs
            // about once per frame.
            InvokeRepeating("ShowLight1", 0f, Time.deltaTime);
            StartCoroutine(ShowMissionComplete());
            StartCoroutine(ShowLight2());
        }

        // The iTween slide of doubleCoinObj calls PlayDoubleCoinObjEnd on this object when it
        // finishes, which starts the count-up.
        if (PlayerData.instance.haveBuyDoubleCoin)
        {
            totalGold *= 2;
            doubleCoinObj.SetActive(true);
            Vector3 endpos = new Vector3(doubleCoinEndObj.transform.position.x, doubleCoinObj.transform.position.y, doubleCoinObj.transform.position.z);
            iTween.MoveTo(doubleCoinObj, iTween.Hash("position", endpos, "time", 0.5f, "easetype", iTween.EaseType.easeInSine,
                "oncomplete", "PlayDoubleCoinObjEnd", "oncompletetarget", gameObject));
        }

        // Interstitials are requested only from group 6 on.
        if(LevelManager.instance.curLevel.group >= 6)
        {
            AdManager.instance.ShowInterstitial(win ? "success" : "fail", AdManager.INTERSECT_CUSTOM_ENDLEVEL);
        }

        bool showRate = false;
        // Whole days since firstStartTime drive the rate prompt and the one-shot tracking events
        // below.
        TimeSpan datespan = DateTime.UtcNow - PlayerData.instance.firstStartTime;
        int datespandays = datespan.Days;
        // Once enough days have passed, from group 3 and with no other popup queued, each result
        // is counted; after more than 5 counted results, a win opens the rate prompt.
        if (datespandays >= PlayerData.instance.rateSpanPassDays && LevelManager.instance.curLevel.group >= 3 && !showLevelup && !show)
        {
            PlayerData.instance.rateFinishLevelCount++;

            if (PlayerData.instance.rateFinishLevelCount > 5 && win)
            {
                showRate = true;
                StartCoroutine(ShowRate());
            }
        }
        // Wins on mission levels above group 10 with no other popup extend a pass streak; from 3
        // in a row, with a level video ready and ads not removed, payout waits for the player's
        // choice in ShowDoubleRewards.
        if (!showRate && win && levelType != LevelType.Endless && levelType != LevelType.TimeTrial && LevelManager.instance.curLevel.group > 10 && !showLevelup && !show)
        {
            PlayerData.instance.continuousPassLevelCount++;
            if(PlayerData.instance.continuousPassLevelCount >= 3 && AdManager.instance.curAd.HasVideo(AlneNorAd.PAGE_LEVEL) && !PlayerData.instance.noAds)
            {
                StartCoroutine(ShowDoubleRewards());
            }
            else
            {
                // Otherwise rewards are paid at once; the gold label is left alone when double
                // coin is owned because ShowDoubleCoin drives it.
                PlayerData.instance.gold += totalGold;
                PlayerData.instance.diamond += missionDiamond;
                PlayerData.instance.totalGold += totalGold;
                PlayerData.instance.totalDiamond += missionDiamond;
                if (!PlayerData.instance.haveBuyDoubleCoin)
                {
                    txtTotalGold.text = totalGold + string.Empty;
                }
                txtTotalDiamond.text = (LevelManager.instance.curLevel.cashFirst) + string.Empty;
            }
        }
        else
        {
            // A loss on a mission level above group 10 breaks the pass streak; this branch always
            // pays immediately.
            if (!win && levelType != LevelType.Endless && levelType != LevelType.TimeTrial && LevelManager.instance.curLevel.group > 10)
            {
                PlayerData.instance.continuousPassLevelCount = 0;
            }
            PlayerData.instance.gold += totalGold;
            PlayerData.instance.diamond += missionDiamond;
            PlayerData.instance.totalGold += totalGold;
            PlayerData.instance.totalDiamond += missionDiamond;
            if (!PlayerData.instance.haveBuyDoubleCoin)
            {
                txtTotalGold.text = totalGold + string.Empty;
            }
            txtTotalDiamond.text = (LevelManager.instance.curLevel.cashFirst) + string.Empty;
        }

        // A one-shot event fires on the first result between days 1 and 5, and another on day 0
        // when group 3 is finished; each flag keeps its event from repeating.
        if (datespandays >= 1 && datespandays <= 5)
        {
            if (!PlayerData.instance.trackLevelTwice)
            {
                AdManager.instance.curAd.TrackEvent("dtrf9v");
                PlayerData.instance.trackLevelTwice = true;
            }
        }
        else if (datespandays == 0 && !PlayerData.instance.trackLevelFirst)
        {
            if (LevelManager.instance.curLevel.group == 3)
            {
                AdManager.instance.curAd.TrackEvent("c8ejdo");
                PlayerData.instance.trackLevelFirst = true;
            }
        }
    }

    /// <summary>
    /// Shows the top banner and sets enterGarage before loading the garage scene.
    /// </summary>
    public void OpenGarage()
    {
        AdManager.instance.curAd.ShowBanner(AlneNorAd.TOP, AlneNorAd.PAGE_MAIN);
        PlayerData.instance.enterGarage = true;
        SceneManager.LoadScene("StartGarage");
    }

    /// <summary>
    /// Runs 3 s after Show, reads the level at that moment, and pays that level's gold and diamond
    /// reward when a config exists.
    /// </summary>
    IEnumerator ShowLevelUPPanel()
    {
        yield return new WaitForSeconds(3f);
        PlayerExpInfo info = PlayerExpManager.instance.GetPlayerExpInfoWithLevel(PlayerExpManager.instance.GetPlayerLever());
        if(info != null)
        {
			HUD.instance.ControlBGisActive(true);
			levelupPanel.MoveIn(0.1f);
            txtLevelupGold.text = info.gold + string.Empty;
            txtLevelupDiamond.text = info.diamond + string.Empty;
            txtLevelupLevel.text = Language.instance.GetText(71) + "  " + PlayerExpManager.instance.GetPlayerLever() + " !";
            PlayerData.instance.gold += info.gold;
            PlayerData.instance.diamond += info.diamond;
            PlayerData.instance.totalGold += info.gold;
            PlayerData.instance.totalDiamond += info.diamond;
        }
    }

    /// <summary>
    /// After closing the panel, a vehicle tied to the player's experience that is not yet owned is
    /// shown in sale mode.
    /// </summary>
    public void HideLevelUPPanel()
    {
        HUD.instance.ControlBGisActive(false);
        levelupPanel.MoveOut();
		VehicleCfgInfo freeBikeInfo = VehicleManager.instance.GetVehicleInfoWithPlayerExp();
        if (freeBikeInfo != null && PlayerData.instance.GetBoughtVehicle(freeBikeInfo.id) == null)
        {
            UIManager.instance.bikeWnd.ShowCar(freeBikeInfo.id,true);
        }

    }

    /// <summary>
    /// Called by InvokeRepeating. Alpha falls by deltaTime/10 per call and rises by deltaTime, so
    /// at 60 fps fading out takes about 600 calls and coming back about 60; the image also spins by
    /// deltaTime*100 degrees per call.
    /// </summary>
    public void ShowLight1()
    {

        Image img = blinkLigtht.GetComponent<Image>();
        Color col = img.color;


        if (showcolor)
        {
            col.a = Mathf.Min(1, col.a - Time.deltaTime / 10);
        }
        else
        {
            col.a = Mathf.Max(0, col.a + (Time.deltaTime));
        }

        if (col.a <= 0)
        {
            showcolor = false;
        }
        else if (col.a >= 1)
        {
            showcolor = true;
        }

        img.color = col;
        blinkLigtht.transform.Rotate(Vector3.back * Time.deltaTime * 100);
    }


    /// <summary>
    /// Counts the label from half of totalGold up to totalGold. When half exceeds 1/deltaTime it
    /// moves half*deltaTime per step, finishing in about a second: totalGold 1000 at 60 fps steps
    /// by 8; otherwise it steps by 1, so totalGold 100 takes 50 steps.
    /// </summary>
    IEnumerator ShowDoubleCoin()
    {
        int num = totalGold / 2;
        while (num != totalGold)
        {
            SoundManger.instance.PlayCoinCount(true);
            if ((totalGold / 2) > (1.0f / Time.deltaTime))
            {
                num = (int)Mathf.MoveTowards(num, totalGold, (totalGold / 2) * Time.deltaTime);
            }
            else
            {
                num = (int)Mathf.MoveTowards(num, totalGold, 1);
            }
            txtTotalGold.text = num + string.Empty;

            yield return new WaitForSeconds(Time.deltaTime);
        }
        SoundManger.instance.PlayCoinCount(false);
    }
    /// <summary>
    /// Target of the iTween oncomplete callback, which finds it by name.
    /// </summary>
    void PlayDoubleCoinObjEnd()
    {
        StartCoroutine(ShowDoubleCoin());
    }

    /// <summary>
    /// 2 s after a win, slides moveLight horizontally to the red dot's x position.
    /// </summary>
    IEnumerator ShowLight2()
    {

        yield return new WaitForSeconds(2f);
        moveLight.SetActive(true);
        Vector3 v3 = new Vector3(reddot.transform.position.x, moveLight.transform.position.y, moveLight.transform.position.z);
        iTween.MoveTo(moveLight, iTween.Hash("position", v3, "time", 0.3f, "easetype", iTween.EaseType.easeInSine));
    }



    IEnumerator ShowMissionComplete()
    {
        yield return new WaitForSeconds(1.2f);
        SoundManger.instance.PlaySealSound();
        missionCompleted.ScaleToSmall();
    }
    /// <summary>
    /// Unlike the mission seal, the record seal is activated at once and stamped after 2 s.
    /// </summary>
    IEnumerator ShowNewRecord()
    {
        newRecord.gameObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        SoundManger.instance.PlaySealSound();
        newRecord.ScaleToSmall();
    }

    IEnumerator ShowContentPanel()
    {
        yield return new WaitForSeconds(0.5f);
        contentPanel.SetActive(true);
    }

    /// <summary>
    /// The flag is set when the panel actually opens, 2 s after Show.
    /// </summary>
    IEnumerator ShowFirstOnLevelFailed()
    {
        yield return new WaitForSeconds(2f);
        PlayerData.instance.firstOnLevelFailed = true;
        UIManager.instance.ControlBGisActive(true);
        UIManager.instance.NoviceIapPanel.MoveIn(0.1f);
        IapManager.instance.GAPackage(IapManager.noviceID, "Open", "System");
    }
    IEnumerator ShowSpecilPackage()
    {
        yield return new WaitForSeconds(2f);

        PlayerData.instance.haveSpecailPackage = true;
        PlayerData.instance.showSpecialIapIcon = true;
        PlayerData.instance.totalCancelPayKey = 3;
        PlayerData.instance.totalCancelPayKey = 1;
        PlayerData.instance.specailPackageTime = DateTime.Now.AddDays(1);
        UIManager.instance.ControlBGisActive(true);
        UIManager.instance.SpecialIapPanel.gameObject.SetActive(true);
        UIManager.instance.SpecialIapPanel.ScaleToSmall(0,false,AlphaTweenType.ToOne);
    }

    /// <summary>
    /// Looks the free vehicle up again at display time and opens the try window in Show state.
    /// </summary>
    IEnumerator ShowFreeBike()
    {
        yield return new WaitForSeconds(2f);

        VehicleCfgInfo vehicleInfo = VehicleManager.instance.GetFreeVehicleInfo();
        UIManager.instance.freeBkeWnd.ShowCar(Language.instance.GetText(70), Language.instance.GetText(98), Language.instance.GetText(95), vehicleInfo.id, TryFreeBkeState.Show);
    }

    /// <summary>
    /// Clears showRecommendPackage once the recommended pack is opened.
    /// </summary>
    IEnumerator ShowRecommenIapPanel()
    {
        yield return new WaitForSeconds(2f);
        UIManager.instance.recommendWindow.ShowRecommenIap();
        PlayerData.instance.showRecommendPackage = false;
    }

    /// <summary>
    /// Each guide coroutine waits 2 s, activates its target and slides a pointer onto it over 1 s.
    /// </summary>
    IEnumerator ShowGuideUP()
    {
        yield return new WaitForSeconds(2f);
        guideUpObj.SetActive(true);
        iTween.MoveTo(guideUpMoveObj.gameObject, iTween.Hash("position", guideUpObj.transform.position, "time", 1f));
    }

    /// <summary>
    /// Sets guideToUpAttribute before loading the garage scene.
    /// </summary>
    public void GuideToGarage()
    {
        PlayerData.instance.guideToUpAttribute = true;
        OpenGarage();
    }

    IEnumerator ShowGuideTryagain()
    {
        yield return new WaitForSeconds(2f);
        guideTryObj.SetActive(true);
        iTween.MoveTo(guideTryMoveObj.gameObject, iTween.Hash("position", guideTryMark.gameObject.transform.position, "time", 1f));
    }
    IEnumerator ShowGuideBuycar()
    {
        yield return new WaitForSeconds(2f);
        guideBuyObj.SetActive(true);
        iTween.MoveTo(guideBuyMoveObj.gameObject, iTween.Hash("position", guideBuyObj.transform.position, "time", 1f));
    }
    /// <summary>
    /// Same vehicle lookup as ShowFreeBike, opened in Buy state with different texts.
    /// </summary>
    IEnumerator ShowBuyFreeBike()
    {
        yield return new WaitForSeconds(2f);

        VehicleCfgInfo vehicleInfo = VehicleManager.instance.GetFreeVehicleInfo();
        UIManager.instance.freeBkeWnd.ShowCar(Language.instance.GetText(96), Language.instance.GetText(99), Language.instance.GetText(101),vehicleInfo.id, TryFreeBkeState.Buy);
    }

    IEnumerator ShowRate()
    {
        yield return new WaitForSeconds(2f);
        UIManager.instance.hud.ShowRate(true);
    }

    /// <summary>
    /// Accept plays a rewarded video whose callback pays twice totalGold and missionDiamond;
    /// decline pays the normal amount and resets the pass streak. Nothing is paid until one of
    /// these runs.
    /// </summary>
    IEnumerator ShowDoubleRewards()
    {
        yield return new WaitForSeconds(2f);
        UIManager.instance.DoubleAwardWnd.ShowDoubleRewards(delegate ()
        {
            Umeng.Analytics.Event("PlayVideo", "ADDMONEY");
            AdManager.instance.PlayVideo(AdManager.ADDMONEY_TYPE, delegate (int code)
            {
                {
                    PlayerData.instance.gold += totalGold * 2;
                    PlayerData.instance.diamond += missionDiamond * 2;
                    PlayerData.instance.totalGold += totalGold * 2;
                    PlayerData.instance.totalDiamond += missionDiamond * 2;

                    txtTotalGold.text = (totalGold * 2) + string.Empty;
                    txtTotalDiamond.text = (LevelManager.instance.curLevel.cashFirst * 2)+ string.Empty;
                }
            });
        },delegate ()
        {
            PlayerData.instance.continuousPassLevelCount = 0;
            PlayerData.instance.gold += totalGold;
            PlayerData.instance.diamond += missionDiamond;
            PlayerData.instance.totalGold += totalGold;
            PlayerData.instance.totalDiamond += missionDiamond;

            txtTotalGold.text = totalGold + string.Empty;
            txtTotalDiamond.text = (LevelManager.instance.curLevel.cashFirst) + string.Empty;
        });
    }
}
