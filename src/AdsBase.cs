/*
 * Provides a lazily created singleton whose virtual ad and analytics methods only write to the
 * log, so a subclass can override them with real ad calls.
 */
using UnityEngine;

public class AdsBase : MonoBehaviour {
    private static AdsBase _instanceOfAdsBase;

    /// <summary>
    /// When no instance exists, the getter adds an AdsBase to a new GameObject. That component's
    /// Awake sets the static field, which the getter then returns.
    /// </summary>
    public static AdsBase instance {
        get {
            if (_instanceOfAdsBase == null) {
                new GameObject("RenvezaSDK").AddComponent<AdsBase>();
            }
            return _instanceOfAdsBase;
        }

    }

    /// <summary>
    /// An override that skips base.Awake leaves the static field unset.
    /// </summary>
    public virtual void Awake() {
        _instanceOfAdsBase = this;
    }


    public virtual void ShowFull() {
        Debug.Log("Show full ok");
    }


    public virtual void ShowBanner() {
        Debug.Log("Show banner ok");
    }

    public virtual void HideBanner() {
        Debug.Log("Hide banner ok");
    }

    public virtual void ShowVideo() {
        Debug.Log("Show video ok");
    }

    public virtual void ShowUnityVideo() {
        Debug.Log("Show unity video ok");
    }

    public virtual void ShowMoregamne() {
        Debug.Log("Show moregame");
    }

    public virtual void HideMoreGame() {
        Debug.Log("Hide moregame");
    }

    public virtual void GaLogEvent(string eventCategory, string eventAction) {
        Debug.Log("Show google analytic ok");
    }

    public virtual void GaLogScreen(string screenName) {
        Debug.Log("Ga log screen: " + screenName);
    }
}
