/*
 * An ordered guide chain. Items run in the order Add received them, m_CurIndex starts at 0, and
 * only DoNext advances it. GetCurGuideItem returns null once the index passes the end. Reset
 * rewinds to the first item and sets every item back to Waiting.
 */
using System.Collections.Generic;

/// <summary>
/// 一条引导链：按加入顺序依次执行的引导步骤
/// </summary>
public class GuideChainNew
{
    public int m_ChainId;
    public int m_GuideType;

    List<GuideItemNew> m_Items = new List<GuideItemNew>();
    int m_CurIndex;

    public void Add(GuideItemNew item)
    {
        m_Items.Add(item);
    }

    public GuideItemNew GetFirstGuideItem()
    {
        return m_Items.Count > 0 ? m_Items[0] : null;
    }

    /// <summary>
    /// 当前步骤，链已走完时为null
    /// </summary>
    public GuideItemNew GetCurGuideItem()
    {
        return m_CurIndex < m_Items.Count ? m_Items[m_CurIndex] : null;
    }

    /// <summary>
    /// 进入下一步，没有下一步时返回false
    /// </summary>
    public bool DoNext()
    {
        m_CurIndex++;
        // With 3 items, DoNext from index 2 moves to 3 and returns false.
        return m_CurIndex < m_Items.Count;
    }

    /// <summary>
    /// 回到第一步，所有步骤重新等待
    /// </summary>
    public void Reset()
    {
        m_CurIndex = 0;
        foreach (GuideItemNew item in m_Items)
        {
            item.m_State = GuideItemState.Waiting;
        }
    }
}
