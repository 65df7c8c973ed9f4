/*
 * Shows a three-tab achievements window whose item rows are rebuilt from the player's achievement
 * list each time it is shown or refreshed. Each toggle is tied to one content container, and the
 * container's parent is shown only while its tab is selected. refreshUI destroys every existing
 * row, sorts the player's achievements and creates one row per achievement under the container for
 * its tab. While doing so it collects the tabs that have a finished but unclaimed reward and turns
 * on the "Tips" marker of the matching toggles. The static Instance is set on awake so rows can
 * ask the window to rebuild after a reward is claimed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIAccomplishment : UIWindow
{
    public Toggle[] toggles;
    public GameObject[] contents;

    public Button btnClose;

    /// <summary>
    /// The content container whose tab is visible; refreshUI re-shows this one after hiding all, so
    /// the selected tab survives a rebuild.
    /// </summary>
    GameObject curContent;

    private static UIAccomplishment _instance;
    public static UIAccomplishment Instance
    {
        get { return _instance; }
    }

    public override void OnShow()
    {
        refreshUI();
        GuideManagerNew.Instance.OnUIActive(name);
    }

    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_Accomplishment;
        windowType = WindowType.Normal;

        // Each listener passes its own toggle so one handler serves every tab; only the first
        // three toggles are wired, so toggles and contents need at least three entries.
        toggles[0].onValueChanged.AddListener((bool isOn) => { onToggleClickListener(toggles[0], isOn); });
        toggles[1].onValueChanged.AddListener((bool isOn) => { onToggleClickListener(toggles[1], isOn); });
        toggles[2].onValueChanged.AddListener((bool isOn) => { onToggleClickListener(toggles[2], isOn); });

        EventTriggerListener.Get(btnClose.gameObject).onClick = onClickButton;

        // Rows call Instance.refreshUI after a claim, so this must run before any row button can
        // be clicked.
        _instance = this;
        curContent = contents[0];
    }

    /// <summary>
    /// tipsIndexs holds 1-based tab numbers, so toggle i is marked when it contains i + 1; for
    /// example {2} lights only toggles[1] and clears the other two.
    /// </summary>
    public void showTips(List<int> tipsIndexs)
    {
        for (int i = 0; i < toggles.Length; i++)
        {
            if (tipsIndexs.Contains(i + 1))
            {
                toggles[i].transform.FindChild("Tips").gameObject.SetActive(true);
            }
            else
            {
                toggles[i].transform.FindChild("Tips").gameObject.SetActive(false);
            }
        }
    }
    public void refreshUI()
    {
        // The controller refresh runs before the player's list is read, so the rows show its
        // updated progress.
        AchievementController.Instance.refreshAchievement();
        foreach (GameObject go in contents)
        {
            // All tabs are hidden first; only curContent's parent is shown again below.
            go.transform.parent.gameObject.SetActive(false);
            for (int i = 0; i < go.transform.childCount; i++)
            {
                // Destroy takes effect after the current frame's update, so the old rows still
                // count as children until then.
                Destroy(go.transform.GetChild(i).gameObject);
            }
        }

        curContent.transform.parent.gameObject.SetActive(true);

        List<AchievementData> datas = PlayerSelf.Instance.achievement;
        List<int> tipsIndexs = new List<int>();

        // Sorts the player's list in place, which also fixes the order of rows within each tab.
        datas.Sort(new AchievementDataComparer());

        foreach (AchievementData data in datas)
        {
            DataAchievement dataAchievement = DataCache.AchievementMap[data.id];

            // A tab is added at most once, and only for an achievement whose progress has reached
            // its goal without the reward being taken.
            if (dataAchievement.conditions <= data.curProcess && !data.isGetReward && !tipsIndexs.Contains(dataAchievement.tab))
            {
                tipsIndexs.Add(dataAchievement.tab);
            }

            // Tab values other than 1, 2 or 3 fall back to the first container.
            Transform parent = contents[0].transform;

            if (dataAchievement.tab == 1)
            {
                parent = contents[0].transform;
            }
            else if (dataAchievement.tab == 2)
            {
                parent = contents[1].transform;
            }
            else if (dataAchievement.tab == 3)
            {
                parent = contents[2].transform;
            }

            UIAccomplishmentItem.createInstance(parent, data);
        }

        showTips(tipsIndexs);
    }

    /// <summary>
    /// Scans the containers in order and returns the claim button of the first row with m_CanGet
    /// set, or null if none; each child is expected to carry a UIAccomplishmentItem.
    /// </summary>
    public GameObject GetCanGainBtn()
    {
        GameObject go = null;
        foreach (GameObject cont in contents)
        {
            for (int i = 0; i < cont.transform.childCount; i++)
            {
                UIAccomplishmentItem itemClass = cont.transform.GetChild(i).gameObject.GetComponent<UIAccomplishmentItem>();
                if (itemClass.m_CanGet)
                {
                    go = itemClass.mBtnGet.gameObject;
                    break;
                }
            }
            if (go != null)
            {
                break;
            }
        }
        Debug.LogError("GetCanGainBtn");
        return go;
    }

    private void onClickButton(GameObject sender)
    {
        if (sender.name == btnClose.name)
        {
            AudioManager.Instance.PlayEffectAudio("close", 1.0f);
            UIWindowManager.Instance.HideUIWindow(WinId);
        }
    }

    private void onToggleClickListener(Toggle toggleItem, bool isOn)
    {
        if (isOn)
        {
            // Moving the selected toggle to sibling index 3 draws it after its siblings, so it
            // renders on top.
            toggleItem.transform.SetSiblingIndex(3);

            // The tab is chosen by the toggle's name; any other name leaves the visible container
            // unchanged.
            switch (toggleItem.name)
            {
                case "Toggle1":
                    curContent.transform.parent.gameObject.SetActive(false);
                    curContent = contents[0];
                    curContent.transform.parent.gameObject.SetActive(true);
                    break;
                case "Toggle2":
                    curContent.transform.parent.gameObject.SetActive(false);
                    curContent = contents[1];
                    curContent.transform.parent.gameObject.SetActive(true);
                    break;
                case "Toggle3":
                    curContent.transform.parent.gameObject.SetActive(false);
                    curContent = contents[2];
                    curContent.transform.parent.gameObject.SetActive(true);
                    break;
            }
        }
        else
        {
            // A deselected toggle goes back to the first sibling slot, under the others.
            toggleItem.transform.SetAsFirstSibling();
        }
    }

    // Use this for initialization
    void Start()
    {
    }
}
