// Stand-in for the Google Analytics v4 plug-in for Unity (GoogleAnalyticsV4). Nothing is sent: the component holds
// its tracking settings and logs each screen and event it is given.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static GoogleAnalyticsV4 instance;
    public string androidTrackingCode, IOSTrackingCode, otherTrackingCode, productName, bundleIdentifier;

    void Awake() { instance = this; }

    public void LogScreen(string title)
    {
        Debug.Log("GA: screen '" + title + "' (tracking " + androidTrackingCode + ", product " + productName + ", bundle " + bundleIdentifier + ")");
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("GA: event '" + eventCategory + "' / '" + eventAction + "' label '" + eventLabel + "' value " + value + " (tracking " + androidTrackingCode + ")");
    }
}
