namespace Rooster
{
    /// <summary>
    /// Which image an ad slot shows: the small or the big one.
    /// </summary>
    public enum DisplayTypeAd
    {
        Small,
        Big
    }
}
