/*
 * Shows experience as a bar fill plus value/max text. SetValue computes a target fill and jumps
 * straight to it unless animate is set. Update moves the bar toward the target every frame.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 当前英雄经验条
/// </summary>
public class PartnerExp : MonoBehaviour
{
    //经验条增长速度（每秒整条的比例）
    private const float FillSpeed = 2f;

    public Image mBar;
    public Text mValue;

    private int mMin;
    private int mMax;
    private float mTargetFill;

    public void SetInitData(int max, int value)
    {
        SetRange(0, max);
        SetValue(value, false);
    }

    public void SetRange(int min, int max)
    {
        mMin = min;
        mMax = max;
    }

    //animate为true时经验条逐渐长到新值
    public void SetValue(int value, bool animate)
    {
        // Gives the clamped fraction within [min, max]. For example, min 0, max 200 and value 50
        // give 0.25. An empty or inverted range gives 0.
        mTargetFill = mMax > mMin ? Mathf.Clamp01((float)(value - mMin) / (mMax - mMin)) : 0;
        if (!animate)
        {
            mBar.fillAmount = mTargetFill;
        }
        mValue.text = value + "/" + mMax;
    }

    void Update()
    {
        mBar.fillAmount = Mathf.MoveTowards(mBar.fillAmount, mTargetFill, FillSpeed * Time.deltaTime);
    }
}
