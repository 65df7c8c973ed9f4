/*
 * A single text tip owned by SystemTip. Init sets the text, widens the background to fit it and
 * starts a fade. Update then applies mAlphaCurve to both the background and text renderers until
 * the curve's last key time, then asks the owner to remove it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SystemTipItem : MonoBehaviour
{
    private const float HVal = 30;

    public Image mBg;
    public Text mText;

    private SystemTip mBelongTo;
    private CanvasRenderer mBgRenderer;
    private CanvasRenderer mTextRenderer;

    private float mEllapsed;
    private float mTotalTime;
    private bool mStart = false;

    public AnimationCurve mAlphaCurve = new AnimationCurve(new Keyframe(0.5f, 1f), new Keyframe(2f, 0f));

    void Awake()
    {
        mBgRenderer = mBg.GetComponent<CanvasRenderer>();
        mTextRenderer = mText.GetComponent<CanvasRenderer>();
    }


    public void Init(string words, float time, SystemTip belong)
    {
        mEllapsed = 0;
        mTotalTime = time;
        mText.text = words;
        mBelongTo = belong;
      
        var frames = mAlphaCurve.keys;
        // The fade length is taken from the curve's last key, which is 2 seconds with the default
        // curve.
        mTotalTime = frames[frames.Length - 1].time;

        mStart = true;
        Vector2 vSize = mBg.rectTransform.sizeDelta;
        // Adds 60 units of padding to the text width. Example: text 200 wide gives a background
        // 260 wide.
        vSize.x = mText.preferredWidth+60;
        mBg.rectTransform.sizeDelta = vSize;
    }

    public void MoveUp(float hVal)
    {
        RectTransform rt = gameObject.GetComponent<RectTransform>();
        rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, rt.anchoredPosition.y + hVal);
    }

    void Update()
    {
        if (!mStart||mBelongTo==null)
        {
            return;
        }

        mEllapsed += Time.deltaTime;
        if (mEllapsed >= mTotalTime)
        {
            // Clamping lets the Approximately check end the fade, and mStart going false stops
            // further updates.
            mEllapsed = mTotalTime;
        }

        float curVal = mAlphaCurve.Evaluate(mEllapsed);
        mBgRenderer.SetAlpha(curVal);
        mTextRenderer.SetAlpha(curVal);

        if (Mathf.Approximately(mEllapsed, mTotalTime))
        {
            mStart = false;
            mBelongTo.RemoveItem(this);
        }
    }
}
