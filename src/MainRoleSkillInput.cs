/*
 * Keeps two separate pressed-state tables, one fed by the battle UI buttons and one by the PC
 * keyboard. A skill key counts as down when either source has it down.
 */
using System.Collections.Generic;

/// <summary>
/// 玩家控制英雄的技能输入：战斗UI的按钮和PC按键每帧写入各技能键的按下状态
/// </summary>
public class MainRoleSkillInput : RoleSkillInput
{
    private Dictionary<int, bool> mKeyDown = new Dictionary<int, bool>();
    private Dictionary<int, bool> mKeyDownInPC = new Dictionary<int, bool>();

    //战斗UI按钮（技能释放时角色不转身，方向不记录）
    public void SetAttackKeyDown(int attackKey, bool isDown, Direction dir)
    {
        mKeyDown[attackKey] = isDown;
    }

    //PC键盘
    public void SetAttackKeyDownInPC(int attackKey, bool isDown, Direction dir)
    {
        mKeyDownInPC[attackKey] = isDown;
    }

    public override bool AttackKeyDown(int attackKey)
    {
        bool down;
        if (mKeyDown.TryGetValue(attackKey, out down) && down)
        {
            return true;
        }
        // A key that neither source has ever set counts as not pressed.
        return mKeyDownInPC.TryGetValue(attackKey, out down) && down;
    }
}
