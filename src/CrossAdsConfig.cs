/// <summary>
/// Cross-promotion switches; both are off unless a config turns them on.
/// </summary>
public class CrossAdsConfig
{
    public bool googlePlus;
    public bool admobInRestartGame;
}
