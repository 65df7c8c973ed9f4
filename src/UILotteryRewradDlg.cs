/*
 * Lists drawn rewards one line each, as "name xnum". show adds them all at once, while PopShow is
 * a coroutine the caller must start, adding one line every mPopInterval seconds. Both methods
 * clear the text first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// 抽奖结果弹窗：一次显示全部，或逐个弹出
/// </summary>
public class UILotteryRewradDlg : MonoBehaviour
{
    public Text mRewardsText;
    public Button mCloseBtn;
    public float mPopInterval = 0.3f;

    void Awake()
    {
        EventTriggerListener.Get(mCloseBtn.gameObject).onClick = OnCloseClick;
    }

    public void show(DataRoulette[] rewards)
    {
        gameObject.SetActive(true);
        mRewardsText.text = string.Empty;
        foreach (DataRoulette data in rewards)
        {
            AddReward(data);
        }
    }

    public IEnumerator PopShow(DataRoulette[] rewards)
    {
        gameObject.SetActive(true);
        mRewardsText.text = string.Empty;
        foreach (DataRoulette data in rewards)
        {
            // The wait comes before each line, so even the first reward appears only after one
            // interval, 0.3 s by default.
            yield return new WaitForSeconds(mPopInterval);
            AddReward(data);
        }
    }

    void AddReward(DataRoulette data)
    {
        mRewardsText.text += string.Format("{0} x{1}\n", data.name, data.num);
    }

    void OnCloseClick(GameObject go)
    {
        gameObject.SetActive(false);
    }
}
