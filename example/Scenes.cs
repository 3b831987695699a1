/*
 * Builds every scene's hierarchy in code. All maps scene names to builders, and Host.Setup
 * registers those builders with the engine after calling Prefabs.Register, which the builders
 * depend on for their prefab fields. Each builder begins with Common, which gives the scene its
 * GameContext, AchivementManager and a UIRoot holding the confirm popup. The builder then adds its
 * managers and assigns the fields their components read, many of them pointing at prefabs from
 * Prefabs. Most UI objects sit under that UIRoot. ServerUrl is set before any builder runs and is
 * read only when the more-games scene is built.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween.Path;
using PathologicalGames;
using Rooster;
using UnityEngine;

/// <summary>
/// One builder per scene the code loads, making the objects and the field values its inspector
/// would hold. Every scene has its GameContext and its PopupConfirm.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The address HTTPClientMain uses: the ad server, or a closed local port so requests fail fast.
    /// </summary>
    public static string ServerUrl;

    /// <summary>
    /// A new dictionary is built on each call; its keys are the names that Engine.LoadScene
    /// receives, two of them decoded at run time. A duplicate key would make the initializer throw.
    /// </summary>
    public static Dictionary<string, Action> All()
    {
        return new Dictionary<string, Action>
        {
            { "Loading", Loading },
            { Constants.WORLD_SCENE, Map },
            { Constants.UPGRADE_SCENE, Upgrade },
            { Constants.GAME_SCENE, Game },
            { Constants.SHOP_SCENE, Shop },
            { EncryptManager.decode("IB0WC1wkDwgHfQsQAAI="), TowerInfo },
            { EncryptManager.decode("NREJB0sbBAMNQBwmDQIaFw=="), Achievements },
            { "MoreGames", MoreGames },
        };
    }

    /// <summary>
    /// The parts every scene has (game context, achievements, confirm dialog); returns the UI root.
    /// </summary>
    private static Transform Common()
    {
        // These managers sit at the scene root, with no parent.
        Make.Add<GameContext>("GameContext", null);
        Make.Add<AchivementManager>("AchivementManager", null);
        // The UI root must stay parentless and named exactly "UIRoot", because the console host
        // looks for that parentless name when it decides whether a UI object lies on screen.
        Transform ui = Make.Obj("UIRoot", null).transform;
        // The confirm popup starts faded to alpha 0, so clicks on it are refused until it is
        // shown.
        Make.Confirm(ui);
        return ui;
    }

    private static void Loading()
    {
        Transform ui = Common();
        // The loading label is both a child of the UI root and the manager's txtLoading.
        Make.Add<LoadingManager>("LoadingManager", ui).txtLoading = Make.Label("LoadingText", ui, "");
    }

    private static void Map()
    {
        Transform ui = Common();

        // Both lists are copies of the prefab arrays in the same order, so index i of towerList
        // and towerItemList belongs to the same tower.
        TowerConfig config = Make.Add<TowerConfig>("TowerConfig", null);
        config.towerList = new List<TowerAI>(Prefabs.Towers);
        config.towerItemList = new List<TowerItem>(Prefabs.TowerItems);
        // Play Games is active and authenticating here; the game scene builds it with
        // Services(false).
        Services(true);
        Make.Add<OpenIABEventManager>("OpenIABEventManager", null);
        FBManager fb = Make.Add<FBManager>("FBManager", null);
        fb.InitFacebook = true;
        fb.InitGCM = true;
        fb.InitAppsFlyer = true;

        UIMapManager manager = Make.Add<UIMapManager>("UIMapManager", ui);
        manager.gridMap = Make.Add<UIGrid>("GridMap", ui);
        manager.levelItems = new List<UILevelItem>();
        // Forty level buttons are laid out ten to a row, 120 apart: level i sits at x = -500 + 120
        // * ((i - 1) % 10), y = 200 - 120 * ((i - 1) / 10), so Level12 lands at (-380, 80). All
        // start inactive.
        for (int i = 1; i <= 40; i++)
        {
            GameObject item = Make.Obj("Level" + i, manager.gridMap.transform, -500 + 120 * ((i - 1) % 10), 200 - 120 * ((i - 1) / 10));
            item.AddComponent<UISprite>();
            Make.Label(EncryptManager.decode("IAoVIFsAAwsaYg0DCws="), item.transform, "");
            // Each level has a star grid 40 below it holding three "star" sprites. The grid's name
            // and the level label's name are decoded at run time.
            Transform stars = Make.Add<UIGrid>(EncryptManager.decode("BwYAHA=="), item.transform, 0, -40).transform;
            for (int s = 1; s <= 3; s++)
            {
                Make.Sprite("Star" + s, stars, "star");
            }
            manager.levelItems.Add(item.AddComponent<UILevelItem>());
            item.SetActive(false);
        }
        // The achievement notice sits at the top right with its count label as a child, and it
        // starts hidden.
        manager.noticeObj = Make.Sprite("AchievementNotice", ui, "notice", 400, 300).gameObject;
        manager.txtNotification = Make.Label("AchievementCount", manager.noticeObj.transform, "");
        manager.noticeObj.SetActive(false);

        PanelGameMode mode = Make.Add<PanelGameMode>("PanelGameMode", ui);
        // The mode grid sits 500 below its panel; the three buttons use the panel's handler names
        // as they stand.
        mode.gridGameMode = Make.Add<UIGrid>("GridGameMode", mode.transform, 0, -500);
        Make.Button("ModeCasual", mode.gridGameMode.transform, mode.OnClickCasule);
        Make.Button("ModeTough", mode.gridGameMode.transform, mode.OnClickTough);
        Make.Button("ModeHeroic", mode.gridGameMode.transform, mode.OnClickHeroic);

        Make.Button("BtnSetting", ui, manager.OnClickButtonSetting, -500, 300);
        Make.Button("BtnExit", ui, manager.OnClickExit, -600, 300);
        Make.Button("BtnFacebook", ui, manager.OnClickFacebook, 500, -300);
        Make.Button("BtnAchievement", ui, manager.OnClickAchievement, 400, -300);
        Make.Button("BtnTowerInfo", ui, manager.OnClickTowerInfo, 300, -300);
        Make.Button("BtnLeaderBoard", ui, manager.OnClickLeaderBoard, 200, -300);

        // The ad slot is a UITexture with ItemAd beside it, showing ad id 0 in the small format.
        ItemAd ad = Make.Add<UITexture>("AdSlot", ui, -400, -300).gameObject.AddComponent<ItemAd>();
        ad.displayType = DisplayTypeAd.Small;
        ad.idAd = 0;

        // The settings popup goes directly under the UI root and starts faded out.
        Settings(ui);
    }

    /// <summary>
    /// Tower selection, permanent upgrades and the menu, in one scene.
    /// </summary>
    private static void Upgrade()
    {
        Transform ui = Common();

        SelectionManager selection = Make.Add<SelectionManager>("SelectionManager", ui);
        selection.gridTower = Make.Add<UIGrid>("GridTower", ui, -400, 150);
        selection.gridPutTower = Make.Add<UIGrid>("GridPutTower", ui, -400, -150);
        selection.towerPrefap = Prefabs.TowerSelection;
        selection.selectionItemList = new List<SelectionItem>();
        // Four build slots, each with its icon and cost label hidden until a tower is placed in
        // the slot list.
        for (int i = 1; i <= 4; i++)
        {
            SelectionItem slot = Make.Add<SelectionItem>("Slot" + i, selection.gridPutTower.transform);
            slot.iconSprite = Make.Sprite("SlotIcon", slot.transform, "");
            slot.iconSprite.gameObject.SetActive(false);
            slot.txtCost = Make.Label("SlotCost", slot.transform, "", 0, -50);
            slot.txtCost.gameObject.SetActive(false);
            selection.selectionItemList.Add(slot);
        }
        selection.selectParent = Make.Obj("SelectParent", ui).transform;
        selection.txtMoney = Make.Label("Money", ui, "", 500, 300);
        selection.tutorial = Make.Obj("Tutorial", ui);
        Make.Button("BtnSkipTutorial", selection.tutorial.transform, selection.OnClickSkipTutorial);

        UpgradesManager upgrades = Make.Add<UpgradesManager>("UpgradesManager", ui);
        upgrades.gridTower = Make.Add<UIGrid>("GridUpgrade", ui, -400, 0);
        upgrades.towerPrefap = Prefabs.TowerIcon;

        PanelUpgrade panel = Make.Add<PanelUpgrade>("PanelUpgrade", ui, 300, 0);
        panel.avatar = Make.Sprite("UpgradeAvatar", panel.transform, "", 0, 100);
        panel.lbTowerName = Make.Label("UpgradeName", panel.transform, "", 0, 60);
        panel.lbDescription = Make.Label("UpgradeDescription", panel.transform, "", 0, 20);
        panel.lbCost = Make.Label("UpgradeCost", panel.transform, "", 0, -20);
        // The three upgrade stars sit 40 apart, at x = -40, 0 and 40, below the panel's avatar and
        // texts.
        panel.stars = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            panel.stars[i] = Make.Sprite("UpgradeStar" + (i + 1), panel.transform, "star", -40 + 40 * i, -60).gameObject;
        }
        Make.Button("BtnUpgrade", panel.transform, panel.OnClickUpgrade, 0, -100);

        MenuManager menu = Make.Add<MenuManager>("MenuManager", ui);
        Make.Button("BtnPlay", ui, menu.OnClickPlayGame, 500, -300);
        Make.Button("BtnBack", ui, menu.OnClickButtonBackToWorld, -600, 300);
        Make.Button("BtnAddMoney", ui, menu.OnClickAddMoney, 600, 300);
    }

    /// <summary>
    /// The match: cameras, the game root the map loads under, the tower bar, the HUD, both modes,
    /// the air strike, the pool and the end popups.
    /// </summary>
    private static void Game()
    {
        Transform ui = Common();
        // The game scene's Play Games object is inactive and does not authenticate.
        Services(false);

        GameManager game = Make.Add<GameManager>("GameManager", null);
        // Both cameras come from Make.Camera, so they share the position (0, 0, -10) and the 3.2
        // half-height.
        game.cameraGame = Make.Camera("CameraGame");
        game.cameraUI = Make.Camera("CameraUI");
        game.enemies = Prefabs.Enemies;
        // MainGame is the parent that the map is loaded under.
        game.parentMainGame = Make.Obj("MainGame", null).transform;
        // The tower bar sits at y = -2.8. No children are made here, so it starts with no items
        // until the running game adds them.
        game.panelTower = Make.Obj("PanelTower", null, 0, -2.8f).transform;
        Transform hud = Make.Obj("Hud", null, 0, 2.9f).transform;
        game.txtPoint = Make.Text("Point", hud, "0", 4, 0);
        game.txtPoint.gameObject.SetActive(false);
        // The start banner reads "Ready", with its countdown text "5" 0.4 below it as a child.
        game.txtFieldRunner = Make.Text("FieldRunner", hud, "Ready", 0, -1);
        game.txtFieldRunnerTimer = Make.Text("FieldRunnerTimer", game.txtFieldRunner.transform, "5", 0, -0.4f);
        game.txtCostGame = Make.Text("Coins", hud, "", -4, 0);
        game.txtLevel = Make.Text("LevelName", hud, "", 0, 0);

        ModeWave wave = Make.Add<ModeWave>("ModeWave", hud);
        // The wave panel and the timer panel share the spot (2, 0) under the HUD, and each starts
        // hidden along with its texts.
        wave.panelNormal = Make.Obj("PanelNormal", hud, 2, 0);
        wave.panelNormal.SetActive(false);
        wave.txtLife = Make.Text("Life", wave.panelNormal.transform, "");
        wave.txtLife.gameObject.SetActive(false);
        wave.txtWave = Make.Text("Wave", wave.panelNormal.transform, "", 0, -0.3f);
        wave.txtWave.gameObject.SetActive(false);

        ModeTimer timer = Make.Add<ModeTimer>("ModeTimer", hud);
        timer.panelTimer = Make.Obj("PanelTimer", hud, 2, 0);
        timer.panelTimer.SetActive(false);
        timer.txtTimer = Make.Text("Timer", timer.panelTimer.transform, "");
        timer.txtTimer.gameObject.SetActive(false);
        timer.txtNumberKill = Make.Text("Kills", timer.panelTimer.transform, "", 0, -0.3f);
        timer.txtNumberKill.gameObject.SetActive(false);

        // The air strike button sits at the bottom right, holding its bar, power sprite and a
        // hidden "FIRE" text.
        GameObject strike = Make.Obj("AirStrike", null, 5, -2.6f);
        strike.AddComponent<tk2dButton>();
        AtomicBomb bomb = strike.AddComponent<AtomicBomb>();
        bomb.atomicBar = Make.Add<tk2dClippedSprite>("AirStrikeBar", strike.transform);
        bomb.powerSprite = Make.Add<tk2dClippedSprite>("AirStrikePower", strike.transform);
        bomb.txtFire = Make.Text("AirStrikeFire", strike.transform, "FIRE", 0, 0.4f).gameObject;
        bomb.txtFire.SetActive(false);
        bomb.airAtomic = Make.Add<HOPath>("AirStrikePlane", null, -6.5f, 0);
        // The bomber's path crosses the screen along y = 0 through three points, from x = -6.5 to
        // 6.5.
        bomb.airAtomic.Points = new[] { new Vector3(-6.5f, 0, 0), new Vector3(0, 0, 0), new Vector3(6.5f, 0, 0) };
        bomb.atomicAreas = new List<tk2dSpriteAnimator>();
        // The four blast animators sit at x = -3, -1, 1 and 3, alternating y = 0.8 and -0.8, all
        // hidden.
        for (int i = 0; i < 4; i++)
        {
            tk2dSpriteAnimator blast = Make.Add<tk2dSpriteAnimator>("Blast" + (i + 1), null, -3 + 2 * i, i % 2 == 0 ? 0.8f : -0.8f);
            blast.gameObject.SetActive(false);
            bomb.atomicAreas.Add(blast);
        }

        Make.Add<TowerSound>("TowerSound", null);
        Make.Add<tk2dSprite>("RangeCircle", null).gameObject.AddComponent<CircleTool>();
        Make.Add<tk2dSprite>("Hand", null).gameObject.AddComponent<HandTutorial>();

        SpawnPool pool = Make.Add<SpawnPool>("Pool", null);
        // The pool uses PoolUtils.POOL_KEY as its name and gets a copy of Prefabs.Pooled as its
        // prefab list.
        pool.poolName = PoolUtils.POOL_KEY;
        pool.prefabs = new List<Transform>(Prefabs.Pooled);

        UIMainGameManager main = Make.Add<UIMainGameManager>("UIMainGameManager", ui);
        main.root = Make.Obj("GameMenuRoot", ui);
        // The in-game settings popup hangs under GameMenuRoot, which is deactivated right after,
        // so the popup starts hidden twice over.
        PopupSettings settings = Settings(main.root.transform);
        main.root.SetActive(false);
        SettingControlManager control = Make.Add<SettingControlManager>("SettingControl", ui);
        control.group = Make.Obj("ControlGroup", ui, 600, 300);
        control.fade = control.group.AddComponent<TweenAlpha>();
        // The first click delegate activates the menu root; settings.Show is added after it, so
        // Show runs once its parent is active.
        UIButton open = Make.Button("BtnGameSettings", control.group.transform, () => main.root.SetActive(true));
        open.onClick.Add(new EventDelegate(settings.Show));

        TweenAlpha alpha;
        TweenPosition slide;
        // The victory and lose popups reuse the same alpha and slide locals, each copied into its
        // own popup right away.
        PopupVictory victory = Make.Popup("PopupVictory", ui, out alpha, out slide).AddComponent<PopupVictory>();
        victory.tweenAlpha = alpha;
        victory.tweenPosition = slide;
        victory.stars = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // The victory stars sit at x = -60, 0 and 60 and start hidden.
            victory.stars[i] = Make.Sprite("VictoryStar" + (i + 1), slide.transform, "star", -60 + 60 * i, 60).gameObject;
            victory.stars[i].SetActive(false);
        }
        Make.Button("VictoryReplay", slide.transform, victory.OnClickReplay, -80, -80);
        Make.Button("VictoryMap", slide.transform, victory.OnClickMap, 80, -80);

        PopupLose lose = Make.Popup("PopupLose", ui, out alpha, out slide).AddComponent<PopupLose>();
        lose.tweenAlpha = alpha;
        lose.tweenPosition = slide;
        Make.Button("LoseReplay", slide.transform, lose.OnClickReplay, -80, -80);
        Make.Button("LoseMap", slide.transform, lose.OnClickMap, 80, -80);
    }

    private static void Shop()
    {
        Transform ui = Common();

        InAppManager inApp = Make.Add<InAppManager>("InAppManager", null);
        inApp.lincenseKey = "LICENSE_KEY";
        inApp.skuListAndroid = new List<string>();
        ShopManager shop = Make.Add<ShopManager>("ShopManager", ui);
        shop.txtMoney = Make.Label("Money", ui, "", 500, 300);
        // The coins and prices arrays are parallel. Item i gets the SKU "coins_" + (i + 1) and
        // sits at x = -450 + 300 * i, so ShopItem3 is "coins_3" at x = 150, costing 3.99 for 7000
        // coins.
        int[] coins = { 1000, 3000, 7000, 15000 };
        float[] prices = { 0.99f, 1.99f, 3.99f, 7.99f };
        for (int i = 0; i < coins.Length; i++)
        {
            GameObject go = Make.Obj("ShopItem" + (i + 1), ui, -450 + 300 * i, 0);
            // Both shop item labels are named by run-time decoded strings: one sits 60 below the
            // item and one 60 above.
            Make.Label(EncryptManager.decode("IAoVI0EDBBc="), go.transform, "", 0, -60);
            Make.Label(EncryptManager.decode("IAoVLUEeFQ=="), go.transform, "", 0, 60);
            ShopItem item = go.AddComponent<ShopItem>();
            item.sku = "coins_" + (i + 1);
            item.money = prices[i];
            item.cost = coins[i];
            inApp.skuListAndroid.Add(item.sku);
        }
        // The iOS and Windows Phone SKU lists are copies taken after the loop has filled the
        // Android list, so all three hold the same four SKUs.
        inApp.skuListIOS = new List<string>(inApp.skuListAndroid);
        inApp.skuListWP = new List<string>(inApp.skuListAndroid);
        Make.Button("BtnBack", ui, shop.OnClickBackToSelectionScene, -600, 300);
    }

    private static void TowerInfo()
    {
        Transform ui = Common();
        TowerInfoScene scene = Make.Add<TowerInfoScene>("TowerInfoScene", ui);
        scene.towerInfoPref = Prefabs.TowerInfo.gameObject;
        scene.gridMain = Make.Add<UIGrid>("GridMain", ui, -500, 0);
        Make.Button("BtnBack", ui, scene.OnClickExit, -600, 300);
    }

    private static void Achievements()
    {
        Transform ui = Common();
        AchievementScene scene = Make.Add<AchievementScene>("AchievementScene", ui);
        scene.achievementItemPref = Prefabs.AchievementRow.gameObject;
        // The achievement rows fill a grid three per line, in cells 450 by 50, starting from the
        // top left at (-450, 300).
        scene.gridMain = Make.Add<UIGrid>("GridMain", ui, -450, 300);
        scene.gridMain.cellWidth = 450;
        scene.gridMain.cellHeight = 50;
        scene.gridMain.maxPerLine = 3;
        Make.Button("BtnBack", ui, scene.OnClickExit, -600, 300);
    }

    private static void MoreGames()
    {
        Transform ui = Common();
        // This is the only scene that reads ServerUrl.
        Make.Add<HTTPClientMain>("HTTPClientMain", null).url = ServerUrl;
        MoreGameManager manager = Make.Add<MoreGameManager>("MoreGameManager", ui);
        manager.item = Prefabs.MoreGame;
        manager.itemP = Prefabs.MoreGamePortrait;
        manager.grid = Make.Add<UIGrid>("GridMoreGames", ui, -500, 0);
        manager.screenType = ScreenType.Landscape;
        Make.Button("BtnBack", ui, manager.OnClickBack, -600, 300);
    }

    /// <summary>
    /// Play Games with its three leaderboards (stars, level, score).
    /// </summary>
    private static void Services(bool active)
    {
        // Each call makes a new GPSManager at the scene root, with the stars, level and score
        // leaderboards.
        GPSManager gps = Make.Add<GPSManager>("GPSManager", null);
        gps.IsActive = active;
        gps.IsAuthenticate = active;
        gps.LeaderBoards = new List<string> { "LEADERBOARD_STARS", "LEADERBOARD_LEVEL", "LEADERBOARD_SCORE" };
    }

    /// <summary>
    /// The settings popup: music and sound switches, the three grid modes, vibration, progress reset
    /// and close.
    /// </summary>
    private static PopupSettings Settings(Transform parent)
    {
        TweenAlpha alpha;
        TweenPosition slide;
        GameObject root = Make.Popup("PopupSettings", parent, out alpha, out slide);
        PopupSettings settings = root.AddComponent<PopupSettings>();
        settings.tweenAlpha = alpha;
        settings.tweenPosition = slide;
        Transform window = slide.transform;

        // Switch returns the knob's tween; the same knob's transform is also stored as the
        // switch's moving part.
        settings.musicPosition = Switch("Music", window, settings.OnClickMusic, 100);
        settings.cangatMusic = settings.musicPosition.transform;
        settings.soundPosition = Switch("Sound", window, settings.OnClickSound, 50);
        settings.cangatSound = settings.soundPosition.transform;

        settings.gridList = new List<UISprite>();
        settings.textGridList = new List<UILabel>();
        // The names, clicks and buttons are matched by index. Substring(4) drops "Grid", so the
        // labels read "Hide", "Drag" and "Always", under buttons at x = -100, 0 and 100.
        string[] names = { "GridHide", "GridDrag", "GridAlways" };
        EventDelegate.Callback[] clicks = { settings.OnClickHide, settings.OnClickDrag, settings.OnClickAlway };
        for (int i = 0; i < 3; i++)
        {
            UIButton button = Make.Button(names[i], window, clicks[i], -100 + 100 * i, 0);
            settings.gridList.Add(button.gameObject.AddComponent<UISprite>());
            settings.textGridList.Add(Make.Label(names[i] + "Text", button.transform, names[i].Substring(4), 0, -30));
        }

        UIButton vibrate = Make.Button("Vibrate", window, settings.OnClickVibrate, 0, -50);
        settings.buttonVibrate = vibrate.gameObject.AddComponent<UISprite>();
        UIButton reset = Make.Button("ResetProgress", window, settings.OnClickResetProgress, 0, -100);
        // The reset button also gets a UIButtonScale, and its icon sprite is stored as
        // buttonResetProgress.
        reset.gameObject.AddComponent<UIButtonScale>();
        settings.buttonResetProgress = Make.Sprite("ResetProgressIcon", reset.transform, "reset");
        Make.Button("SettingsExit", window, settings.OnClickExit, 200, 150);
        return settings;
    }

    /// <summary>
    /// An on/off switch button whose knob tweens between the on and off positions.
    /// </summary>
    private static TweenPosition Switch(string name, Transform parent, EventDelegate.Callback onClick, float y)
    {
        UIButton button = Make.Button(name, parent, onClick, 0, y);
        // The knob starts at its from position, (-27.69, -3.41), and tweens to (26.8, -3.41) over
        // 0.2 seconds.
        TweenPosition knob = Make.Add<TweenPosition>(name + "Knob", button.transform, -27.69f, -3.41f);
        knob.from = new Vector3(-27.69f, -3.41f, 0);
        knob.to = new Vector3(26.8f, -3.41f, 0);
        knob.duration = 0.2f;
        return knob;
    }
}
