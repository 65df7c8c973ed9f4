/*
 * Draws a boss health bar split into stacked lines, each covering maxValuePerLine points. The fill
 * image shows the current line's sprite, the background shows the line below it, and the mask
 * width shows how much of the current line remains. SetRangeAndLineCount must run first, because
 * it sets the per-line size and enables Update. UpdateValue or SetCurValue then pick the line
 * through ChangeLine and size the mask through SetValue. With playAni on, Update eases curValue
 * toward the target over several frames.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressForBoss : MonoBehaviour{

    public Image mMaskImage;
    public int maxValuePerLine = 10000;
    public float maxValue = 1000;
    public bool playAni = false;
    public float minValue;
    public float curValue;

    public Sprite[] mLineSprites;
    public Image fillObj,bgObj;


    private float mMaskWidthMax;
    private int lineCount = 1;

    private int curLineIndex = -1;
    private float targetValue;
    private float perLineMin;
    private float perLineMax;

    private bool mEnable;

    void Awake()
    {
        RectTransform rt = mMaskImage.gameObject.GetComponent<RectTransform>();
        mMaskWidthMax = rt.rect.width;
    }

    void Enable()
    {
        mEnable = false;
    }
    public void SetRangeAndLineCount(int min,int max, int count)
    {
        maxValue = max;
        minValue = min;
        lineCount = count;
        // Uses integer division, so a count of zero throws DivideByZeroException. Example: a max
        // of 3000 with 3 lines gives 1000 per line.
        maxValuePerLine = (int)maxValue / lineCount;
        // Resetting the index to -1 forces the next update to call ChangeLine.
        curLineIndex = -1;
        mEnable = true;
    }

    public void SetCurValue(int cur)
    {
        curValue = targetValue = cur;
        UpdateValue((int)curValue);
    }

    public void UpdateValue(int value)
    {
        // The previous target becomes the animation's starting point, so repeated calls chain on
        // from where the last one was heading.
        curValue = targetValue;
        targetValue = value;
        if (playAni == false)
           curValue = targetValue;

        int curTLineIndex = (int)curValue / maxValuePerLine;
        // A value exactly on a boundary stays on the lower line and shows it full: with 1000 per
        // line, a value of 2000 gives index 1 rather than 2.
        if (curTLineIndex>0 && curValue % maxValuePerLine == 0)
            curTLineIndex--;

        if (curTLineIndex != curLineIndex)
        {
            ChangeLine(curTLineIndex);
        }
        SetValue((int)curValue);
    }

    void ChangeLine(  int index)
    {
        // The index is capped by both lineCount and the number of sprites. An empty sprite array
        // logs an error and leaves the line range unchanged.
        if (index >= lineCount) index = lineCount - 1;
        int len = mLineSprites.Length;
        if (len <= 0)
        {
            Debug.LogError("Hp Sprite must be set");
            return;
        }
        else if (index >= len)
        {
            index = len - 1;
            Debug.LogError("Must set more line Sprites");
        }
        fillObj.sprite = mLineSprites[index];

        if (index <= 0)
        {
            bgObj.gameObject.SetActive(false);
        }
        else
        {
            bgObj.gameObject.SetActive(true);
            bgObj.color = UnityEngine.Color.white;
            // The background takes the previous line's sprite, so another layer of health appears
            // under the current fill.
            bgObj.sprite = mLineSprites[index - 1];
        }
        curLineIndex = index;
        float tMin = curLineIndex * maxValuePerLine;
        float tMax = (curLineIndex + 1) * maxValuePerLine;
        if (tMax > maxValue) tMax = maxValue;
        perLineMin = tMin;
        perLineMax = tMax;

    }
    public void SetValue(int value)
    {
        curValue = Mathf.Clamp(curValue, perLineMin, perLineMax);

        // valueW is the emptied part of the mask. Example: range 1000..2000 with curValue 1500
        // gives half the width, so the mask is set to half.
        float valueW = mMaskWidthMax * ((perLineMax - curValue) / ( perLineMax - perLineMin));
        RectTransform rt = mMaskImage.gameObject.GetComponent<RectTransform>();
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, mMaskWidthMax-valueW);   
    }

    void Update()
    {
        if (!mEnable) return;
        if (targetValue != curValue)
        {
            // Covers 10% of the remaining distance each frame, so the bar slows down as it nears
            // the target.
            curValue = Mathf.Lerp(curValue, targetValue, 0.1f);
            int curTLineIndex = (int)curValue / maxValuePerLine;
            if (curTLineIndex > 0 && curValue % maxValuePerLine == 0)
                curTLineIndex--;

            if (curTLineIndex != curLineIndex)
            {
                ChangeLine(curTLineIndex);
            }
            SetValue((int)curValue);
        }
    }
}
