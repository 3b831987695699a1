// Stand-in for the AppsFlyer install-tracking SDK: records what was asked, sends nothing.
using UnityEngine;

/// <summary>
/// Tracking settings and the launch event, recorded.
/// </summary>
public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key)
    {
        Engine.Record("AppsFlyer: setAppsFlyerKey " + key);
    }

    public static void setAppID(string appId)
    {
        Engine.Record("AppsFlyer: setAppID " + appId);
    }

    public static void setCollectIMEI(bool collect)
    {
        Engine.Record("AppsFlyer: setCollectIMEI " + collect);
    }

    public static void setCollectAndroidID(bool collect)
    {
        Engine.Record("AppsFlyer: setCollectAndroidID " + collect);
    }

    public static void trackAppLaunch()
    {
        Engine.Record("AppsFlyer: trackAppLaunch");
    }
}
