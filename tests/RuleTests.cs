using System;
using System.Collections.Generic;
using System.Linq;
using Rooster;
using UnityEngine;
using Xunit;

/// <summary>The rules the game's tasks rest on, called directly on the game's classes.</summary>
public class RuleTests : GameTest
{
    static AchivementManager Achievements()
    {
        AchivementManager manager = SingletonGame<AchivementManager>.Instance;
        // One 0.02 s step runs the manager's startup. After it, a count already stored under a
        // title shows in achieList, as the reset test checks with 20.
        Engine.Step(0.02f);
        return manager;
    }

    static TowerConfig Config(params string[] towers)
    {
        // The object stays inactive while towerList is filled and is activated last, so code that
        // runs on activation already sees the list.
        GameObject go = new GameObject("TowerConfig");
        go.SetActive(false);
        TowerConfig config = go.AddComponent<TowerConfig>();
        config.towerList = towers.Select(n =>
        {
            TowerAI tower = new GameObject(n).AddComponent<TowerAI>();
            tower.towerAnim = n;
            // "CC" gets attack 2, which the extension test expects for a tower that has no saved
            // stats.
            tower.attack = n.Length;
            return tower;
        }).ToList();
        go.SetActive(true);
        return config;
    }

    [Fact]
    public void SelectionAndBoughtListsHoldEachTowerOnce()
    {
        // With nothing saved, the list reads back as one empty entry, not as an empty list.
        Assert.Equal(new[] { "" }, GameSharedPref.GetTowerSelectionList());
        // "A" is added twice to show that a second add of the same tower is ignored in both lists.
        foreach (string tower in new[] { "A", "B", "A" })
        {
            GameSharedPref.SetTowerSelection(tower);
            GameSharedPref.SetTowerBuy(tower);
        }
        Assert.Equal(new[] { "A", "B" }, GameSharedPref.GetTowerSelectionList());
        Assert.Equal(new[] { "A", "B" }, GameSharedPref.GetTowerBuyList());
        Assert.True(GameSharedPref.IsTowerBuy("B") && !GameSharedPref.IsTowerBuy("C"));
        GameSharedPref.RemoveTowerSelection("A");
        GameSharedPref.RemoveTowerSelection("B");
        Assert.Equal(new[] { "" }, GameSharedPref.GetTowerSelectionList());
    }

    [Fact]
    public void CoinsClampLevelsPassInOrderStarsKeepBest()
    {
        GameSharedPref.SetCoin(100);
        // SetCoin adds its argument and clamps at zero: 100 then -250 gives 0, not -150.
        GameSharedPref.SetCoin(-250);
        Assert.Equal(0, Coins);
        GameSharedPref.SetCurrentLevel(2);
        // Passing level 2 while the max level is 0 leaves it at 0, because only the next level in
        // order moves it.
        GameSharedPref.PassLevel();
        Assert.Equal(0, GameSharedPref.GetMaxLevel());
        for (int level = 1; level <= 41; level++)
        {
            GameSharedPref.SetCurrentLevel(level);
            GameSharedPref.PassLevel();
            // Each level is passed twice to show that a repeat pass doesn't count again. After
            // levels 1 to 41 the max stops at 40.
            GameSharedPref.PassLevel();
        }
        Assert.Equal(40, GameSharedPref.GetMaxLevel());
        // Stars are set on the current level, still 41. Of 2, 3 and 1 the best (3) is kept, and
        // level 40 keeps 0.
        foreach (int star in new[] { 2, 3, 1 })
            GameSharedPref.SetStar(star);
        Assert.Equal((3, 0), (GameSharedPref.GetStar(41), GameSharedPref.GetStar(40)));
    }

    [Fact]
    public void ResetGameRestoresFirstRunState()
    {
        GameSharedPref.SetCoin(900);
        GameSharedPref.SetTowerBuy("A");
        GameSharedPref.SetTowerSelection("A");
        GameSharedPref.SetMaxLevel();
        for (int level = 0; level <= 40; level++)
        {
            GameSharedPref.SetCurrentLevel(level);
            GameSharedPref.SetStar(2);
        }
        PlayerPrefs.SetInt(AchivementManager.Robot, 5);
        // The achievement manager is created before the reset, and the reset then removes the
        // preset Robot count.
        Achievements();
        GameSharedPref.ResetGame(false);
        Assert.Equal((500, 0), (Coins, GameSharedPref.GetMaxLevel()));
        Assert.Equal(new[] { Default }, GameSharedPref.GetTowerBuyList());
        Assert.Equal(new[] { Default }, GameSharedPref.GetTowerSelectionList());
        Assert.Equal((0, 0, 0), (GameSharedPref.GetStar(0), GameSharedPref.GetStar(39), GameSharedPref.GetStar(40)));
        Assert.False(PlayerPrefs.HasKey(AchivementManager.Robot));
    }

