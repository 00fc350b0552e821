/*
 * Fills the Progess image with the loading progress that ManagerAds reports, and unsubscribes once
 * the value reaches 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class APILoadPage : MonoBehaviour {
    public Image Progess;

    private void Start() {
        Progess.fillAmount = 0;
        ManagerAds.OnLoadingSceneChangeValue += LoadingChangeValue;
    }

    private void LoadingChangeValue(float value) {
        Progess.fillAmount = value;

        if (value >= 1f) {
            ManagerAds.OnLoadingSceneChangeValue -= LoadingChangeValue;
        }
    }
}
