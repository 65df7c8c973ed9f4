/*
 * Shows a combo count and fades it in and out. FadeIn and FadeOut set a target alpha, applied at
 * once when immediately is true, and each Update moves the CanvasGroup alpha toward that target.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 连击数显示，淡入淡出
/// </summary>
public class Combe : MonoBehaviour
{
    private const float FadeTime = 0.3f;

    public Text mNum;

    private CanvasGroup mGroup;
    private float mTargetAlpha;

    void Awake()
    {
        mGroup = GetComponent<CanvasGroup>();
    }

    public void Display(int count)
    {
        mNum.text = count.ToString();
    }

    public void FadeIn(bool immediately)
    {
        Fade(1, immediately);
    }

    public void FadeOut(bool immediately)
    {
        Fade(0, immediately);
    }

    void Fade(float alpha, bool immediately)
    {
        mTargetAlpha = alpha;
        if (immediately)
        {
            mGroup.alpha = alpha;
        }
    }

    void Update()
    {
        // The step per frame is deltaTime divided by 0.3, so a full fade between 0 and 1 takes 0.3
        // seconds.
        mGroup.alpha = Mathf.MoveTowards(mGroup.alpha, mTargetAlpha, Time.deltaTime / FadeTime);
    }
}
