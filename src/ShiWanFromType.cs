/// <summary>
/// 试玩从哪里进入
/// </summary>
public enum ShiWanFromType
{
    /// <summary>
    /// None is 0, the default when no entry point is set.
    /// </summary>
    None,
    FbSelect,
    JiuGuan,
    Role,
    BianNv1,
    BianNv2,
    ZhaoXin1,
    ZhaoXin2,
}
