/*
 * Builds the project's prefabs in code and publishes them in two ways: as static fields that the
 * scene builders read, and as engine resources that are loaded by name. Register must run before
 * any scene builder touches these fields. Within it, explosions are made before bullets, towers
 * before tower bar items, and the HP bar before the map, because each later prefab holds a
 * reference to an earlier one. Every prefab passes through Root and then Finish, so it is built
 * inactive, marked as an asset and then reactivated. Pooled collects the transforms that the game
 * scene hands to its spawn pool.
 */
using System.Collections.Generic;
using Holoville.HOTween.Path;
using Rooster;
using UnityEngine;

/// <summary>
/// The project's prefabs with their inspector values: the map, enemies, towers, tower bar items,
/// bullets, explosions, the HP bar, the floating coin label, the list rows and the ad prefabs.
/// </summary>
public static class Prefabs
{
    /// <summary>
    /// Filled by Register in the order of its array literal; the game scene passes this same array
    /// to GameManager.enemies.
    /// </summary>
    public static Enemy[] Enemies;
    public static TowerAI[] Towers;
    public static TowerItem[] TowerItems;
    /// <summary>
    /// Explosions, bullets, the HP bar and the coin label come first, then every enemy and every
    /// tower; the game scene copies this list into its SpawnPool.
    /// </summary>
    public static List<Transform> Pooled;
    /// <summary>
    /// Row and icon prefabs that the upgrade, tower info, achievements and more-games builders
    /// assign to their managers; none of these are registered as engine resources.
    /// </summary>
    public static TowerSelectionItem TowerSelection;
    public static TowerIcon TowerIcon;
    public static TowerInfoItem TowerInfo;
    public static AchievementItem AchievementRow;
    public static MoreGameItem MoreGame;
    public static MoreGameItem MoreGamePortrait;

