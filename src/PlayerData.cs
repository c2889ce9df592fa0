using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;


public class PlayerData
{
    private static PlayerData _instance;
    //Keys
    public static string FIRST_START_TIME_KEY = "firstStartTime";
    public static string LAST_START_TIME_KEY = "lastStartTime";
    public static string SPECAIL_PACKAGE_TIME_KEY = "SpecailPackageTimeKey";
    public static string FREE_COIN_TIME_KEY = "FreeCoinTimeKey";
    public static string FREE_COIN_INTERVAL_TIME_KEY = "FreeCoinIntervalTimeKey";
    public static string TOTAL_FREE_COIN_KEY = "TotalFreeCoin";
    public static string CONTINUE_START_DAY = "continueStartDay";
    public static string USE_VEHICLE_KEY = "UseVehicle";
    public static string USE_GLOVE_KEY = "UseGlove";
    public static string GOLD_KEY = "GoldKey";
    public static string DIAMOND_KEY = "DiamondKey";
    public static string ADD_MOTOR_LIFE_KEY = "AddMotorLifeKey";
    public static string UNLOCK_MOTOR_KEY_KEY = "UnlockMotorKeyKey";
    public static string TOTAL_GOLD_KEY = "TotalGoldKey";
    public static string TOTAL_DIAMOND_KEY = "TotalDiamondKey";
    public static string TOTAL_GAME_PLAYED_KEY = "TotalGamePlayedKey";
    public static string TOTAL_CANCEL_PAY_KEY = "TotalCancelPayKey";
    public static string TOTAL_OPEN_PAY_KEY = "TotalOpenPayKey";
    public static string HAVA_SPECAIL_PACKAGE_KEY = "HaveSpecailPackageKey";
    public static string SHOW_SPECAIL_PACKAGE_KEY = "ShowSpecailPackageKey";
    public static string SHOW_RECOMMEND_PACKAGE_KEY = "ShowRecommendPackageKey";
    public static string TOTAL_CONSUME_KEY = "TotalConsumeKey";
    public static string TOTAL_DISTANCE_KEY = "TotalDistanceKey";
    public static string TOTAL_TIME_KEY = "TotalTimeKey";
    public static string MAX_SPEED_KEY = "MaxSpeedKey";
    public static string TOTAL_OVERTAKE_KEY = "TotalOvertakeKey";
    public static string TOTAL_CRASH_KEY = "TotalCrashKey";
    public static string TOTAL_CONTINUES_KEY = "TotalContinuesKey";
    public static string PLAYER_EXP_KEY = "PlayerExpKey";
    public static string CUR_LEVEL_KEY = "CurLevelKey";
    public static string SHOW_UIDIFF = "ShowUIDiff";
    public static string BEST_DISTANCE_KEY = "BetDistanceKey";
    public static string TIMETRIAL_BEST_DISTANCE_KEY = "TimetrialBetDistanceKey";

    public static string NEW_BIE_KEY = "NewBieKey";
    public static string NEW_BIE_BUY_MOTOR_KEY = "NewBieBuyMotorKey";
    public static string NO_ADS_KEY = "NoAdsKey";

    public static string FIRST_SHOW_SPECIALIAP_KEY = "FirstShowSpecialIapKey";
    public static string SHOW_SPECIALIAP_ICON_KEY = "ShowSpecialIapIconKey";
    public static string CAN_BUY_GOLD_KEY = "CanBuyGoldKey";
    public static string CAN_BUY_GOLD_11_KEY = "CanBuyGold11Key";
    public static string CAN_BUY_GOLD_12_KEY = "CanBuyGold12Key";
    public static string CAN_BUY_DIAMOND_KEY = "CanBuyDiamondKey";
    public static string CAN_BUY_DIAMOND_14_KEY = "CanBuyDiamond14Key";
    public static string CAN_BUY_DIAMOND_15_KEY = "CanBuyDiamond15Key";
    public static string NOVICE_IAP_KEY = "NoviceIapKey";
    public static string GOLD_PACKAGE_Iap_KEY = "GoldPackageIapKey";
    public static string Gold_PACKAGE_TIME_KEY = "GoldPackageTimeKey";


    public static string FIRSTONLEVELFAILEDKEY = "FirstOnLevelFailedKey";
    public static string HAVEBUYDOUBLECOINKEY = "HaveBuyDoubleCoinKey";
    public static string HAVEUPBIKEATTRIBUTE = "HaveUpBikeAttribute";
    public static string GUIDEOVERTAKE = "GuideOverTake";
    public static string FINISH_LEVEL_KEY = "FinishLevelKey";
    public static string CONTINUOUS_PASS_LEVEL_KEY = "ContinuousPassLevelKey";
    public static string RATE_SPAN_PASSDAYS_KEY = "RateSpanPassDaysKey";
    public static string RATE_VERSION_KEY = "RateVersionKey";
    public static string COMBO_WIN_COUNT_KEY = "ComboWinCount";

    public static string FIRST_INTERSTITIAL_KEY = "FirstInterstitial";
    public static string TRACK_LEVEL_FIRST_KEY = "TRACK_LEVEL_KEY";
    public static string TRACK_LEVEL_TWICE_KEY = "TRACK_LEVEL_ONCE_KEY";

