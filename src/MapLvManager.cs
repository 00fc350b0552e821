/*
 * Controller for the level map screen. It wires the quest, coin and buy-coin buttons, reloads the
 * coin label from prefs on enable, and handles clicks on world-space 2D buttons by raycast and
 * object name. Instance is set in Awake; other scripts such as ItemInap use it to update txtCoin
 * and reach panelInapp. The quest button plays a press animation, opens the quest panel, then
 * waits until that panel's scale reaches zero before restoring the idle animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class MapLvManager : MonoBehaviour, IPointerClickHandler
{

    public static bool enabelLevel;

    public Button btnMoreCoin;
    public Button btnQuest;
    public GameObject panelSetting, panelInapp, panelShop, panelBuyCoin;
    public static MapLvManager Instance;
    public Text txtCoin;
    public Text txtTitle;
    public GameObject goUI;

    public Button btnYes, btnNo1, btnNo2;
    public MapConfig config;
    public Image bg;
    public Transform trnLevel;
    public Button btnNext, btnPrev;
    public Spine.Unity.SkeletonAnimation skAniButtonQuest;

    private void Awake()
    {
        goUI.SetActive(true);
        btnQuest.onClick.AddListener(() =>
        {
            StartCoroutine(ClickButtonQuest());
            
        });
        btnMoreCoin.onClick.AddListener(() =>
        {
            panelInapp.SetActive(true);
        });
        btnYes.onClick.AddListener(ClickBuy);
        btnNo1.onClick.AddListener(() =>
        {
            panelBuyCoin.SetActive(false);
        });
        btnNo2.onClick.AddListener(() =>
        {
            panelBuyCoin.SetActive(false);
        });
        Instance = this;
    }

    private void OnEnable()
    {
        // Re-read every time the map is shown, so coin changes made while it was hidden appear.
        txtCoin.text = ObscuredPrefs.GetInt("coin") + string.Empty;
    }
    IEnumerator ClickButtonQuest() {
        skAniButtonQuest.loop = false;
        skAniButtonQuest.AnimationName = "press";
        // The delay lets the press animation play before the panel opens.
        yield return new WaitForSeconds(.3f);
        SKGameManager.Instance.Quest.gameObject.SetActive(true);
        // Scale is set back to one because closing is detected below by the scale reaching zero.
        SKGameManager.Instance.Quest.transform.localScale = Vector3.one;
        // This is exact Vector3 equality, so the panel must end at zero scale for the button to
        // return to stand.
        yield return new WaitUntil(() => SKGameManager.Instance.Quest.transform.localScale == Vector3.zero);
        skAniButtonQuest.loop = true;
        skAniButtonQuest.AnimationName = "stand";
    }


    /// <summary>
    /// Yes on the buy-coin prompt closes it and opens the in-app purchase panel instead.
    /// </summary>
    void ClickBuy()
    {
        panelBuyCoin.SetActive(false);
        panelInapp.SetActive(true);
    }

    public void OnPointerClick(PointerEventData eventData)
    {

        // Converts the pointer through Camera.main, then a zero-length ray picks the 2D collider
        // under it.
        Vector2 worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        RaycastHit2D hit = Physics2D.Raycast(worldPoint, Vector2.zero);
        if (hit)
        {
            // Goes on only when the physics hit is the same object the event system reported under
            // the pointer.
            if (hit.transform != eventData.pointerCurrentRaycast.gameObject.transform)
            {
                return;
            }
            // Buttons are matched by GameObject name, so renaming one in the scene stops its
            // action.
            switch (hit.transform.name)
            {
                case "BtnSetting":
                        // Scales to 0.8 and back (two yoyo loops of 0.2 s), then acts once the
                        // bounce ends.
                        hit.transform.DOScale(0.8f, 0.2f).SetLoops(2, LoopType.Yoyo).OnComplete(()=> {
                            panelSetting.SetActive(true);
                        });
                    break;
                case "BtnBack":
                        hit.transform.DOScale(0.8f, 0.2f).SetLoops(2, LoopType.Yoyo).OnComplete(() => {
                            SKGameManager.Instance.ChangeTab(PanelParent.Home);
                        });
                    break;
                case "BtnShop":
                        hit.transform.DOScale(0.8f, 0.2f).SetLoops(2, LoopType.Yoyo).OnComplete(() => {
                            panelShop.SetActive(true);
                        });
                    break;
                default:
                    break;
            }
        }
    }
}
