using UnityEngine;
using System.Collections.Generic;
using OneSignalPush.MiniJSON;

/// <summary>
/// Starts OneSignal push and logs received and opened notifications. Once device ids are available,
/// it raises one of two static events.
/// </summary>
public class OneSignalControl : MonoBehaviour{

	public static System.Action OnPushWithTestDevide;
    public static System.Action OnPushWithUserDevide;
    public void StartPush(string appID,string googleProjectNumber = null)
    {
        // Enable line below to enable logging if you are having issues setting up OneSignal. (logLevel, visualLogLevel)
        OneSignal.SetLogLevel(OneSignal.LOG_LEVEL.VERBOSE, OneSignal.LOG_LEVEL.NONE);

        OneSignal.StartInit(appID, googleProjectNumber)
            .HandleNotificationReceived(HandleNotificationReceived)
            .HandleNotificationOpened(HandleNotificationOpened)
            .InFocusDisplaying(OneSignal.OSInFocusDisplayOption.Notification)
            .EndInit();

            // Runs once the device has a OneSignal id. When "IsTestDevice" was never stored it
            // reads as 1, so that case raises OnPushWithUserDevide.
            OneSignal.IdsAvailable((id,token)=> {
                if(PlayerPrefs.GetInt("IsTestDevice", 1) == 1)
                {
                    if(OnPushWithUserDevide != null)
                        OnPushWithUserDevide();
                }else
                {
                    if(OnPushWithTestDevide != null)
                        OnPushWithTestDevide();
                }
                print("User:"+id);
            });
    }

    // Called when your app is in focus and a notificaiton is recieved.
    // The name of the method can be anything as long as the signature matches.
    // Method must be static or this object should be marked as DontDestroyOnLoad
    private static void HandleNotificationReceived(OSNotification notification)
    {
        OSNotificationPayload payload = notification.payload;
        string message = payload.body;

        print("OneSignalControl:HandleNotificationReceived: " + message);
        print("displayType: " + notification.displayType);
        // Just a note that the value is a Dictionary<string, object> so cast if you need to.
        var additionalData = payload.additionalData;
        // additionalData is null when the push carries no extra fields, so that case is logged
        // separately instead of serialized.
        if (additionalData == null)
        {
            Debug.Log("[HandleNotificationReceived] Additional Data == null");
        }
        else
        {
            Debug.Log("[HandleNotificationReceived] message " + message + ", additionalData: " + Json.Serialize(additionalData));
        }
    }

    // Called when a notification is opened.
    // The name of the method can be anything as long as the signature matches.
    // Method must be static or this object should be marked as DontDestroyOnLoad
    public static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
        OSNotificationPayload payload = result.notification.payload;
        string message = payload.body;
        string actionID = result.action.actionID;

        print("OneSignalControl:HandleNotificationOpened: " + message);

        // Just a note that the value is a Dictionary<string, object> so cast if you need to.
        var additionalData = payload.additionalData;
        if (additionalData == null)
        {
            Debug.Log("[HandleNotificationOpened] Additional Data == null");
        }
        else
        {
            Debug.Log("[HandleNotificationOpened] message " + message + ", additionalData: " + Json.Serialize(additionalData));
        }

        if (actionID != null)
        {
        }
    }

}
