/// <summary>
/// 引导事件; each value is a LobbyDelayHandle code, the id of its DataFuncOpenTip row.
/// </summary>
public enum EGuideEvent
{
    EatExpRed = 4,
}
