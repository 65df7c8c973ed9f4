/*
 * Lays out a row of entry icons: ReFresh walks m_EnterObjs in order and gives each active one the
 * next slot from the fixed LocalPositions table, so hidden entries leave no gap. Inactive entries
 * keep their current position.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnterLocate : MonoBehaviour
{
    public RectTransform[] m_EnterObjs;

    public readonly Vector2[] LocalPositions = new Vector2[]{
        new Vector2(0f, 0f),
        new Vector2(104f, 0f),
        new Vector2(206f, 0f),
        new Vector2(310f, 0f),
        new Vector2(420f, 0f),
        new Vector2(524f, 0f),
        new Vector2(627f, 0f),
        new Vector2(730f, 0f),
    };

    public void ReFresh()
    {
        // Starts at -1 so the first active entry takes slot 0; with entries 0, 2 and 3 active,
        // they get x = 0, 104 and 206.
        int count = -1;
        for (int i = 0; i < m_EnterObjs.Length; ++i)
        {
            RectTransform rt = m_EnterObjs[i];
            if (rt.gameObject.activeSelf)
            {
                count++;
                if (count < LocalPositions.Length)
                {
                    rt.anchoredPosition = LocalPositions[count];
                }
                else
                {
                    // A ninth active entry has no slot, so it and every later entry keep their old
                    // position.
                    Debug.LogError("有入口没有设置位置");
                    break;
                }
            }
        }
    }
}
