/*
 * Resolves one role hitting another, either through a melee hit box (HitHandle) or a projectile
 * (HitHandleByShoot), using one lazily created shared instance. Each entry point checks its
 * inputs, then calls CalcRoleHitResult to roll the hit type, compute the damage, lower the
 * target's HP and update achievement totals. The HP change happens before the current game mode is
 * checked. Only when the mode is a BattleMode does the entry point notify the battle, play the
 * be-hit sound, and then either run the death sequence or choose a knockback or launch state
 * queue. PostDamageResult finishes each outcome by informing the target and showing the floating
 * damage text.
 */
using UnityEngine;

   //角色战斗命中处理类
   public class BattleDamage
   {
        static BattleDamage instance;

        /// <summary>
        /// The instance is created on first access and shared by every caller after that.
        /// </summary>
        public static BattleDamage Instance
        {
            get 
            {
                if (instance==null)
                {
                    instance=new BattleDamage();
                }
                return instance;
            }
        }

        //命中结果通告
        private void PostDamageResult(Role attacker,Role beAttacker,Skill skill,BattleHitResult result)
        {
            // OnBeHit runs for every reported result, even when the damage text cannot be shown
            // because the current mode is not a BattleMode.
            if (beAttacker!=null)
            {
                beAttacker.OnBeHit(attacker,skill);
            }

            BattleMode battle=GameSystem.Instance.mClient.mCurrentGameMode as BattleMode;
            if (battle!=null)
            {
                ActionType type=ActionType.ReduceHp;
                // The cast truncates toward zero, so 12.9 damage is shown as "12". Normal hits
                // show "-12" and crits show Global.CritFlag followed by "12". A miss replaces the
                // number with Global.MissFlag.
                string damage=((int)result.mDamage).ToString();
                if (result.mHitType==BattleHitResultType.Normal)
                {
                    type=ActionType.ReduceHp;
                    damage="-"+damage;
                }
                else if(result.mHitType==BattleHitResultType.Miss)
                {
                    type=ActionType.Shanbi;
                    damage=Global.MissFlag;
                }
                else if (result.mHitType==BattleHitResultType.Crit)
                {
                    type=ActionType.CritHp;
                    damage=Global.CritFlag+damage;
                }

                // The flag passed to the UI is true exactly when the target is a Partner.
                bool isMainRole=false;
                if(beAttacker is Partner)
                {
                     isMainRole=true;
                }
                // The text is placed at the target's HUD point in world space.
                battle.mUIBattle.ShowDamageNumber(damage,type,beAttacker.mRoleControl.mHudPoint.position,isMainRole);
            }
        }

        //计算伤害值
        private void CalcDamage(Role attacker,Role beAttacker,Skill skill,ref BattleHitResult result)
        {
            // This base value comes from GameCalculate. A crit scales it by 1.75, so 40 becomes
            // 70.
            float damage = GameCalculate.Instance.GetSkillChainDamageInBattle(attacker, beAttacker, skill);

            if (result.mHitType==BattleHitResultType.Crit)
            {
                damage *= 1.75f;
            }

            result.mDamage=damage;
            // Both entry points read mHitBreak to decide whether the target gets a knockback or
            // launch reaction or only a flash.
            result.mHitBreak = GameCalculate.Instance.GetSkillCanHitBreakState(attacker, beAttacker, skill, result.mHitType);
	    }

        //计算技能命中类型
        private BattleHitResultType CalcRoleHitResultType(Role attacker,Role beAttacker)
        {
            // Random.value lies in [0,1], so with a resolve of 1 the first roll never exceeds it
            // and Miss is not returned.
            float roleHitResolve=1;
            // The crit rate is clamped at 0. A Crit of 0.25 crits on about a quarter of the rolls,
            // and a value of 1 or more crits every time.
            float roleCritRate=Mathf.Max(0, attacker.mRoleBattleAttr.Crit);

            float prob=UnityEngine.Random.value;
            if (prob>roleHitResolve)
            {
                return BattleHitResultType.Miss;
            }
            // This second roll is independent of the miss roll.
            prob=UnityEngine.Random.value;
            if (prob<=roleCritRate)
            {
                return BattleHitResultType.Crit;
            }
            return BattleHitResultType.Normal;
        }

        //怪物AI控制
        public void MonsterAiControl(Role role)
        {
            // After a hit reaction queue starts, a non-Partner role's queued AI actions are
            // cleared. Partners keep their queues.
            if (!(role is Partner))
            {
                AIControl aiControl = role.mRoleGO.GetComponent<AIControl>();
                aiControl.mAIActionQueue.ClearAction();
            }  
        }



        //计算角色命中结果
        private bool CalcRoleHitResult(Role attacker,Role beAttacker,Skill skill,out BattleHitResult result)
        {
            // The result is created before any check, so callers always get a non-null object,
            // even when the method returns false.
            result=new BattleHitResult();
            // A null role, a dead target, or a target in a can't-be-hit state rejects the hit, and
            // no damage is applied.
            if (attacker == null || beAttacker == null || beAttacker.IsDead)
            {
                return false;
            }

            if (beAttacker.IsInCantBeHitState())
            {
                return false;
            }

            result.mHitType =CalcRoleHitResultType(attacker,beAttacker);
            if (result.mHitType!=BattleHitResultType.Miss)
            {
                // Only non-miss hits compute damage. A miss leaves mDamage at 0 and still returns
                // true.
                CalcDamage(attacker,beAttacker,skill,ref result);
                // HP drops by the truncated damage, so 69.8 removes 69.
                GameBrain.Instance.ChangeHpInBattle(beAttacker, (int)-result.mDamage);
                // Damage dealt by a Partner counts toward SumDamage. Any other attacker's damage
                // counts toward SumDamageTake.
                if (attacker is Partner)
                {
                   AchievementController.Instance.obtainAchievement(AchievementType.SumDamage, (int)result.mDamage);
                }
                else
                {
                   AchievementController.Instance.obtainAchievement(AchievementType.SumDamageTake, (int)result.mDamage);    
                }
            }
            return true;
        }

       //子弹命中操作处理
       //beAttacker:攻击目标角色
       //skill:子弹所属技能
       //config:目标命中配置信息
       public bool HitHandleByShoot(ShootObj shootObj,Role beAttacker,Skill skill,HitBoxConfig config)
       {
             // A projectile hit needs all four arguments. The projectile's owner is treated as the
             // attacker.
             if (shootObj==null||beAttacker==null||skill==null||config==null)
             {
                  return false;
             }

             BattleHitResult result;
             if(!CalcRoleHitResult(shootObj.mOwner,beAttacker,skill,out result))
             {
                 return false;
             }

             // By this point CalcRoleHitResult has already lowered the target's HP, even when this
             // check returns false.
             BattleMode battle=GameSystem.Instance.mClient.mCurrentGameMode as BattleMode;
             if (battle==null)
             {
                return false;
             }
            
             battle.HitNotify(shootObj.mOwner,beAttacker);

			 BeAttackAudioDeal(shootObj.mOwner, beAttacker, skill);

             //目标死亡处理
             if (beAttacker.IsDead)
             {
                 // A hit that killed the target shows its number, runs OnDead, swaps the state
                 // machine to the single die state and reports the kill. It returns before any
                 // knockback.
                 PostDamageResult(shootObj.mOwner,beAttacker,skill,result);
                 
                 beAttacker.OnDead();
                 beAttacker.fsm.ChangeSingleState(new RoleStateDie(beAttacker.fsm));
				 GameBrain.Instance.KilledTarget(shootObj.mOwner, beAttacker, true);
                 return true;
             }
             if (result.mHitType == BattleHitResultType.Miss) //射击普攻闪避
             {
                 // A miss only shows the miss text. It gives no flash and no state change.
                 PostDamageResult(shootObj.mOwner, beAttacker, skill, result);
             }
             else
             {
                 // Without hit-break, or when the target is already lying on the ground, the
                 // target only shows the number and a non-break flash.
                 if (!result.mHitBreak || beAttacker.checkInState(RoleState.RoleStateGroundLie))
                 {
                     PostDamageResult(shootObj.mOwner, beAttacker, skill, result);
                     beAttacker.BeAttackFlash(false);
                     return true;
                 }

                 Direction dir = Direction.Null;
                 Direction beAttackerDir = Direction.Null;
                 // The push direction follows the projectile's travel direction, and the target is
                 // turned to face back toward where it came from. Any direction other than Right
                 // counts as Left.
                 if (shootObj.mDir == Direction.Right)
                 {
                     dir = Direction.Right;
                     beAttackerDir = Direction.Left;
                 }
                 else
                 {
                     dir = Direction.Left;
                     beAttackerDir = Direction.Right;
                 }
                 // A skill whose hit effect type is None skips the facing, hit-lag and state
                 // reactions, but still gets the number and the break flash below.
                 if (skill.HitEType != BattleHitEffectType.None)
                 {
                     //改变目标人朝向
                     beAttacker.MakeADirection(beAttackerDir);
                     // The hit-lag duration comes from the hit box configuration.
                     beAttacker.mBattleHitLag.SetHitLag(config.mHitLagTime);
                     // A vertical speed of about zero means a ground push-back. A target already
                     // flying is instead relaunched into a fly-then-lie sequence.
                     if (Mathf.Approximately(config.mYSpeed, 0))
                     {
                         if (!beAttacker.IsInBeHitFly())
                         {
                             FSMStateQueue<Role> queue = new FSMStateQueue<Role>();
                             queue.AddState(new RoleStateHurtBack(new RoleHurtBackEnterData(dir, config.mZSpeed, true), beAttacker.fsm));
                             beAttacker.fsm.StartQueue(queue);
                             MonsterAiControl(beAttacker);
                         }
                         else
                         {
                             FSMStateQueue<Role> queue = new FSMStateQueue<Role>();
                             queue.AddState(new RoleStateHurtFly(new RoleHurtFlyEnterData(config.mZSpeed, config.mYSpeed, dir,0.5f), beAttacker.fsm));
                             queue.AddState(new RoleStateGroundLie(beAttacker.fsm));
                             beAttacker.fsm.StartQueue(queue);
                             MonsterAiControl(beAttacker);
                         }
                     }
                     else
                     {
                         FSMStateQueue<Role> queue = new FSMStateQueue<Role>();
                         queue.AddState(new RoleStateHurtFly(new RoleHurtFlyEnterData(config.mZSpeed, config.mYSpeed, dir,0.5f), beAttacker.fsm));
                         queue.AddState(new RoleStateGroundLie(beAttacker.fsm));
                         beAttacker.fsm.StartQueue(queue);
                         MonsterAiControl(beAttacker);
                     }

                 }
                 // Every hit-break path ends here with the number and a break flash, whether or
                 // not a reaction was queued.
                 PostDamageResult(shootObj.mOwner, beAttacker, skill, result);
                 beAttacker.BeAttackFlash(true);
             }

             return true;
       }

       private void BeAttackAudioDeal(Role attacker, Role beAttacker, Skill skill = null)
       {
           // Without an attacker or a skill, no sound plays.
           if (attacker == null || skill == null)
               return;
           string audioName = string.Empty;
           if (skill != null)
           {
               // The sound name comes from the skill's data entry, looked up by skill id.
               DataSkill skillData = DataCache.GetSkillById(skill.Id);
               audioName = skillData.beHitAudio;
           }
           else
           {
               if (attacker is Partner)
               {
                   DataHero heroData = DataCache.GetHeroById(attacker.EId);
                   audioName = heroData.attackAudio;
               }
               else
               {
                   DataMonster monsterData = DataCache.GetMonsterById(attacker.EId);
                   audioName = monsterData.attackAudio;
               }
           }
           // The skill object records the first target's EId. While that value is non-zero, later
           // hits with the same skill object skip the sound.
           if (skill.BeHitAudioHistroy == 0)
           {
               skill.BeHitAudioHistroy = beAttacker.EId;
               beAttacker.mRoleControl.PlayAudio(audioName);
           }
       }

       //个体对战命中判定处理
       //attacker:攻击者
       //beAttacker:目标
       //config:攻击者技能对应的命中信息配置数据
       public bool HitHandle(Role attacker,Role beAttacker,Skill skill,HitBoxConfig config)
       {
           // The config is not checked here, but the knockback code below reads it.
           if ( attacker==null ||beAttacker==null || skill==null)
           {
               return false;				
           }
		   // Roles in the same camp, or any Neutral role, never hit each other, and no damage is
		   // applied.
		   if ((attacker.Camp == beAttacker.Camp) || (attacker.Camp == Camp.Neutral) || (beAttacker.Camp == Camp.Neutral))
		   {
			   return false;
		   }
           BattleHitResult result;
           // Everything from here to the end follows the same order as HitHandleByShoot: apply
           // damage, require BattleMode, notify, play the sound, then handle death, a miss, a
           // non-break hit or a break reaction.
           if (!CalcRoleHitResult(attacker,beAttacker,skill,out result))
           {
                return false;
           }

           BattleMode battle=GameSystem.Instance.mClient.mCurrentGameMode as BattleMode;
           if (battle==null)
           {
              return false;
           }
           

           battle.HitNotify(attacker,beAttacker);
            
		   BeAttackAudioDeal(attacker, beAttacker, skill);

		   //目标死亡处理
		   if (beAttacker.IsDead)
		   {
			   PostDamageResult(attacker, beAttacker, skill, result);

			   beAttacker.OnDead();
			   beAttacker.fsm.ChangeSingleState(new RoleStateDie(beAttacker.fsm));
			   GameBrain.Instance.KilledTarget(attacker, beAttacker, true);
			   return true;
		   }

           //射击命中判定
           if (result.mHitType == BattleHitResultType.Miss) //普通打击/技能--单一判定结果，将闪避算在结果类型里面
           {
               PostDamageResult(attacker, beAttacker, skill, result);
           }
           else
           {
               if (!result.mHitBreak || beAttacker.checkInState(RoleState.RoleStateGroundLie))
               {
                   PostDamageResult(attacker, beAttacker, skill, result);
                   beAttacker.BeAttackFlash(false);
                   return true;
               }

               Direction dir = Direction.Null;
               Direction beAttackerDir = Direction.Null;
               float otherZPoint = beAttacker.mRoleGO.transform.position.z;
               float myZPoint = attacker.mRoleGO.transform.position.z;
               // The default direction comes from z positions. For example, with the attacker at
               // z=2 and the target at z=5, the target is pushed Right and turned Left. Equal z
               // values also count as Right.
               if (otherZPoint >= myZPoint)
               {
                   dir = Direction.Right;
                   beAttackerDir = Direction.Left;
               }
               else
               {
                   dir = Direction.Left;
                   beAttackerDir = Direction.Right;
			   }
			   // A HitDir of 0 replaces the push direction with the attacker's current facing. The
			   // target's facing then depends on the sign of ZSpeed: an attacker facing Right with
			   // ZSpeed 3 turns the target Left, and with ZSpeed -2 turns it Right.
			   if (skill.HitDir == 0)
			   {
				   dir = attacker.mRoleGO.GetComponent<RoleControl>().CurDir;
				   if (attacker.mRoleGO.GetComponent<RoleControl>().CurDir == Direction.Right)
				   {
					   if (config.mZSpeed >= 0)
						   beAttackerDir = Direction.Left;
					   else
					   {
						   beAttackerDir = Direction.Right;
					   }
				   }
				   else
				   {
					   if ((config.mZSpeed >= 0))
					   {
						   beAttackerDir = Direction.Right;
					   }
					   else
					   {
						   beAttackerDir = Direction.Left;
					   }
				   }
			   }
               //改变目标人朝向
               beAttacker.MakeADirection(beAttackerDir);

               // A vertical speed of about zero gives a push-back, unless the target is already
               // flying. A non-zero vertical speed always gives a launch that ends lying on the
               // ground.
               if (Mathf.Approximately(config.mYSpeed, 0))
               {
                   if (!beAttacker.IsInBeHitFly())
                   {
                       //受击后退
                       FSMStateQueue<Role> queue = new FSMStateQueue<Role>();
                       queue.AddState(new RoleStateHurtBack(new RoleHurtBackEnterData(dir, config.mZSpeed, true), beAttacker.fsm));
                       beAttacker.fsm.StartQueue(queue);
                       MonsterAiControl(beAttacker);
                   }
                   else
                   {
                       //受击飞行
                       FSMStateQueue<Role> queue = new FSMStateQueue<Role>();
                       queue.AddState(new RoleStateHurtFly(new RoleHurtFlyEnterData(config.mZSpeed, config.mYSpeed, dir, 0.5f), beAttacker.fsm));
                       queue.AddState(new RoleStateGroundLie(beAttacker.fsm));
                       beAttacker.fsm.StartQueue(queue);
                       MonsterAiControl(beAttacker);
                   }
               }
               else
               {
                   //受击飞行
                   FSMStateQueue<Role> queue = new FSMStateQueue<Role>();
                   queue.AddState(new RoleStateHurtFly(new RoleHurtFlyEnterData(config.mZSpeed, config.mYSpeed, dir, 0.5f), beAttacker.fsm));
                   queue.AddState(new RoleStateGroundLie(beAttacker.fsm));
                   beAttacker.fsm.StartQueue(queue);
                   MonsterAiControl(beAttacker);
               }


               // The number and break flash are shown after the reaction queue has started.
               PostDamageResult(attacker, beAttacker, skill, result);
               beAttacker.BeAttackFlash(true);
           }

           return true;
       }
}
//战斗命中判定结果数据类
public class BattleHitResult
{
	/// <summary>
	/// Miss, Normal or Crit, as set by CalcRoleHitResultType.
	/// </summary>
	public BattleHitResultType mHitType;
	/// <summary>
	/// Damage after crit scaling, kept as a float. HP, achievements and the shown text all use its
	/// truncated int value, and it stays 0 on a miss.
	/// </summary>
	public float mDamage;
	public bool mHitBreak; //可以命中打断 
}
