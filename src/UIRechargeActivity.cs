/*
 * Runs a recharge activity carousel. Reset pairs each RechargeActivityItem in mActivityList with a
 * price from Values by position and checks its completion flag on PlayerSelf. It then hides all
 * items and collects the uncompleted ones in mVisibleList; if none remain, the window hides
 * itself. Only the entry at mIndex in mVisibleList is shown, and the arrows step through the list.
 * A successful DelegateEventHandle.OnRechargeActivityResult reruns Reset, so a finished offer
 * drops out of view.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class RechargeActivityItem : MonoBehaviour
{
    public Button mRecharge;
    public RActivityType mType;
    int RMB;
    bool complete;

    private void Awake()
    {
        EventTriggerListener.Get(mRecharge.gameObject).onClick = OnRechargeClick;
    }

    public void Init(int value)
    {
        RMB = value;
    }

    public void SetState(bool complete)
    {
        this.complete = complete;
        // The recharge button is hidden once the item is complete.
        mRecharge.gameObject.SetActive(!this.complete);
    }

    void OnRechargeClick(GameObject go)
    {
        // Sends the item's type and the price stored by Init.
        GameBrain.Instance.RechargeActivity(mType, RMB);
    }
}

public class UIRechargeActivity : UIWindow
{
    public Button mCloseBtn;
    public Button mArrowLeft;
    public Button mArrowRight;

    private int mIndex;
    /// <summary>
    /// Prices are assigned by position: the first entry of mActivityList gets 5, the second 6, and
    /// the third 20.
    /// </summary>
    int[] Values = new int[] { 5, 6, 20 };
    public List<RechargeActivityItem> mActivityList = new List<RechargeActivityItem>();
    public List<RechargeActivityItem> mVisibleList = new List<RechargeActivityItem>();

    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_RActivity;
        windowType = WindowType.Normal;

        EventTriggerListener.Get(mCloseBtn.gameObject).onClick = OnCloseClick;
        EventTriggerListener.Get(mArrowLeft.gameObject).onClick = OnArrowLeftClick;
        EventTriggerListener.Get(mArrowRight.gameObject).onClick = OnArrowRightClick;
    }

    private void OnEnable()
    {
        DelegateEventHandle.OnRechargeActivityResult += OnRActivityUpdate;
    }
    private void OnDisable()
    {
        DelegateEventHandle.OnRechargeActivityResult -= OnRActivityUpdate;
    }

    public void OnRActivityUpdate(RActivityType type, bool success)
    {
        // A failed result leaves the carousel as it is, and the type argument is not used.
        if (success)
        {
            Reset();
        }
    }

    public override void OnShow()
    {
        Reset();
    }

    public override void OnHide()
    {
        base.OnHide();
    }

    public void ShowTarget(RActivityType type)
    {
        // Falls back to the first visible entry when none has that type, for example when that
        // offer is already completed.
        int index = 0;
        for (int i = 0; i < mVisibleList.Count; i++)
        {
            if (mVisibleList[i].mType == type)
            {
                index = i;
                break;
            }
        }

        mIndex = index;
        ShowActivity(mIndex);
        SetArrowButton();
    }

    void Reset()
    {
        mVisibleList.Clear();
        for (int i = 0; i < mActivityList.Count; i++)
        {
            int value = Values[i];
            mActivityList[i].Init(value);

            bool completed = false;
            // Position 0 is checked against mRActivityJueXing, 1 against mRActivityBuffGift, and 2
            // against mRActivityEquipGift, so the order of mActivityList must match.
            switch (i)
            {
                case 0:
                    completed = PlayerSelf.Instance.mRActivityJueXing;
                    break;
                case 1:
                    completed = PlayerSelf.Instance.mRActivityBuffGift;
                    break;
                case 2:
                    completed = PlayerSelf.Instance.mRActivityEquipGift;
                    break;
            }
            mActivityList[i].gameObject.SetActive(false);

            if (!completed)
            {
                mVisibleList.Add(mActivityList[i]);
            }
        }
        // With nothing left to offer, the window closes instead of showing an empty carousel.
        if(mVisibleList.Count <= 0)
        {
            UIWindowManager.Instance.HideUIWindow(WinId);
            return;
        }
        mIndex = 0;
        ShowActivity(mIndex);
        SetArrowButton();
    }

    void SetArrowButton()
    {
        int max = mVisibleList.Count;
        // Arrows appear only where a neighbour exists. For example, with three visible entries,
        // index 0 shows only the right arrow and index 2 only the left, which keeps mIndex within
        // the list.
        mArrowLeft.gameObject.SetActive(mIndex > 0);
        mArrowRight.gameObject.SetActive(mIndex < (max - 1));
    }
    void ShowActivity(int index)
    {
        for (int i = 0; i < mVisibleList.Count; i++)
        {
            // Shows the entry at mIndex and hides the rest; every caller sets mIndex first.
            mVisibleList[i].gameObject.SetActive(i == mIndex);
        }
    }

    void OnCloseClick(GameObject go)
    {
        AudioManager.Instance.PlayEffectAudio("close", 1.0f);
        UIWindowManager.Instance.HideUIWindow(this.WinId);
    }

    void OnArrowLeftClick(GameObject go)
    {
        mIndex--;
        ShowActivity(mIndex);
        SetArrowButton();
    }

    void OnArrowRightClick(GameObject go)
    {
        mIndex++;
        ShowActivity(mIndex);
        SetArrowButton();
    }
}
