namespace Rooster
{
    /// <summary>
    /// Screen orientation; it picks the landscape or portrait more-games item.
    /// </summary>
    public enum ScreenType
    {
        Landscape,
        Portrait
    }
}
