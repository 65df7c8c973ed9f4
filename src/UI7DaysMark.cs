/*
 * Shows a seven-day sign-in reward panel. UI7DaysMark fills each SDaysItem slot with its day's
 * reward data and its gain state from DailyTimer. It picks the first-week or later reward table
 * from PlayerSelf, and redraws all slots when the 7-day update event fires while the component is
 * enabled. Each SDaysItem turns its zero-based slot index into a one-based day id for DataCache
 * and GameBrain, so slot 0 is day 1. A slot's button claims its reward, and its icon previews the
 * reward.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SDaysItem : MonoBehaviour
{
    public Sprite[] mTitleSprites;
    public Sprite[] mGainStateSprites;
    public Sprite[] mGainStateBgSprites;
    public Image mTitle;
    public Image mBg;
    public Image mIcon;
    public Image mBtnIcon;
    public Button mBtn;
    public GoodsGrid mGrid;
    public Text m_AName;
    public Text m_PriceDes;
    public GameObject m_WillGainTip;
    public Text m_CountTip;
    SDayGainState mState;
    int mIndex;

    bool m_IsFirstWeek;

    void Awake()
    {
        EventTriggerListener.Get(mBtn.gameObject).onClick = OnGainClick;
        EventTriggerListener.Get(mIcon.gameObject).onClick = OnItemClick;
    }

    /// <summary>
    /// Must run before SetItemState and before any click, since SetItemGrid and both click handlers
    /// read the mIndex and m_IsFirstWeek stored here. A title sprite is set only when the index is
    /// within mTitleSprites.
    /// </summary>
    public void SetItemDate(int index, bool isFirstWeek)
    {
        mIndex = index;
        m_IsFirstWeek = isFirstWeek;

        if (index < mTitleSprites.Length)
        {
            mTitle.sprite = mTitleSprites[index];
        }
        else
        {

        }

        SetItemGrid();
    }

    public void SetItemGrid()
    {
        DataSign item = DataCache.Get7DayItemById(mIndex + 1, m_IsFirstWeek);
        if (item != null)
        {
            mIcon.sprite = BattleResMgr.Instance.GetUISprite(item.icon);
            m_PriceDes.text = item.rewardValue;
            m_AName.text = item.rewardName;

            Color Orangec = new Color(255f / 255f, 180f / 255f, 0f);
            Color purple = new Color(255f / 255f, 0f, 255f / 255f);

            // Rewards that grant gold, diamonds or a hero get orange name and count text, and all
            // others get purple.
            if (item.gainGold > 0 || item.gainDiamond > 0 || item.gainHero > 0)
            {
                m_AName.color = Orangec;
            }
            else
            {
                m_AName.color = purple;
            }

            m_CountTip.text = item.rewardNum;
            if (item.gainGold > 0 || item.gainDiamond > 0 || item.gainHero > 0)
            {
                m_CountTip.color = Orangec;
            }
            else
            {
                m_CountTip.color = purple;
            }
        }
    }

    public void SetItemState(SDayGainState state, bool isWillGain)
    {
        mState = state;
        int index = 0;
        // The state's enum value picks both the background and button sprites. A value at or past
        // the end of mGainStateSprites falls back to index 0.
        if ((int)state < mGainStateSprites.Length)
        {
            index = (int)state;

        }
        else
        {

        }
        mBg.sprite = mGainStateBgSprites[index];
        mBg.SetNativeSize();
        mBtnIcon.sprite = mGainStateSprites[index];
        mBtnIcon.SetNativeSize();
        // A claimed reward keeps a visible but disabled button, and an UnGet reward hides the
        // button.
        mBtn.interactable = !(state == SDayGainState.HasGet);
        mBtn.gameObject.SetActive(state != SDayGainState.UnGet);

        m_WillGainTip.gameObject.SetActive(isWillGain);
    }

    void OnGainClick(GameObject go)
    {
        if (mState == SDayGainState.None)
        {
        }
        else if (mState == SDayGainState.CanGet)
        {

            // When Global.is360 is set and the player is not logged in, the click starts the SDK
            // login instead of claiming, so the player must click again after logging in.
            if (Global.is360)
            {
                if(Global.isLogin)
                {
                    GameBrain.Instance.Gain7DaysGift(mIndex + 1, m_IsFirstWeek);
                }else
                {
                    ObvaVikSDK.Instance.login();
                }
                
            }
            else
            {
                GameBrain.Instance.Gain7DaysGift(mIndex + 1, m_IsFirstWeek);
            }
        }
        else if (mState == SDayGainState.HasGet)
        {
            //已领取 
        }
    }

    void OnItemClick(GameObject go)
    {
        // In the first week the icon opens the mark popup for this day unless it is already
        // claimed. In later weeks it shows the gain dialog built from that reward's goods string,
        // gold and diamonds.
        if (m_IsFirstWeek)
        {
            if(mState != SDayGainState.HasGet)
            {
                FunctionUtility.OpenUIMarkPop(mIndex + 1);
            }           
        }
        else
        {
            DataSign item = DataCache.Get7DayItemById(mIndex + 1, false);
            if (item != null)
            {
                List<Item> items = ToolUtility.GetItemsByString(item.gainGoods);
                FunctionUtility.ShowGainDlg(items, item.gainGold, item.gainDiamond, false);
            }
        }
    }
}

public class UI7DaysMark : UIWindow, DailyMarkHandleNotify.Listener
{
    const int DayCount = 7;

    public Button mClose;
    public SDaysItem[] mDayItems;

    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_7DaysMark;
        windowType = WindowType.Normal;

        EventTriggerListener.Get(mClose.gameObject).onClick = OnCloseClick;
    }

    public override void OnShow()
    {
        Display();
    }

    void Display()
    {
        // The first-week table is used until IsFirstWeekComplete becomes true.
        bool isFirstWeek = !PlayerSelf.Instance.IsFirstWeekComplete;
        bool willGain = false;
        for (int i = 0; i < DayCount; i++)
        {
            // Loops over all seven days but skips any day with no slot assigned, so fewer than
            // seven slots still works.
            if (i < mDayItems.Length)
            {
                mDayItems[i].SetItemDate(i, isFirstWeek);
                SDayGainState state = DailyTimer.Instance.Get7DayGainState(i);
                willGain = DailyTimer.Instance.GetIsWillGain(i);
                mDayItems[i].SetItemState(state, willGain);
            }
        }
        GuideManagerNew.Instance.OnUIActive(this.name);
    }

    public override void OnHide()
    {
        base.OnHide();
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps the redraw handler attached only while
    /// this component is enabled.
    /// </summary>
    void OnEnable()
    {
        DelegateEventHandle.On7DayMarkUpdate += On7DaysUpdate;
    }

    void OnDisable()
    {
        DelegateEventHandle.On7DayMarkUpdate -= On7DaysUpdate;
    }

    public void On7DaysUpdate()
    {
        Display();
    }

    void OnCloseClick(GameObject go)
    {
        AudioManager.Instance.PlayEffectAudio("close", 1.0f);
        UIWindowManager.Instance.HideUIWindow(WinId);
    }
}
