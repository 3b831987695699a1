// Stand-in for the OneSignal push service: no push arrives unless the host or a test delivers one.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the handler given to Init; Deliver hands it a notification.
/// </summary>
public static class OneSignal
{
    public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

    private static NotificationReceived handler;

    public static void Init(string appId, string googleProjectNumber, NotificationReceived notificationHandler)
    {
        handler = notificationHandler;
        Engine.Record("OneSignal: Init " + appId + " " + googleProjectNumber);
    }

    /// <summary>
    /// Does nothing when Init was never called.
    /// </summary>
    public static void Deliver(string message)
    {
        if (handler != null)
            handler(message, new Dictionary<string, object>(), true);
    }
}
