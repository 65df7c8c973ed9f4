/*
 * Boss skill caster that adds nothing to AISkillCast beyond passing the owner through.
 */
using UnityEngine;

public class AIBossSkillCast : AISkillCast {
	public AIBossSkillCast(Role owner) :base(owner)
	{
	}
}
