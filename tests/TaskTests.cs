/*
 * Plays each game task end to end through console-host commands (click, wait, drag, key, push)
 * across the loading, map, upgrade, game, shop, settings, achievement and more-games scenes. Each
 * test checks saved values, UI text, popup visibility and the engine's records of outside calls
 * such as Application.Quit, store purchases and ad clicks. Expected errors are read with Printed
 * so they don't fail the check run after each test.
 */
using System.IO;
using System.Linq;
using Rooster;
using UnityEngine;
using Xunit;

/// <summary>One test for each task the game carries out, played through the console host where a player can do it.</summary>
public class TaskTests : GameTest
{
    [Fact]
    public void LoadingAnimatesThenOpensMap()
    {
        Start("Loading");
        UILabel label = Find<LoadingManager>().txtLoading;
        Assert.Equal(D("OB0ACkcDBg=="), label.text);
        // The label text changes after 0.2 s. At 2.1 s in total the Loading scene is still open,
        // and by 2.3 s the map is.
        Do("wait 0.2");
        Assert.Equal(D("OB0ACkcDBkA="), label.text);
        Goes("Loading", "wait 1.9");
        Goes(Constants.WORLD_SCENE, "wait 0.2");
    }

    [Fact]
    public void MapDefaultsLevelsBadgeAndExit()
    {
        // One level is unlocked, level 1 is given 2 stars, and the EquipTesla count is preset to 1
        // before the map starts.
        GameSharedPref.SetMaxLevel();
        GameSharedPref.SetCurrentLevel(1);
        GameSharedPref.SetStar(2);
        PlayerPrefs.SetInt(AchivementManager.EquipTesla, 1);
        Start(Constants.WORLD_SCENE);
        // Starting the map on first run sets 500 coins and the default tower in both lists.
        Assert.Equal(500, Coins);
        Assert.Equal(new[] { Default }, GameSharedPref.GetTowerBuyList());
        Assert.Equal(new[] { Default }, GameSharedPref.GetTowerSelectionList());
        Assert.True(SoundManager.Instance.IsMusicOn && SoundManager.Instance.IsSoundOn && SettingManager.Instance.IsOnDrag && !SettingManager.Instance.VibrateOn());
        GameObject level1 = GameObject.Find("Level1");
        Assert.Equal(D("GBcXC0IyCBoNQzcWAgIVAA=="), level1.GetComponent<UISprite>().spriteName);
        // Two active star children match the 2 stars set on level 1.
        Assert.Equal(2, level1.transform.FindChild(D("BwYAHA==")).Cast<Transform>().Count(s => s.gameObject.activeSelf));
        Assert.Equal(D("GBcXC0IyCBoNQzcFAgYN"), GameObject.Find("Level2").GetComponent<UISprite>().spriteName);
        // Only levels 1 and 2 are on the map, so Level3 is not found.
        Assert.Null(GameObject.Find("Level3"));
        Do("click BtnExit", "wait 0.5");
        Assert.Equal(D("NQAETlcCFE4bWxoQTgIMGxVOSQwMC1c="), PopupConfirm.Instance.txtMessage.text);
        // No hides the popup without quitting. Escape opens it again, and only Yes records
        // Application.Quit.
        Do("click ConfirmNo", "wait 0.5");
        Assert.False(Shown(PopupConfirm.Instance) || Engine.Records.Contains("Application.Quit"));
        Do("key escape", "wait 0.5");
        Assert.True(Shown(PopupConfirm.Instance));
        Do("click ConfirmYes");
        Assert.Contains("Application.Quit", Engine.Records);
        UIMapManager map = Find<UIMapManager>();
        // With the EquipTesla count preset to 1, the notice badge is active and reads "1".
        Assert.True(map.noticeObj.activeSelf);
        Assert.Equal("1", map.txtNotification.text);
    }

