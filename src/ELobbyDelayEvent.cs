/// <summary>
/// 大厅延迟事件; each value is a LobbyDelayHandle code, the id of its DataFuncOpenTip row
/// (1 is the new player's, added by PlayerSelf.CreateData).
/// </summary>
public enum ELobbyDelayEvent
{
    PassGuide8 = 2,
    Gift = 3,
}