    [Fact]
    public void TowerStatsSavedOnceExtendedAndUpgradesKept()
    {
        TowerPref first = Config("A", "B").GetTowerPref("A");
        first.attack = 9;
        first.number_upgrade = 1;
        // The test saves once, then builds a new config for the same towers. That config reads
        // attack 9 back, so saved stats win over the tower values.
        TowerConfig.Instance.SaveTower();
        Assert.Equal(9, Config("A", "B").GetTowerPref("A").attack);
        // Adding "CC" appends it to the saved list in order. "A" keeps its saved attack 9 and
        // upgrade 1, and "CC" takes its own attack 2.
        TowerConfig extended = Config("A", "B", "CC");
        Assert.Equal(new[] { "A", "B", "CC" }, GameSharedPref.GetTowerData().tower_power.Select(p => p.name));
        TowerPref kept = extended.GetTowerPref("A");
        Assert.Equal((9f, 1, 2f), (kept.attack, kept.number_upgrade, extended.GetTowerPref("CC").attack));
        Assert.Null(extended.GetTowerPref("D"));
    }

    [Fact]
    public void AchievementTiersOfOneTitleShareOneCount()
    {
        AchivementManager manager = Achievements();
        for (int i = 0; i < 3; i++)
            manager.AddObjectAndCheck(AchivementManager.BuyTowers);
        // All tiers of BuyTowers read from one stored count, which reaches 3. The first tier's
        // count stops at 2.
        Assert.Equal(new[] { 2, 3, 3 }, manager.achieList.Where(a => a.title == AchivementManager.BuyTowers).Select(a => a.currentNumber));
        Assert.Equal(3, PlayerPrefs.GetInt(AchivementManager.BuyTowers));
    }

    [Fact]
    public void WinCountsOnlyAboveCountAndUnknownTitlesDrop()
    {
        AchivementManager manager = Achievements();
        string win = AchivementManager.WinLevelHard;
        // A win adds one only when its level is above the stored count. From 0: level 5 gives 1,
        // levels 1 and 0 give nothing, level 2 gives 2. The unknown title never gets a key.
        foreach (int level in new[] { 5, 1, 0, 2 })
        {
            manager.AddObject("unknown");
            manager.AddObject(win, level);
            manager.CheckAchievement();
        }
        Assert.Equal(2, PlayerPrefs.GetInt(win));
        Assert.False(PlayerPrefs.HasKey("unknown"));
    }

    [Fact]
    public void AchievementResetClearsCountsClaimsAndQueue()
    {
        PlayerPrefs.SetInt(AchivementManager.Robot, 20);
        AchivementManager manager = Achievements();
        Assert.Equal(20, manager.achieList.First(a => a.title == AchivementManager.Robot).currentNumber);
        // Tier 0 is marked claimed and an add is queued before the reset. The CheckAchievement
        // after it finds no queued add, so the count stays cleared.
        manager.SetPassedAchievement(AchivementManager.Robot, 0);
        manager.AddObject(AchivementManager.Robot);
        manager.ResetAchievement();
        manager.CheckAchievement();
        Assert.False(PlayerPrefs.HasKey(AchivementManager.Robot) || manager.IsPassed(AchivementManager.Robot, 0));
        Assert.All(manager.achieList, a => Assert.Equal(0, a.currentNumber));
    }

    [Fact]
    public void ConfirmDropsSecondShowAndForgetsEarlierNo()
    {
        PopupConfirm popup = Make.Confirm(null);
        string ran = "";
        popup.Show("t1", "m1", () => ran += "y1", () => ran += "n1");
        // A second Show while the popup is open is dropped, and the message stays "m1".
        popup.Show("t2", "m2", () => ran += "y2", () => ran += "n2");
        Assert.Equal("m1", popup.txtMessage.text);
        popup.OnClickYes();
        // The third Show gives no No action. OnClickNo then runs nothing, because the "n1" action
        // from the earlier Show is not kept.
        popup.Show("t3", "m3", () => ran += "y3");
        popup.OnClickNo();
        Assert.Equal(("y1", "m3"), (ran, popup.txtMessage.text));
    }

