/*
 * Instant step that turns the owner toward the default target by comparing world z: larger target
 * z gives Right, smaller gives Left, equal passes Direction.Null. IsEnd is always true, so the
 * queue drops it after one update.
 */
using UnityEngine;

//转身面向目标
public class AIActionTurnToTarget : AIAction
{
    public AIActionTurnToTarget(Role owner):base(owner)
    {
    
    }

    public override bool IsEnd()
    {
        return true;
    }

    public override void UpdateFirst()
    {
        Role target = mOwner.mTargetMgr.GetTargetDefault();
        if (null == target)
        {
            return;
        }
        Direction direction = Direction.Null;
        float ownZ = mOwner.mRoleGO.transform.position.z;
        float z = target.mRoleGO.transform.position.z;

        if (ownZ<z)
        {
            direction = Direction.Right;
        }
        else if (ownZ > z)
        {
            direction = Direction.Left;
        }
        mOwner.MakeADirection(direction);
    }
}