    /// <summary>
    /// Makes every prefab anew and registers the ones the code loads by name.
    /// </summary>
    public static void Register()
    {
        // Explosions are made first because each bullet prefab keeps a reference to the explosion
        // it leaves behind; the time is 0.4 for the small one and 0.6 for the big one.
        Transform explosionSmall = MakeExplosion("ExplosionSmall", 0.4f);
        Transform explosionBig = MakeExplosion("ExplosionBig", 0.6f);
        Transform bulletMachine = MakeBullet<BulletMachine>("BulletMachine", 10, explosionSmall);
        Transform bulletMissble = MakeBullet<BulletMissble>("BulletMissble", 15, explosionBig);
        Transform bulletLaser = MakeBullet<BulletLaser>("BulletLaser", 10, explosionBig);

        // Each row passes hp, speed, coin reward, point value and the achievement key the kill
        // counts toward, in MakeEnemy's parameter order. AirPlane is the only Flying enemy.
        Enemies = new[]
        {
            MakeEnemy("SuperTrooper", EnemyType.Walk, EnemySoundType.SuperTrooper, 10, 0.9f, 5, 10, AchivementManager.Infantry),
            MakeEnemy("TheRunner", EnemyType.Walk, EnemySoundType.TheRunner, 8, 1.4f, 6, 15, AchivementManager.Motorcycles),
            MakeEnemy("JammedJeep", EnemyType.Walk, EnemySoundType.JammedJeep, 30, 1.1f, 10, 25, AchivementManager.Jeeps),
            MakeEnemy("SideHacker", EnemyType.Walk, EnemySoundType.SideHacker, 60, 0.7f, 20, 50, AchivementManager.Tanks),
            MakeEnemy("AirPlane", EnemyType.Flying, EnemySoundType.AirPlane, 20, 1.2f, 12, 30, AchivementManager.AirUnits),
        };

        // Arguments after the type and feature are attack, range, timeAttack, timeImpact, cost,
        // buyCost and bullet. Only Frozen has a nonzero timeImpact, so only its upgrades mention a
        // slow. Frozen and Tesla get no bullet. The first tower's buyCost is 0.
        Towers = new[]
        {
            MakeTower(EncryptManager.decode("IB0WC1wgAA0ARwYQ"), "Machine Gun", "Fast shots at one enemy.", TowerType.Machine, TowerFeature.TrueShot, 4, 1.8f, 0.6f, 0, 100, 0, bulletMachine),
            MakeTower("TowerFrozen", "Frozen", "Slows every enemy in range.", TowerType.Frozen, TowerFeature.MultiTarget, 2, 1.5f, 1f, 1.5f, 150, 300, null),
            MakeTower("TowerRocket", "Rocket", "Heavy missiles at one enemy.", TowerType.Rocket, TowerFeature.TrueShot, 12, 2.4f, 1.4f, 0, 200, 600, bulletMissble),
            MakeTower("TowerLaser", "Laser", "Burns every enemy where it lands.", TowerType.Laser, TowerFeature.TrueShot, 9, 2.1f, 1.1f, 0, 250, 900, bulletLaser),
            MakeTower("TowerTesla", "Tesla", "Lightning on every enemy in range.", TowerType.Tesla, TowerFeature.MultiTarget, 7, 1.9f, 1.5f, 0, 300, 1200, null),
        };

        // There is one bar item per tower at the same index, so TowerItems[i].tower is Towers[i].
        TowerItems = new TowerItem[Towers.Length];
        for (int i = 0; i < Towers.Length; i++)
        {
            TowerItems[i] = MakeTowerItem(Towers[i]);
        }

        Transform hpBar = MakeHPBar();
        // The floating coin label has no maker of its own: it is a bare text mesh built inactive
        // and finished in place, and its name is decoded at run time.
        GameObject coin = Root(EncryptManager.decode("PAcFOksVFQ=="));
        coin.AddComponent<tk2dTextMesh>();
        Finish(coin);

        // Each transform is added once. The seven shared pieces come first, then the five enemies
        // and the five towers, for seventeen entries.
        Pooled = new List<Transform> { explosionSmall, explosionBig, bulletMachine, bulletMissble, bulletLaser, hpBar, coin.transform };
        foreach (Enemy enemy in Enemies)
        {
            Pooled.Add(enemy.transform);
        }
        foreach (TowerAI tower in Towers)
        {
            Pooled.Add(tower.transform);
        }

        // The map prefab carries the HP bar prefab, which MakeMap stores in MapManager.hpFollow.
        Engine.AddResource("Map1", MakeMap(hpBar));
        GameObject crossAds = Root("CrossAds");
        crossAds.AddComponent<CrossAdsManager>();
        // Finish returns the same object, so the ads prefab is registered already marked and
        // active, under a name decoded at run time.
        Engine.AddResource(EncryptManager.decode("NwAOHV0sBR0lTwYUCQIG"), Finish(crossAds));

        // These prefabs are kept only in fields; scene builders read them when a scene loads.
        TowerSelection = MakeTowerSelection();
        TowerIcon = MakeTowerIcon();
        TowerInfo = MakeTowerInfo();
        AchievementRow = MakeAchievementRow();
        MoreGame = MakeMoreGame("MoreGameItem");
        MoreGamePortrait = MakeMoreGame("MoreGameItemP");
    }