    [Fact]
    public void LevelAndModeLeadToSelection()
    {
        Start(Constants.WORLD_SCENE);
        // A mode button clicked before its panel shows prints an error, and Printed takes it off
        // the output.
        Assert.Equal("error: ModeCasual is not shown\n", Printed("click ModeCasual"));
        Do("click Level1", "wait 0.5");
        Assert.Equal(-280f, Find<PanelGameMode>().gridGameMode.transform.localPosition.y, 2);
        Goes(Constants.UPGRADE_SCENE, "click ModeTough");
        // ModeTough stores mode 2 for level 1.
        Assert.Equal((1, 2), (GameSharedPref.GetCurrentLevel(), GameSharedPref.GetCurrentMode()));
    }

    [Fact]
    public void BuyEquipWarnUnequipSkipOrShop()
    {
        Choose(1);
        // The first buy takes 300 coins (500 to 200). A second click on the same item prints an
        // error, and the bought tower is equipped as well.
        Do("click 1/ButtonBuy");
        Assert.StartsWith("error:", Printed("click 1/ButtonBuy"));
        Assert.Equal(200, Coins);
        Assert.Equal(new[] { Default, "TowerFrozen" }, GameSharedPref.GetTowerSelectionList());
        // Clicking icon 0 asks for confirmation first. After Yes and the clicks that follow, the
        // selection is back to the default tower alone.
        Do("click 0/Icon", "wait 0.5");
        Assert.Equal(D("IBoAGg46BA8YQQZVBxRUFxAbRx0RCwwOCRkcAhUWGEA="), PopupConfirm.Instance.txtMessage.text);
        Do("click ConfirmYes", "click TowerFrozen", "wait 0.5", "click " + Default, "wait 0.5");
        Assert.Equal(new[] { Default }, GameSharedPref.GetTowerSelectionList());
        Do("click BtnSkipTutorial");
        Assert.False(GameSharedPref.IsTutorial() || Find<SelectionManager>().tutorial.activeSelf);
        // The item costs more than the 200 coins left, so the shop opens and no coins change.
        Goes(Constants.SHOP_SCENE, "click 2/ButtonBuy");
        Assert.Equal(200, Coins);
    }

    [Fact]
    public void UpgradeBoughtSavedAndUsedInPlay()
    {
        Choose(1);
        Assert.Single(Find<UpgradesManager>().gridTower.transform.Cast<Transform>());
        // The upgrade costs 100 (500 to 400) and is saved at once as upgrade 1, attack 4.8,
        // time_attack 0.5.
        Do("click BtnUpgrade");
        Assert.Equal((400, "400$"), (Coins, Find<SelectionManager>().txtMoney.text));
        TowerPref saved = GameSharedPref.GetTowerData().tower_power.Single(p => p.name == Default);
        Assert.Equal((1, 4.8f, 0.5f), (saved.number_upgrade, saved.attack, saved.time_attack));
        // Holding the machine-gun item shows the range circle at scale 4. Releasing it and
        // dragging to slot 1 builds a tower with the upgraded stats.
        Do("click BtnPlay", "click ItemMachineGun OnMouseDown");
        Assert.Equal(2 * 2f, CircleTool.Instance.transform.localScale.x, 2);
        Do("click ItemMachineGun OnMouseUp", "drag 0 1");
        Assert.Equal((4.8f, 0.5f), (Find<TowerAI>().attack, Find<TowerAI>().timeAttack));
    }

    [Fact]
    public void MenuButtonsAndEscape()
    {
        Choose(1);
        Goes(Constants.SHOP_SCENE, "click BtnAddMoney");
        Goes(Constants.UPGRADE_SCENE, "click BtnBack");
        Goes(Constants.WORLD_SCENE, "key escape");
        // Back from the mode panel goes to the map, and Play from it goes to the game.
        Goes(Constants.WORLD_SCENE, "click Level1", "wait 0.5", "click ModeCasual", "click BtnBack");
        Goes(Constants.GAME_SCENE, "click Level1", "wait 0.5", "click ModeCasual", "click BtnPlay");
    }

