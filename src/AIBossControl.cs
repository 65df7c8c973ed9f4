/*
 * Boss variant of AIControl: AIInit runs the base setup and then assigns an AIBossSkillCast if no
 * skill caster is set; the other overrides just call the base.
 */
using UnityEngine;

public class AIBossControl : AIControl {

        public override void AIInit()
    {
		base.AIInit ();
		if (mAISkillCast == null) 
		{
			mAISkillCast = new AIBossSkillCast (mOwner);
		}
    }

    public override void AIBehaviorGlobal()
    {
        base.AIBehaviorGlobal();
    }

    public override void AIBehaviorIdle()
    {
        base.AIBehaviorIdle();

    }

    public override void Update()
    {
        base.Update();
    }
}
