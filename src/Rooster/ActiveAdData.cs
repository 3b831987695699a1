/*
 * Holds a reply made of a status flag and one action number.
 */
namespace Rooster
{
    public class ActiveAdData
    {
        public bool status;
        public ActiveAd data;
    }

    public class ActiveAd
    {
        public int statusAction;
    }
}