    [Fact]
    public void WaveLevelBuildShootWinOrLose()
    {
        Play(1);
        GameManager game = GameManager.Instance;
        Do("wait 1");
        // After one second the field countdown reads "4".
        Assert.Equal("4", game.txtFieldRunnerTimer.text);
        Assert.NotNull(Find<HandTutorial>());
        // Three towers are built. This removes the tutorial hand and hides the grid, and slot 2 is
        // marked as taken.
        Do("drag 0 1", "drag 0 2", "drag 0 3");
        Assert.Null(Find<HandTutorial>());
        Assert.False(Grid.activeSelf);
        Assert.Equal("50", game.txtCostGame.text);
        Assert.True(MapUtils.GetAllSelectAreas()[2].isPut);
        Assert.Equal(Default + D("KxYIHU8PDQsM"), game.panelTower.GetChild(0).GetComponent<tk2dSprite>().CurrentSpriteName);
        Do("wait 5");
        Vector3 enemy = GameObject.FindGameObjectsWithTag(Tags.ENEMY).Single().transform.position;
        Assert.Equal(1.6f, enemy.y, 2);
        Assert.Equal(1.6f, Find<ArrowManager>().transform.position.y, 2);
        // VictoryMap can't be clicked before the level is won, so an error is expected.
        Assert.StartsWith("error:", Printed("click VictoryMap"));
        Do("wait 60");
        // After 60 s the wave is won: points are earned, cash is above 50, the max level becomes 1
        // and level 1 gets 1 to 3 stars.
        Assert.True(game.totalPoint > 0 && int.Parse(game.txtCostGame.text) > 50);
        Assert.True(Shown(PopupVictory.Instance));
        Assert.Equal(1, GameSharedPref.GetMaxLevel());
        Assert.InRange(GameSharedPref.GetStar(1), 1, 3);
        Goes(Constants.WORLD_SCENE, "click VictoryMap");
        Assert.NotNull(GameObject.Find("Level2"));
        // Heroic level 1 played with no towers runs out of lives within 60 s, and only the lose
        // popup shows.
        Goes(Constants.GAME_SCENE, "click Level1", "wait 0.5", "click ModeHeroic", "click BtnPlay", "wait 60");
        Assert.True(ModeWave.Instance.NumberLife <= 0 && Shown(PopupLose.Instance) && !Shown(PopupVictory.Instance));
        Assert.Contains("  PopupLose shown", Printed("show"));
    }

    [Fact]
    public void TimerLevelWinsOrLosesAtZero()
    {
        Play(5);
        ModeTimer timer = ModeTimer.Instance;
        Assert.Null(Find<HandTutorial>());
        // The clock starts at 01:05, so 10 s brings it to 01:00. After 62 s more (72 in total) it
        // has passed zero without a win, and the lose popup shows.
        Assert.Equal("01:05", timer.txtTimer.text);
        Do("wait 10");
        Assert.Equal("01:00", timer.txtTimer.text);
        Do("wait 62");
        Assert.True(Shown(PopupLose.Instance));
        // On the replay, two towers are built and time runs out with a win. The max level becomes
        // 5 (4 from Choose plus this win), with 3 stars.
        Goes(Constants.GAME_SCENE, "click LoseReplay", "drag 0 1", "drag 0 2", "wait 72");
        Assert.True(Shown(PopupVictory.Instance));
        Assert.Equal((5, 3), (GameSharedPref.GetMaxLevel(), GameSharedPref.GetStar(5)));
    }

