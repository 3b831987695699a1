/// <summary>
/// Scene, mode and music names and the package name. A scene that the scripts load through an encoded
/// literal uses the same decode call here.
/// </summary>
public static class Constants
{
    public static readonly string EASY_MODE = "Easy";
    public static readonly string MEDIUM_MODE = "Normal";
    public static readonly string HARD_MODE = "Hard";

    // The map scene, the one LoadingManager opens.
    public static readonly string WORLD_SCENE = EncryptManager.decode("Ix0TAko+AgsGSw==");
    public static readonly string GAME_SCENE = "Game";
    public static readonly string SHOP_SCENE = "Shop";
    public static readonly string UPGRADE_SCENE = "Upgrade";

    public static readonly string MAP1_MUSIC = "map1";
    public static readonly string MAP2_MUSIC = "map2";
    public static readonly string HOME_MUSIC = "home";

    public static readonly string PACKAGE_NAME = "com.example.towerdefense";
}