    public static string DIAMOND_REVIVE_COUNT_KEY = "DiamondReviveCount";
    public static string REVIVE_COUNT_KEY = "ReviveCount";

    public const string PAYSUCCESS = "Succ_IapID_";
    public const string PAYFAIL = "Fail_IapID_";
    public const string SYSTEMOPENPACKAGE = "System_Open_PackageID_";
    public const string PLAYEROPENPACKAGE = "Player_Open_PackageID_";
    public const string PLAYERCLOSEPACKAGE = "Player_Close_PackageID_";

    public bool guideToUpAttribute = false;
    public int totalLevelFailedCount = 0;
    public int curFailedLevelGroup = 0;
    public bool UseFreeBike = false;
    public bool BuyFreeBike = false;
    public bool enterGame = false;
    public bool startLevel = false;
    public bool isRecommontBuy = false;
    public bool isGoldPackageBuy = false;
    public bool showNovicePacke = false;
    public bool showgoldPackage = false;
    public bool garageIapGetKey = false;
    public bool garageBuyGloveKey = false;
    public int garageBuyGloveId = 0;
    public bool hudIsBuyingDiamond = false;
    public bool enterGarage = false;
    public bool buyBike = false;
    public bool garageBuyNovicePacage = false;
    public GameObject curPreviewMotor = null;
    List<GloveCfgInfo> _boughtGloves = new List<GloveCfgInfo>();
    List<VehicleInfo> _boughtVehicles = new List<VehicleInfo>();
    public GloveCfgInfo BuyGlove(GloveCfgInfo gloveCfg)
    {
        if (GetBoughtGlove(gloveCfg.id) == null)
        {
            _boughtGloves.Add(gloveCfg);
            return gloveCfg;
        }
        return null;
    }
    public GloveCfgInfo GetBoughtGlove(int id)
    {
        for (int i = 0; i < _boughtGloves.Count; i++)
        {
            if (_boughtGloves[i].id == id)
            {
                return _boughtGloves[i];
            }
        }
        return null;
    }


    //Datas
    //--Private datas
    private bool _newBie = true;
    private bool _firstShowSpecialIapKey = true;
    private bool _canBuyGold         = true;
    private bool _canBuyGold11       = true;
    private bool _canBuyGold12       = true;
    private bool _canBuyDiamond      = true;
    private bool _canBuyDiamond14    = true;
    private bool _canBuyDiamond15 = true;
    private bool _noviceIap = true;
    //--Public datas
    private List<int> _unlockLevel = new List<int>();
    public int curUnlockLevelGroup = 1;

