/// <summary>
/// 新手引导状态, kept in the archive as m_GuideState.
/// </summary>
public enum GuideState
{
    None,
    Ing,
    Over,
}
