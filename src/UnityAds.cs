/*
 * Wraps the Unity Ads API. LoadAds initializes the service, and ShowVideo stores the caller's
 * callback and shows a video when one is ready. HandleShowResult runs that callback when the video
 * finishes or is skipped.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAds : MonoBehaviour {
	public static UnityAds Instance;
    public string gameId;
    public bool enableTestMode = false;
    public bool loadFailed;
    public System.Action Complete;

    private void Awake() {
        Instance = this;
        // Test mode is forced off here, overriding any value set in the inspector.
        enableTestMode = false;
    }

    public void LoadAds() {
        loadFailed = false;
        if (Advertisement.isSupported) {
            Advertisement.Initialize(gameId, enableTestMode);
        }
    }

    public bool IsReady() {
        return Advertisement.IsReady();
    }

    public bool ShowVideo(System.Action callBack) {
        Complete = callBack;
        // After a failed show, this call only reinitializes and returns false, so the caller has
        // to try again later.
        if (loadFailed) {
            LoadAds();
            return false;                   
        }
        if (Advertisement.IsReady()) {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(options);
            return true;
        }
        return false;        
    }

    private void HandleShowResult(ShowResult result) {
        switch (result) {
            case ShowResult.Finished:
                Debug.Log("Video completed. User rewarded  credits.");
                OnComplete();
                break;
            case ShowResult.Skipped:
                OnComplete();                
                Debug.LogWarning("Video was skipped.");
                break;
            case ShowResult.Failed:
                // No callback on failure; the flag makes the next ShowVideo reinitialize instead
                // of showing.
                loadFailed = true;
                Debug.LogError("Video failed to show.");
                break;
        }
    }

    private void OnComplete() {
        if (Complete != null)
            Complete();
    }	
}
