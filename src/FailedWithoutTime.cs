/// <summary>
/// 超时失败面板，按钮与战斗失败面板相同
/// </summary>
public class FailedWithoutTime : FightFailed
{
}
