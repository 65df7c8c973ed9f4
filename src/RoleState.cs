/// <summary>
/// 角色状态的编号：FSMState.Id 取这些值（RoleStates 与 FSMStateId 与之一致）
/// </summary>
public enum RoleState
{
    /// <summary>
    /// Members take implicit values from 0 in declaration order, so Stand is 0 and Attack is 2;
    /// inserting or reordering a member shifts every later value.
    /// </summary>
    RoleStateStand,
    RoleStateWalk,
    RoleStateAttack,
    RoleStateAttackBack,
    RoleStateBaPingSkill,
    RoleStateBorn,
    RoleStateDie,
    RoleStateGroundLie,
    RoleStateHurtBack,
    RoleStateHurtFly,
    RoleStateHurtLie,
    RoleStateStandUp,
    RoleStateSpurt,
    RoleStateRevive,
    RoleStateShangChang,
    RoleStateXiaChang,
}
