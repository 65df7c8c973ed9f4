/*
 * Holds a role's current attack targets and the last role it hit. SelectTarget refills the list
 * with every live, hittable role whose hit box lies within a radius, SetTarget replaces the list
 * with a single role, and the getters read from it, giving null for a role that cannot be attacked
 * now.
 */
using System.Collections.Generic;
using UnityEngine;

public class TargetMgr
{
    private Role mLastHitTarget;
    private List<Role> mTargetList = new List<Role>();

    public Role mOwner
    {
        get;
        private set;
    }

    public void Init()
    {
        
    }

    public TargetMgr(Role owner)
    {
        mOwner = owner;
    }

    /// <summary>
    /// A dead or null role clears the record instead of keeping the previous one.
    /// </summary>
    public void SetLastHitTarget(Role target)
    {
        if (IsValidTarget(target))
        {
            mLastHitTarget = target;
        }
        else
        {
            mLastHitTarget = null;
        }
    }

    public void SetTarget(Role target)
    {
        mTargetList.Clear();
        if (IsValidTarget(target))
        {
            mTargetList.Add(target);
        }
    }



    public void SelectTarget(float radius)
    {
        mTargetList.Clear();
        Collider[] cols = Physics.OverlapSphere(mOwner.mRoleGO.transform.position, radius);  
        foreach(Collider col in cols)
        {
            // Only colliders named BeHitBox count, and the role comes from the HitBoxTrigger's
            // root node owner; roles whose camp the owner's camp cannot hit are skipped.
            if(col.name == "BeHitBox")
            {
                HitBoxTrigger ht = col.gameObject.GetComponent<HitBoxTrigger>();
                if(ht != null)
                {
                    Role target = ht.mRootNode.mOwner;
                    if (target != null && !target.IsDead && ToolUtility.CheckCampCanHit(mOwner.Camp, target.Camp))
                    {
                        mTargetList.Add(target);
                    }
                }
            }
        }
    }

    public Role GetTargetDefault()
    {
        return GetTargetByIndex(0);
    }

    public Role GetTargetByIndex(int index)
    {
        Role target = null;
        if (mTargetList.Count > 0)
        {
            target = mTargetList[index];
        }
        if (target != null && !target.canBeAttack())
        {
            return null;
        }
        return target;
    }

    private bool IsValidTarget(Role target)
    {
        if (target != null && !target.IsDead)
        {
            return true;
        }
        return false;
    }

    //不用每帧调用，满足一定条件再次调用。
    public void Update(float deltaTime)
    {

    }
}
