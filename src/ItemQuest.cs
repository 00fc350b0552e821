/*
 * Shows one quest row from a Quest element of the saved quest XML: reward, description, an
 * optional progress counter and a claim button. Init stores the element and, on its first call
 * only, starts CheckDone. CheckDone picks a wait condition from the element's "name" attribute.
 * When the condition is met it sets "state" to 1, saves the whole document under "QuestData" and
 * enables the button. Reload recomputes the counter for type "0" quests, and OnEnable calls it
 * only after Init. Claiming plays a scale animation, then sets "state" to -1, saves the document
 * and adds the reward to the stored coin and to GamePlayManager.gold.
 */
using System;
using System.Collections;
using System.Xml.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ItemQuest : MonoBehaviour
{
    public Text txtInfo;
    public Text txtProgress;
    public Text txtCoin;
    public Image imgProgress;
    public Image imgAvatar;
    /// <summary>
    /// Empty unless the quest name is maxstarstage0 or maxstarstage1; GetStars maps it to the pack
    /// number it reads.
    /// </summary>
    string strNameStar = string.Empty;
    int current;
    int maxValue;
    int coin;
    /// <summary>
    /// Stays attached to its XDocument, so saving element.Document writes every quest's state
    /// together, not just this one.
    /// </summary>
    internal XElement element;
    /// <summary>
    /// Progress fraction, e.g. 30 of 120 gives 0.25.
    /// </summary>
    float per;
    public Button btnDone;
    /// <summary>
    /// Keeps CheckDone from starting twice, and makes OnEnable skip Reload until an element exists.
    /// </summary>
    bool isInit = false;

    void Start()
    {
        btnDone.onClick.AddListener(OnClickDone);
    }

    void OnEnable()
    {
        if (isInit)
        {
            Reload();
        }
    }

    internal void Init(XElement prElement)
    {
        element = prElement;
        // Any state other than "0" enables the button, including "-1", although LoadData.ReadData
        // never passes "-1" rows here.
        btnDone.interactable = prElement.Attribute("state").Value != "0";
        // int.Parse throws FormatException if Value is not a whole number.
        coin = int.Parse(element.Element("Value").Value);
        txtCoin.text = coin + string.Empty;
        txtInfo.text = element.Element("Info").Value.Trim();
        if (!isInit)
        {
            // A later Init only refreshes the texts and the element field; the running CheckDone
            // keeps the condition it chose first but reads the field again when it writes "state".
            StartCoroutine(CheckDone());
        }
        isInit = true;
    }

    internal void Reload()
    {
        if (element.Attribute("type").Value == "0")
        {
            // total_gold and total_brick follow live prefs; any other id takes its count from the
            // element's Current child.
            if (element.Attribute("id").Value == "total_gold")
            {
                current = ObscuredPrefs.GetInt("coin");
            }
            else if (element.Attribute("id").Value == "total_brick")
            {
                current = ObscuredPrefs.GetInt("brick");
            }
            else
            {
                current = int.Parse(element.Element("Current").Value);
            }
            maxValue = int.Parse(element.Element("Max").Value);
            // The float math avoids integer truncation (30 of 120 gives 0.25, not 0); a Max of 0
            // gives Infinity or NaN instead of throwing.
            per = current * 1.0f / maxValue;
            txtProgress.text = current + "/" + maxValue;
            imgProgress.fillAmount = per;
            // The button follows the counter here, whatever the "state" attribute says.
            btnDone.interactable = current >= maxValue;
        }
        else
        {
            // Hides the whole bar through its parent, so non-counter quests show no progress.
            imgProgress.transform.parent.gameObject.SetActive(false);
            btnDone.interactable = element.Attribute("state").Value != "0";
        }
    }

    void ChangeValue()
    {
    }

    IEnumerator CheckState(bool isCoin)
    {
        // Each pass waits for the quest panel's scale to leave one and return, as it does when
        // btnExit shrinks it to zero and it is shown again.
        yield return new WaitUntil(()=>LoadData.trn.localScale != Vector3.one);
        yield return new WaitUntil(()=>LoadData.trn.localScale == Vector3.one);
        if (isCoin) current = ObscuredPrefs.GetInt("coin");
        else current = GetStars();
        txtProgress.text = current + "/" + maxValue;
        // Restarting itself keeps the text updating on every reopen; the chain ends only when
        // Unity stops this object's coroutines.
        StartCoroutine(CheckState(isCoin));
    }

    private void ShowText(bool isShow, bool isCoin)
    {
        // Quests with no visible counter get an empty text and no refresh loop.
        txtProgress.text = isShow ? current + "/" + maxValue : string.Empty;
        if (isShow)
            StartCoroutine(CheckState(isCoin));
    }

    /// <summary>
    /// Joins the star strings for levels 1 to 13 of the chosen pack, removes every "0" and counts
    /// the characters left. For example, "3" + "2" + "0" gives "320", then "32", so the result is
    /// 2.
    /// </summary>
    int GetStars()
    {
        int level_pack = -1;
        string content = string.Empty;
        switch (strNameStar)
        {
            case "starstage0":
                level_pack = 1;
                break;
            case "starstage1":
                level_pack = 2;
                break;
            default:
                level_pack = -1;
                break;
        }

        // An unknown strNameStar returns 0 without reading any prefs.
        if (level_pack == -1)
            return 0;
        for (int i = 1; i <= 13; i++)
        {
            content += ObscuredPrefs.GetString("star" + i + "-" + level_pack);
        }
        print("Check");
        return content.Replace("0", string.Empty).Length;
    }

    IEnumerator CheckDone()
    {
        // Read here because Reload may not have run yet, and ShowText prints maxValue.
        maxValue = int.Parse(element.Element("Max").Value);
        // Each case sets the counter display, then waits on a condition checked once per frame; a
        // name with no case goes to default and completes at once.
        switch (element.Attribute("name").Value)
        {
            case "maxenemy0":
                ShowText(false,false);
                // The maxenemy cases need the matching level quest, zero remaining enemies and the
                // enemy setup flag all true together.
                yield return new WaitUntil(() => GamePlayManager.CheckLevelQuest(1, 1) && GamePlayManager.countEnemy == 0 && GamePlayManager.initEnemy);
                break;
            case "maxenemy1":
                ShowText(false, false);
                yield return new WaitUntil(() => GamePlayManager.CheckLevelQuest(2, 1) && GamePlayManager.countEnemy == 0 && GamePlayManager.initEnemy);
                break;
            case "maxenemy2":
                ShowText(false, false);
                yield return new WaitUntil(() => GamePlayManager.CheckLevelQuest(3, 1) && GamePlayManager.countEnemy == 0 && GamePlayManager.initEnemy);
                break;
            case "maxenemy3":
                ShowText(false, false);
                yield return new WaitUntil(() => GamePlayManager.CheckLevelQuest(1, 2) && GamePlayManager.countEnemy == 0 && GamePlayManager.initEnemy);
                break;
            case "maxenemy4":
                ShowText(false, false);
                yield return new WaitUntil(() => GamePlayManager.CheckLevelQuest(2, 2) && GamePlayManager.countEnemy == 0 && GamePlayManager.initEnemy);
                break;
            case "maxenemy5":
                ShowText(false, false);
                yield return new WaitUntil(() => GamePlayManager.CheckLevelQuest(3, 2) && GamePlayManager.countEnemy == 0 && GamePlayManager.initEnemy);
                break;
            case "minenemy0":
                ShowText(false, false);
                // The minenemy cases complete when the complete panel is up for that level quest
                // and no enemy was killed.
                yield return new WaitUntil(() => GamePlayManager.CheckLevelQuest(4, 1) && !GamePlayManager.killEnemy && PanelComplete.isComplete);
                break;
            case "minenemy1":
                ShowText(false, false);
                yield return new WaitUntil(() => GamePlayManager.CheckLevelQuest(10, 1) && !GamePlayManager.killEnemy && PanelComplete.isComplete);
                break;
            case "minenemy2":
                ShowText(false, false);
                yield return new WaitUntil(() => GamePlayManager.CheckLevelQuest(3, 2) && !GamePlayManager.killEnemy && PanelComplete.isComplete);
                break;
            case "gold100":
                // Seeds the text with the current coins; CheckState refreshes it while the wait
                // polls the stored value.
                current = ObscuredPrefs.GetInt("coin");
                ShowText(true, true);
                yield return new WaitUntil(() => ObscuredPrefs.GetInt("coin") >= 100);
                break;
            case "gold500":
                current = ObscuredPrefs.GetInt("coin");
                ShowText(true, true);
                yield return new WaitUntil(() => ObscuredPrefs.GetInt("coin") >= 500);
                break;
            case "gold2000":
                current = ObscuredPrefs.GetInt("coin");
                ShowText(true, true);
                yield return new WaitUntil(() => ObscuredPrefs.GetInt("coin") >= 2000);
                break;
            case "gold5000":
                current = ObscuredPrefs.GetInt("coin");
                ShowText(true, true);
                yield return new WaitUntil(() => ObscuredPrefs.GetInt("coin") >= 5000);
                break;
            case "maxstarstage0":
                // Set before ShowText so that CheckState's GetStars reads the right pack. The
                // completion test reads a separate "starstage" pref and does not use that count.
                strNameStar = "starstage0";
                ShowText(true, false);
                yield return new WaitUntil(() => ObscuredPrefs.GetInt("starstage0") == 36);
                break;
            case "maxstarstage1":
                strNameStar = "starstage1";
                ShowText(true, false);
                yield return new WaitUntil(() => ObscuredPrefs.GetInt("starstage1") == 36);
                break;
            case "skin0":
                ShowText(false, false);
                yield return new WaitUntil(() => ObscuredPrefs.GetBool("skin0"));
                break;
            case "skin1":
                ShowText(false, false);
                yield return new WaitUntil(() => ObscuredPrefs.GetBool("skin1"));
                break;
            case "inapp":
                ShowText(false, false);
                yield return new WaitUntil(() => ObscuredPrefs.GetInt("inapp") >= 1);
                break;
            case "die10":
                ShowText(false, false);
                // The die and boss quests need both their own flag and the shared counter at a
                // specific step.
                yield return new WaitUntil(() => ObscuredPrefs.GetBool("die10") && ObscuredPrefs.GetInt("die") == 1);
                break;
            case "die50":
                ShowText(false, false);
                yield return new WaitUntil(() => ObscuredPrefs.GetBool("die50") && ObscuredPrefs.GetInt("die") == 2);
                break;
            case "die100":
                ShowText(false, false);
                yield return new WaitUntil(() => ObscuredPrefs.GetBool("die100") && ObscuredPrefs.GetInt("die") == 3);
                break;
            case "boss0":
                ShowText(false, false);
                yield return new WaitUntil(() => ObscuredPrefs.GetBool("boss0") && ObscuredPrefs.GetInt("boss") == 1);
                break;
            case "boss1":
                ShowText(false, false);
                yield return new WaitUntil(() => ObscuredPrefs.GetBool("boss1") && ObscuredPrefs.GetInt("boss") == 2);
                break;
            case "itemall":
                ShowText(false, false);
                yield return new WaitUntil(() => ObscuredPrefs.GetBool("itemall"));
                break;
            default:
                break;
        }
        // Only the first completion saves and shows a message; a quest already saved as "1" just
        // falls through.
        if (element.Attribute("state").Value != "1")
        {
            element.Attribute("state").SetValue(1);
            ObscuredPrefs.SetString("QuestData", element.Document.ToString());
            btnDone.interactable = true;
            SKMessages.Instance.Show(element.Element("Info").Value.Trim());
        }
    }

    void OnClickDone()
    {
        // Disabled first so the button cannot be clicked again during the 0.5-second animation.
        btnDone.interactable = false;
        // Grows to 1.05 over 0.2 s, then shrinks to 0 over 0.3 s; the reward is applied only in
        // the final callback.
        transform.DOScale(1.05f, 0.2f).OnComplete(() =>
        {
            transform.DOScale(0, 0.3f).OnComplete(() =>
            {
                // Saving -1 makes LoadData.ReadData skip this quest from the next load on.
                element.Attribute("state").SetValue(-1);
                ObscuredPrefs.SetString("QuestData", element.Document.ToString());
                gameObject.SetActive(false);
                // The reward goes into both the stored coin pref and GamePlayManager.gold, and
                // each parses Value separately.
                ObscuredPrefs.SetInt("coin", ObscuredPrefs.GetInt("coin") + int.Parse(element.Element("Value").Value));
                GamePlayManager.gold += int.Parse(element.Element("Value").Value);
                SKGameManager.Instance.Quest.txtCoin.text = GamePlayManager.gold + string.Empty;
                SKMessages.Instance.Show(element.Element("Info").Value);
                (transform.parent as RectTransform).sizeDelta -= new Vector2(0, 150);
            });
        });
    }
}
