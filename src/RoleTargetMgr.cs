/// <summary>
/// Keeps, for one role, the last role that hit it and the last role it hit. Each setter records the
/// given role only if it is alive, and otherwise keeps the previous value.
/// </summary>
public class RoleTargetMgr
{
    public Role mOwner { get; private set; }
    //攻击我的人，记录下攻击我的角色

    public Role mLastHitMe { get; private set; }

    //我攻击生敌人，记录下我攻击的敌人。
    public Role mLastHitByMe { get; private set; }


    public RoleTargetMgr(Role role)
    {
        mOwner = role;
    }

    //记录攻击我的角色
    public void SetLastHitMe(Role target)
    {
        if (!target.IsDead)
        {
            //只记录存活的角色
            mLastHitMe = target;
        }
    }
    //记录我攻击的角色
    public void SetLastHitByMe(Role target)
    {
        if (!target.IsDead)
        {
            //只记录存活的角色
            mLastHitByMe = target;
        }
    }
}
