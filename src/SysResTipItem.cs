/*
 * One floating gold-and-diamond reward line owned by SystemTip. Init fills in the amounts, shows
 * only the positive ones and starts a fade. Update drives the CanvasGroup alpha from mAlphaCurve,
 * and when the curve's last key time is reached it asks the owner to remove and destroy it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SysResTipItem : MonoBehaviour
{
    public Text m_GoldValue;
    public Text m_DiamondValue;

    public AnimationCurve mAlphaCurve = new AnimationCurve(new Keyframe(0.5f, 1f), new Keyframe(2f, 0f));

    private CanvasGroup m_CGroup;

    private float m_Ellapsed;
    private float m_TotalTime;
    private bool m_Start = false;

    private SystemTip m_BelongTo;

    void Awake()
    {
        // Requires a CanvasGroup on this object, because Update writes its alpha.
        m_CGroup = gameObject.GetComponent<CanvasGroup>();
    }

    public void Init(int gold, int diamond, SystemTip belong)
    {
        m_BelongTo = belong;
        m_GoldValue.text = " X " + gold;
        m_DiamondValue.text = " X " + diamond;
        m_GoldValue.gameObject.SetActive(gold>0);
        m_DiamondValue.gameObject.SetActive(diamond>0);

        var frames = mAlphaCurve.keys;
        // The fade lasts until the curve's last key, which is 2 seconds with the default curve. A
        // curve with no keys throws here.
        m_TotalTime = frames[frames.Length - 1].time;
        

        m_Start = true;
    }

    public void MoveUp(float hVal)
    {
        RectTransform rt = gameObject.GetComponent<RectTransform>();
        rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, rt.anchoredPosition.y + hVal);
    }

    void Update()
    {
        if (!m_Start||m_BelongTo == null)
        {
            return;
        }

        m_Ellapsed += Time.deltaTime;
        if (m_Ellapsed >= m_TotalTime)
        {
            // Clamping lets the Approximately check below succeed on the final frame.
            m_Ellapsed = m_TotalTime;
        }

        m_CGroup.alpha = mAlphaCurve.Evaluate(m_Ellapsed);

        if (Mathf.Approximately(m_Ellapsed, m_TotalTime))
        {
            m_Start = false;
            m_BelongTo.RemoveResItem(this);
        }
    }
}
