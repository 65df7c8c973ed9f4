/// <summary>
/// 登录后自动弹出的窗口
/// </summary>
public enum AutoPopEnum
{
    Notice,
    Mark,
    BianNv,
    ZhaoXin,
    Vip,
    ChaoZhi,
}
