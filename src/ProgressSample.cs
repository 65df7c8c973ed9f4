/*
 * Sets this masked rect's width from where the value falls between m_Min and m_Max, scaled from
 * the width recorded in Awake. The default range is 0 to 100.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(UnityEngine.UI.Mask))]
public class ProgressSample : MonoBehaviour {

    private RectTransform m_Rt;
    private float m_Min;
    private float m_Max = 100;

    private float m_BaseWidth;

    void Awake()
    {
        m_Rt = GetComponent<RectTransform>();

        m_BaseWidth = m_Rt.sizeDelta.x;
    }

    public void SetRange(float min, float max)
    {
        m_Min = min;
        m_Max = max;
        if (m_Max <= m_Min)
        {
            // Keeps the divisor used in SetValue positive.
            m_Max = m_Min + 1;
        }
    }

    public void SetValue(float value)
    {
        float fraction = (value - m_Min) / (m_Max - m_Min);
        // Values outside the range pin the bar to empty or full. Example: range 0..200 with value
        // 50 gives a quarter of the base width.
        fraction = Mathf.Clamp01(fraction);
        float width = fraction * m_BaseWidth;

        m_Rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,  width);
    }

    public void SetFull()
    {
        SetValue(m_Max);
    }

    public void SetEmpty()
    {
        SetValue(m_Min);
    }

    void Update () {
	
	}
}
