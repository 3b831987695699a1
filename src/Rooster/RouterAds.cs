namespace Rooster
{
    /// <summary>
    /// Ad server routes, relative to the HTTP client's base url.
    /// </summary>
    public class RouterAds
    {
        public static string GET_MOREGAMES = "moregames";
    }
}