    /// <summary>
    /// A prefab root starts inactive, so that adding components while building it wakes nothing.
    /// </summary>
    private static GameObject Root(string name)
    {
        GameObject go = new GameObject(name);
        // Deactivation comes before any AddComponent, so none of the behaviours added later in a
        // builder are woken while it is being built.
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Marks the finished hierarchy as an asset, then gives it back its active state for its copies.
    /// </summary>
    private static GameObject Finish(GameObject go)
    {
        Engine.Asset(go);
        go.SetActive(true);
        return go;
    }

    private static Transform MakeExplosion(string name, float time)
    {
        GameObject go = Root(name);
        go.AddComponent<tk2dSpriteAnimator>();
        // Each explosion keeps its own lifetime.
        go.AddComponent<Explosion>().time = time;
        return Finish(go).transform;
    }

    private static Transform MakeBullet<T>(string name, float speed, Transform explosion) where T : Bullet
    {
        GameObject go = Root(name);
        go.AddComponent<tk2dSprite>();
        T bullet = go.AddComponent<T>();
        bullet.speed = speed;
        bullet.explosion = explosion;
        return Finish(go).transform;
    }

    private static Enemy MakeEnemy(string name, EnemyType type, EnemySoundType sound, float hp, float speed, int coin, int point, string achievement)
    {
        GameObject go = Root(name);
        go.tag = Tags.ENEMY;
        // The layer name is decoded at run time, and LayerMask.NameToLayer turns it into the layer
        // index.
        go.layer = LayerMask.NameToLayer(EncryptManager.decode("MRwEA0cIEg=="));
        // The sprite name equals the prefab name, so the sprite collection must hold a sprite
        // under each enemy's name.
        go.AddComponent<tk2dSprite>().SetSprite(name);
        // Every enemy gets the same 0.25 hit radius.
        go.AddComponent<SphereCollider>().radius = 0.25f;
        Enemy enemy = go.AddComponent<Enemy>();
        enemy.enemyName = name;
        enemy.enemyType = type;
        enemy.soundType = sound;
        enemy.hp = hp;
        enemy.speed = speed;
        enemy.coin = coin;
        enemy.point = point;
        enemy.achievement = achievement;
        Finish(go);
        return enemy;
    }

    /// <summary>
    /// One anim string serves as the object name, the sprite, towerAnim and iconImage.
    /// </summary>
    private static TowerAI MakeTower(string anim, string towerName, string description, TowerType type, TowerFeature feature, float attack, float range, float timeAttack, float timeImpact, float cost, float buyCost, Transform bullet)
    {
        GameObject go = Root(anim);
        go.AddComponent<tk2dSprite>().SetSprite(anim);
        TowerAI tower = go.AddComponent<TowerAI>();
        tower.towerAnim = anim;
        tower.towerName = towerName;
        tower.description = description;
        tower.iconImage = anim;
        tower.attack = attack;
        tower.range = range;
        tower.timeAttack = timeAttack;
        tower.timeImpact = timeImpact;
        tower.cost = cost;
        tower.buyCost = buyCost;
        tower.towerType = type;
        tower.towerFeature = feature;
        tower.bullet = bullet;
        // Three upgrade levels are made for each tower. For i = 0, 1 and 2 the description reads
        // +20%, +30% and +40%, and cost = buyCost / 2 + 100 * (i + 1). For example, Rocket
        // (buyCost 600) gets 400, 500 and 600, and the first tower (buyCost 0) gets 100, 200 and
        // 300. The slow text and a timeImpact of 30 appear only when the base timeImpact is above
        // 0.
        tower.towerUpgrades = new TowerUpgrade[3];
        for (int i = 0; i < 3; i++)
        {
            tower.towerUpgrades[i] = new TowerUpgrade
            {
                description = "Attack +" + (20 + 10 * i) + "%, range +10%" + (timeImpact > 0 ? ", slow +20%" : ""),
                attack = attack * (20 + 10 * i),
                range = 10 * range,
                timeAttack = 10,
                timeImpact = timeImpact > 0 ? 30 : 0,
                cost = buyCost / 2 + 100 * (i + 1),
            };
        }
        Finish(go);
        return tower;
    }

    /// <summary>
    /// A tower bar item: its sprite, the tower it builds and its cost label child.
    /// </summary>
    private static TowerItem MakeTowerItem(TowerAI tower)
    {
        // Spaces are dropped from the tower name, so "Machine Gun" becomes "ItemMachineGun".
        GameObject go = Root("Item" + tower.towerName.Replace(" ", ""));
        go.AddComponent<tk2dSprite>().SetSprite(tower.towerAnim);
        // The box collider lets the item receive OnMouseDown, OnMouseDrag and OnMouseUp, the
        // messages that dragging a tower from the bar relies on.
        go.AddComponent<BoxCollider>();
        // The text child sits 0.4 below the item and starts empty; its name is decoded at run
        // time.
        Make.Text(EncryptManager.decode("IAoVLUEeFQ=="), go.transform, "", 0, -0.4f);
        TowerItem item = go.AddComponent<TowerItem>();
        item.tower = tower;
        Finish(go);
        return item;
    }

    private static Transform MakeHPBar()
    {
        GameObject go = Root("HPBar");
        HPFollow follow = go.AddComponent<HPFollow>();
        // The HP text mesh sits on the same object as HPFollow, not on a child.
        follow.txtHp = go.AddComponent<tk2dTextMesh>();
        return Finish(go).transform;
    }

    /// <summary>
    /// Map1: two walking routes that cross the screen from the left with bends, one flying route,
    /// the warning arrow, the build slots beside the routes and the hidden grid.
    /// </summary>
    private static GameObject MakeMap(Transform hpBar)
    {
        GameObject go = Root("Map1");
        go.AddComponent<BoxCollider>();
        MapManager map = go.AddComponent<MapManager>();
        // The spawner sits at x = -6, next to the left edge where every route starts at x = -6.2.
        map.spawner = Make.Obj("Spawner", go.transform, -6, 0).transform;
        map.hpFollow = hpBar;
        // Each route gives x, y pairs. Path1 runs (-6.2, 1.6) → (-1, 1.6) → (-1, 0.2) → (6.2,
        // 0.2). Path2 runs along y = -1.4 to x = 2 and turns up to the same y = 0.2 line, so both
        // leave on the right at (6.2, 0.2).
        map.points = new List<WayPointEnemy>
        {
            Route("Path1", go.transform, ArrowManager.DirectionArrow.RIGHT, -6.2f, 1.6f, -1f, 1.6f, -1f, 0.2f, 6.2f, 0.2f),
            Route("Path2", go.transform, ArrowManager.DirectionArrow.RIGHT, -6.2f, -1.4f, 2f, -1.4f, 2f, 0.2f, 6.2f, 0.2f),
        };
        // The flying route has only two points, a straight diagonal from (-6.2, 2.2) to (6.2,
        // 0.6).
        map.pointFly = new List<WayPointEnemy>
        {
            Route("PathFly", go.transform, ArrowManager.DirectionArrow.RIGHT, -6.2f, 2.2f, 6.2f, 0.6f),
        };

        GameObject arrow = Make.Obj("Arrow", go.transform, 0, 4.5f);
        arrow.AddComponent<tk2dSprite>();
        arrow.AddComponent<ArrowManager>();

        // The slots are flat x, y pairs: 20 numbers make ten slots named Slot0 to Slot9. For
        // example, slots[4] and slots[5] give Slot2 at (0, 0.9). The array length must stay even,
        // or slots[i + 1] runs past the end.
        float[] slots = { -4f, 0.1f, -2.5f, 0.1f, 0f, 0.9f, 0.6f, -0.6f, 3f, -0.6f, 3.5f, 1f, -4.5f, 2.5f, -2f, 2.5f, 5f, 1.1f, -0.5f, -2.3f };
        // The slot tag is decoded once here and shared by all ten slots.
        string slotTag = EncryptManager.decode("JxcNC00ZIBwNTw==");
        for (int i = 0; i < slots.Length; i += 2)
        {
            GameObject slot = Make.Obj("Slot" + i / 2, go.transform, slots[i], slots[i + 1]);
            slot.tag = slotTag;
        }

        // The grid's own active flag stays false when Finish reactivates the root, so copies of
        // the map start with the grid hidden.
        Make.Obj("Grid", go.transform).SetActive(false);
        return Finish(go);
    }

    /// <summary>
    /// A named HOPath at its first point, holding the route's world points (x, y pairs).
    /// </summary>
    private static WayPointEnemy Route(string name, Transform parent, ArrowManager.DirectionArrow arrow, params float[] xy)
    {
        // The path object is placed at the first point, while Points keep the coordinates exactly
        // as given. With an odd number of values, the integer division drops the last one.
        HOPath path = Make.Add<HOPath>(name, parent, xy[0], xy[1]);
        path.Points = new Vector3[xy.Length / 2];
        for (int i = 0; i < path.Points.Length; i++)
        {
            path.Points[i] = new Vector3(xy[2 * i], xy[2 * i + 1], 0);
        }
        // The arrow direction travels with its route inside WayPointEnemy.
        return new WayPointEnemy { hoPath = path, arrow = arrow };
    }

    /// <summary>
    /// One tower of the selection list, with its icon (equips) and buy button wired to the row.
    /// </summary>
    private static TowerSelectionItem MakeTowerSelection()
    {
        GameObject go = Root("TowerSelectionItem");
        TowerSelectionItem item = go.AddComponent<TowerSelectionItem>();
        item.txtName = Make.Label("Name", go.transform, "", 0, 60);
        item.txtDescription = Make.Label("Description", go.transform, "", 0, 40);
        item.txtCost = Make.Label("BuyCost", go.transform, "", 0, -60);
        item.txtCostBuy = Make.Label("BuildCost", go.transform, "", 0, -80);
        item.khungicon = Make.Sprite("Frame", go.transform, "");
        // The Icon button's object also carries the UISprite stored in item.icon, so clicking that
        // sprite calls OnIconClick.
        item.icon = Make.Button("Icon", go.transform, item.OnIconClick).gameObject.AddComponent<UISprite>();
        item.buttonBuy = Make.Button("ButtonBuy", go.transform, item.OnButtonBuyClick, 0, -100).gameObject;
        // The buy button gets its own sprite, "button_buy", on the same object as the button.
        item.buttonBuy.AddComponent<UISprite>().spriteName = "button_buy";
        item.lightSelect = Make.Sprite("LightSelect", go.transform, "light_select");
        // The selection highlight starts hidden in every copy.
        item.lightSelect.gameObject.SetActive(false);
        Finish(go);
        return item;
    }

    private static TowerIcon MakeTowerIcon()
    {
        GameObject go = Root("TowerIcon");
        go.AddComponent<UISprite>();
        TowerIcon icon = go.AddComponent<TowerIcon>();
        Finish(go);
        return icon;
    }

    private static TowerInfoItem MakeTowerInfo()
    {
        GameObject go = Root("TowerInfoItem");
        TowerInfoItem info = go.AddComponent<TowerInfoItem>();
        // The info rows are stacked down the centre, from the name at y = 100 to the cost at y =
        // -55.
        info.iconTower = Make.Sprite("Icon", go.transform, "");
        info.txtTowerName = Make.Label("Name", go.transform, "", 0, 100);
        info.txtAttack = Make.Label("Attack", go.transform, "", 0, 70);
        info.txtRange = Make.Label("Range", go.transform, "", 0, 45);
        info.txtTimeAttack = Make.Label("TimeAttack", go.transform, "", 0, 20);
        info.txtTimeImpact = Make.Label("TimeImpact", go.transform, "", 0, -5);
        info.txtUpgrade1 = Make.Label("Upgrade", go.transform, "", 0, -30);
        info.txtCost = Make.Label("Cost", go.transform, "", 0, -55);
        Finish(go);
        return info;
    }

    private static AchievementItem MakeAchievementRow()
    {
        GameObject go = Root("AchievementItem");
        AchievementItem row = go.AddComponent<AchievementItem>();
        // The description, progress and reward labels sit on one line at x = -200, 150 and 250.
        row.txtDescription = Make.Label("Description", go.transform, "", -200, 0);
        row.txtProgress = Make.Label("Progress", go.transform, "", 150, 0);
        row.txtReward = Make.Label("Reward", go.transform, "", 250, 0);
        Finish(go);
        return row;
    }

    private static MoreGameItem MakeMoreGame(string name)
    {
        GameObject go = Root(name);
        MoreGameItem item = go.AddComponent<MoreGameItem>();
        // Both more-games variants differ only in the object name: each has a name label 60 below
        // and a UITexture for the image.
        item.txtName = Make.Label("Name", go.transform, "", 0, -60);
        item.image = Make.Add<UITexture>("Image", go.transform);
        Finish(go);
        return item;
    }
}
