/*
 * Splits a battle into sections. Each section is tied to a monster trigger built from the level's
 * group and position pairs. Once the controlled partner moves past a trigger's Z, that wave's
 * monsters spawn one at a time after a short delay. When every counted monster in the wave has
 * died, the next section opens, or the fight is won after the last one. The constructor builds
 * mTriggers, BuildSceneContent loads the map and sets the section count, BattleStart opens the
 * first section, and from then on CheckEnemyTrigger and Update drive spawning through shared
 * flags. The remaining helpers create drop and effect objects under mEffectLayer.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class BattleScene :GameScene
{
	MapConfig mMapConfig;
	/// <summary>
	/// Set to mTriggers.Count in BuildSceneContent. It stays 0 until then, so OpenSection ignores
	/// every index before the map is built.
	/// </summary>
	int mSectionsMax = 0;
	int mCurSecIndex;
	/// <summary>
	/// These two Z limits are what GetValidPosZ clamps against. The left one is reset to 0 for
	/// every section.
	/// </summary>
	float mLeftBoundsZ = 0;
	float mRightBoundsZ = 0;

	/// <summary>
	/// Centre of the partner spawn area. It starts at the map's born point and can be overridden
	/// through SetCurBornPositionZ.
	/// </summary>
	float mCurBornPositionZ = 0;

	MonsterGroup mCurMonsterGroup;
	/// <summary>
	/// First set to the partner's Z when a trigger fires, then replaced by the midpoint of the
	/// spawn window that OnEnemyTriggerEnter computes.
	/// </summary>
	float mCurMonsterPosZ = 0;

	float mCurMonsterPosLeft = 0;
	float mCurMonsterPosRight = 0;

	/// <summary>
	/// Spawning has two phases: a 0.5 s wait while mMonsterCreateDelay is set, then one monster
	/// every 0.2 s while mMonsterCreateStart is set.
	/// </summary>
	const float mMonsterCreateDelayT = 0.5f;
	bool mMonsterCreateStart = false;
	bool mMonsterCreateDelay = false;
	float mMonsterCreateTime = 0;
	int mMonsterIndex = 0;
	const float MonsterTimeVal = 0.2f;
	float mMonsterEllapsed = 0;

	List<MonsterTrigger> mTriggers = new List<MonsterTrigger>();
	/// <summary>
	/// Read from the level data. It selects which partner list CreateRoles asks for.
	/// </summary>
	bool mShiWan = false;

    /// <summary>
    /// Per-wave counters that EnemyDie compares. OpenSection sets both.
    /// </summary>
    int mEnemyTotalCurWave = 0;
    int mEnemyDieCurWave = 0;

	public BattleScene(int sceneId):base(sceneId)
    {
		mCurSecIndex = 0;
		// With no level data, the timeout and ShiWan keep their defaults, and AnalysisScene also
		// builds no triggers.
		DataFuben fuben = DataCache.GetFubenById(sceneId);
		if(fuben != null)
		{
			mTimeOut  = fuben.time;
			mShiWan = fuben.shiwan;
		}
		AnalysisScene();
        mMonsterCreateStart = false;
        mMonsterCreateDelay = false;
        mMonsterCreateTime = 0;
        mMonsterIndex = 0;
        mMonsterEllapsed = 0;

    }
	
	/// <summary>
	/// Builds one enabled trigger per group/position pair, in order, stopping at the first group id
	/// that is not positive or has no group data. Example: groups 11, 12, 0, 14 give two triggers,
	/// and group 14 is never reached. The trigger list therefore has no gaps, so a section index
	/// can address it directly.
	/// </summary>
	void AnalysisScene()
	{
		mTriggers.Clear();
		DataFuben fuben = DataCache.GetFubenById(mSceneId);
		if(fuben != null)
		{
			List<int> grouplist = new List<int>();
			grouplist.Add(fuben.group1);
			grouplist.Add(fuben.group2);
			grouplist.Add(fuben.group3);
			grouplist.Add(fuben.group4);
			grouplist.Add(fuben.group5);

			List<int> poslist = new List<int>();
			poslist.Add(fuben.pos1);
			poslist.Add(fuben.pos2);
			poslist.Add(fuben.pos3);
			poslist.Add(fuben.pos4);
			poslist.Add(fuben.pos5);

			for(int i=0;i<grouplist.Count;i++)
			{
				MonsterGroup monsters = DataCache.GetMonsterGroupById(grouplist[i]);
			if(grouplist[i] >0 && monsters != null)
			{
				MonsterTrigger trigger = new MonsterTrigger ();
				// The integer position from the level data becomes the Z the partner must pass.
				trigger.posZ = poslist[i];
				trigger.groupId = grouplist[i];
				trigger.enable = true;
				mTriggers.Add (trigger);
			}
			else
			{
				break;
			}
		}
		
		}
	}
	public bool ShiWan
	{
		get
		{
			return mShiWan;
		}
	}

	public void OpenEnemy(int index)
	{
	}
	/// <summary>
	/// An index outside 0..mSectionsMax-1 is silently ignored. A valid index resets the bounds,
	/// lets the mode move forward again, and recounts the wave.
	/// </summary>
	public void OpenSection(int index)
	{
		if(index>=0 && index<mSectionsMax)
		{
			mCurSecIndex = index;
			
			mLeftBoundsZ = 0;
			// 设置玩家右边界
			mRightBoundsZ = mMapConfig.GetCurRightBoundZ(mCurSecIndex);
			
            BattleMode mode = ToolUtility.GetBattleMode();
            if (mode != null)
            {
                mode.SetGoFlag(true);
            }

			// The trigger is never null here, because index < mSectionsMax and mSectionsMax equals
			// mTriggers.Count.
			MonsterTrigger trigger = GetCurMonsterTrigger();
            mCurMonsterGroup = DataCache.GetMonsterGroupById(trigger.groupId);

            // EnemyDie compares its death count against this total, so it must be reset together
            // with mEnemyDieCurWave. An entry missing from the monster table never spawns and is
            // not counted.
            mEnemyTotalCurWave = mCurMonsterGroup.mMonstersList.FindAll(m => DataCache.GetMonsterById(m.mMonsterId) != null).Count;
            // Example: a group of 5 entries with one unknown monster id gives a total of 4.
            // CreateAMonster skips that entry, so four deaths end the wave.
            mEnemyDieCurWave = 0;

            // Clears spawn state left from the previous wave. CreateMonsters only drops
            // mMonsterCreateStart on the tick after its last spawn.
            mMonsterCreateStart = false;
            mMonsterCreateDelay = false;
            mMonsterCreateTime = 0;
            mMonsterIndex = 0;
            mMonsterEllapsed = 0;
		}
	}

	/// <summary>
	/// Returns null once the section index has moved past the last trigger.
	/// </summary>
	public MonsterTrigger GetCurMonsterTrigger()
	{
		if(mCurSecIndex < mTriggers.Count)
		{
			return mTriggers[mCurSecIndex];
		}
		return null;
	}

	/// <summary>
	/// Keeps z inside [left+offset, right-offset]. Example: bounds 0 and 50 with offset 2 turn z=60
	/// into 48 and z=-1 into 2.
	/// </summary>
	public override float GetValidPosZ(float z, float offset = 0)
	{
		return Mathf.Clamp(z, this.mLeftBoundsZ+offset, this.mRightBoundsZ-offset);
	}
	
	public MapConfig GetMapConfig()
	{
		return this.mMapConfig;
	}
	
	public void SetCurBornPositionZ(float z)
	{
		mCurBornPositionZ = z;
	}
	
	float GetRandomBornPositionZ(float range)
	{
		// Random.Range(0,1) minus 0.5 lies in [-0.5, 0.5], so range 3 spreads spawns within ±1.5
		// of the born Z.
		float delt = (UnityEngine.Random.Range(0f, 1f) - 0.5f)*range;
		return mCurBornPositionZ + delt;
	}
	
	/// <summary>
	/// Creates one gold object whatever the amount, then one prop object per item showing that
	/// item's icon. Every object takes X from the effect layer and Y and Z from pos.
	/// </summary>
	public void DropProps(int gold, List<Item> list, Vector3 pos)
	{
        if (gold > 0)
        {
            GameObject goldPrefab = BattleResMgr.Instance.GetObj("DropGold");
            if (goldPrefab != null)
            {
                GameObject go = GameObject.Instantiate(goldPrefab);
                go.transform.SetParent(mEffectLayer);
                go.transform.position = new Vector3(mEffectLayer.position.x, pos.y, pos.z);
            }
        }
		GameObject prefab = BattleResMgr.Instance.GetObj("DropProps");
		if(prefab != null && list != null)
		{
			for(int i=0;i<list.Count;i++)
			{
				GameObject go = GameObject.Instantiate(prefab);
                go.transform.SetParent(mEffectLayer);
				go.transform.position = new Vector3(mEffectLayer.position.x, pos.y, pos.z);
				SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
				if(sprite != null)
				{
					sprite.sprite = BattleResMgr.Instance.GetUISprite(list[i].Icon);
				}
			}
		}
	}

	public void PlayDeathEffect(Vector3 position, string effectName, Direction dir)
	{
		// Null and empty names both skip the effect.
		if(effectName != null && effectName.Length > 0)
		{
			GameObject go = BattleResMgr.Instance.GetCharacterEffect(effectName);
			if(go != null)
			{
				GameObject effobj = GameObject.Instantiate(go);
                effobj.transform.SetParent(mEffectLayer);
				effobj.transform.position = new Vector3(mEffectLayer.position.x, position.y, position.z);
				DeadEffect deadEffect = effobj.GetComponent<DeadEffect>();
				if(deadEffect != null)
				{
					// The effect's facing follows the dying role's direction.
					deadEffect.right = (dir == Direction.Right);
				}
				ObjKiller kill = effobj.GetComponent<ObjKiller>();
				// An ObjKiller is added only when the effect prefab lacks one.
				if(kill == null)
				{
					effobj.AddComponent<ObjKiller>();
				}
			}
		}
	}
	
	public void PlayBornEffect(Vector3 position, string effectName)
	{
		if(effectName != null && effectName.Length > 0)
		{
			GameObject go = BattleResMgr.Instance.GetCharacterEffect(effectName);
			if(go != null)
			{
				GameObject effobj = GameObject.Instantiate(go);
                effobj.transform.SetParent(mEffectLayer);
				effobj.transform.position = new Vector3(mEffectLayer.position.x, position.y, position.z);
				
				ObjKiller kill = effobj.GetComponent<ObjKiller>();
				if(kill == null)
				{
					kill = effobj.AddComponent<ObjKiller>();
				}				
			}
		}
	}

    public void PlayShangChangeEffect(Vector3 position, string effectName)
    {
        if (effectName != null && effectName.Length > 0)
        {
            GameObject go = BattleResMgr.Instance.GetCharacterEffect(effectName);
            if (go != null)
            {
                GameObject effobj = GameObject.Instantiate(go);
                effobj.transform.SetParent(mEffectLayer);
                // Unlike the other effects, this one is shifted 11 units along X and gets no
                // ObjKiller here.
                effobj.transform.position = new Vector3(mEffectLayer.position.x + 11, position.y, position.z);
            }
        }
    }
    public void PropsGainEffect(Vector3 position, string effectName)
    {
        if (effectName != null && effectName.Length > 0)
        {
            GameObject go = BattleResMgr.Instance.GetCharacterEffect(effectName);
            if (go != null)
            {
                GameObject effobj = GameObject.Instantiate(go);
                effobj.transform.SetParent(mEffectLayer);
                effobj.transform.position = new Vector3(mEffectLayer.position.x, position.y, position.z);

                ObjKiller kill = effobj.GetComponent<ObjKiller>();
                if (kill == null)
                {
                    kill = effobj.AddComponent<ObjKiller>();
                }
            }
        }
    }
    /// <summary>
    /// Spawns one CampOne partner per fight partner, each within ±1.5 of the born Z. Scale comes
    /// from the hero table by EditId, stats are copied from PartnerInfo, and the HP bar always has
    /// one line.
    /// </summary>
    public void CreateRoles()
    {
        List<PartnerInfo> partners = PlayerSelf.Instance.GetPartnersForFight(mShiWan);
        foreach (PartnerInfo info in partners)
        {
            RoleCreateData data = new RoleCreateData();
            DataHero heroData = DataCache.GetHeroById(info.EditId);
            data.mEditId = info.EditId;
            data.mUniqueId = IdGenerate.Instance.MakeNewId();
            data.mName = info.Name;
            data.mRes = info.ModelName;
            data.mDangerousRange = info.DangerousRange;
            data.mIsShortRange = info.IsShortRange;
            data.mCamp = RoleCamp.CampOne;
            data.mPos = new Vector3(0, 0, this.GetRandomBornPositionZ(3));
            data.mScale = heroData.scale;

            data.mHpLines = 1;

            data.mLevel = info.Level;
            data.mHpMax = info.HpMax;
            data.mHp = info.Hp;
            data.mExpMax = info.ExpMax;
            data.mExp = info.Exp;
            data.mAttack = info.Attack;
            data.mDefense = info.Defense;
            data.mCrit = info.Crit;
            data.mTough = info.Tough;
            data.mBeat = info.Beat;
            data.mEuqipAttack = info.GetAttackByEquip();
            data.mFightPoint = info.FightPoint;

            data.mMoveSpeed = info.MoveSpeed;
            data.mDeathEffect = info.DeathEffect;
            data.mBornEffect = info.BornEffect;
            data.mSpurtAni = info.SpurtAni;
            data.mSpurtEffect1 = info.SpurtEff1;
            data.mSpurtEffect2 = info.SpurtEff2;

            data.mSkillChains = info.SkillChains;

            Partner p = GameSystem.Instance.mClient.mRoleManager.SpawnPartner(data);

            if (p != null)
            {
                p.mRoleControl.SetGuangHuan(GuangHuanType.Partner, 1);
            }
        }
    }
    
    void CreateAMonster(float z, MonsterInfo m)
    {
        // 增加左右浮动
		float newPosZ = z + 5*(Random.Range(0f,2f)-1f);
		
        DataMonster dataMonster = DataCache.GetMonsterById(m.mMonsterId);
        // An unknown id is logged and skipped. OpenSection's wave total excludes such entries, so
        // the death count still matches.
        if (dataMonster == null)
        {
            DebugUtility.LogError(string.Format("怪物id {0} 不存在", m.mMonsterId), "Scene");
            return;
        }

        RoleCreateData data = new RoleCreateData();

        data.mEditId = m.mMonsterId;
        data.mUniqueId = IdGenerate.Instance.MakeNewId();
        data.mName = dataMonster.name;
        data.mPos = new Vector3(0, 0, newPosZ);
        data.mRes = dataMonster.model;
        data.mType = EntityType.Enemy;
        data.mCamp = RoleCamp.CampTwo;
        data.mIsShortRange = true;
        data.mScale = m.scale;

        if (m.mIsBoss)
        {
            data.mHpLines = m.mHpLines;
        }
        else
        {
            data.mHpLines = 1;
        }

        data.mDangerousRange = dataMonster.range;
        // The displayed level comes from the monster table, while HP and the other stats below
        // scale with the group entry's level through GetRoleValue.
        data.mLevel = dataMonster.level;
        data.mHp = data.mHpMax = GameCalculate.Instance.GetRoleValue(m.mLevel, dataMonster.hpRatio, dataMonster.hp);
        // Monsters carry no experience of their own. The kill reward is in mKillExp.
        data.mExp = data.mExpMax = 0;

        data.mMoveSpeed = dataMonster.movespeed;
        data.mAttack = GameCalculate.Instance.GetRoleValue(m.mLevel, dataMonster.attackRatio, dataMonster.attack);
        data.mDefense = GameCalculate.Instance.GetRoleValue(m.mLevel, dataMonster.defRatio, dataMonster.defense);
        data.mCrit = GameCalculate.Instance.GetRoleValue(m.mLevel, dataMonster.critRatio, dataMonster.crit);
        data.mTough = GameCalculate.Instance.GetRoleValue(m.mLevel, dataMonster.toughRatio, dataMonster.tough);
        data.mBeat = GameCalculate.Instance.GetRoleValue(m.mLevel, dataMonster.beatRatio, dataMonster.beat);
        data.mEuqipAttack = 0;
        data.mFightPoint = 0;

        data.mKillExp = GameCalculate.Instance.GetKillExpValue(m.mLevel, dataMonster.expRatio, dataMonster.killExp);
        data.mKillGold = m.mGoldKilled;
        data.mKillGoods = m.mDrops;
        data.mKillEnergy = m.mEnergyKilled;

        data.mDeathEffect = dataMonster.death;
        data.mBornEffect = dataMonster.debut;

        List<int> skills = new List<int>();
        skills.Add(dataMonster.skill1);
        skills.Add(dataMonster.skill2);
        skills.Add(dataMonster.skill3);
        skills.Add(dataMonster.skill4);

        data.mSkillChains = new List<SkillChain>();
        int index = 0;
        // index counts every slot, found or not. If skill2 is missing, skill3 still gets index 2,
        // not 1.
        foreach (int skill in skills)
        {
            DataSkillChain skillData = DataCache.GetSkillChainById(skill);
            if (skillData != null)
            {
                SkillChain sc = new SkillChain(skillData, index);
                data.mSkillChains.Add(sc);
            }

            index++;
        }
        // Bosses and normal enemies spawn through different RoleManager calls and get different
        // halo types.
        if (m.mIsBoss)
        {
            Boss boss = GameSystem.Instance.mClient.mRoleManager.SpawnBoss(data);
            if (boss != null)
            {
                boss.mRoleControl.SetGuangHuan(GuangHuanType.Boss, 1);
            }
        }
        else
        {
            Role role = GameSystem.Instance.mClient.mRoleManager.SpawnRole(data);
            if (role != null)
            {
                role.mRoleControl.SetGuangHuan(GuangHuanType.NormalEnemy, 1);
            }
        }
    }

	/// <summary>
	/// Spawns the next group entry each time at least 0.2 s has built up. The timer is set back to
	/// 0, not reduced by 0.2, so any surplus is lost. Example: with 3 entries, spawns land near
	/// 0.2, 0.4 and 0.6 s, and spawning switches off on the tick near 0.8 s.
	/// </summary>
	void CreateMonsters(float deltaTime)
	{
		if(mCurMonsterGroup == null)
		return;
		
		mMonsterEllapsed += deltaTime;
		if(mMonsterEllapsed >= MonsterTimeVal)
		{
			mMonsterEllapsed = 0;
			if(mMonsterIndex < mCurMonsterGroup.mMonstersList.Count)
			{
				CreateAMonster(mCurMonsterPosZ,mCurMonsterGroup.mMonstersList[mMonsterIndex]);
				mMonsterIndex ++; 
			}
			else
			{
				mMonsterCreateStart = false;
				mMonsterIndex = 0;
			}
		}
	}
	
	/// <summary>
	/// Sets up a spawn window 10 units wide, starting 3 units ahead of the partner, and moves it
	/// back inside the valid range if needed. Example: partner at 20 gives a=23 and b=33. If both
	/// stay unchanged, the window is 23..33 with centre 28. If b is clamped to 30, the window
	/// becomes 20..30 with centre 25.
	/// </summary>
	public void OnEnemyTriggerEnter(MonsterTrigger trigger)
	{
		if(trigger == null)
			return;
		mCurMonsterGroup = DataCache.GetMonsterGroupById(trigger.groupId);
		
		Partner partner = RoleUtility.GetCurControlPartner();
		if(partner != null)
		{
			// With no controlled partner, the previous spawn centre is reused.
			mCurMonsterPosZ = partner.GetPositionZ();
		}
		
		// 设置最左边的生成点
		float delt = 10;
		float range = 3;
		float a = mCurMonsterPosZ+range;
		float validA = ToolUtility.GetValidPosZ(a);
		float b = mCurMonsterPosZ+range+delt;
		float validB = ToolUtility.GetValidPosZ(b);
		
		// 优先将怪出生点确定出来,
		// 如果a超出左边界，则将其作为左侧，再加delt，确定右侧
		// 如果b超出右边界，则将其作为右侧，再减delt，确定左侧
		if(validA>a)
		{
			mCurMonsterPosLeft = validA;
			mCurMonsterPosRight = validA+delt;
		}
		else if(validB < b)
		{
			mCurMonsterPosRight = validB;
			mCurMonsterPosLeft = validB-delt;
		}
		else
		{
			mCurMonsterPosLeft = a;
			mCurMonsterPosRight = validB;
		}
		
		mCurMonsterPosZ = (mCurMonsterPosLeft+mCurMonsterPosRight)/2f;
		
		// A non-empty group starts the 0.5 s delay. A missing or empty group counts as an
		// immediate victory.
		if(mCurMonsterGroup != null && mCurMonsterGroup.mMonstersList.Count > 0)
		{
            mMonsterCreateDelay = true;
            mMonsterCreateStart = false;
            mMonsterCreateTime = 0;
		}
		else
		{
            BattleMode mode = ToolUtility.GetBattleMode();
            if (mode != null)
            {
                mode.FightVictory();
            }
        }
	}

    /// <summary>
    /// mCurDeadCount is a running total across the whole battle, while mEnemyDieCurWave covers this
    /// wave only. Example: with a total of 4, the fourth death ends the wave.
    /// </summary>
    public void EnemyDie()
    {
        mCurDeadCount++;
        mEnemyDieCurWave++;
        if (mEnemyDieCurWave >= mEnemyTotalCurWave)
        {
            EnemyDieOver();
        }
    }

    public void EnemyDieOver()
    {
        // Example: with 3 sections, finishing index 2 gives 3 >= 3, so the fight is won instead of
        // opening a section.
        if (mCurSecIndex + 1 >= mSectionsMax)
        {
            BattleMode mode = GameSystem.Instance.mClient.mCurrentGameMode as BattleMode;
            if (mode != null)
            {
                mode.FightVictory();
            }
        }
        else 
        {
            OpenSection(mCurSecIndex+1);
        }
    }

    public override string GetCurSceneName()
    {
        return Global.FightScene;
    }

    /// <summary>
    /// Loads the level's map prefab under GameLayer and takes its layers and born point from its
    /// MapConfig. If the prefab is missing, mSectionsMax stays 0, so later OpenSection calls do
    /// nothing.
    /// </summary>
    public override void BuildSceneContent()
    {
        DebugUtility.Log("BattleScene Level Loaded", "Scene");
        mGameLayer = GameObject.Find("GameLayer");

        DataFuben fuben = DataCache.GetFubenById(this.mSceneId);
        if (fuben == null)
        {
            return;
        }

        GameObject mapPrefab = (Resources.Load(AssetUtility.GetMapModelPath(fuben.model)) as GameObject);

        if (mapPrefab != null)
        {
            GameObject mapInstance = GameObject.Instantiate(mapPrefab);
            mapInstance.transform.parent = mGameLayer.transform;
            mapInstance.transform.localPosition = Vector3.zero;

            mMapConfig = mapInstance.GetComponent<MapConfig>();
            mCurBornPositionZ = mMapConfig.GetBornPointZ();

            mRoleLayer = mMapConfig.GetGround();
			mEffectLayer = mMapConfig.GetEffectLayer();
			
			// The section count equals the trigger count that the constructor built through
			// AnalysisScene.
			mSectionsMax = mTriggers.Count;
			mCurSecIndex = 0;
			// 玩家左边界
			mLeftBoundsZ = 0;
			mRightBoundsZ = mMapConfig.GetCurRightBoundZ(mCurSecIndex);
        }
		
		SceneEffects.Instance.EffectInit(fuben);
	}

	/// <summary>
	/// Must come after BuildSceneContent, because mSectionsMax is set there.
	/// </summary>
	public virtual void BattleStart()
	{
        OpenSection(mCurSecIndex);
	}

	/// <summary>
	/// Needs to be polled. It fires a trigger once, when the partner's Z becomes strictly greater
	/// than the trigger Z. It then clears enable so the trigger cannot fire again, and stops
	/// forward movement until OpenSection allows it.
	/// </summary>
	public void CheckEnemyTrigger()
	{
		MonsterTrigger trigger = GetCurMonsterTrigger();
		
		if(trigger == null || !trigger.enable)
			return;
		
		float posZ = trigger.posZ;
		
		Partner partner = RoleUtility.GetCurControlPartner();
		if(partner != null)
		{
			float z = partner.mRoleControl.transform.position.z;
			if(z > posZ)	//到达触发器位置
			{
				trigger.enable = false;
				this.OnEnemyTriggerEnter(trigger);
                BattleMode mode = ToolUtility.GetBattleMode();
                if (mode != null)
                {
                    mode.SetGoFlag(false);
                }
			}
		}
	}

	/// <summary>
	/// The delay check runs first. On the tick the delay ends, CreateMonsters already runs in the
	/// same call and receives that tick's deltaTime.
	/// </summary>
	public override void Update ()
	{
		if(mMonsterCreateDelay)
        {
            mMonsterCreateTime += Time.deltaTime;
            if(mMonsterCreateTime >= mMonsterCreateDelayT)
            {
                mMonsterCreateTime = 0;
                mMonsterCreateDelay = false;
                mMonsterCreateStart = true;
            }
        }
		
        if(mMonsterCreateStart)
        {
            CreateMonsters(Time.deltaTime);
        }
    }
    public override void LateUpdate()
    {
        base.LateUpdate();
    }
    public override void Exit()
    {
        // Leaving the scene releases all spawned roles.
        GameSystem.Instance.mClient.mRoleManager.Release();
    }
}
