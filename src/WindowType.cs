/// <summary>
/// 界面类型, 决定挂在哪个层节点下 (数值即 ui 表的 type)
/// </summary>
public enum WindowType
{
    Fixed = 0,  // 固定界面
    Normal = 1, // 普通界面, 同时只显示一个
    Popup = 2,  // 弹出界面
}
