/*
 * Fallback house ads built from ManagerAds.Instance.Mores: a sliding banner and a full-screen
 * panel, one of each per orientation. Awake picks the orientation, which indexes Banners and
 * Fulls, so element 0 is the landscape variant and element 1 the portrait one. Every show and hide
 * returns early when Mores is empty.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OfflineAds : MonoBehaviour
{
    public static OfflineAds Instance;
    public OfflineBanner[] Banners;
    public OffineFull[] Fulls;
    public GameObject Background;
    public enum ScreenType
    {
        Horizontal = 0,
        Vertical = 1
    }

    [SerializeField]
    private ScreenType _screenType;

    private void Awake()
    {
        Instance = this;
        // Screen size decides the orientation here, while Start separately sets the scaler's
        // reference resolution from this canvas's own rect.
        if (Screen.width > Screen.height)
        {
            _screenType = ScreenType.Horizontal;
        }
        else
        {
            _screenType = ScreenType.Vertical;
        }
    }

    void Start()
    {
        if (GetComponent<RectTransform>().sizeDelta.x > GetComponent<RectTransform>().sizeDelta.y)
        {
            GetComponent<CanvasScaler>().referenceResolution = new Vector2(1280, 720);
        }
        else
        {
            GetComponent<CanvasScaler>().referenceResolution = new Vector2(720, 1280);
        }

    }
    public void ShowFull()
    {
        if (ManagerAds.Instance.Mores.Count <= 0)
        {
            return;
        }
        var index = Random.Range(0, ManagerAds.Instance.Mores.Count);
        Fulls[(int)_screenType].SetInfor(ManagerAds.Instance.Mores[index]);
        Fulls[(int)_screenType].gameObject.SetActive(true);
        // The panel starts one canvas height below and slides up to 0 over 0.3 seconds; the Google
        // banner is hidden while it shows.
        Fulls[(int)_screenType].GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -GetComponent<RectTransform>().sizeDelta.y);
        Fulls[(int)_screenType].GetComponent<RectTransform>().DOAnchorPosY(0f, 0.3f, false);
        print("Offline ads show full");
        ManagerAds.Instance.GaLogEvent("Offline full: ", "Show");
        GoogleAds.Instance.HideBanner();
    }

    public void ShowBanner()
    {
        if (ManagerAds.Instance.Mores.Count <= 0)
        {
            return;
        }
        print("Offline ads show banner");
        var index = Random.Range(0, ManagerAds.Instance.Mores.Count);
        Banners[(int)_screenType].SetInfor(ManagerAds.Instance.Mores[index]);

        var rectTransform = Banners[(int)_screenType].GetComponent<RectTransform>();
        // Killing running tweens stops a pending hide whose completion would otherwise deactivate
        // the banner just shown.
        rectTransform.DOKill();
        rectTransform.gameObject.SetActive(true);
        rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x,-rectTransform.sizeDelta.y);
        rectTransform.DOAnchorPosY(0f, 0.3f, false).SetEase(Ease.InOutSine);

        ManagerAds.Instance.GaLogEvent("Offline banner: ", "Show");
    }

    public void HideBanner()
    {
        if (ManagerAds.Instance.Mores.Count <= 0)
        {
            return;
        }
        print("Offline ads hide banner");
        // The hide event is logged even when the banner is already inactive.
        ManagerAds.Instance.GaLogEvent("Offline banner: ", "Hide");
        var bannerRect = Banners[(int)_screenType].GetComponent<RectTransform>();
        if (!bannerRect.gameObject.activeInHierarchy)
        {
            return;
        }
        bannerRect.DOKill();
        bannerRect.anchoredPosition = new Vector2(bannerRect.anchoredPosition.x,0f);
        bannerRect.DOAnchorPosY(bannerRect.sizeDelta.y*-1f, 0.3f, false)
            .OnComplete(() =>
            {
                bannerRect.gameObject.SetActive(false);
            }).SetEase(Ease.InOutSine);

    }
}
