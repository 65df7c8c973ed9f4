using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 抽奖结果弹窗：一次显示全部，或逐个弹出
/// </summary>
public class UILotteryRewradDlg : MonoBehaviour
{
    public List<UILotteryItem> mItems;
    public Button mCloseBtn;
    public float mPopInterval = 0.3f;

    void Awake()
    {
        EventTriggerListener.Get(mCloseBtn.gameObject).onClick = OnCloseClick;
    }

    public void show(DataRoulette[] rewards)
    {
        gameObject.SetActive(true);
        for (int i = 0; i < mItems.Count; i++)
        {
            SetItem(i, rewards);
        }
    }

    public IEnumerator PopShow(DataRoulette[] rewards)
    {
        gameObject.SetActive(true);
        foreach (UILotteryItem item in mItems)
        {
            item.gameObject.SetActive(false);
        }
        for (int i = 0; i < mItems.Count && i < rewards.Length; i++)
        {
            yield return new WaitForSeconds(mPopInterval);
            SetItem(i, rewards);
        }
    }

    // 有奖励的格子显示，多余的格子隐藏
    void SetItem(int index, DataRoulette[] rewards)
    {
        bool has = index < rewards.Length;
        mItems[index].gameObject.SetActive(has);
        if (has)
        {
            mItems[index].init(rewards[index]);
        }
    }

    void OnCloseClick(GameObject go)
    {
        gameObject.SetActive(false);
    }
}
