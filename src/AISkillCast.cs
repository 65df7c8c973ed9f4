/*
 * Chooses the skill chain an AI Role uses next. GetFitSkillChain fetches the owner's available
 * chains and picks an index by weighted random from the monster's rate1–rate5. GetFitSkill returns
 * that chain's next skill, or null when there are no chains.
 */
using System.Collections.Generic;
using UnityEngine;

// AI技能投放指挥（用来控制 怪物的 技能的连 -- AI指挥怪物）
public class AISkillCast  
{
    public AISkillCast(Role owner)
    {
        mOwner = owner;
    }

    // 拥有者
    public Role mOwner
    {
        get;
        private set;
    }

    // 获得合适的技能
    public Skill GetFitSkill()
    {
        SkillChain sc = GetFitSkillChain();
        if (sc != null)
        {
            return sc.GetNextSkill();
        }

        return null;
    }

	public int randomSkill(int count, DataMonster monster)
	{
		float random = Random.Range (0.0f, 1.0f);
		List<float> rates = new List<float> ();
	    float ratio =	monster.rate1;
		rates.Add (ratio);
		ratio +=monster.rate2;
		rates.Add (ratio);
		ratio +=monster.rate3;
		rates.Add (ratio);
		ratio +=monster.rate4;
		rates.Add (ratio);
		ratio +=monster.rate5;
		rates.Add (ratio);

		// rates holds running sums, e.g. rates 0.2, 0.3, 0.5 give 0.2, 0.5, 1.0, so a roll of 0.45
		// returns 1; only the first count sums are tested, and a roll above all of them returns 0.
		for (int i=0; i<count; i++) {
			if (random <= rates [i]) {
				return i;
			}
		}
		return 0;

	}

    // 获得合适的技能链
    public SkillChain GetFitSkillChain()
    {
        List<SkillChain> scs = mOwner.mSkillBattleMgr.GetOutSkillChains();

        if (null == scs || scs.Count <= 0)
        {
            return null;
        }
		DataMonster monster= DataCache.GetMonsterById(mOwner.EId);
		int index =randomSkill(scs.Count,monster);
		return scs [index];
   
    }
}
