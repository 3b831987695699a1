/*
 * Holds a reply made of a status flag and the number of seconds between banner ad swaps.
 */
namespace Rooster
{
    public class AdConfigData
    {
        public bool status;
        public AdConfig data;
    }

    public class AdConfig
    {
        public int timeChange;
    }
}
