/*
 * A singleton ticker. Show puts the content at the right edge, half the panel's width; Update then
 * moves it left at mSpeed units per second and deactivates the object once the content passes
 * minus half the width.
 */
using UnityEngine;

/// <summary>
/// 大厅的滚动提示：从右向左滚过一遍后隐藏，关闭英雄、背包、成就界面后再次显示
/// </summary>
public class WorldTips : MonoBehaviour
{
    public static WorldTips Instance { get; private set; }

    public RectTransform mContent;
    public float mSpeed = 100f;

    float mHalfWidth;

    void Awake()
    {
        Instance = this;
        mHalfWidth = GetComponent<RectTransform>().rect.width / 2;
    }

    void OnDestroy()
    {
        // Clearing only when Instance still points here keeps a newer instance from being unset.
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        mContent.localPosition = new Vector3(mHalfWidth, mContent.localPosition.y, mContent.localPosition.z);
    }

    void Update()
    {
        mContent.localPosition += new Vector3(-mSpeed * Time.deltaTime, 0, 0);
        if (mContent.localPosition.x < -mHalfWidth)
        {
            gameObject.SetActive(false);
        }
    }
}
