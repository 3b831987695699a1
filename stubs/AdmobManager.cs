// Stand-in for the AdMob ads plug-in wrapper: records what was asked, shows no ads.
using UnityEngine;

namespace Rooster
{
    /// <summary>
    /// Banner and interstitial requests, recorded.
    /// </summary>
    public class AdmobManager : Singleton<AdmobManager>
    {
        public void ShowBanner()
        {
            Engine.Record("Admob: ShowBanner");
        }

        public void HideBanner()
        {
            Engine.Record("Admob: HideBanner");
        }

        public void RequestInterstitial()
        {
            Engine.Record("Admob: RequestInterstitial");
        }
    }
}
