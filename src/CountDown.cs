/*
 * Shows the seconds left of the fight time limit as mm:ss and keeps the star flag lit while the
 * elapsed time is within that limit.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗倒计时：显示时间星（star2）剩余的秒数，超时后时间星熄灭
/// </summary>
public class CountDown : MonoBehaviour
{
    public Text mTimeText;
    public GameObject mStarFlag;

    int mFitTime;

    public void Init(int fitTime)
    {
        mFitTime = fitTime;
        Display(0);
    }

    /// <summary>
    /// time 为已战斗的秒数
    /// </summary>
    public void Display(float time)
    {
        // Rounds up and never goes below zero: with a limit of 90, 30.2 seconds elapsed gives 60
        // (01:00), and 95 elapsed gives 00:00.
        int left = Mathf.Max(0, Mathf.CeilToInt(mFitTime - time));
        mTimeText.text = string.Format("{0:00}:{1:00}", left / 60, left % 60);
        mStarFlag.SetActive(time <= mFitTime);
    }
}
