/*
 * Popup for one reward box. init fills the texts from the box data and shows the claim button only
 * when the state is CanOpen. Claiming records the box's threshold, grants the rewards, and
 * refreshes every box on the lottery screen before the popup hides.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 宝箱奖励弹窗：显示宝箱奖励，可领取时领取
/// </summary>
public class UILotteryBoxRewardPop : MonoBehaviour
{
    public Text mGoldText;
    public Text mDiamondText;
    public Text mItemsText;
    public Button mGetBtn;
    public Button mCloseBtn;

    DataRouletteExBox mData;

    void Awake()
    {
        EventTriggerListener.Get(mGetBtn.gameObject).onClick = OnGetClick;
        EventTriggerListener.Get(mCloseBtn.gameObject).onClick = OnCloseClick;
    }

    public void init(DataRouletteExBox data, BoxState state)
    {
        mData = data;
        gameObject.SetActive(true);
        mGoldText.text = data.gainGold.ToString();
        mDiamondText.text = data.gainDiamond.ToString();
        mItemsText.text = UIGainPopDlg.ItemsText(ToolUtility.GetItemsByString(data.gainGoods));
        mGetBtn.gameObject.SetActive(state == BoxState.CanOpen);
    }

    void OnGetClick(GameObject go)
    {
        // 记录领取到的次数，奖励发放时一并存档
        PlayerSelf.Instance.LottoryTimesUsed = mData.times;
        // Setting the used count to this box's times makes refreshBox show this box, and every box
        // with a lower threshold, as Opened.
        GameBrain.Instance.AddGoldDiamondAndProps(mData.gainGold, mData.gainDiamond, ToolUtility.GetItemsByString(mData.gainGoods));
        foreach (UILotteryRewardBox box in UILottery.Instance.uiLotteryRewardBoxes)
        {
            box.refreshBox();
        }
        gameObject.SetActive(false);
    }

    void OnCloseClick(GameObject go)
    {
        gameObject.SetActive(false);
    }
}
