/*
 * Each box reads its config by mBoxId and takes one of three states by comparing its times against
 * LottoryTimesUsed and LottoryTimes. refreshBox runs on enable and after a claim, and a click
 * opens the reward popup with the current state.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 每周抽奖次数宝箱：次数达到后可领取，需从低到高依次领取
/// </summary>
public class UILotteryRewardBox : MonoBehaviour
{
    public int mBoxId;
    public Text mTimesText;
    public GameObject mLockObj;
    public GameObject mCanOpenObj;
    public GameObject mOpenedObj;
    public Button mBoxBtn;

    DataRouletteExBox mData;
    BoxState mState;

    void Awake()
    {
        EventTriggerListener.Get(mBoxBtn.gameObject).onClick = OnBoxClick;
    }

    void OnEnable()
    {
        refreshBox();
    }

    public void refreshBox()
    {
        if (!DataCache.RouletteExBoxMap.TryGetValue(mBoxId, out mData))
        {
            return;
        }
        // LottoryTimesUsed 为已领取到的次数
        int used = PlayerSelf.Instance.LottoryTimesUsed;
        // With boxes at 10, 20 and 30, used 10 and LottoryTimes 25 give Opened, CanOpen and Lock.
        // With LottoryTimes 35, the box at 30 still locks, because the box at 20 lies above used
        // and below 30 and is unclaimed.
        if (used >= mData.times)
        {
            mState = BoxState.Opened;
        }
        else if (PlayerSelf.Instance.LottoryTimes >= mData.times && !HasLowerBox(used))
        {
            mState = BoxState.CanOpen;
        }
        else
        {
            mState = BoxState.Lock;
        }
        mTimesText.text = mData.times.ToString();
        mLockObj.SetActive(mState == BoxState.Lock);
        mCanOpenObj.SetActive(mState == BoxState.CanOpen);
        mOpenedObj.SetActive(mState == BoxState.Opened);
    }

    // 是否还有次数更少、未领取的宝箱
    bool HasLowerBox(int used)
    {
        foreach (DataRouletteExBox box in DataCache.RouletteExBoxMap.Values)
        {
            if (box.times > used && box.times < mData.times)
            {
                return true;
            }
        }
        return false;
    }

    void OnBoxClick(GameObject go)
    {
        if (mData != null)
        {
            UILottery.Instance.showRewardPop(mData, mState);
        }
    }
}
