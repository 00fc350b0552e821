/*
 * Builds the quest list. Start seeds the "QuestData" pref from the "Quest" text asset in Resources
 * on first run, then parses it and creates one ItemQuest under content for each Quest element
 * whose state is not "-1". The transform is published as trn so ItemQuest.CheckState can watch the
 * panel's scale. The exit button only scales the panel to zero, so the panel stays active and that
 * change can be seen. Sort moves claimable rows to the top after loading and when the 1 key is
 * pressed.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class LoadData : MonoBehaviour {

    public ItemQuest prefabQuest;
    internal List<ItemQuest> listQuest;
    public RectTransform content;
    public Text txtCoin;
    public Button btnExit;
    static bool isLoad;
    XDocument doc = new XDocument();
    internal static Transform trn;

    void Start ()
    {
        isLoad = false;
        trn = transform;
        listQuest = new List<ItemQuest>();
        btnExit.onClick.AddListener(() =>
        {
            // Scaling rather than deactivating keeps the rows' coroutines running and gives
            // CheckState a scale change to wait on.
            gameObject.transform.localScale = Vector3.zero;
        });
        ConvertData();
	}

    void OnEnable()
    {
        txtCoin.text = ObscuredPrefs.GetInt("coin") + string.Empty;
    }

    void Sort()
    {
        if (content.childCount > 0)
        {
            // Reordering while walking by index puts claimable rows first in reverse order:
            // A(claimable), B, C(claimable) ends as C, A, B.
            for (int i = 0; i < content.childCount; i++)
            {
                if (content.GetChild(i).GetComponent<ItemQuest>().btnDone.interactable)
                {
                    content.GetChild(i).SetAsFirstSibling();
                }
            }
        }
    }

    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            Sort();
        }
	}

    void ConvertData()
    {
        if (!ObscuredPrefs.HasKey("QuestData"))
        {
            ObscuredPrefs.SetString("QuestData", Resources.Load<TextAsset>("Quest").text);
        }
        ReadData();
    }

    internal void ReloadData()
    {
        if (content.childCount > 0)
        {
            for (int i = 0; i < content.childCount; i++)
            {
                // Claimed rows, which OnClickDone deactivated, are skipped.
                if (content.GetChild(i).GetComponent<ItemQuest>().gameObject.activeSelf == false)
                    continue;
                content.GetChild(i).GetComponent<ItemQuest>().Reload();
            }
        }
    }
    
    void ReadData()
    {
        doc = XDocument.Parse(ObscuredPrefs.GetString("QuestData"));
        // The counter starts at 1, so three shown quests give 4 and a height of 600.
        int i = 1;
        foreach (XElement element in doc.Root.Elements("Quest"))
        {
            if (element.Attribute("state").Value == "-1")
            {
                continue;
            }
            // Parents with worldPositionStays true, so the scale is reset to one afterwards.
            ItemQuest item = Instantiate(prefabQuest, content, true);
            item.transform.localScale = Vector3.one;
            listQuest.Add(item);
            item.Init(element);
            i++;
        }
        content.sizeDelta = new Vector2(content.sizeDelta.x, 150 * (i));
        Sort();
        isLoad = true;
    }
}
