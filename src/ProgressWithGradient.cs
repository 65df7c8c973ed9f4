/*
 * Shows a value between mMinValue and mMaxValue by resizing mMaskImage horizontally, from zero up
 * to the width it had in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressWithGradient : MonoBehaviour {

    private int mMinValue;

    private float mMaskWidthMax;
    private int mMaxValue = 100;

    private int mValue = 100;

    public Image mMaskImage;

    void Awake()
    {
        RectTransform rt = mMaskImage.gameObject.GetComponent<RectTransform>();
        mMaskWidthMax = rt.rect.width;
    }
	public void SetRange(int min,int max)
    {
        if (max <= min)
        {
            max = min + 1;
        }
        mMinValue = min;
        mMaxValue = max;
    }

    public void SetValue(int value)
    {
        mValue = Mathf.Clamp(value, mMinValue, mMaxValue);
        // valueW is the empty share of the width. Example: range 0..100 with value 30 makes valueW
        // 0.7 of the width, leaving 0.3 visible.
        float valueW = mMaskWidthMax * ((float)(mMaxValue - mValue) / (float)(mMaxValue - mMinValue));
        RectTransform rt = mMaskImage.gameObject.GetComponent<RectTransform>();
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, mMaskWidthMax-valueW);   
    }

    void Update()
    {
    }
}
