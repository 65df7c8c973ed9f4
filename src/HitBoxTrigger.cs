/*
 * Each attack box checks in every LateUpdate whether its role is attacking with a skill that has a
 * hit-box animation. If so, it finds BeHitBox colliders within the skill range and passes each
 * target not yet hit to BattleDamage.HitHandle, together with this object's HitBoxConfig.
 * mHitSkill and mHitRoles track the current attack and who it has hit.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 角色的判定框。名为BeHitBox的是受击框（TargetMgr按它选目标）；
/// 其余为攻击判定框：角色放出带判定框动画的技能时生效，技能范围内其他角色的受击框被命中，每次出招每人一次。
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class HitBoxTrigger : MonoBehaviour
{
    public RoleControl mRootNode;

    private Skill mHitSkill;
    private List<Role> mHitRoles = new List<Role>();

    void LateUpdate()
    {
        if (mRootNode == null || name == "BeHitBox")
        {
            return;
        }
        Role attacker = mRootNode.mOwner;
        Skill skill = attacker.mSkillBattleMgr.mLastSkill;
        if (skill == null || string.IsNullOrEmpty(skill.HitBoxAniName) || !attacker.IsInAttackState())
        {
            // Clearing mHitSkill whenever an attack ends makes the next attack reset the hit list,
            // even if it uses the same skill.
            mHitSkill = null;
            return;
        }
        if (skill != mHitSkill)
        {
            mHitSkill = skill;
            mHitRoles.Clear();
        }

        // The range scales with the model's size: a range of 2 at z scale -1.5 gives a radius of
        // 3. Abs covers the negative z of left-facing roles.
        float radius = skill.AttackRange * Mathf.Abs(mRootNode.transform.localScale.z);
        foreach (Collider col in Physics.OverlapSphere(transform.position, radius))
        {
            if (col.name != "BeHitBox")
            {
                continue;
            }
            HitBoxTrigger ht = col.GetComponent<HitBoxTrigger>();
            Role target = (ht != null && ht.mRootNode != null) ? ht.mRootNode.mOwner : null;
            // This skips boxes without an owner, the attacker's own BeHitBox, and targets already
            // hit by this attack.
            if (target == null || target == attacker || mHitRoles.Contains(target))
            {
                continue;
            }
            mHitRoles.Add(target);
            BattleDamage.Instance.HitHandle(attacker, target, skill, GetComponent<HitBoxConfig>());
        }
    }
}
