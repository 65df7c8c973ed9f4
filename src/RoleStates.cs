/// <summary>
/// 战斗状态的 Id（int），与 RoleState 编号一致
/// </summary>
public static class RoleStates
{
    /// <summary>
    /// Each constant is the int cast of its RoleState member, so Attack is 2 and Die is 6, and they
    /// follow the enum if it is reordered; Stand, Walk and the states after HurtLie have no
    /// constant here.
    /// </summary>
    public const int Attack = (int)RoleState.RoleStateAttack;
    public const int AttackBack = (int)RoleState.RoleStateAttackBack;
    public const int BaPingSkill = (int)RoleState.RoleStateBaPingSkill;
    public const int Born = (int)RoleState.RoleStateBorn;
    public const int Die = (int)RoleState.RoleStateDie;
    public const int GroundLie = (int)RoleState.RoleStateGroundLie;
    public const int HurtBack = (int)RoleState.RoleStateHurtBack;
    public const int HurtFly = (int)RoleState.RoleStateHurtFly;
    public const int HurtLie = (int)RoleState.RoleStateHurtLie;
}