    //Methods
    public PlayerData()
    {
    }
    public static PlayerData instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PlayerData();
                _instance.BuyGlove(GloveManager.instance.GetGloveInfo(1));
                _instance.Load();
            }
            return _instance;
        }
    }
    //Other datas
    public VehicleInfo Buy(VehicleCfgInfo vehicleCfg)
    {
        if (GetBoughtVehicle(vehicleCfg.id) == null)
        {
            VehicleInfo vehicle = vehicleCfg.CreateVehicle();

            if (vehicle.id != 1)
            {
                instance.haveUpBikeAttribute = true;
            }

            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic["MotorId"] = vehicle.id + "";
            dic["CurLevel"] = GetLastUnlockLevel() + "";
            Umeng.Analytics.Event("BuyMotor", dic);
            
            _boughtVehicles.Add(vehicle);
            return vehicle;
        }
        return null;
    }
    public VehicleInfo GetBoughtVehicle(int id)
    {
        for (int i = 0; i < _boughtVehicles.Count; i++)
        {
            if (_boughtVehicles[i].id == id)
            {
                return _boughtVehicles[i];
            }
        }
        return null;
    }
    public VehicleInfo curVehicle
    {
        get
        {
            return GetBoughtVehicle(curUseVehicle);
        }
    }
    //--first & last lastPlayDay
    public DateTime firstStartTime
    {
        get
        {
            if (PlayerPrefs.HasKey(FIRST_START_TIME_KEY))
            {
                long temp = long.Parse(PlayerPrefs.GetString(FIRST_START_TIME_KEY));
                return DateTime.FromFileTimeUtc(temp);
            }
            else
            {
                return DateTime.UtcNow;
            }
        }
        set
        {
            if (!PlayerPrefs.HasKey(FIRST_START_TIME_KEY))
            {
                int random = (UnityEngine.Random.Range(0,4)+2) * 12;
                instance.specailPackageTime = System.DateTime.Now.AddHours(random);
                instance.goldPackageTime = System.DateTime.Now;
                instance.freeCoinTime = System.DateTime.Now.AddHours(-24);
                instance.freeCoinIntervalTime = System.DateTime.Now;
                PlayerPrefs.SetString(FIRST_START_TIME_KEY, value.ToFileTimeUtc().ToString());
                PlayerPrefs.SetString(LAST_START_TIME_KEY, value.ToFileTimeUtc().ToString());
            }
        }
    }
    public DateTime lastPlayDay
    {
        get
        {
            if (PlayerPrefs.HasKey(LAST_START_TIME_KEY))
            {
                long temp = long.Parse(PlayerPrefs.GetString(LAST_START_TIME_KEY));
                return DateTime.FromFileTimeUtc(temp);
            }
            else
            {
                return DateTime.UtcNow;
            }
        }
        set
        {
            int daySpan = (value - lastPlayDay).Days;
            if (daySpan > 0)
            {
                PlayerPrefs.SetString(LAST_START_TIME_KEY, value.ToFileTimeUtc().ToString());
            }
        }
    }

    //--Specail Package
    public DateTime specailPackageTime
    {
        get
        {
            if (PlayerPrefs.HasKey(SPECAIL_PACKAGE_TIME_KEY))
            {
                long temp = long.Parse(PlayerPrefs.GetString(SPECAIL_PACKAGE_TIME_KEY));
                return DateTime.FromFileTime(temp);
            }
            else
            {
                return DateTime.Now;
            }
        }
        set
        {
            PlayerPrefs.SetString(SPECAIL_PACKAGE_TIME_KEY, value.ToFileTimeUtc().ToString());
        }
    }



    //--free coin time
    public bool CanGetFReeCoin()
    {
        if (totalFreeCoin < 5)
        {
            DateTime nowTime = System.DateTime.Now;
            if ((nowTime - freeCoinTime).TotalHours >= 24 )
            {
                if ((nowTime - freeCoinIntervalTime).TotalSeconds > 0)
                    return true;
            }
        }
        return false;
    }
    public DateTime freeCoinTime
    {
        get
        {
            if (PlayerPrefs.HasKey(FREE_COIN_TIME_KEY))
            {
                long temp = long.Parse(PlayerPrefs.GetString(FREE_COIN_TIME_KEY));
                return DateTime.FromFileTime(temp);
            }
            else
            {
                return DateTime.Now;
            }
        }
        set
        {
            PlayerPrefs.SetString(FREE_COIN_TIME_KEY, value.ToFileTimeUtc().ToString());
        }
    }
    public DateTime freeCoinIntervalTime
    {
        get
        {
            if (PlayerPrefs.HasKey(FREE_COIN_INTERVAL_TIME_KEY))
            {
                long temp = long.Parse(PlayerPrefs.GetString(FREE_COIN_INTERVAL_TIME_KEY));
                return DateTime.FromFileTime(temp);
            }
            else
            {
                return DateTime.Now;
            }
        }
        set
        {
            PlayerPrefs.SetString(FREE_COIN_INTERVAL_TIME_KEY, value.ToFileTimeUtc().ToString());
        }
    }
    private ObscuredInt _totalFreeCoin;
    public int totalFreeCoin
    {
        get
        {
            _totalFreeCoin = PlayerPrefs.HasKey(TOTAL_FREE_COIN_KEY) ? PlayerPrefs.GetInt(TOTAL_FREE_COIN_KEY) : 0;
            return _totalFreeCoin;
        }
        set
        {
            _totalFreeCoin = value;
            PlayerPrefs.SetInt(TOTAL_FREE_COIN_KEY, _totalFreeCoin);
        }
    }
    //--ContinueDay
    public void CalcContinueStartDay()
    {
        DateTime nowTime = DateTime.UtcNow;
        int daySpan = (nowTime - lastPlayDay).Days;
        if (daySpan > 0)
        {
            lastPlayDay = nowTime;
            if (daySpan == 1)
            {
                continueStartDay++;
                if (continueStartDay > 4)
                {
                    continueStartDay = 4;
                    DailyPrizeManager.instance.DelectDailyKey(5);
                }
            }
            else
            {
                continueStartDay = 0;
                //临时添加:连续登陆断了删除key
                DailyPrizeManager.instance.DelectDailyKey(0);
            }

        }
    }
    public int continueStartDay
    {
        get
        {
            return PlayerPrefs.HasKey(CONTINUE_START_DAY) ? PlayerPrefs.GetInt(CONTINUE_START_DAY) : 0;
        }
        set
        {
            PlayerPrefs.SetInt(CONTINUE_START_DAY, value);
        }
    }

    //--Use vehicle
    private int _curUseVehicle;
    public int curUseVehicle
    {
        get
        {
            return PlayerPrefs.HasKey(USE_VEHICLE_KEY) ? PlayerPrefs.GetInt(USE_VEHICLE_KEY) : 1;
        }
        set
        {
            PlayerPrefs.SetInt(USE_VEHICLE_KEY, value);
        }
    }
    public int curUseGlove
    {
        get
        {
            return PlayerPrefs.HasKey(USE_GLOVE_KEY) ? PlayerPrefs.GetInt(USE_GLOVE_KEY) : 1;
        }
        set
        {
            PlayerPrefs.SetInt(USE_GLOVE_KEY, value);
        }
    }
    //--Gold
    private ObscuredInt _gold;
    public int gold
    {
        get
        {   
            #if UNITY_EDITOR
            _gold = PlayerPrefs.HasKey(GOLD_KEY) ? PlayerPrefs.GetInt(GOLD_KEY) : 1000;
            #else
            _gold = PlayerPrefs.HasKey(GOLD_KEY) ? PlayerPrefs.GetInt(GOLD_KEY) : 1000;
            #endif
            return _gold;
        }
        set
        {   
            _gold = value;
            PlayerPrefs.SetInt(GOLD_KEY, _gold);
            if (onChangeGold != null)
            {
                onChangeGold.Invoke(_gold);
            }
        }
    }
    public Action<int> onChangeGold;
    //--Diamond
    private ObscuredInt _diamond;
    public int diamond
    {
        get
        {
            _diamond = PlayerPrefs.HasKey(DIAMOND_KEY) ? PlayerPrefs.GetInt(DIAMOND_KEY) : 0;
            return _diamond;
        }
        set
        {
            _diamond = value;
            PlayerPrefs.SetInt(DIAMOND_KEY, _diamond);
            if (onChangeDiamond != null)
            {
                onChangeDiamond.Invoke(_diamond);
            }
        }
    }
    public Action<int> onChangeDiamond;

    private ObscuredInt _addMotorLife;
    public int addMotorLife
    {
        get
        {
            _addMotorLife = PlayerPrefs.HasKey(ADD_MOTOR_LIFE_KEY) ? PlayerPrefs.GetInt(ADD_MOTOR_LIFE_KEY) : 0;
            return _addMotorLife;
        }
        set
        {
            _addMotorLife = value;
            PlayerPrefs.SetInt(ADD_MOTOR_LIFE_KEY, _addMotorLife);
        }
    }

    //--unlock motor key
    private ObscuredInt _unlockMotorKey;
    public int unlockMotorKey
    {
        get
        {
            _unlockMotorKey = PlayerPrefs.HasKey(UNLOCK_MOTOR_KEY_KEY) ? PlayerPrefs.GetInt(UNLOCK_MOTOR_KEY_KEY) : 0;
            return _unlockMotorKey;
        }
        set
        {
            _unlockMotorKey = value;
            PlayerPrefs.SetInt(UNLOCK_MOTOR_KEY_KEY, _unlockMotorKey);
        }
    }

    //--total gold
    private ObscuredInt _totalGold;
    public int totalGold
    {
        get
        {
            _totalGold = PlayerPrefs.HasKey(TOTAL_GOLD_KEY) ? PlayerPrefs.GetInt(TOTAL_GOLD_KEY) : 10;
            return _totalGold;
        }
        set
        {
            _totalGold = value;
            PlayerPrefs.SetInt(TOTAL_GOLD_KEY, _totalGold);
        }
    }
    private ObscuredInt _totalDiamond;
    public int totalDiamond
    {
        get
        {
            _totalDiamond = PlayerPrefs.HasKey(TOTAL_DIAMOND_KEY) ? PlayerPrefs.GetInt(TOTAL_DIAMOND_KEY) : 0;
            return _totalDiamond;
        }
        set
        {
            _totalDiamond = value;
            PlayerPrefs.SetInt(TOTAL_DIAMOND_KEY, _totalDiamond);
        }
    }
    private ObscuredInt _totalGamePlayed;
    public int totalGamePlayed
    {
        get
        {
            _totalGamePlayed = PlayerPrefs.HasKey(TOTAL_GAME_PLAYED_KEY) ? PlayerPrefs.GetInt(TOTAL_GAME_PLAYED_KEY) : 0;
            return _totalGamePlayed;
        }
        set
        {
            _totalGamePlayed = value;
            PlayerPrefs.SetInt(TOTAL_GAME_PLAYED_KEY, _totalGamePlayed);
        }
    }
    private ObscuredInt _totalCancelPayKey;
    public int totalCancelPayKey
    {
        get
        {
            _totalCancelPayKey = PlayerPrefs.HasKey(TOTAL_CANCEL_PAY_KEY) ? PlayerPrefs.GetInt(TOTAL_CANCEL_PAY_KEY) : 0;
            return _totalCancelPayKey;
        }
        set
        {
            _totalCancelPayKey = value;
            PlayerPrefs.SetInt(TOTAL_CANCEL_PAY_KEY, _totalCancelPayKey);
        }
    }
    private ObscuredInt _totalOpenPayKey;
    public int totalOpenPayKey
    {
        get
        {
            _totalOpenPayKey = PlayerPrefs.HasKey(TOTAL_OPEN_PAY_KEY) ? PlayerPrefs.GetInt(TOTAL_OPEN_PAY_KEY) : 0;
            return _totalOpenPayKey;
        }
        set
        {
            _totalOpenPayKey = value;
            PlayerPrefs.SetInt(TOTAL_OPEN_PAY_KEY, _totalOpenPayKey);
        }
    }
    private bool _haveSpecailPackage;
    public bool haveSpecailPackage
    {
        get
        {
            return PlayerPrefs.HasKey(HAVA_SPECAIL_PACKAGE_KEY) ? 
                (PlayerPrefs.GetInt(HAVA_SPECAIL_PACKAGE_KEY) == 1)
                : false;
        }
        set
        {
            PlayerPrefs.SetInt(HAVA_SPECAIL_PACKAGE_KEY, value ? 1 : 0);
        }
    }

    private bool _showSpecailPackage;
    public bool showSpecailPackage
    {
        get
        {
            return PlayerPrefs.HasKey(SHOW_SPECAIL_PACKAGE_KEY) ?
                (PlayerPrefs.GetInt(SHOW_SPECAIL_PACKAGE_KEY) == 1) : false;
        }
        set
        {
            PlayerPrefs.SetInt(SHOW_SPECAIL_PACKAGE_KEY, value ? 1 : 0);
        }
    }

    private bool _showRecommendPackage;
    public bool showRecommendPackage
    {
        get
        {
            return PlayerPrefs.HasKey(SHOW_RECOMMEND_PACKAGE_KEY) ?
                (PlayerPrefs.GetInt(SHOW_RECOMMEND_PACKAGE_KEY) == 1) : false;
        }
        set
        {
            PlayerPrefs.SetInt(SHOW_RECOMMEND_PACKAGE_KEY, value ? 1 : 0);
        }
    }

    private ObscuredFloat _totalConsume;
    public float totalConsume
    {
        get
        {
            _totalConsume = PlayerPrefs.HasKey(TOTAL_CONSUME_KEY) ? PlayerPrefs.GetFloat(TOTAL_CONSUME_KEY) : 0;
            return _totalConsume;
        }
        set
        {
            _totalConsume = value;
            PlayerPrefs.SetFloat(TOTAL_CONSUME_KEY, _totalConsume);
        }
    }
    private ObscuredFloat _totalDistance;
    public float totalDistance
    {
        get
        {
            _totalDistance = PlayerPrefs.HasKey(TOTAL_DISTANCE_KEY) ? PlayerPrefs.GetFloat(TOTAL_DISTANCE_KEY) : 0;
            return _totalDistance;
        }
        set
        {
            _totalDistance = value;
            PlayerPrefs.SetFloat(TOTAL_DISTANCE_KEY, _totalDistance);
        }
    }
    private ObscuredInt _totalTime;
    public int totalTime
    {
        get
        {
            _totalTime = PlayerPrefs.HasKey(TOTAL_TIME_KEY) ? PlayerPrefs.GetInt(TOTAL_TIME_KEY) : 0;
            return _totalTime;
        }
        set
        {
            _totalTime = value;
            PlayerPrefs.SetInt(TOTAL_TIME_KEY, _totalTime);
        }
    }
    private ObscuredInt _maxSpeed;
    public int maxSpeed
    {
        get
        {
            _maxSpeed = PlayerPrefs.HasKey(MAX_SPEED_KEY) ? PlayerPrefs.GetInt(MAX_SPEED_KEY) : 0;
            return _maxSpeed;
        }
        set
        {
            _maxSpeed = value;
            PlayerPrefs.SetInt(MAX_SPEED_KEY, _maxSpeed);
        }
    }
    private ObscuredInt _totalOvertake;
    public int totalOvertake
    {
        get
        {
            _totalOvertake = PlayerPrefs.HasKey(TOTAL_OVERTAKE_KEY) ? PlayerPrefs.GetInt(TOTAL_OVERTAKE_KEY) : 0;
            return _totalOvertake;
        }
        set
        {
            _totalOvertake = value;
            PlayerPrefs.SetInt(TOTAL_OVERTAKE_KEY, _totalOvertake);
        }
    }
    ObscuredInt _totalCrash;
    public int totalCrash
    {
        get
        {
            _totalCrash = PlayerPrefs.HasKey(TOTAL_CRASH_KEY) ? PlayerPrefs.GetInt(TOTAL_CRASH_KEY) : 0;
            return _totalCrash;
        }
        set
        {
            _totalCrash = value;
            PlayerPrefs.SetInt(TOTAL_CRASH_KEY, _totalCrash);
        }
    }
    ObscuredInt _totalContinues;
    public int totalContinues
    {
        get
        {
            _totalContinues = PlayerPrefs.HasKey(TOTAL_CONTINUES_KEY) ? PlayerPrefs.GetInt(TOTAL_CONTINUES_KEY) : 0;
            return _totalContinues;
        }
        set
        {
            _totalContinues = value;
            PlayerPrefs.SetInt(TOTAL_CONTINUES_KEY, _totalContinues);
        }
    }
    ObscuredInt _playerExp;
    public int playerExp
    {
        get
        {
            _playerExp = PlayerPrefs.HasKey(PLAYER_EXP_KEY) ? PlayerPrefs.GetInt(PLAYER_EXP_KEY) : 0;
            return _playerExp;
        }
        set
        {
            _playerExp = value;
            PlayerPrefs.SetInt(PLAYER_EXP_KEY, _playerExp);
        }
    }
    //--CurLevel
    ObscuredInt _curLevel;
    public int curLevel
    {
        get
        {   
            _curLevel = PlayerPrefs.HasKey(CUR_LEVEL_KEY) ? PlayerPrefs.GetInt(CUR_LEVEL_KEY) : 1;
            return _curLevel;
        }
        set
        {
            _curLevel = value;
            PlayerPrefs.SetInt(CUR_LEVEL_KEY, _curLevel);
            if (onChangeCurLevel != null)
            {
                onChangeCurLevel.Invoke(_curLevel);
            }
        }
    }
    public Action<int> onChangeCurLevel;

    ObscuredBool _showUIdiff;
    public bool showUIdiff
    {
        get
        {
            _showUIdiff = PlayerPrefs.HasKey(SHOW_UIDIFF) ? PlayerPrefs.GetInt(SHOW_UIDIFF) == 1 : true;
            return _showUIdiff;
        }
        set
        {
            _showUIdiff = value;
            PlayerPrefs.SetInt(SHOW_UIDIFF, _showUIdiff ? 1 : 0);
        }
    }
    //--DC TIMETRIALBEST
    ObscuredFloat _bestDistance;
    public float bestDistance
    {
        get
        {
            _bestDistance = PlayerPrefs.HasKey(BEST_DISTANCE_KEY) ? PlayerPrefs.GetFloat(BEST_DISTANCE_KEY) : 0;
            return _bestDistance;
        }
        set
        {
            _bestDistance = value;
            PlayerPrefs.SetFloat(BEST_DISTANCE_KEY, _bestDistance);
        }
    }
    private ObscuredFloat _timetrialBestDistance;
    public float timetrialBestDistance
    {
        get
        {
            _timetrialBestDistance = PlayerPrefs.HasKey(TIMETRIAL_BEST_DISTANCE_KEY) ? PlayerPrefs.GetFloat(TIMETRIAL_BEST_DISTANCE_KEY) : 0;
            return _timetrialBestDistance;
        }
        set
        {
            _timetrialBestDistance = value;
            PlayerPrefs.SetFloat(TIMETRIAL_BEST_DISTANCE_KEY, _timetrialBestDistance);
        }
    }


    public bool newBie
    {
        get
        {
            return PlayerPrefs.HasKey(NEW_BIE_KEY) ? 
                (PlayerPrefs.GetInt(NEW_BIE_KEY) == 1) 
                : true;
        }
        set
        {
			PlayerPrefs.SetInt(NEW_BIE_KEY, value ? 1 : 0);
        }
    }

    private bool _newBieBuyMotor = false;
    public bool newBieBuyMotor
    {
        get
        {
            return PlayerPrefs.HasKey(NEW_BIE_BUY_MOTOR_KEY) ? 
                (PlayerPrefs.GetInt(NEW_BIE_BUY_MOTOR_KEY) == 1) 
                : false;
        }
        set
        {
            PlayerPrefs.SetInt(NEW_BIE_BUY_MOTOR_KEY, value ? 1 : 0);
        }
    }

    private bool _noAds = false;
    public bool noAds
    {
        get
        {
            return PlayerPrefs.HasKey(NO_ADS_KEY) ? 
                (PlayerPrefs.GetInt(NO_ADS_KEY) == 1) 
                : false;
        }
        set
        {
            PlayerPrefs.SetInt(NO_ADS_KEY, value ? 1 : 0);
        }
    }

    public bool firstShowSpecialIapKey
    {
        get
        {

            return PlayerPrefs.HasKey(FIRST_SHOW_SPECIALIAP_KEY) ?
                (PlayerPrefs.GetInt(FIRST_SHOW_SPECIALIAP_KEY) == 1)
                : true;
        }
        set
        {
            PlayerPrefs.SetInt(FIRST_SHOW_SPECIALIAP_KEY, value ? 1 : 0);
        }
    }

    private bool _showSpecialIapIcon = false;
    public bool showSpecialIapIcon
    {
        get
        {
            return PlayerPrefs.HasKey(SHOW_SPECIALIAP_ICON_KEY) ?
                (PlayerPrefs.GetInt(SHOW_SPECIALIAP_ICON_KEY) == 1)
                : false;
        }
        set
        {
            PlayerPrefs.SetInt(SHOW_SPECIALIAP_ICON_KEY, value ? 1 : 0);
        }
    }

    public bool canBuyGold
    {
        get
        {
            return PlayerPrefs.HasKey(CAN_BUY_GOLD_KEY) ? 
                (PlayerPrefs.GetInt(CAN_BUY_GOLD_KEY) == 1) 
                : true;
        }
        set
        {
            PlayerPrefs.SetInt(CAN_BUY_GOLD_KEY, value ? 1 : 0);
        }
    }

    public bool canBuyGold11
    {
        get
        {
            return PlayerPrefs.HasKey(CAN_BUY_GOLD_11_KEY) ?
                (PlayerPrefs.GetInt(CAN_BUY_GOLD_11_KEY) == 1) 
                : true;
        }
        set
        {
            PlayerPrefs.SetInt(CAN_BUY_GOLD_11_KEY, value ? 1 : 0);
        }
    }

    public bool canBuyGold12
    {
        get
        {
            return PlayerPrefs.HasKey(CAN_BUY_GOLD_12_KEY) ?
                (PlayerPrefs.GetInt(CAN_BUY_GOLD_12_KEY) == 1) 
                : true;
        }
        set
        {
            PlayerPrefs.SetInt(CAN_BUY_GOLD_12_KEY, value ? 1 : 0);
        }
    }

    public bool canBuyDiamond
    {
        get
        {
            return PlayerPrefs.HasKey(CAN_BUY_DIAMOND_KEY) ?
                (PlayerPrefs.GetInt(CAN_BUY_DIAMOND_KEY) == 1) 
                : true;
        }
        set
        {
            PlayerPrefs.SetInt(CAN_BUY_DIAMOND_KEY, value ? 1 : 0);
        }
    }
    public bool canBuyDiamond14
    {
        get
        {
            return PlayerPrefs.HasKey(CAN_BUY_DIAMOND_14_KEY) ? (PlayerPrefs.GetInt(CAN_BUY_DIAMOND_14_KEY) == 1) 
                : true;
        }
        set
        {
            PlayerPrefs.SetInt(CAN_BUY_DIAMOND_14_KEY, value ? 1 : 0);
        }
    }
    public bool canBuyDiamond15
    {
        get
        {
            return PlayerPrefs.HasKey(CAN_BUY_DIAMOND_15_KEY) ? (PlayerPrefs.GetInt(CAN_BUY_DIAMOND_15_KEY) == 1)
                : true;
        }
        set
        {
            PlayerPrefs.SetInt(CAN_BUY_DIAMOND_15_KEY, value ? 1 : 0);
        }
    }

    public bool noviceIap
    {
        get
        {
            return PlayerPrefs.HasKey(NOVICE_IAP_KEY) ? 
               (PlayerPrefs.GetInt(NOVICE_IAP_KEY) == 1)
               : true;
        }
        set
        {
            PlayerPrefs.SetInt(NOVICE_IAP_KEY, value ? 1 : 0);
        }
    }

    private bool _goldPackageIap = false;
    public bool goldPackageIap
    {
        get
        {
            return PlayerPrefs.HasKey(GOLD_PACKAGE_Iap_KEY) ?
                (PlayerPrefs.GetInt(GOLD_PACKAGE_Iap_KEY) == 1)
                : false;
        }
        set
        {
            PlayerPrefs.SetInt(GOLD_PACKAGE_Iap_KEY, value ? 1 : 0);
        }
    }
    //--Gold Package
    public DateTime goldPackageTime
    {
        get
        {
            if (PlayerPrefs.HasKey(Gold_PACKAGE_TIME_KEY))
            {
                long temp = long.Parse(PlayerPrefs.GetString(Gold_PACKAGE_TIME_KEY));
                return DateTime.FromFileTime(temp);
            }
            else
            {
                return DateTime.Now;
            }
        }
        set
        {
            PlayerPrefs.SetString(Gold_PACKAGE_TIME_KEY, value.ToFileTimeUtc().ToString());
        }
    }


    bool _firstOnLevelFailed = false;
    public bool firstOnLevelFailed
    {
        get
        {
            return PlayerPrefs.HasKey(FIRSTONLEVELFAILEDKEY) ? (PlayerPrefs.GetInt(FIRSTONLEVELFAILEDKEY) == 1) : false;
        }
        set
        {
            PlayerPrefs.SetInt(FIRSTONLEVELFAILEDKEY, value ? 1 : 0);
        }
    }

    bool _haveBuyDoubleCoin = false;
    public bool haveBuyDoubleCoin
    {
        get
        {
            return PlayerPrefs.HasKey(HAVEBUYDOUBLECOINKEY) ? (PlayerPrefs.GetInt(HAVEBUYDOUBLECOINKEY) == 1) : false;
        }
        set
        {
            PlayerPrefs.SetInt(HAVEBUYDOUBLECOINKEY, value ? 1 : 0);
        }
    }

    bool _haveUpBikeAttribute = false;
    public bool haveUpBikeAttribute
    {
        get
        {
            return PlayerPrefs.HasKey(HAVEUPBIKEATTRIBUTE) ? (PlayerPrefs.GetInt(HAVEUPBIKEATTRIBUTE) == 1) : false;
        }
        set
        {
            PlayerPrefs.SetInt(HAVEUPBIKEATTRIBUTE, value ? 1 : 0);
        }
    }

    bool _guideOverTake = false;
    public bool guideOverTake
    {
        get
        {
            return PlayerPrefs.HasKey(GUIDEOVERTAKE) ? (PlayerPrefs.GetInt(GUIDEOVERTAKE) == 1) : false;
        }
        set
        {
            PlayerPrefs.SetInt(GUIDEOVERTAKE, value ? 1 : 0);
        }
    }

    public int rateFinishLevelCount
    {
        get
        {
            return PlayerPrefs.HasKey(FINISH_LEVEL_KEY) ? PlayerPrefs.GetInt(FINISH_LEVEL_KEY) : 0;
        }
        set
        {
            PlayerPrefs.SetInt(FINISH_LEVEL_KEY, value);
        }
    }
    public int continuousPassLevelCount
    {
        get
        {
            return PlayerPrefs.HasKey(CONTINUOUS_PASS_LEVEL_KEY) ? PlayerPrefs.GetInt(CONTINUOUS_PASS_LEVEL_KEY) : 0;
        }
        set
        {
            PlayerPrefs.SetInt(CONTINUOUS_PASS_LEVEL_KEY, value);
        }
    }

    public int rateSpanPassDays
    {
        get
        {
            
            return PlayerPrefs.HasKey(RATE_SPAN_PASSDAYS_KEY) ? PlayerPrefs.GetInt(RATE_SPAN_PASSDAYS_KEY) : 0;
        }
        set
        {
            PlayerPrefs.SetInt(RATE_SPAN_PASSDAYS_KEY, value);
        }
    }

    public string rateVersion
    {
        get
        {
            return PlayerPrefs.HasKey(RATE_VERSION_KEY) ? PlayerPrefs.GetString(RATE_VERSION_KEY) : "0";
        }
        set
        {
            PlayerPrefs.SetString(RATE_VERSION_KEY, value);
        }
    }

    public int comboWinCount
    {
        get
        {
            return PlayerPrefs.HasKey(COMBO_WIN_COUNT_KEY) ? PlayerPrefs.GetInt(COMBO_WIN_COUNT_KEY) : 0;
        }
        set
        {
            PlayerPrefs.SetInt(COMBO_WIN_COUNT_KEY, value);
        }
    }

    public bool firstInterst
    {
        get
        {
            return PlayerPrefs.HasKey(FIRST_INTERSTITIAL_KEY) ? true : false;
        }
        set
        {
            PlayerPrefs.SetInt(FIRST_INTERSTITIAL_KEY, 1);
        }
    }
    public bool trackLevelFirst
    {
        get
        {
            return PlayerPrefs.HasKey(TRACK_LEVEL_FIRST_KEY) ? true : false;
        }
        set
        {
            PlayerPrefs.SetInt(TRACK_LEVEL_FIRST_KEY, 1);
        }
    }
    public bool trackLevelTwice
    {
        get
        {
            return PlayerPrefs.HasKey(TRACK_LEVEL_TWICE_KEY) ? true : false;
        }
        set
        {
            PlayerPrefs.SetInt(TRACK_LEVEL_TWICE_KEY, 1);
        }
    }

    public int diamodReviveCount { get; set; }
    public int reviveCount { get; set; }

    //--Level
    public void UnlockLevel(int groupId)
    {
        if (_unlockLevel.Contains(groupId))
        {
            return;
        }
        _unlockLevel.Add(groupId);
        Save();
    }
    public bool IsUnlock(int groupId)
    {
        return _unlockLevel.Contains(groupId);
    }
    public int GetLastUnlockLevel()
    {
        int lastUnlockLevel = 1;
        foreach (int level in _unlockLevel)
        {
            if (level > lastUnlockLevel)
            {
                lastUnlockLevel = level;
            }
        }
        return lastUnlockLevel;
    }


    public int ADDPaySuccessCountWithIapID(int iapID)
    {
        string key = PAYSUCCESS + iapID;
        if (PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + 1);
        }
        else
        {
            PlayerPrefs.SetInt(key , 1);
        }
        return PlayerPrefs.GetInt(key);
    }
    public int ADDPayFailedCountWithIapID(int iapID)
    {
        string key = PAYFAIL + iapID;
        if (PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + 1);
        }
        else
        {
            PlayerPrefs.SetInt(key, 1);
        }
        return PlayerPrefs.GetInt(key);
    }
    public int ADDSystemOpenPackageCountWithID(int iapID)
    {
        string key = SYSTEMOPENPACKAGE + iapID;
        if (PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + 1);
        }
        else
        {
            PlayerPrefs.SetInt(key, 1);
        }
        return PlayerPrefs.GetInt(key);
    }
    public int ADDPlayerOpenPackageCountWithID(int iapID)
    {
        string key = PLAYEROPENPACKAGE + iapID;
        if (PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + 1);
        }
        else
        {
            PlayerPrefs.SetInt(key, 1);
        }
        return PlayerPrefs.GetInt(key);
    }
    public int ADDPlayerClosePackageCountWithID(int iapID)
    {
        string key = PLAYERCLOSEPACKAGE + iapID;
        if (PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + 1);
        }
        else
        {
            PlayerPrefs.SetInt(key, 1);
        }
        return PlayerPrefs.GetInt(key);
    }

    public void Save()
    {
        string objPath = Application.persistentDataPath + "/save.dat";
        FileStream fs = new FileStream(objPath, FileMode.OpenOrCreate);
        BinaryWriter bw = new BinaryWriter(fs);
        bw.Write(_unlockLevel.Count);
        for (int i = 0; i < _unlockLevel.Count; i++)
        {
            curUnlockLevelGroup = _unlockLevel[i];
            bw.Write(_unlockLevel[i]);
        }
        bw.Write(_boughtVehicles.Count);
        for (int i = 0; i < _boughtVehicles.Count; i++)
        {
            _boughtVehicles[i].Save(bw);
        }
        bw.Write(_boughtGloves.Count);
        for (int i = 0; i < _boughtGloves.Count; i++)
        {
            bw.Write(_boughtGloves[i].id);
        }
        fs.Flush();
        fs.Close();
    }

    public void Load()
    {
        string path = Application.persistentDataPath + "/save.dat";
        if (File.Exists(path))
        {
            _unlockLevel.Clear();
            _boughtVehicles.Clear();
            _boughtGloves.Clear();
            FileStream fs = new FileStream(path, FileMode.OpenOrCreate);
            BinaryReader br = new BinaryReader(fs);
            int count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                curUnlockLevelGroup = br.ReadInt32();
                _unlockLevel.Add(curUnlockLevelGroup);
            }
            count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                _boughtVehicles.Add(VehicleInfo.Load(br));
            }
            count = br.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                int id = br.ReadInt32();
                _boughtGloves.Add(GloveManager.instance.GetGloveInfo(id));
            }
            fs.Close();
        }
        else
        {
            _unlockLevel.Add(1);
        }
    }
}
