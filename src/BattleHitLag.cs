/// <summary>
/// 受击顿帧：命中后角色的状态和动画暂停一段时间
/// </summary>
public class BattleHitLag
{
    private Role mOwner;
    private float mTimeLeft;

    public BattleHitLag(Role owner)
    {
        mOwner = owner;
    }

    /// <summary>
    /// A time of zero or less is ignored, and a new hit restarts the countdown from time instead of
    /// adding to what is left.
    /// </summary>
    public void SetHitLag(float time)
    {
        if (time <= 0)
        {
            return;
        }
        mTimeLeft = time;
        mOwner.SetHurtLag(true);
    }

    public void Update(float deltaTime)
    {
        if (mTimeLeft <= 0)
        {
            return;
        }
        mTimeLeft -= deltaTime;
        // The role is released once, on the frame the countdown crosses zero; after that, Update
        // returns early.
        if (mTimeLeft <= 0)
        {
            mOwner.SetHurtLag(false);
        }
    }
}