    [Fact]
    public void UpgradeNeedsItsCostAndStopsAtThree()
    {
        Choose(1);
        PanelUpgrade panel = PanelUpgrade.Instance;
        TowerPref pref = TowerConfig.Instance.GetTowerPref(Default);
        // Because SetCoin adds, this brings the coins to exactly 99, which is too few for an
        // upgrade.
        GameSharedPref.SetCoin(99 - Coins);
        panel.OnClickUpgrade();
        Assert.Equal((0, 99), (pref.number_upgrade, Coins));
        GameSharedPref.SetCoin(1000);
        // 99 + 1000 = 1099 coins. Three upgrades bring them to 499, and the fourth click stops at
        // the cap of three.
        for (int i = 0; i < 4; i++)
            panel.OnClickUpgrade();
        Assert.Equal((3, 499), (pref.number_upgrade, Coins));
        Assert.All(panel.stars, s => Assert.True(s.activeSelf));
        Assert.Equal(D("ORMZTnsdBhwJSg1VOggDFxM="), panel.lbDescription.text);
    }

    [Fact]
    public void EquipWarnsOnlyWhenTheBarIsFull()
    {
        foreach (TowerAI tower in Prefabs.Towers)
            GameSharedPref.SetTowerBuy(tower.towerAnim);
        Choose(1);
        // With every tower bought, four icon clicks leave four entries in the selection, and the
        // confirm popup shows the full-bar message.
        Do("click 1/Icon", "click 2/Icon", "click 3/Icon", "click 4/Icon", "wait 0.5");
        Assert.Equal(D("LR0USVwIQQgdQgRVGwkRAxQHXk0SAQVLSAEBEBEAEkA="), PopupConfirm.Instance.txtMessage.text);
        Assert.Equal(4, GameSharedPref.GetTowerSelectionList().Count);
    }

    [Fact]
    public void HttpDataPairsOnlyMatchingKeysAndValues()
    {
        // Key and value arrays of different lengths give an empty result instead of throwing.
        Assert.Empty(HTTPData.CreateData(new[] { "a", "b" }, new[] { "1" }));
        Assert.Empty(HTTPData.CreateData(new[] { "a" }, new[] { "1", "2" }));
        Assert.Equal("?a=1&b=2", HTTPData.GenerateURL(HTTPData.CreateData(new[] { "a", "b" }, new[] { "1", "2" })));
        // GenerateURL always starts with "?", even when there are no pairs.
        Assert.Equal("?", HTTPData.GenerateURL(new Dictionary<string, string>()));
        // A repeated key throws ArgumentException when it is added to the dictionary.
        Assert.Throws<ArgumentException>(() => HTTPData.CreateData(new[] { "a", "a" }, new[] { "1", "2" }));
    }

    [Fact]
    public void JsonRoundTripsTypedDataAndReadsEmptyAsNull()
    {
        TowerData data = new TowerData { tower_power = new[] { new TowerPref { name = "A", attack = 1.5f, number_upgrade = 2 } } };
        TowerPref pref = LevelLoader.ParserDataFromJsonString<TowerData>(LevelLoader.ExportDataString(data)).tower_power.Single();
        Assert.Equal(("A", 1.5f, 2), (pref.name, pref.attack, pref.number_upgrade));
        GameAdData ads = new GameAdData { status = true, data = new[] { new GameAd { _id = "x", url = "u" } } };
        GameAd ad = JsonUtils.ParserDataFromJsonString<GameAdData>(JsonUtils.ExportDataString(ads)).data.Single();
        Assert.Equal(("x", "u"), (ad._id, ad.url));
        // Both JSON readers return null for an empty string, and a missing text file ends in
        // NullReferenceException.
        Assert.Null(LevelLoader.ParserDataFromJsonString<TowerData>(""));
        Assert.Null(JsonUtils.ParserDataFromJsonString<GameAdData>(""));
        Assert.Throws<NullReferenceException>(() => LevelLoader.ParserDataFromTxtFile<LevelData>("missing"));
    }
}
