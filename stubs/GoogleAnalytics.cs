// Stand-in for the Google Analytics plug-in wrapper: records what was asked, sends nothing.
using UnityEngine;

public enum EventCategory
{
    EquipTower,
    BuyTower,
    InAppSuccess
}

/// <summary>
/// Analytics start-up and events, recorded.
/// </summary>
public class GoogleAnalyticManager
{
    private static GoogleAnalyticManager instance = new GoogleAnalyticManager();

    public static GoogleAnalyticManager Instance
    {
        get { return instance; }
    }

    public void Init()
    {
        Engine.Record("GoogleAnalytics: Init");
    }

    public void ReportEvent(EventCategory category, string label)
    {
        Engine.Record("GoogleAnalytics: ReportEvent " + category + " " + label);
    }
}
