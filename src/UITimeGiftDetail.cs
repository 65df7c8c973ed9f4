/*
 * OnShow looks up the current tier by PlayerSelf's step, shows its rewards and the online timer's
 * remaining seconds, and enables claiming once the time reaches zero; a missing tier blanks the
 * rewards. A claim advances the step to the next consecutive id and resets the timer to that
 * tier's fate, or sets the step to -1, then grants the rewards and closes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 在线时长礼包：显示当前一档的奖励，在线时间到了可领取，领取后进入下一档（没有下一档为 -1，明天再领）
/// </summary>
public class UITimeGiftDetail : UIWindow
{
    public Text mGoldText;
    public Text mDiamondText;
    public Text mGoodsText;
    public Text mTimeText;
    public Button mGainBtn;
    public Button mCloseBtn;

    DatatimeGift mData;

    public override void InitWindowOnAwake()
    {
        windowId = WindowID.WindowID_TimeGiftDetail;
        windowType = WindowType.Popup;

        EventTriggerListener.Get(mGainBtn.gameObject).onClick = OnGainClick;
        EventTriggerListener.Get(mCloseBtn.gameObject).onClick = OnCloseClick;
    }

    public override void OnShow()
    {
        DataCache.timeGiftMap.TryGetValue(PlayerSelf.Instance.mNewActivityOnlineGiftStep, out mData);
        if (mData == null)
        {
            mGoldText.text = mDiamondText.text = mGoodsText.text = string.Empty;
            mTimeText.text = "明天再领";
            mGainBtn.gameObject.SetActive(false);
            return;
        }
        mGoldText.text = mData.gainGold.ToString();
        mDiamondText.text = mData.gainDiamond.ToString();
        mGoodsText.text = UIGainPopDlg.ItemsText(ToolUtility.GetItemsByString(mData.gainGoods));
        int time = OnlineTimer.instance.getTime();
        // Remaining seconds are split into minutes and seconds, so 125 shows as "02:05".
        mTimeText.text = string.Format("{0:00}:{1:00}", time / 60, time % 60);
        mGainBtn.gameObject.SetActive(time <= 0);
    }

    void OnGainClick(GameObject go)
    {
        // 时间未到不能领取
        if (mData == null || OnlineTimer.instance.getTime() > 0)
        {
            return;
        }
        // 进入下一档，从下一档的时长重新计时
        DatatimeGift next;
        // Tiers are chained by consecutive ids, so a gap ends the chain just as the last tier
        // does.
        if (DataCache.timeGiftMap.TryGetValue(mData.id + 1, out next))
        {
            PlayerSelf.Instance.mNewActivityOnlineGiftStep = next.id;
            PlayerSelf.Instance.mCurOnlineGiftTimer = next.fate;
        }
        else
        {
            PlayerSelf.Instance.mNewActivityOnlineGiftStep = -1;
        }
        // mData still holds the claimed tier, so the rewards come from it even though the step has
        // already moved on.
        GameBrain.Instance.GetTimeGift(mData);
        if (UIOnlineSumTime.Instance != null)
        {
            UIOnlineSumTime.Instance.fresh();
        }
        UIWindowManager.Instance.HideUIWindow(WinId);
    }

    void OnCloseClick(GameObject go)
    {
        UIWindowManager.Instance.HideUIWindow(WinId);
    }
}
