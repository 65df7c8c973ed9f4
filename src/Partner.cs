/// <summary>
/// 战斗中的英雄（由PartnerInfo生成），玩家通过MainRoleSkillInput控制其技能
/// </summary>
public class Partner : Role
{
    public Partner(RoleCreateData data) : base(data)
    {
        // 伙伴的技能输入来自战斗UI按钮
        mSkillInput = new MainRoleSkillInput();
    }

    /// <summary>
    /// 战斗中升级或属性变化后，用英雄数据刷新基础属性并重算战斗属性
    /// </summary>
    public void UpdateAttrInBattle(PartnerInfo pInfo)
    {
        // A null hero info leaves the role's attributes untouched.
        if (pInfo == null)
        {
            return;
        }
        // Copies each base stat from the hero info. Only mRoleBase.Hp changes here; battle Hp is
        // handled by the recomputation below.
        mRoleBase.Level = pInfo.Level;
        mRoleBase.HpMax = pInfo.HpMax;
        mRoleBase.Hp = pInfo.Hp;
        mRoleBase.ExpMax = pInfo.ExpMax;
        mRoleBase.Exp = pInfo.Exp;
        mRoleBase.MoveSpeed = pInfo.MoveSpeed;
        mRoleBase.Attack = pInfo.Attack;
        mRoleBase.Defense = pInfo.Defense;
        mRoleBase.Crit = pInfo.Crit;
        mRoleBase.Tough = pInfo.Tough;
        mRoleBase.Beat = pInfo.Beat;
        mRoleBase.FightPoint = pInfo.FightPoint;
        // Recomputes the battle attributes from the copied base values plus buffs, and caps battle
        // Hp at the new maximum.
        mRoleBattleAttr.UpdateBattleAttr();
    }
}
