/*
 * Registers prefab factories and scene builders with EngineHost, and builds the Managers object
 * that is kept across loads. BuildMain and BuildLevel each create a SceneBuilder whose array sizes
 * come from the managers. Each one wires the fields and button listeners that the game's scripts
 * read, calls FillAll to give the remaining empty serialized fields placeholders, and then
 * switches off the objects that start hidden. Because Sizes reads VehicleManager.instance and
 * GloveManager.instance, HostGame.Start runs BuildManagers before loading the first scene. Both
 * scene builders share BuildWindows for UIManager's windows.
 */
using System.Collections.Generic;
using PathologicalGames;
using Quabetec;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scenes and prefabs, laid out in code as the scene files would hold them: the main
/// scene (loaded as "Entry", "StartGarage" and "Garage") and the level scene. Art is missing, so
/// sprites, models and sounds stay blank.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These prefab names are also the keys passed to Resources.Load when the scenes are built.
    /// </summary>
    public const string EffectCanvas = "EffectCanvas";
    public const string FloatText = "FloatText";

    /// <summary>The objects kept across loads: the game's managers, GloveManager first.</summary>
    public static GameObject BuildManagers()
    {
        return EngineHost.Build(() =>
        {
            // The empty size table means no array field on the managers gets filled.
            var b = new SceneBuilder(new Dictionary<string, int>());
            GameObject go = SceneBuilder.Node("Managers", null);
            b.Add<GloveManager>(go);
            b.Add<GoldSettlementManager>(go);
            b.Add<VehicleManager>(go);
            b.Add<IapManager>(go);
            b.Add<AdManager>(go);
            b.Add<LevelManager>(go);
            b.Add<PlayerExpManager>(go);
            b.Add<DailyPrizeManager>(go);
            b.Add<MusicManager>(go);
            b.Add<SoundManger>(go);
            b.FillAll();
            // Keeps Managers alive when later scenes load.
            Object.DontDestroyOnLoad(go);
            return go;
        });
    }

    public static void Register()
    {
        EngineHost.RegisterPrefab(EffectCanvas, () => SceneBuilder.Node(EffectCanvas, null));
        EngineHost.RegisterPrefab(FloatText, () =>
        {
            var b = new SceneBuilder(new Dictionary<string, int>());
            UIFloatNumber number = b.Child<UIFloatNumber>(null, FloatText);
            // The cast holds because Node gives every node a RectTransform.
            number.rectTrans = (RectTransform)number.transform;
            number.moveEaseType = iTween.EaseType.linear;
            b.FillAll();
            return number.gameObject;
        });
        foreach (string name in new[] { "tree", "stone", "house" })
        {
            // Each factory captures its own name for the prefab it builds.
            string prefab = name;
            EngineHost.RegisterPrefab(prefab, () => SceneBuilder.Node(prefab, null));
        }
        // The three main-scene names share one builder, so each of them loads the same layout.
        EngineHost.RegisterScene("Entry", BuildMain);
        EngineHost.RegisterScene("StartGarage", BuildMain);
        EngineHost.RegisterScene("Garage", BuildMain);
        EngineHost.RegisterScene(LevelManager.LEVEL_SCENE, BuildLevel);
    }

    static Dictionary<string, int> Sizes()
    {
        // One entry per bike: with five vehicle infos, vehicleSprites and bikeSprites each get
        // five placeholder sprites.
        int bikes = VehicleManager.instance._vehicleInfos.Count;
        return new Dictionary<string, int>
        {
            { "vehicleSprites", bikes }, { "bikeSprites", bikes }, { "gloveSprites", GloveManager.instance._gloveInfos.Count },
            { "selectSprites", 2 }, { "typeHighLight", 3 }, { "attrBars", 3 }, { "upgradeItems", 3 },
            { "PromotionIapSprites", 2 }, { "pointSprites", 2 }, { "imgPoints", 1 },
        };
    }

    /// <summary>
    /// The builders call this after FillAll, because several of the objects it switches off are
    /// placeholders that FillAll creates.
    /// </summary>
    static void Off(params GameObject[] objects)
    {
        foreach (GameObject go in objects)
        {
            go.SetActive(false);
        }
    }

    /// <summary>A panel that UITweener slides in from off screen; it hides itself on its first frame.</summary>
    static UITweener Panel(SceneBuilder b, Transform parent, string name, ScreenOrientation from)
    {
        // The startOutside and startDeactive flags set here are what hide the panel on its first
        // frame.
        UITweener panel = b.Child<UITweener>(parent, name);
        panel.screenOrientation = from;
        panel.startOutside = true;
        panel.startDeactive = true;
        return panel;
    }

    // ---- the windows both scenes hold ----

    static UIManager BuildWindows(SceneBuilder b, Transform canvas)
    {
        // Both scenes get the same UIManager layout under their canvas.
        UIManager ui = b.Child<UIManager>(canvas, "UIManager");
        Transform t = ui.transform;
        ui.backGround = b.Child<UIBackground>(t, "backGround");
        // The settings window starts inactive.
        ui.settingWindow = SceneBuilder.Node("settingWindow", t, false);
        // The settings window's close button hides the window (a call the scene makes on the object).
        b.Child<Button>(ui.settingWindow.transform, "btnCloseSetting").onClick.AddListener(() => ui.settingWindow.SetActive(false));
        ui.NoviceIapPanel = Panel(b, t, "NoviceIapPanel", ScreenOrientation.Top);
        // The novice pack's price and buy button: an IapNode that names its pack.
        IapNode novice = b.Child<IapNode>(ui.NoviceIapPanel.transform, "noviceIapNode");
        // The novice node's specailIap is IapManager.noviceID, which ties its price and buy button
        // to that pack.
        novice.specailIap = IapManager.noviceID;
        novice.buyBtn = b.Child<Button>(novice.transform, "buyBtn_noviceIapNode");
        ui.SpecialIapPanel = b.Child<UIScaler>(t, "SpecialIapPanel", false);
        // UISpeciaIapPanel sits on the same object as the panel's UIScaler, and so starts inactive
        // with it.
        b.Add<UISpeciaIapPanel>(ui.SpecialIapPanel.gameObject);
        ui.ipaWnd = Panel(b, t, "ipaWnd", ScreenOrientation.Bottom);
        ui.freeGoldsWnd = b.Child<UICommonWnd>(t, "freeGoldsWnd", false);
        ui.DoubleAwardWnd = b.Child<UICommonWnd>(t, "DoubleAwardWnd", false);
        ui.PayBackWnd = b.Child<UICommonWnd>(t, "PayBackWnd", false);
        ui.PayBackWnd.txtPaySucss = b.Child<Text>(ui.PayBackWnd.transform, "txtPaySucss");
        // These texts are set here so they read as shown and are not left blank.
        ui.PayBackWnd.txtPaySucss.text = "PAYMENT SUCCESSFUL";
        ui.PayBackWnd.txtPayFail = b.Child<Text>(ui.PayBackWnd.transform, "txtPayFail");
        ui.PayBackWnd.txtPayFail.text = "PAYMENT FAILED";
        ui.BuyCarNeedGoldWnd = b.Child<UICommonWnd>(t, "BuyCarNeedGoldWnd", false);
        // The bike's price shows in the buy-a-bike form only.
        ui.BuyCarNeedGoldWnd.objBuyCar = SceneBuilder.Node("objBuyCar", ui.BuyCarNeedGoldWnd.transform);
        ui.BuyCarNeedGoldWnd.txtBuyCar = b.Child<Text>(ui.BuyCarNeedGoldWnd.objBuyCar.transform, "txtBuyCar");
        ui.commonWnd = b.Child<UICommonWnd>(t, "commonWnd", false);
        ui.exitWnd = b.Child<UICommonWnd>(t, "exitWnd", false);
        ui.bikeWnd = b.Child<UIShowBikeWnd>(t, "bikeWnd", false);
        ui.freeBkeWnd = b.Child<UITryBikeFreeWnd>(t, "freeBkeWnd", false);
        ui.recommendWindow = b.Child<IapRecommend>(t, "recommendWindow", false);
        ui.goldPackageWindow = b.Child<IapGoldPackage>(t, "goldPackageWindow", false);
        // Their close buttons log the close and hide the window.
        Button closeRecommend = b.Child<Button>(ui.recommendWindow.transform, "btnCloseRecommend");
        // Listeners run in the order they were added: OnClose first, then the hide.
        closeRecommend.onClick.AddListener(ui.recommendWindow.OnClose);
        closeRecommend.onClick.AddListener(() => ui.recommendWindow.gameObject.SetActive(false));
        Button closeGoldPackage = b.Child<Button>(ui.goldPackageWindow.transform, "btnCloseGoldPackage");
        closeGoldPackage.onClick.AddListener(ui.goldPackageWindow.OnClose);
        closeGoldPackage.onClick.AddListener(() => ui.goldPackageWindow.gameObject.SetActive(false));
        UILevelDifficlty diff = b.Child<UILevelDifficlty>(t, "levelDiffcultyWindow", false);
        // UIManager keeps the difficulty window's GameObject, not its UILevelDifficlty script.
        ui.levelDiffcultyWindow = diff.gameObject;
        diff.selectToggle = b.Child<Toggle>(diff.transform, "selectToggle");
        // The toggle's new value is ignored; every change calls OnToggleShow.
        diff.selectToggle.onValueChanged.AddListener(on => diff.OnToggleShow());
        return ui;
    }

    // ---- the main scene: entry screen, main menu, garage, shop ----

    static void BuildMain()
    {
        // The array sizes come from the managers, which must already exist.
        var b = new SceneBuilder(Sizes());
        Transform canvas = SceneBuilder.Node("Canvas", null).transform;

        GameObject cameraGo = SceneBuilder.Node("Main Camera", null, new Vector3(0, 3, -10));
        Camera camera = b.Add<Camera>(cameraGo);
        CameraTweener tweener = b.Add<CameraTweener>(cameraGo);
        // normalPosition matches the camera's starting position (0,3,-10); closePosition is
        // nearer, at (0,2,-6).
        tweener.normalPosition = new Vector3(0, 3, -10);
        tweener.closePosition = new Vector3(0, 2, -6);
        GameObject effectCamera = SceneBuilder.Node("EffectCamera", null);
        // The effect camera carries the "EffectCamera" tag and starts with its DeformVignette
        // disabled.
        effectCamera.tag = "EffectCamera";
        b.Add<DeformVignette>(effectCamera).enabled = false;

        // BuildWindows runs first because BuildMainPanel reads ui.backGround and sets
        // ui.mainPanel, and BuildShop needs ui.ipaWnd.
        UIManager ui = BuildWindows(b, canvas);
        MainPanel main = BuildMainPanel(b, canvas, ui);
        GaragePanel garage = BuildGarage(b, canvas);
        BuildShop(b, ui);

        UIController controller = b.Child<UIController>(canvas, "UIController");
        controller.mainCamera = camera;
        controller.tweenCamara = tweener;
        controller.rotationCamera = b.Add<CameraOrbit>(cameraGo);
        controller.mainPanel = main;
        controller.garagePanel = garage.gameObject;
        // The garage's "Hide" clip ends in an event that closes it.
        EngineHost.OnClipEnd(garage.GetComponent<Animator>(), "Hide", controller.BakeToMainFromGarage);
        controller.btnPlay = b.Child<UIMover>(canvas, "btnPlay");
        controller.btnPlay.screenOrientation = ScreenOrientation.Bottom;
        controller.entryTouchPanel = SceneBuilder.Node("entryTouchPanel", canvas);
        controller.lblTouchToStart = b.Child<Text>(controller.entryTouchPanel.transform, "lblTouchToStart");
        controller.lblTouchToStart.text = "TOUCH TO START";
        b.Add<Gradient>(controller.lblTouchToStart.gameObject);
        // A glow behind the title that spreads from nothing (UISpread.Start asks for no fade), with its image's UIImageFade.
        UISpread glow = b.Child<UISpread>(controller.entryTouchPanel.transform, "entryGlow");
        glow.transform.localScale = Vector3.zero;
        b.Add<UIImageFade>(glow.gameObject);

        // FillAll runs after the explicit wiring, so wired fields keep their values and only the
        // rest get placeholders.
        b.FillAll();
        // These objects start switched off. Most are fields that FillAll has just created, so this
        // has to come after it.
        Off(main.commonBackground.gameObject, main.newBieArrow, main.newBieArrow1, main.newBieArrow2, main.tipLevelUp, garage.guideUpAttribute, garage.guideBuyMotor,
            garage.guideChangeGarageType, garage.ignoreEventBg, garage.leveupEffect.gameObject, ui.SpecialIapPanel.gameObject);
        ui.freeBkeWnd.objBuyCloseHit.SetActive(false);
    }

    static MainPanel BuildMainPanel(SceneBuilder b, Transform canvas, UIManager ui)
    {
        // MainPanel gets an Animator of its own, and UIManager is pointed back at the panel.
        MainPanel main = b.Child<MainPanel>(canvas, "MainPanel");
        Transform t = main.transform;
        b.Add<Animator>(main.gameObject);
        ui.mainPanel = main;
        main.backGround = ui.backGround;
        main.topPanel = Panel(b, t, "topPanel", ScreenOrientation.Top);
        main.bottomPanel = Panel(b, t, "bottomPanel", ScreenOrientation.Bottom);
        main.gameModelPanel = Panel(b, t, "gameModelPanel", ScreenOrientation.Right);
        main.levelPanel = Panel(b, t, "levelPanel", ScreenOrientation.Right);
        main.dailyPanel = Panel(b, t, "dailyPanel", ScreenOrientation.Top);
        main.PlayerDetailPanel = Panel(b, t, "PlayerDetailPanel", ScreenOrientation.Left);
        Transform top = main.topPanel.transform;
        main.txtCoin = b.Child<Text>(top, "txtCoin");
        main.txtDiamond = b.Child<Text>(top, "txtDiamond");
        main.txtPlayerLevel = b.Child<Text>(top, "txtPlayerLevel");
        main.expSlider = b.Child<Slider>(top, "expSlider");
        // The gold fly-to point sits at (-300,300) under the top panel.
        main.goldFlyEndObj = SceneBuilder.Node("goldFlyEndObj", top, new Vector3(-300, 300, 0));
        main.iconImg = b.Child<Button>(top, "iconImg").gameObject;
        main.giftBtn = b.Child<Image>(top, "giftBtn").gameObject;
        main.noviceIapObj = b.Child<Animator>(top, "noviceIapObj").gameObject;
        main.spacialIapObj = b.Child<Animator>(top, "spacialIapObj").gameObject;
        main.goldPackageObj = b.Child<Animator>(top, "goldPackageObj").gameObject;
        main.goldPackagetempOjb = SceneBuilder.Node("goldPackagetempOjb", top, new Vector3(200, 0, 0));
        main.txtNoviceTime = b.Child<Text>(top, "txtNoviceTime");
        main.txtSpecialTime = b.Child<Text>(top, "txtSpecialTime");
        main.txtGoldPackageTime = b.Child<Text>(top, "txtGoldPackageTime");
        UIADButton freeCoins = b.Child<UIADButton>(top, "freeCoinsObj");
        freeCoins.button = b.Add<MultiImageButton>(freeCoins.gameObject);
        // The free-coins button's click opens the free-gold window.
        freeCoins.button.onClick.AddListener(main.OpenFreeGolds);
        main.freeCoinsObj = freeCoins.gameObject;
        main.BtnBack = b.Child<MultiImageButton>(t, "BtnBack");
        main.BtnSetting = b.Child<MultiImageButton>(top, "BtnSetting");
        // The settings button plays its click sound first and then opens the window, in listener
        // order.
        UIPlaySound click = b.Add<UIPlaySound>(main.BtnSetting.gameObject);
        click.sound = b.Add<AudioSource>(main.BtnSetting.gameObject);
        main.BtnSetting.onClick.AddListener(click.PlaySound);
        main.BtnSetting.onClick.AddListener(main.OpenSettingWnd);
        main.BtnAdd = b.Child<MultiImageButton>(top, "BtnAdd");
        main.BtnGarage = b.Child<MultiImageButton>(main.bottomPanel.transform, "BtnGarage");
        main.BtnGarage.onClick.AddListener(main.OpenGarage);
        main.challengeGo = b.Child<MultiImageButton>(main.gameModelPanel.transform, "challengeGo").gameObject;
        main.timeTrialGo = b.Child<MultiImageButton>(main.gameModelPanel.transform, "timeTrialGo").gameObject;
        main.moodCLevel = b.Child<TMPro.TextMeshProUGUI>(main.gameModelPanel.transform, "moodCLevel");
        main.moodTBest = b.Child<TMPro.TextMeshProUGUI>(main.gameModelPanel.transform, "moodTBest");
        main.moodEBest = b.Child<TMPro.TextMeshProUGUI>(main.gameModelPanel.transform, "moodEBest");

        SpawnPool pool = b.Child<SpawnPool>(t, "spawnPool");
        // The spawn pool's only prefab is the registered EffectCanvas prefab, loaded by its name.
        pool.prefabs.Add(Resources.Load<GameObject>(EffectCanvas).transform);
        main.spawnPool = pool;

        // Career pages: ten stage tiles a page, a dot a page.
        Transform levels = main.levelPanel.transform;
        // Gives six pages when a group is found for 60 (60/10) and one page otherwise (10/10).
        int pages = (LevelManager.instance.GetLevelFromGroup(60) != null ? 60 : 10) / 10;
        for (int page = 0; page < pages; page++)
        {
            LevelGroup group = b.Child<LevelGroup>(levels, "LevelGroup" + page);
            group.groupIndex = page;
            for (int i = 1; i <= 10; i++)
            {
                // Tile names run on across pages: page 0 holds Level_1 to Level_10 and page 1
                // holds Level_11 to Level_20.
                LevelNode node = b.Child<LevelNode>(group.transform, "Level_" + (page * 10 + i));
                node.btn = b.Add<Button>(node.gameObject);
            }
        }
        UISlider dots = b.Child<UISlider>(levels, "levelSlider");
        dots.type = 1;
        // One inactive dot is set here, so FillAll leaves imgPoints as it is.
        dots.imgPoints = new[] { b.Child<Image>(dots.transform, "point", false) };

        // Daily prizes: one row a prize, in the table's order.
        UIDailyPanel daily = b.Child<UIDailyPanel>(main.dailyPanel.transform, "UIDailyPanel");
        daily.itemsPanel = SceneBuilder.Node("itemsPanel", daily.transform);
        for (int i = 0; i < DailyPrizeManager.instance.dailyPrizeList.Count; i++)
        {
            // Rows are named day1, day2 and so on, one per entry of dailyPrizeList.
            UIDailyItem item = b.Child<UIDailyItem>(daily.itemsPanel.transform, "day" + (i + 1));
            item.btnTake = b.Child<Button>(item.transform, "btnTake" + (i + 1)).gameObject;
            item.btnTake.GetComponent<Button>().onClick.AddListener(item.OnTake);
        }
        return main;
    }

    static GaragePanel BuildGarage(SceneBuilder b, Transform canvas)
    {
        // The garage panel starts inactive.
        GaragePanel garage = b.Child<GaragePanel>(canvas, "GaragePanel", false);
        Transform t = garage.transform;
        b.Add<AnimationTools>(garage.gameObject);
        b.Add<Animator>(garage.gameObject);
        GarageInfos infos = b.Add<GarageInfos>(garage.gameObject);
        garage.bikePanel = SceneBuilder.Node("bikePanel", t);
        ScrollRect scroll = b.Child<ScrollRect>(garage.bikePanel.transform, "bike_Scroll");
        infos.content = SceneBuilder.Node("content", scroll.transform).transform;
        // The bike-node template starts inactive, with its red dot also off.
        infos.nodeTemplate = b.Child<GarageNode>(t, "nodeTemplate", false);
        infos.nodeTemplate.Btn = b.Add<Button>(infos.nodeTemplate.gameObject);
        infos.nodeTemplate.redDot = SceneBuilder.Node("redDot", infos.nodeTemplate.transform, false);
        // The buy button and the prices show only on a locked bike; the guide's price is part of its guide.
        garage.lockPanel = SceneBuilder.Node("lockPanel", t);
        garage.btnBuy = SceneBuilder.Node("btnBuy", garage.lockPanel.transform);
        garage.noviceObj = SceneBuilder.Node("noviceObj", garage.lockPanel.transform);
        garage.txtPrice = b.Child<Text>(garage.noviceObj.transform, "txtPrice");
        garage.txtNoviceTip = b.Child<Text>(garage.lockPanel.transform, "txtNoviceTip");
        garage.guideUpAttribute = SceneBuilder.Node("guideUpAttribute", t);
        garage.txtGuidePrice = b.Child<Text>(garage.guideUpAttribute.transform, "txtGuidePrice");
        garage.levelUpPanel = SceneBuilder.Node("levelUpPanel", t);
        // The arrays are created with length 3 and filled in the loop below, so FillAll sees them
        // as non-empty and leaves them alone.
        garage.upgradeItems = new VehicleUpgradeItem[3];
        garage.attrBars = new UIEnergyBar[3];
        for (int i = 0; i < 3; i++)
        {
            garage.attrBars[i] = b.Child<UIEnergyBar>(t, "attrBar" + i);
            garage.upgradeItems[i] = b.Child<VehicleUpgradeItem>(garage.levelUpPanel.transform, "upgradeItem" + i);
            garage.upgradeItems[i].btnLevelUp = SceneBuilder.Node("btnLevelUp", garage.upgradeItems[i].transform);
            garage.upgradeItems[i].txtConsume = b.Child<Text>(garage.upgradeItems[i].btnLevelUp.transform, "txtConsume");
        }
        garage.leveupEffect = SceneBuilder.Node("leveupEffect", t).transform;
        // The level-up effect holds a ParticleSystem child; BuildMain switches leveupEffect off
        // after FillAll.
        b.Child<ParticleSystem>(garage.leveupEffect, "ParticleSystem");
        return garage;
    }

    /// <summary>The shop window: packs 1 to 10 after a first node, the offers found by name.</summary>
    static void BuildShop(SceneBuilder b, UIManager ui)
    {
        // The shop's IapInfos lives on the ipaWnd panel built by BuildWindows.
        IapInfos shop = b.Add<IapInfos>(ui.ipaWnd.gameObject);
        Transform content = SceneBuilder.Node("IapContent", shop.transform).transform;
        ((RectTransform)content).sizeDelta = new Vector2(2400, 600);
        Transform mid = SceneBuilder.Node("MId_IapInfos", content, new Vector3(0, 0, 0)).transform;
        // The title node is inactive; iapNode1 to iapNode10 follow it under MId_IapInfos.
        b.Child<IapNode>(mid, "iapNodeTitle", false);
        for (int i = 1; i <= 10; i++)
        {
            b.Child<IapNode>(mid, "iapNode" + i);
        }
        SceneBuilder.Node("line", content, new Vector3(300, 0, 0));
        b.Child<IapNode>(content, "Left_Iap").transform.localPosition = new Vector3(-600, 0, 0);
        b.Child<IapNode>(content, "Right_Iap").transform.localPosition = new Vector3(600, 0, 0);
        b.Child<IapNode>(content, "motorkey_Iap").transform.localPosition = new Vector3(900, 0, 0);
        b.Child<IapNode>(content, "motorlife_Iap").transform.localPosition = new Vector3(1200, 0, 0);
        // Passing true includes the inactive title node. Each node gets addKeyID for motorkey_Iap,
        // addLifeId for motorlife_Iap and 0 otherwise, plus a buy button named "buyBtn_" followed
        // by the node's name.
        foreach (IapNode node in shop.GetComponentsInChildren<IapNode>(true))
        {
            node.specailIap = node.name == "motorkey_Iap" ? IapManager.addKeyID : node.name == "motorlife_Iap" ? IapManager.addLifeId : 0;
            node.buyBtn = b.Child<Button>(node.transform, "buyBtn_" + node.name);
        }
    }

    // ---- the level scene: loading screen, HUD and result screen ----

    static void BuildLevel()
    {
        var b = new SceneBuilder(Sizes());
        // Without this entry, FillAll would put a placeholder MainPanel under UIManager in the
        // level scene.
        b.Skip.Add("UIManager.mainPanel");
        Transform canvas = SceneBuilder.Node("Canvas", null).transform;
        UIManager ui = BuildWindows(b, canvas);
        LevelLoding loading = b.Child<LevelLoding>(canvas, "loadingPanel");
        // UIManager holds the loading panel's Transform.
        ui.loadingPanel = loading.transform;
        // A four-frame strip on the loading screen, one frame a quarter of the texture.
        UIAnimation strip = b.Child<UIAnimation>(loading.transform, "loadingStrip");
        strip.image = b.Add<Image>(strip.gameObject);
        strip.offset = new[] { 0f, 0.25f, 0.5f, 0.75f };

        HUD hud = b.Child<HUD>(canvas, "HUD");
        // The rate panel starts inactive; its button calls HUD.OnRate.
        hud.ratePanel = SceneBuilder.Node("ratePanel", hud.transform, false);
        b.Child<Button>(hud.ratePanel.transform, "btnRate").onClick.AddListener(hud.OnRate);
        UISettlement settlement = b.Child<UISettlement>(canvas, "UISettlement");
        // The chained assignment gives the settlement screen and the HUD one shared background.
        settlement.background = hud.backGround = b.Child<UIBackground>(canvas, "settlementBackground");
        settlement.bottomButtons = Panel(b, settlement.transform, "bottomButtons", ScreenOrientation.Bottom);
        settlement.levelupPanel = Panel(b, settlement.transform, "levelupPanel", ScreenOrientation.Top);
        settlement.blinkLigtht = b.Child<Image>(settlement.transform, "blinkLigtht").gameObject;
        Transform levelup = settlement.levelupPanel.transform;
        settlement.txtLevelupGold = b.Child<Text>(levelup, "txtLevelupGold");
        settlement.txtLevelupDiamond = b.Child<Text>(levelup, "txtLevelupDiamond");
        settlement.txtLevelupLevel = b.Child<Text>(levelup, "txtLevelupLevel");
        UIAdapater adapter = b.Child<UIAdapater>(canvas, "UIAdapater");
        adapter.settlement = settlement;
        adapter.hud = hud;

        TreeSpawner trees = b.Child<TreeSpawner>(null, "TreeSpawner");
        // The spawner's prefabs are the empty "tree", "stone" and "house" prefabs registered in
        // Register, loaded by name.
        trees.treePrefab = Resources.Load<GameObject>("tree").transform;
        trees.stonePrefab = Resources.Load<GameObject>("stone").transform;
        trees.housePrefab = Resources.Load<GameObject>("house").transform;
        b.Child<Gesture>(null, "GestureDetection");
        b.Child<UIFloatNumberManager>(canvas, "UIFloatNumberManager");
        b.Child<UIShaker>(canvas, "UIShaker");
        b.Child<UIGraphicsDebug>(canvas, "UIGraphicsDebug");

        // FillAll fills what was not wired above; the Off call after it hides the result screen's
        // parts that FillAll created.
        b.FillAll();
        Off(settlement.contentPanel, settlement.distanceInfoGO, settlement.guideUpObj, settlement.guideTryObj, settlement.guideBuyObj,
            settlement.diamondObj, settlement.totaldiamondObj, settlement.doubleCoinObj, settlement.moveLight, settlement.winCup, settlement.txtFailTip,
            settlement.completeImg.gameObject, settlement.gameoverImg.gameObject, settlement.nextWin.gameObject, settlement.restartFail.gameObject,
            settlement.newRecord.gameObject, settlement.missionCompleted.gameObject, ui.SpecialIapPanel.gameObject);
        // The free-bike window's objBuyCloseHit is switched off in both scenes after filling.
        ui.freeBkeWnd.objBuyCloseHit.SetActive(false);
    }
}
