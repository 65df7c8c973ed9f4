/*
 * Pulses an image's alpha while enabled: Update ping-pongs it between 0 and mMaxAlpha at mSpeed,
 * and turning it off sets the alpha to 0 at once.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 血量危险时屏幕边缘的红色闪烁
/// </summary>
public class DangerousTip : MonoBehaviour
{
    public Image mFadeImage;
    public float mSpeed = 2f;
    public float mMaxAlpha = 0.6f;

    bool mEnable;

    public void StartDangerousTip(bool enable)
    {
        mEnable = enable;
        if (!enable)
        {
            SetAlpha(0);
        }
    }

    void Update()
    {
        if (mEnable)
        {
            // Time.time times 2 ping-pongs over 0 to 1, so with the defaults one rise and fall
            // takes one second and peaks at 0.6.
            SetAlpha(Mathf.PingPong(Time.time * mSpeed, 1f) * mMaxAlpha);
        }
    }

    void SetAlpha(float alpha)
    {
        Color c = mFadeImage.color;
        c.a = alpha;
        mFadeImage.color = c;
    }
}