    [Fact]
    public void AirStrikeChargesThenClearsField()
    {
        Play(16);
        AtomicBomb bomb = AtomicBomb.Instance;
        Do("drag 0 1", "drag 0 2", "drag 0 3");
        Assert.False(bomb.txtFire.activeSelf);
        // Three towers don't show the fire label. After a fourth tower and 10 s the air strike is
        // ready while enemies are still on the field.
        Do("drag 0 4", "wait 10");
        Assert.True(bomb.txtFire.activeSelf);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag(Tags.ENEMY));
        // Within 1.8 s of pressing AirStrike, no enemy is left.
        Do("click AirStrike OnMouseDown", "wait 1.8");
        Assert.Empty(GameObject.FindGameObjectsWithTag(Tags.ENEMY));
    }

    [Fact]
    public void ShopUnpaidFailsPaidAddsCoins()
    {
        Start(Constants.SHOP_SCENE);
        Do("click ShopItem1", "wait 0.5");
        Assert.Equal(D("JAcTDUYMEgtIaAkcAgIQUw=="), PopupConfirm.Instance.txtMessage.text);
        // Starting straight in the shop leaves coins at 0, and the failed purchase doesn't change
        // them.
        Assert.Equal(0, Coins);
        Do("click ConfirmYes");
        // The paid answer is a static flag, so finally puts it back even if the click fails.
        // Otherwise it would reach later tests.
        OnePF.OpenIAB.AnswerPaid = true;
        try
        {
            Do("click ShopItem2");
        }
        finally
        {
            OnePF.OpenIAB.AnswerPaid = false;
        }
        // The paid item adds 3000 coins, updates the label and records the consumed product.
        Assert.Equal(3000, Coins);
        Assert.Equal("3000$", Find<ShopManager>().txtMoney.text);
        Assert.Contains("OpenIAB: consumeProduct coins_2", Engine.Records);
    }

    [Fact]
    public void TowerInfoListsTowersCheapestFirst()
    {
        Start(Constants.WORLD_SCENE);
        Do("click BtnTowerInfo");
        // Tower names are listed in order of buy cost, lowest first.
        Assert.Equal(Prefabs.Towers.OrderBy(t => t.buyCost).Select(t => t.towerName), Object.FindObjectsOfType<TowerInfoItem>().Select(i => i.txtTowerName.text));
        Goes(Constants.WORLD_SCENE, "click BtnBack");
    }

    [Fact]
    public void SettingsSavedAndResetOnlyOutsideGame()
    {
        PlayerPrefs.SetInt(AchivementManager.Robot, 5);
        Start(Constants.WORLD_SCENE);
        GameSharedPref.SetCoin(100);
        // Each click flips one setting: music and sound go off, and the always-on grid and
        // vibration go on. Vibration also records "Vibrate".
        Do("click BtnSetting", "wait 0.5", "click Music", "click Sound", "click GridAlways", "click Vibrate");
        Assert.False(SoundManager.Instance.IsMusicOn || SoundManager.Instance.IsSoundOn);
        Assert.True(SettingManager.Instance.IsAlways && SettingManager.Instance.VibrateOn());
        Assert.Contains("Vibrate", Engine.Records);
        // Resetting from the map brings coins back to 500 and removes the preset Robot count.
        Do("click ResetProgress", "wait 0.5", "click ConfirmYes");
        Assert.Equal(500, Coins);
        Assert.False(PlayerPrefs.HasKey(AchivementManager.Robot));
        Do("click Level1", "wait 0.5", "click ModeCasual", "click BtnPlay");
        // With the always-on grid chosen, the grid is visible when play starts.
        Assert.True(Grid.activeSelf);
        // During play neither the button nor a direct call of the handler opens the reset
        // confirmation.
        Do("click BtnGameSettings", "wait 0.5", "click ResetProgress", "click PopupSettings OnClickResetProgress");
        Assert.False(Shown(PopupConfirm.Instance));
    }

    [Fact]
    public void AchievementsCountedListedClaimedOnce()
    {
        // With 19 victories preset, one win gives 20. Killing enemies also raises the Infantry
        // count.
        PlayerPrefs.SetInt(AchivementManager.GetVictory, 19);
        PlayerPrefs.SetInt(AchivementManager.BuyTowers, 4);
        Play(1);
        Do("drag 0 1", "drag 0 2", "wait 60");
        Assert.Equal(20, PlayerPrefs.GetInt(AchivementManager.GetVictory));
        Assert.True(PlayerPrefs.GetInt(AchivementManager.Infantry) > 0);
        Do("click VictoryMap", "click BtnAchievement");
        int coins = Coins;
        // Clicking the finished achievement twice pays its 2000 coins only once.
        Do("click Achievement32", "click Achievement32");
        Assert.Equal(coins + 2000, Coins);
        Assert.Equal("20/20", GameObject.Find("Achievement32").GetComponent<AchievementItem>().txtProgress.text);
        Assert.Equal("2/2", GameObject.Find("Achievement14").GetComponent<AchievementItem>().txtProgress.text);
    }

    [Fact]
    public void LeaderboardSignInRefusedNothingSent()
    {
        GameSharedPref.SetCurrentLevel(1);
        GameSharedPref.SetStar(3);
        Start(Constants.WORLD_SCENE);
        Do("click BtnLeaderBoard");
        // With sign-in refused, the leaderboard button tries to sign in twice and neither shows a
        // board nor reports a score.
        Assert.Equal(2, Engine.Records.Count(r => r == "Social: Authenticate (not signed in)"));
        Assert.DoesNotContain(Engine.Records, r => r.StartsWith("PlayGames: Show") || r.StartsWith("Social: Report"));
    }

    [Fact]
    public void FacebookInviteAndPushReward()
    {
        Start(Constants.WORLD_SCENE);
        // The invite is recorded, and the push reward adds 1000 coins (500 to 1500) and shows a
        // confirm message.
        Do("click BtnFacebook", "push hello");
        Assert.Contains("RenbeDor: InviteFB", Engine.Records);
        Assert.Equal(1500, Coins);
        Assert.Equal(D("LR0UTlwIAgsBWA0RTg==") + 1000 + D("VBEOB0Ae"), PopupConfirm.Instance.txtMessage.text);
    }

    [Fact]
    public void MoreGamesAndAdSlotFromAdServer()
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        // AdServer serves files from the temporary folder. The returned URL is also used inside
        // the JSON, so the icons and small images are fetched from the same server.
        string url = AdServer.Start(dir);
        try
        {
            // Ad builds one entry from an id: the name is "G" plus the id, and the click URL ends
            // with the id.
            string Ad(string id) => "{\"_id\":\"" + id + "\",\"gameName\":\"G" + id + "\",\"icon\":\"" + url + "i.png\",\"smallImageUrl\":\"" + url + "s.png\",\"url\":\"http://example.invalid/" + id + "\"}";
            File.WriteAllBytes(Path.Combine(dir, "i.png"), new byte[] { 1, 2 });
            File.WriteAllBytes(Path.Combine(dir, "s.png"), new byte[] { 3 });
            File.WriteAllText(Path.Combine(dir, "moregames.json"), "{\"status\":true,\"data\":[" + Ad("a1") + "," + Ad("a2") + "]}");
            Start("MoreGames", url);
            Assert.Equal(new[] { "Ga1", "Ga2" }, Object.FindObjectsOfType<MoreGameItem>().Select(i => i.txtName.text));
            // Each item's texture holds the bytes of i.png, so the icon was downloaded from the
            // server.
            Assert.All(Object.FindObjectsOfType<MoreGameItem>(), i => Assert.Equal(new byte[] { 1, 2 }, ((Texture2D)i.image.mainTexture).bytes));
            Do("click MoreGameItem");
            // Clicking an item reports the click to the ad service and then opens its URL.
            Assert.Equal(new[] { "RoosterAds: PutClickInMoreGame a1", "OpenURL http://example.invalid/a1" }, Engine.Records.TakeLast(2));
            Goes(Constants.WORLD_SCENE, "click BtnBack");
            ItemAd slot = Find<ItemAd>();
            // Back on the map, the ad slot shows the first ad with the bytes of s.png as its
            // image.
            Assert.Equal("a1", slot.gameAd._id);
            Assert.Equal(new byte[] { 3 }, ((Texture2D)slot.GetComponent<UITexture>().mainTexture).bytes);
            // After 12 s the slot has moved on, and a click reports and opens the second ad.
            Do("wait 12", "click AdSlot");
            Assert.Equal(new[] { "RoosterAds: PutClickAd a2", "OpenURL http://example.invalid/a2" }, Engine.Records.TakeLast(2));
        }
        finally
        {
            // The server is stopped and the folder deleted even when an assertion fails.
            AdServer.Stop();
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void SavedListsAndStatsSurviveScenes()
    {
        Choose(1);
        // The bought tower is still in both saved lists after leaving and coming back, and the
        // selection bar shows it as placed.
        Do("click 1/ButtonBuy", "click BtnBack", "click Level1", "wait 0.5", "click ModeCasual");
        string[] towers = { Default, "TowerFrozen" };
        Assert.Equal(towers, GameSharedPref.GetTowerBuyList());
        Assert.Equal(towers, GameSharedPref.GetTowerSelectionList());
        SelectionManager selection = Find<SelectionManager>();
        Assert.Equal(towers, selection.selectionItemList.Where(s => s.HasPut).Select(s => s.towerAI.towerAnim));
        Assert.Equal("200$", selection.txtMoney.text);
        TowerPref[] saved = GameSharedPref.GetTowerData().tower_power;
        // Saved tower data lists every tower in prefab order, with the prefab's timeImpact.
        Assert.Equal(Prefabs.Towers.Select(t => (t.towerAnim, t.timeImpact)), saved.Select(p => (p.name, p.time_impact)));
    }

    [Fact]
    public void EncodeThenDecodeGivesTheTextBack()
    {
        foreach (string text in new[] { "Tower 7 built at slot 3", "Level 12 cleared", "a;b=c&d" })
            Assert.Equal(text, EncryptManager.decode(EncryptManager.encode(text)));
        // Text that isn't valid Base64 makes decode throw FormatException.
        Assert.Throws<System.FormatException>(() => EncryptManager.decode("not base64!"));
    }

    [Fact]
    public void LevelFileAndTowerDataReadAsJson()
    {
        // Tough level 1 reads cost 250, life 8, mode 0 and Map1 from its level file, with waves of
        // 4 and 6 troops in total.
        Play(1, "ModeTough");
        LevelData level = LevellManager.Instance.levelData;
        Assert.Equal((250, 8, 0, "Map1"), (level.cost, level.life, level.mode, level.map_name));
        Assert.Equal(new[] { 4, 6 }, level.waves.Select(w => w.troops.Sum(t => t.number)));
        Assert.Equal("250", GameManager.Instance.txtCostGame.text);
        // Starting play saves stats for all five towers.
        Assert.Equal(5, GameSharedPref.GetTowerData().tower_power.Length);
    }

    [Fact]
    public void TowerTestTurnsGunAndPicksFrame()
    {
        GameObject go = new GameObject("TowerTest");
        tk2dSpriteAnimator anim = go.AddComponent<tk2dSpriteAnimator>();
        TowerTest test = go.AddComponent<TowerTest>();
        test.gun = new GameObject("Gun").transform;
        test.target = new GameObject("Target").transform;
        // The gun's up side turns to the target (z is the target's bearing less 90 degrees); the
        // 36 frames cover 10 degrees each, counting down from 36 at z = 0.
        foreach ((Vector3 at, float z, int frame) in new[] { (new Vector3(1, 0, 0), 270f, 9), (new Vector3(-1, 1.732f, 0), 30f, 33) })
        {
            test.target.position = at;
            // One second of engine time lets the gun turn and the frame update. Target (1,0) has
            // bearing 0, so z = 270 and frame 36 - 27 = 9. Target (-1,1.732) has bearing 120, so z
            // = 30 and frame 36 - 3 = 33.
            Engine.Run(1);
            Assert.Equal((z, frame), ((float)System.Math.Round(test.gun.localEulerAngles.z, 1), anim.CurrentFrame));
        }
    }
}
