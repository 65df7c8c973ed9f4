/// <summary>
/// 移动类状态的 Id，与 RoleState 编号一致
/// </summary>
public enum FSMStateId
{
    /// <summary>
    /// Cast from RoleState, so an int comparison between a state Id and its RoleState holds;
    /// renumbering RoleState renumbers these.
    /// </summary>
    Stand = (int)RoleState.RoleStateStand,
    Walk = (int)RoleState.RoleStateWalk,
    StandUp = (int)RoleState.RoleStateStandUp,
    Spurt = (int)RoleState.RoleStateSpurt,
    Revive = (int)RoleState.RoleStateRevive,
    ShangChang = (int)RoleState.RoleStateShangChang,
    XiaChang = (int)RoleState.RoleStateXiaChang,
}
