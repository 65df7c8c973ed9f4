/*
 * Shows boss health as a left value, a "/total" text and a progress bar. SetRangeAndLineCount must
 * run first, because SetBossHp prints the max stored there: a value of 350 with max 1000 shows
 * "350" and "/1000".
 */
using UnityEngine;
using UnityEngine.UI;

public class BossHp : MonoBehaviour
{
    public ProgressForBoss  mHpProgress;

    public Text             mHpLeftValue;
    public Text             mHpTotalValue;

    int                     maxValue;

    public void SetRangeAndLineCount(int min, int max, int count)
    {
        maxValue = max;
        mHpProgress.SetRangeAndLineCount(min, max, count);
    }

    public void     SetBossHp(int value)
    {
        mHpLeftValue.text = (value).ToString();
        mHpTotalValue.text = string.Format("/{0}", maxValue);

        mHpProgress.SetCurValue(value);
    }
}
