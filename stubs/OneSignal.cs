// Stand-in for the OneSignal push-notification SDK (OneSignal, OSNotification* and OneSignalPush.MiniJSON). No push
// service is reached: it logs what it is given, EndInit "registers" and hands the IdsAvailable callback a local
// player id (no push token), and no notification ever arrives. Json.Serialize really serializes (System.Text.Json).
using System.Collections.Generic;
using UnityEngine;

public class OneSignal
{
    public enum LOG_LEVEL { NONE, FATAL, ERROR, WARN, INFO, DEBUG, VERBOSE }
    public enum OSInFocusDisplayOption { None, InAppAlert, Notification }

    public delegate void NotificationReceived(OSNotification notification);
    public delegate void NotificationOpened(OSNotificationOpenedResult result);
    public delegate void IdsAvailableCallback(string playerID, string pushToken);

    const string PlayerId = "local-player-1";
    static bool registered;
    static IdsAvailableCallback idsAvailable;

    static OneSignal()
    {
        Engine.Resetting += () => { registered = false; idsAvailable = null; };
    }

    public class UnityBuilder
    {
        internal UnityBuilder() { }
        public UnityBuilder HandleNotificationReceived(NotificationReceived inNotificationReceivedDelegate) => this;
        public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate) => this;
        public UnityBuilder InFocusDisplaying(OSInFocusDisplayOption display)
        {
            Debug.Log("OneSignal: in-focus display " + display);
            return this;
        }
        public void EndInit()
        {
            registered = true;
            Debug.Log("OneSignal: registered");
            if (idsAvailable != null) GiveIds();
        }
    }

    public static void SetLogLevel(LOG_LEVEL inLogLevel, LOG_LEVEL inVisualLevel)
    {
        Debug.Log("OneSignal: log level " + inLogLevel + ", visual " + inVisualLevel);
    }

    public static UnityBuilder StartInit(string appID, string googleProjectNumber = null)
    {
        Debug.Log("OneSignal: StartInit appId=" + appID + ", project=" + googleProjectNumber);
        return new UnityBuilder();
    }

    /// <summary>The callback gets the local player id once registered (at once if it already is).</summary>
    public static void IdsAvailable(IdsAvailableCallback inIdsAvailable)
    {
        idsAvailable = inIdsAvailable;
        if (registered) GiveIds();
    }

    static void GiveIds()
    {
        IdsAvailableCallback cb = idsAvailable;
        idsAvailable = null;
        cb(PlayerId, null);
    }
}

public class OSNotification
{
    public enum DisplayType { Notification, InAppAlert, None }
    public DisplayType displayType;
    public OSNotificationPayload payload;
}

public class OSNotificationAction
{
    public string actionID;
}

public class OSNotificationOpenedResult
{
    public OSNotificationAction action;
    public OSNotification notification;
}

public class OSNotificationPayload
{
    public Dictionary<string, object> additionalData;
    public string body;
}

namespace OneSignalPush.MiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj) => System.Text.Json.JsonSerializer.Serialize(obj);
    }
}
