/*
 * A state machine state that puts a role at a given local position, makes its partner active and
 * starts the idle clip and the change effect. When the animation ends the state is over and the
 * callback, if any, runs; then a fresh stand state follows. The enter data object carries the
 * position and the callback into the state's second constructor.
 */
using System;
using UnityEngine;

public class RoleShangChangeEnterData : FSMEnterData
{
    public Vector3 m_LocalPos;
    public Action m_Callback;
	public RoleShangChangeEnterData(Vector3 pos,Action callback)
	{
		m_LocalPos = pos;
        m_Callback = callback;
	}
}
public class RoleStateShangChang : RoleStateBase
{
    public Vector3 m_LocalPos;
    public Action m_Callback;

    public RoleStateShangChang(FSMSystem<Role> owner) : base(owner)
    {
        Id = (int)FSMStateId.ShangChang;
    }

    public RoleStateShangChang(RoleShangChangeEnterData data, FSMSystem<Role> owner) : base(owner)
    {
        Id = (int)FSMStateId.ShangChang;
        m_LocalPos = data.m_LocalPos;
        m_Callback = data.m_Callback;
    }

    public override void Enter(Role target)
    {
        target.mRoleGO.transform.localPosition = m_LocalPos;
        target.SetPartnerActive(true);
        mAniControl.Start(target.mRoleControl.IdleClip.name, false, true);
        target.PlayShangeChangeEffect();
    }

    public override void OnAnimationPlayEnd(string name)
    {
        IsOver = true;
        if (null != m_Callback)
        {
            m_Callback();
        }
    }

    public override void Execute(Role target, float deltaTime)
    {
        base.Execute(target, deltaTime);
    }

    public override FSMState<Role> GetDefaultNext()
    {
        return new RoleStateStand(mOwner);
    }
}
