/*
 * Displays one achievement row and handles claiming its reward. createInstance loads the row
 * prefab once, caches it and places a copy under a tab container. init then fills the texts and
 * icon from the static achievement table and picks one of three button looks from progress versus
 * goal. A click re-checks the same condition, asks the controller for the reward, shows the
 * amounts and rebuilds the whole achievements window.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAccomplishmentItem : MonoBehaviour
{
    public Image mImgCover;
    public Image mImgIcon, mBtnGetCover;
    public Button mBtnGet;
    public Text mTxtCurProcess;
    public Text mTxtGoalProcess;
    public Text mTxtReward1;
    public Text mTxtReward2;
    public Text mTxtDesc;
    public Text mTxtTitle;
    public Image mHightLight;

    public Sprite mSpGet;
    public Sprite mSpIng;
    public Sprite mSpGot;

    AchievementData achievementData;

    /// <summary>
    /// True only for a row whose goal is reached and whose reward is unclaimed; the window uses it
    /// to find a claimable button.
    /// </summary>
    public bool m_CanGet { get; private set; }

    /// <summary>
    /// Shared by all rows; loaded from Resources on first use and reused after that.
    /// </summary>
    public static GameObject itemPrefab = null;

    public static UIAccomplishmentItem createInstance(Transform parent,AchievementData data)
    {
        if (itemPrefab == null)
        {
            itemPrefab = Resources.Load<GameObject>(Global.UIPrefabPath + "UIAccomplishmentItem");
        }
        GameObject go = Instantiate(itemPrefab);
        // SetParent keeps the world transform by default, so the local scale, rotation and z are
        // reset below so the row sits flat and unscaled in the list.
        go.transform.SetParent(parent);

        go.transform.localScale = Vector3.one;
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 0);

        go.GetComponent<UIAccomplishmentItem>().init(data);
        return go.GetComponent<UIAccomplishmentItem>();
    }

    public void init(AchievementData data)
    {
        achievementData = data;
        DataAchievement dataAchievement = DataCache.AchievementMap[data.id];
        mTxtCurProcess.text = data.curProcess.ToString();
        mTxtGoalProcess.text = "/" + dataAchievement.conditions.ToString();
        mTxtReward1.text = dataAchievement.goldAward.ToString();
        mTxtReward2.text = dataAchievement.diamondAward.ToString();
        mTxtTitle.text = (dataAchievement.describe).ToString();
        mImgIcon.sprite = BattleResMgr.Instance.GetUISprite(dataAchievement.icon);
        mImgCover.gameObject.SetActive(false);

        // Three cases: with a goal of 10, progress 7 shows the in-progress sprite; progress 10
        // with no reward taken shows the claim sprite and highlight; progress 10 with the reward
        // taken shows the claimed sprite and the cover.
        int goal = dataAchievement.conditions;
        mHightLight.gameObject.SetActive(false);
        m_CanGet = false;
        if (achievementData.curProcess >= goal)
        {
            if (!achievementData.isGetReward)
            {
                mBtnGetCover.sprite = mSpGet;
                // The sprites may differ in size, so the image is resized to each new one.
                mBtnGetCover.SetNativeSize();
                mHightLight.gameObject.SetActive(true);
                m_CanGet = true;
            }
            else
            {
                mBtnGetCover.sprite = mSpGot;
                mBtnGetCover.SetNativeSize();
                mImgCover.gameObject.SetActive(true);
            }
        }
        else
        {
            mBtnGetCover.sprite = mSpIng;
            mBtnGetCover.SetNativeSize();
        }

        // Assigning rather than adding means a repeated init replaces the handler instead of
        // stacking a second one.
        EventTriggerListener.Get(mBtnGet.gameObject).onClick = onBtnClick;
    }

    public void onBtnClick(GameObject go)
    {
        // The state is checked again on click, so clicks on in-progress or already claimed rows do
        // nothing.
        DataAchievement dataAchievement = DataCache.AchievementMap[achievementData.id];
        int goal = dataAchievement.conditions;
        if (achievementData.curProcess >= goal)
        {
            if (!achievementData.isGetReward)
            {
                AchievementController.Instance.getReward(achievementData);
                SystemTip.Instance.Display(dataAchievement.goldAward, dataAchievement.diamondAward);
                // The rebuild destroys this row along with every other, so nothing on this object
                // should be used after this call.
                UIAccomplishment.Instance.refreshUI();
            }
        }
    }

    // Use this for initialization

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
