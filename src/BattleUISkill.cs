/*
 * Owns the row of skill buttons. Awake numbers each button by its array index and the shared
 * direction, hides the no-cooldown effects, deactivates the panel at once and registers for
 * SkillBattleNotify callbacks, which OnDestroy removes. Init gives button i the main role's chain
 * at index i. Skill start and force-end callbacks fan out to every button.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleUISkill : MonoBehaviour, SkillBattleNotify.Listener
{
    public BattleUISkillBtn[] mSkillBtns;

    public SkillPanel mActiveScript;

    public Direction mDir;

    public GameObject[] mNocdEffect;

    void Awake()
    {
        for (int i = 0; i < mSkillBtns.Length; ++i)
        {
            // Init turns this index into the chain's input key, so the order of mSkillBtns decides
            // which key each button drives.
            mSkillBtns[i].SetBtnIndex(i, mDir);
        }

        SetNocdEffect(false);
        SetActiveState(false, true);
        SkillBattleNotify.Instance.AddListener(this);

    }

    public void Init(Role mainRole)
    {
        // With no role or no skill manager, the buttons keep whatever chains they had before.
        if (mainRole != null && mainRole.mSkillBattleMgr != null)
        {
            for (int i = 0; i < mSkillBtns.Length; ++i)
            {
                SkillChain schain = mainRole.mSkillBattleMgr.GetSkillChainByIndex(i);
                mSkillBtns[i].Init(schain);
            }
        }

    }

    public void SetActiveState(bool active, bool immediately)
    {
        if (mActiveScript != null)
        {
            mActiveScript.SetActiveState(active, immediately);
        }
    }

    public void SetNocdEffect(bool visible)
    {
        foreach (var item in mNocdEffect)
        {
            item.SetActive(visible);
        }
    }

    public void RefreshUniqueSkill(int energyNum,bool isAdd)
    {
        //通知每一个技能，刷新UI上的相关表现
        foreach (var item in mSkillBtns)
        {
            // Only chains that need power update the energy display; a button that Init gave no
            // chain is skipped.
            if(item.mSkillChain != null && item.mSkillChain.GetCurPowerNeed() > 0){
                //当当前拥有能量大于0的时候,才刷新能量显示
                item.refreshEnergy(energyNum,isAdd);
            }
        }
    }

    void OnDestroy()
    {
        SkillBattleNotify.Instance.RemoveListener(this);
    }

    public void OnSkillForceEnd(SkillChain sch, Skill psk)
    {
        // The ended chain plays no start feedback: like the others it only refreshes its icon,
        // back to its first skill.
        foreach (BattleUISkillBtn skillBtn in mSkillBtns)
        {
            if (skillBtn.mSkillChain == sch)
            {
                skillBtn.OnSkillChanged();
            }
            else
            {
                skillBtn.OnSkillChanged();
            }
        }
    }

    public void OnSkillStart(SkillChain sch, Skill psk)
    {
        foreach (BattleUISkillBtn skillBtn in mSkillBtns)
        {
            // Only the button holding the started chain plays its start feedback; the others just
            // refresh their icons to their next skill.
            if (skillBtn.mSkillChain == sch)
            {
                skillBtn.OnSkillStarted();
            }
            else
            {
                skillBtn.OnSkillChanged();
            }
        }
    }
}
