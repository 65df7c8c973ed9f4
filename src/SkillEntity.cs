/*
 * Runs a role's skill chains in battle. SkillBattleMgr ticks each chain every frame, turns input
 * keys into skill attempts and, after checking for a next skill, a cooldown and partner power,
 * lets a chain advance and queue attack states on the role's state machine. A SkillChain is a
 * combo of up to six cached skills; mCurStage marks the last stage cast, one input may run through
 * several auto-flagged stages, and the cooldown starts on the last stage or when the link time
 * between stages runs out.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class SkillBattleMgr
{
    public Role mOwner;

    private List<SkillChain> mSkillChains = new List<SkillChain>();

    public Skill mLastSkill
    {
        get;
        private set;
    }

    /// <summary>
    /// While true, a chain that finishes or is force-ended gets no cooldown unless its mIngoreNocd
    /// flag is set.
    /// </summary>
    public bool mNoCD
    {
        get;
        private set;
    }

    public SkillBattleMgr(Role role)
    {
        mOwner = role;
    }

    /// <summary>
    /// Nothing is reset when mOwner is null; otherwise the old chains are dropped, the given ones
    /// added and the last-skill record cleared.
    /// </summary>
    public void InitForBattle(List<SkillChain> scs)
    {
        if (mOwner != null)
        {
            mSkillChains.Clear();
            GetSkillChains(scs);
            mLastSkill = null;
        }
    }

    /// <summary>
    /// Appends without clearing; each added chain gets this manager as its owner and is reset to
    /// stage -1 with no cooldown left.
    /// </summary>
    public void GetSkillChains(List<SkillChain> scs)
    {
        if (null == scs)
            return;
        for(int i=0;i<scs.Count;++i)
        {
            mSkillChains.Add(scs[i]);
            scs[i].InitSkillChain(this);
        }
    }

    /// <summary>
    /// Turning the mode on clears the remaining cooldown of every chain at once; turning it off
    /// keeps current cooldowns and only changes later ones.
    /// </summary>
    public void SetNoCDState(bool enable)
    {
        mNoCD = enable;
        if (enable)
        {
            foreach (SkillChain sc in mSkillChains)
            {
                sc.EndCD(true);
            }
        }
    }

    public SkillChain GetSkillChainByIndex(int index)
    {
        if (index >= 0 && index < mSkillChains.Count)
        {
            return mSkillChains[index];
        }
        return null;
    }

    /// <summary>
    /// Returns the internal list itself, so changes made by the caller change this manager's
    /// chains.
    /// </summary>
    public List<SkillChain> GetOutSkillChains()
    {
        return mSkillChains;
    }

    //------------------------------------------------------------------------------
    public bool CanStartSkill(SkillChain sc, out string sReason)
    {
        // Checks run in order: no next skill fails with an empty reason, remaining cooldown gives
        // "CD", and too little power gives "Power".
        sReason = string.Empty;
        Skill s = sc.GetNextSkill();
        if (s == null)
        {
            //没有skill可以释放
            return false;
        }

        if (sc.GetChainCDTimeLeft() > 0)
        {
            sReason = "CD";
            return false;
        }

        // Power is taken from the currently controlled partner, whichever role owns this manager;
        // with no such partner it counts as 0.
        int npower = sc.GetCurPowerNeed();
        int power = 0;
        Partner p = RoleUtility.GetCurControlPartner();
        if (p != null)
        {
            power = p.mRoleBattleAttr.Power;
        }
        // A need of 0 skips the check; a need of 30 against 20 power fails.
        if (npower > 0 && npower > power)
        {
            sReason = "Power";
            Debug.Log("能量不足:" + power.ToString() + "need:" + npower.ToString());
            return false;
        }

        return true;
    }

    //------------------------------------------------------------------------------
    public void DoSkillCast(List<Skill> list)
    {
        if (list != null && list.Count > 0)
        {
            // The last skill in the list picks how the states are queued; a type other than the
            // two handled here is recorded but queues nothing.
            mLastSkill = list[list.Count - 1];
            if (mLastSkill.Type == SkillType.PhysicalAtk)
            {
                if (mLastSkill.ABName != null && mLastSkill.ABName.Length > 0)
                {
                    FSMStateQueue<Role> queue = new FSMStateQueue<Role>();
                    foreach (Skill s in list)
                    {
                        queue.AddState(new RoleStateAttack(new RoleSkillEnterData(s), mOwner.fsm));
                    }
                    // The attack-back state runs after every attack state and is given 0.15 and
                    // the last skill's ABName.
                    queue.AddState(new RoleStateAttackBack(new RoleAttBackEnterData(0.15f, mLastSkill.ABName), mOwner.fsm));
                    mOwner.fsm.StartQueue(queue);
                }
                else
                {
                    FSMStateQueue<Role> queue = new FSMStateQueue<Role>();
                    foreach (Skill s in list)
                    {
                        queue.AddState(new RoleStateAttack(new RoleSkillEnterData(s), mOwner.fsm));
                    }
                    mOwner.fsm.StartQueue(queue);
                }
            }
            else if (mLastSkill.Type == SkillType.BaPing)
            {
                // Only the last skill is used here: one attack built from its Id, then the BaPing
                // skill state; earlier skills in the list are not played.
                FSMStateQueue<Role> queue = new FSMStateQueue<Role>();
                queue.AddState(new RoleStateAttack(new RoleSkillEnterData(mLastSkill.Id), mOwner.fsm));   //添加普通攻击
                queue.AddState(new RoleStateBaPingSkill(new RoleBaPingSkillEnterData(mLastSkill), mOwner.fsm));   // 添加霸屏技能
                mOwner.fsm.StartQueue(queue);
            }
        }
    }

    public void SkillCastNotify(Skill skill)
    {
        mLastSkill = skill;
    }

    //------------------------------------------------------------------------------
    //技能输入结果
    public void InvokeSkillInput(SkillChain sc, Direction dir = Direction.Null)
    {
        // A failed check does nothing, even for a "CD" reason; only a passing check lets
        // InputTrigger advance the chain.
        string sReason = string.Empty;
        // The cost is read before InputTrigger advances the chain to its next stage.
        int powerNeed = sc.GetCurPowerNeed();
        if (!CanStartSkill(sc, out sReason))
        {
            if (sReason == "CD")
            {
            }
        }
        //技能释放的时候，不允许角色转身，所以传入技能释放方向
        else if (sc.InputTrigger(dir))
        {
            // Power is paid and the start notice sent only when the owner is the player's
            // controlled partner and the chain actually cast; sc.CurSkill is then the last stage
            // just cast.
            if ((mOwner is Partner) && mOwner.EId == PlayerSelf.Instance.CtrlEId)
            {
                if (powerNeed > 0)
                {
                    Partner p = RoleUtility.GetCurControlPartner();
                    if (p != null)
                    {
                        p.mRoleBattleAttr.Power -= powerNeed;
                        ToolUtility.GetBattleMode().RefreshUniqueSkill(p.mRoleBattleAttr.Power, null);
                        Debug.Log("释放技能消耗能量:" + powerNeed.ToString());
                    }
                }
                SkillBattleNotify.Instance.NotifySkillStart(sc, sc.CurSkill);
            }
        }
    }

    public void OnSkillForceEnd(SkillChain sc, Skill curS)
    {
        if ((mOwner is Partner) && mOwner.EId == PlayerSelf.Instance.CtrlEId && sc != null && curS != null)
        {
            SkillBattleNotify.Instance.NotifySkillForceEnd(sc, curS);
        }
    }
    //------------------------------------------------------------------------------
    public void Update(float deltaTime)
    {
        // Every valid chain ticks its timers first, so cooldowns and link timeouts are current
        // before input is read.
        for (int i = 0; i < mSkillChains.Count; ++i)
        {
            SkillChain sc = mSkillChains[i];
            if (sc != null && sc.IsValid)
            {
                sc.Update();
            }
        }

        // Input is polled only while the owner can cast; a chain with a negative input key is
        // never triggered by a key.
        if (mOwner.CanCastSkill)
        {
            for (int i = 0; i < mSkillChains.Count; ++i)
            {
                SkillChain sc = mSkillChains[i];
                if (sc != null && sc.IsValid && sc.mSkillChainInputKey >= 0 &&
                    mOwner.mSkillInput.AttackKeyDown(sc.mSkillChainInputKey))
                {
                    Direction dir = Direction.Null;
                    //技能释放的时候，不允许角色转身，所以传入技能释放方向
                    InvokeSkillInput(sc, dir);
                }
            }
        }
    }
}


/// <summary>
/// Opt-in serialization: only Id and mLevel go to or come from JSON; InitById can then rebuild the
/// rest from the data cache using Id.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class SkillChain
{
    private SkillBattleMgr mOwner;

    [JsonProperty]
    public int Id;

    [JsonProperty]
    public int mLevel;
    public string mIcon;
    public string mName;

     //伤害系数
    public float mDamageFactor;
    //每一级增量
    public float mGrowUpFactor;
    public float mGoldFactor;
    //是否是普通攻击
    public bool mNormalAttack;
    //不受nocd影响
    public bool mIngoreNocd;
    //是否解锁
    public bool mUnLocked;

    //技能释放按键
    public int mSkillChainInputKey;

    private PartnerInfo mPInfo;

    /// <summary>
    /// Stages of the combo in config order; ids with no cached skill are left out, so there may be
    /// fewer than six.
    /// </summary>
    public List<Skill> mSkills = new List<Skill>();
    //技能自动释放
    public List<bool> mSkillsAuto = new List<bool>();
    private float mCdTimeDefault;
    //当前连击的状态
    private int mCurStage;
    /// <summary>
    /// mCdTimeTotal is the cooldown set by the latest cast or forced end; mTimeLeft counts it down
    /// to 0 in Update.
    /// </summary>
    private float mCdTimeTotal;
    private float mTimeLeft;

    private float mTimeEllaps = 0;

    public SkillChain()
	{}

    /// <summary>
    /// Builds the chain from config data, and index becomes the input key. With null data only
    /// pInfo and the key are set, the chain has no skills and IsValid is false.
    /// </summary>
    public SkillChain(DataSkillChain data, int index, PartnerInfo pInfo = null)
    {
        mPInfo = pInfo;
        mSkillChainInputKey = index;
        if (data != null)
        {
            Id = data.ID;
            mCdTimeDefault = data.cd;
            mIcon = data.icon;
            mName = data.name;
            mNormalAttack = data.normalAttack;
            mLevel = data.level;
            mDamageFactor = data.skillAtk;
            mGrowUpFactor = data.levelAtk;
            mGoldFactor = (float)data.needGold;
            mIngoreNocd = data.ingoreNoCD;
            CheckUnlocked();
            List<int> skillIds = new List<int>();
            skillIds.Add(data.skill01);
            skillIds.Add(data.skill02);
            skillIds.Add(data.skill03);
            skillIds.Add(data.skill04);
            skillIds.Add(data.skill05);
            skillIds.Add(data.skill06);

            foreach (int skillId in skillIds)
            {
                DataSkill e = DataCache.GetSkillById(skillId);
                if (e != null)
                {
                    Skill sk = new Skill(e, this);
                    mSkills.Add(sk);
                }
            }
            CheckUnlocked();
            mSkillsAuto.Add(data.skillAuto1);
            mSkillsAuto.Add(data.skillAuto2);
            mSkillsAuto.Add(data.skillAuto3);
            mSkillsAuto.Add(data.skillAuto4);
            mSkillsAuto.Add(data.skillAuto5);
            mSkillsAuto.Add(data.skillAuto6);
        }
    }

    /// <summary>
    /// Fills the chain from the cache entry for the Id already set, appending to mSkills and
    /// mSkillsAuto; mLevel is left as it is.
    /// </summary>
    public void InitById(int index, PartnerInfo pInfo = null)
    {
        mPInfo = pInfo;
        mSkillChainInputKey = index;
        DataSkillChain data = DataCache.GetSkillChainById(Id);
        if (data != null)
        {
            mCdTimeDefault = data.cd;
            mIcon = data.icon;
            mName = data.name;
            mNormalAttack = data.normalAttack;
            mDamageFactor = data.skillAtk;
            mGrowUpFactor = data.levelAtk;
            mGoldFactor = (float)data.needGold;
            mIngoreNocd = data.ingoreNoCD;
            CheckUnlocked();
            List<int> skillIds = new List<int>();
            skillIds.Add(data.skill01);
            skillIds.Add(data.skill02);
            skillIds.Add(data.skill03);
            skillIds.Add(data.skill04);
            skillIds.Add(data.skill05);
            skillIds.Add(data.skill06);

            foreach (int skillId in skillIds)
            {
                DataSkill e = DataCache.GetSkillById(skillId);
                if (e != null)
                {
                    Skill sk = new Skill(e, this);
                    mSkills.Add(sk);
                }
            }

            mSkillsAuto.Add(data.skillAuto1);
            mSkillsAuto.Add(data.skillAuto2);
            mSkillsAuto.Add(data.skillAuto3);
            mSkillsAuto.Add(data.skillAuto4);
            mSkillsAuto.Add(data.skillAuto5);
            mSkillsAuto.Add(data.skillAuto6);
        }
    }

    /// <summary>
    /// With partner info, a key below EnumUKeyMap.none is unlocked, a key equal to it follows
    /// JueXing, and a key above it is unlocked, as is any chain without partner info.
    /// </summary>
    private void CheckUnlocked()
    {
        if (mPInfo != null)
        {
            if (mSkillChainInputKey < (int)EnumUKeyMap.none)
            {
                mUnLocked = true;
                return;
            }
            else if (mSkillChainInputKey == (int)EnumUKeyMap.none)
            {
                mUnLocked = mPInfo.JueXing;
                return;
            }
        }
        mUnLocked = true;
        return;
    }

    /// <summary>
    /// Must run before the chain is cast or ticked, since casts and forced ends go through the
    /// owner set here; it puts the chain back at stage -1 with no cooldown left.
    /// </summary>
    public void InitSkillChain(SkillBattleMgr owner)
    {
        mOwner = owner;
        mCurStage = -1;
        mTimeLeft = 0;
        mTimeEllaps = 0;
    }

    public void UpdateSkillDamage()
    {

    }

    //技能释放触发
    public bool InputTrigger(Direction dir = Direction.Null)
    {
        return OnSkillInputSucc(dir);
    }

    //技能标准流程可能会连击，通过配置表来决定是如何组装流程。

    private bool OnSkillInputSucc(Direction attackDir = Direction.Null)
    {
        //此处需要找下一个可以释放的技能
        int nxtS = 0;

        //当前的状态->下一个状态

        //这里可能要累加当前的skill,可以连续释放技能。
        List<Skill> list = new List<Skill>();
        // Example: skills A, B, C with auto flags true, false, true and stage -1 cast A and then
        // B, stop at B's false flag and leave the stage at 1; the next input casts C alone, which
        // is last and ends the loop.
        while((nxtS = GetNextSkillStage()) != -1)
        {
            list.Add(mSkills[nxtS]);
            mCurStage = nxtS;
            //检查当前的skill是否自动播放，如果自动播放，则继续累加
            //如果skill不是自动播放，则退出
            if (!mSkillsAuto[nxtS] || IsLastSkillOfChain)
            {
                break;
            }
        }

        if (list.Count == 0)
        {
            //没有找到下个skill，state = 0
            return false;
        }

        SkillCast(attackDir, list);

        return true;
    }

    private void SkillCast(Direction attackDir = Direction.Null, List<Skill> skillList = null)
    {
        mTimeEllaps = 0;

        //找到了下一个技能，此处break。
        if (null != skillList)
        {
            mOwner.mOwner.MakeADirection(attackDir);
            mOwner.DoSkillCast(skillList);

            //cd时间总量
            if (IsLastSkillOfChain)
            {
                // Example with skills 0 to 2: stopping at stage 1 leaves no cooldown so the combo
                // can go on; reaching stage 2 sets the config cooldown, or 0 in no-CD mode unless
                // mIngoreNocd is set.
                if (mOwner != null && mOwner.mNoCD && !mIngoreNocd)
                {
                    //在无CD状态下，没有msg_cd
                    mCdTimeTotal = 0.0f;
                }
                else
                {
                    //在非无cd状态下，才进入CD
                    mCdTimeTotal = mCdTimeDefault;
                }
            }
            else
            {
                mCdTimeTotal = 0.0f;
            }

            //cd时间总量=cd剩余时间量
            mTimeLeft = mCdTimeTotal;
        }
        
    }

    /// <summary>
    /// Does nothing when no stage has been cast; otherwise starts the cooldown as a finished chain
    /// would, goes back to stage -1 so the next input begins at the first skill, and tells the
    /// manager.
    /// </summary>
    private void SkillForceEnd()
    {
        Skill s = CurSkill;
        if (s != null)
        {
            if (mOwner != null && mOwner.mNoCD && !mIngoreNocd)
            {
                //无CD状态下，没有cd
                mCdTimeTotal = 0.0f;
            }
            else
            {
                //非无cd状态下，才进入cd
                mCdTimeTotal = mCdTimeDefault;
            }
            mTimeLeft = mCdTimeTotal;
            mCurStage = -1;
            mTimeEllaps = 0;

            mOwner.OnSkillForceEnd(this, s);
        }
    }


    //----------------------------------------
    public void Update()
    {
        if (!IsValid)
            return;

        // Uses the frame's Time.deltaTime, not the value passed to SkillBattleMgr.Update.
        mTimeEllaps += Time.deltaTime;

        mTimeLeft -= Time.deltaTime;

        mTimeLeft = Mathf.Max(mTimeLeft, 0.0f);

        
        // Example: stage 0 of 3 with LinkTimeOut 1.5 and 1.6 seconds since the cast force-ends the
        // chain; a LinkTimeOut of 0 or less never times out, and the last stage is never forced.
        if (CurSkill != null && !IsLastSkillOfChain && CurSkill.LinkTimeOut > 0 && mTimeEllaps > CurSkill.LinkTimeOut)
        {
            SkillForceEnd();
        }
    }

    public void EndCD(bool enable)
    {
        if (enable)
        {
            mTimeLeft = 0.0f;
        }
    }

    public bool IsValid
    {
        get { if (mSkills.Count > 0) return true; return false; }
    }

    public Skill CurSkill
    {
        get
        {
            if (mCurStage >= 0 && mCurStage < mSkills.Count)
            {
                return mSkills[mCurStage];
            }
            return null;
        }
    }

    /// <summary>
    /// True at the final stage, such as stage 2 of 3 skills; with no skills, stage -1 also counts
    /// as last.
    /// </summary>
    public bool IsLastSkillOfChain
    {
        get
        {
            return (mCurStage >= (mSkills.Count - 1));
        }
    }

    public bool IsInCD
    {
        get
        {
            return mTimeLeft > 0.0f;
        }
    }
    //-----------------------------------------------------
    //查询接口
    public int GetCurPowerNeed()
    {
        // The power cost comes from the cache entry for the next stage's skill id, and is 0 when
        // there is no next skill or no entry.
        int iNeed = 0;
        Skill s = GetNextSkill();
        if (s != null)
        {
            DataSkill d = DataCache.GetSkillById(s.Id);
            if (d != null)
            {
                iNeed = d.power;
            }
        }
        return iNeed;
    }

    public float GetChainCDTimeLeft()
    {
        return mTimeLeft;
    }

    public float GetChainCDTotal()
    {
        return mCdTimeTotal;
    }

    //下一个技能
    public Skill GetNextSkill()
    {
        int nInd = GetNextSkillStage();
        if (-1 == nInd)
        {
            return null;
        }

        return mSkills[nInd];
    }

    /// <summary>
    /// 在skillchain上得到能够出发的下一个skill地点.
    /// </summary>
    /// <returns></returns>
    public int GetNextSkillStage()
    {
        // Returns -1 only for an empty chain; stage -1 or the last stage give 0, so a finished
        // chain starts again from its first skill, and any other stage gives the one after it, so
        // 0 gives 1.
        int nxt = 0;
        if (mSkills.Count <= 0)
        {
            nxt = -1;
        }
        else
        {
            if(mCurStage != -1 && mCurStage < (mSkills.Count -1))
            {
                //当前状态不是-1表示已经释放过技能，
                //当前状态不是最后一个stage，表示可以继续释放下一个技能。
                nxt = mCurStage + 1;
            }
        }
        return nxt;
    }
}
