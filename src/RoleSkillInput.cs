/*
 * Base skill input that reports no key press and no attack direction; the virtual methods are
 * hooks a derived class can override.
 */
using UnityEngine;

/// <summary>
/// 技能输入逻辑
/// </summary>
public class RoleSkillInput
{

    public RoleSkillInput()
    {

    }

    public virtual bool AttackKeyDown(int attackKey)
    {
        return false;
    }

    public virtual Direction GetAttackDir(int attackKey)
    { 
        return Direction.Null;
    }

    public virtual void Reset()
    {
        
    }

    public virtual void Update()
    {

    }
}
