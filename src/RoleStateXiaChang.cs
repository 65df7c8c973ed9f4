/// <summary>
/// XiaChang state: it starts no animation and adds up deltaTime seconds. Once 0.1 seconds have
/// passed it marks itself over and sets the partner of the state machine's target inactive; then a
/// fresh stand state follows.
/// </summary>
public class RoleStateXiaChang : RoleStateBase
{
    private float m_Ellapsed;
    private const float XiaChangTime = 0.1f;

	public RoleStateXiaChang(FSMSystem<Role> owner) : base(owner)
    {
        Id = (int)FSMStateId.XiaChang;
    }

    public override void Enter(Role target)
    {
        m_Ellapsed = 0;
    }

    public override void OnAnimationPlayEnd(string name)
    {

    }

    public override void Execute(Role target, float deltaTime)
    {
        base.Execute(target, deltaTime);
        m_Ellapsed += deltaTime;
        if (m_Ellapsed >= XiaChangTime)
        {
            IsOver = true;
            mOwner.mTarget.SetPartnerActive(false);
        }
    }

    public override FSMState<Role> GetDefaultNext()
    {
        return new RoleStateStand(mOwner);
    }
}
