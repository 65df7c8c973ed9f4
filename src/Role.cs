/*
 * Role drives one battle unit. The constructor copies a RoleCreateData record into fields and a
 * RoleBase, then builds the attribute, skill, buff, target and hit-lag helpers. It instantiates
 * the model GameObject with its RoleControl and starts an FSMSystem in RoleStateBorn. Each frame
 * Update ticks the control, skills, buffs and hit lag, then ticks the FSM unless time is locked,
 * passing a zero delta while hurt lag is on. Commands such as CommandMoveTo and
 * TouchCommandSpurtTo check state gates like Moveable and SpurtStateAble before switching FSM
 * states, while Move and Spurt step the transform toward a target and report arrival.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


public class Role
{
    public int uniqueId;
    //model
    private EntityType eType = EntityType.None;
    public GameObject mRoleGO = null;
    public RoleControl mRoleControl = null;
    public FSMSystem<Role> fsm = null;
    public SkillList mSkillList = null;
    public SkillBattleMgr mSkillBattleMgr = null;
    public BuffManager mBuffManager = null;
    public TargetMgr mTargetMgr = null;
    public RoleSkillInput mSkillInput = null;
    public bool mIsShortRange = true;
    public BattleHitLag mBattleHitLag = null;
    public Vector3 mOrigPos = Vector3.zero;
    /// <summary>
    /// Set by SetHurtLag; while true, Update still runs the FSM but with a zero delta.
    /// </summary>
    bool mIsInHurtLag = false;

    /// <summary>
    /// Spurt(tz, axisZ) sets this true on the frame it reaches its target; nothing in this class
    /// sets it false.
    /// </summary>
    public bool mIsSpurtOver = true;

    /// <summary>
    /// Set by TimeLock; while true, Update skips the FSM but still ticks the control, skills, buffs
    /// and hit lag.
    /// </summary>
    bool mTimeLocked = false;
    public RoleCreateData mData = null;
    public RoleBase mRoleBase = null;
    public RoleBuffAttr mRoleBuffAttr = null;
    public RoleBattleAttr mRoleBattleAttr = null;
    /// <summary>
    /// x-RoleObj was hurted by enemy for hurtProductor
    /// </summary>
    public bool hurtA = false;

    /// <summary>
    /// Checked by IsInCantBeHitState alongside the buff-driven Wudi flag; InitData resets it to
    /// false.
    /// </summary>
    public bool m_IsInSkillWudi = false;

    public float attackTimeRecord;

    /// <summary>
    /// The type, position, camp and HP lines are copied from the data first. Then InitData builds
    /// the helpers, Build creates the model, and InitFSM enters RoleStateBorn. The role is marked
    /// active only after all three have run.
    /// </summary>
    public Role(RoleCreateData data) {
        mData = data;
        eType = mData.mType;
        EId = mData.mEditId;
        uniqueId = mData.mUniqueId;
        mPosX = mData.mPos.x;
        mGroundLineY = mData.mPos.y;
        Camp = mData.mCamp;
        mDangerousRange = mData.mDangerousRange;
        mIsShortRange = mData.mIsShortRange;
        mHpLines = mData.mHpLines;
        InitData();
        Build();
        InitFSM();
        mIsActive = true;
    }

    public int ID
    {
        get { return uniqueId; }
    }

    public int EId
    {
        get;
        private set;
    }

    public EntityType EType {
        get {
            return eType;
        }
    }

    public RoleCamp Camp
    {
        get;
        private set;
    }

    public bool mRemoveFromMainLogic
    {
        get;
        set;
    }

    public float mDangerousRange
    {
        private set;
        get;
    }

    public int mHpLines {
        private set;
        get;
    }

    public float mAxisZ
    {
        private set;
        get;
    }

    public float mAxisY
    {
        private set;
        get;
    }

    /// <summary>
    /// Reads through mRoleControl, so it needs Build to have found a RoleControl on the model.
    /// </summary>
    public Direction curDir
    {
        get { return mRoleControl.CurDir; }
    }
    
    public float mTargetPosZ
    {
        get;
        private set;
    }

    public float mTargetPosY
    {
        get;
        private set;
    }

    public float mGroundLineY
    {
        private set;
        get;
    }

    public float mPosX
    {
        private set;
        get;
    }

    public bool mIsActive
    {
        get;
        private set;
    }

    /// <summary>
    /// Death is judged on the battle attributes, not on mRoleBase.Hp; ChangeHp clamps that value at
    /// 0, so a killing blow lands exactly on 0.
    /// </summary>
    public bool IsDead
    {
        get { return mRoleBattleAttr.Hp <= 0; }
    }

    void InitData()
    {
        mIsInHurtLag = false;
        mTimeLocked = false;
        m_IsInSkillWudi = false;
        mRoleBase = new RoleBase();
        mRoleBuffAttr = new RoleBuffAttr(this);
        mRoleBattleAttr = new RoleBattleAttr(this);
        mSkillInput = new RoleSkillInput();
        mSkillList = new SkillList();
        mSkillBattleMgr = new SkillBattleMgr(this);

        mBuffManager = new BuffManager(this);
        mTargetMgr = new TargetMgr(this);
        // InitData is reached only from the constructor, where this field is still null, so the
        // hit-lag helper is always created here.
        if (mBattleHitLag == null)
        {
            mBattleHitLag = new BattleHitLag(this);
        }

        // mRoleBase is filled from mData before InitBattleAttr and the skill and target managers
        // run, so any of them reading base values sees the copied data.
        InitRoleData();
        mRoleBattleAttr.InitBattleAttr();
        InitSkillBattleMgr();
        mTargetMgr.Init();
    }

    public virtual void InitRoleData()
    {
        mRoleBase.Name = mData.mName;
        mRoleBase.Level = mData.mLevel;
        // HpMax is assigned before Hp because RoleBase.Hp clamps against the current HpMax. With
        // HpMax still 0, a data Hp of 80 would be stored as 0. With HpMax 100 set first, 80 stays
        // 80 and 120 becomes 100.
        mRoleBase.HpMax = mData.mHpMax;
        mRoleBase.Hp = mData.mHp;
        mRoleBase.ExpMax = mData.mExpMax;
        mRoleBase.Exp = mData.mExp;
        mRoleBase.MoveSpeed = mData.mMoveSpeed;
        mRoleBase.Attack = mData.mAttack;
        mRoleBase.Defense = mData.mDefense;
        mRoleBase.Crit = mData.mCrit;
        mRoleBase.Tough = mData.mTough;
        mRoleBase.Beat = mData.mBeat;
        mRoleBase.EquipAttack = mData.mEuqipAttack;
        mRoleBase.FightPoint = mData.mFightPoint;
        mRoleBase.KillExp = mData.mKillExp;
        mRoleBase.KillGold = mData.mKillGold;
        mRoleBase.KillGoods = mData.mKillGoods;
        mRoleBase.KillEnergy = mData.mKillEnergy;
        mRoleBase.DeathEffect = mData.mDeathEffect;
        mRoleBase.BornEffect = mData.mBornEffect;
        mRoleBase.SpurtAni = mData.mSpurtAni;
        mRoleBase.SpurtEffect1 = mData.mSpurtEffect1;
        // SpurtSpeed is not copied, so mRoleBase keeps its 4.0 default, which Spurt(tz, axisZ)
        // multiplies by frame time.
        mRoleBase.SpurtEffect2 = mData.mSpurtEffect2;
    }

    /// <summary>
    /// 初始化role拥有的技能
    /// </summary>
    public virtual void InitSkillList()
    {
    }

    /// <summary>
    /// 初始化装备数据，为角色加强属性
    /// </summary>
    public virtual void InitEquipment()
    {

    }

    public virtual void InitSkillBattleMgr()
    {
        mSkillBattleMgr.InitForBattle(mData.mSkillChains);
    }

    /// <summary>
    /// 构建角色模型
    /// 主要构建节点 InputModel, SkillList, SkillBattleMgr, RoleSkillInput
    /// </summary>
    public virtual void Build()
    {
        // If the model cannot be loaded, the method logs and returns, leaving mRoleGO and
        // mRoleControl null; the methods below that check mRoleControl then do nothing or return
        // defaults.
        GameObject tModel = BattleResMgr.Instance.GetRoleModel(mData.mRes);
        if (tModel == null)
        {
            Debug.LogError(mData.mRes + " Load Error !");
            return;
        }
        mRoleGO = GameObject.Instantiate(tModel);
        // Enemies get the enemy tag with the player layer, and players the player tag with the
        // enemy layer; other entity types keep the prefab's tag and layer.
        if (mData.mType == EntityType.Enemy)
        {
            mRoleGO.tag = Global.EnemyTag;
            mRoleGO.layer = LayerMask.NameToLayer(Global.PlayerLayer);
        }
        else if (mData.mType == EntityType.Player) {
            mRoleGO.tag = Global.PlayerTag;
            mRoleGO.layer = LayerMask.NameToLayer(Global.EnemyLayer);
        }
        mRoleGO.transform.parent = ToolUtility.GetRoleLayerTrs();
        mRoleGO.transform.localPosition = mData.mPos;
        mRoleGO.name = mData.mName;
        
        mRoleControl = mRoleGO.GetComponent<RoleControl>();
        // Init and the model scale are applied only when the prefab carries a RoleControl.
        if (mRoleControl != null)
        {
            mRoleControl.Init(this);
            mRoleControl.SetModelScale(mData.mScale);
        }
    }

    void InitFSM()
    {
        fsm = new FSMSystem<Role>(this);
        // Every role starts in RoleStateBorn, which IsInPassiveState counts as passive and
        // canBeAttack counts as not attackable.
        fsm.ChangeSingleState(new RoleStateBorn(fsm));
    }


    /// <summary>
    /// The flag is written before the display call so BuffDisplay receives the updated IsWudi
    /// value.
    /// </summary>
    public void SetWudiByBuff(bool enable, string effectName)
    {
        mRoleBuffAttr.Wudi = enable;
        if (mRoleControl != null) {
            mRoleControl.BuffDisplay(IsWudi, effectName);
        }
    }

    public bool IsWudi
    {
        get {
            bool isWudi = false;
            if (mRoleBuffAttr.Wudi) {
                isWudi = true;
            }

            return isWudi;
        }
    }

    public void SetAttrUpBuffEffect(bool enable, string effectName)
    {
        if (mRoleControl != null)
        {
            mRoleControl.BuffDisplay(enable, effectName);
        }
    }

    /// <summary>
    /// The flag is stored, then handed to the skill manager through SetNoCDState, and only then
    /// displayed using the updated NoCD value.
    /// </summary>
    public void SetNoCDByBuff(bool enable, string effectName)
    {
        mRoleBuffAttr.NoCD = enable;
        if (mSkillBattleMgr != null)
        {
            mSkillBattleMgr.SetNoCDState(enable);
        }
        if (mRoleControl != null)
        {
            mRoleControl.BuffDisplay(NoCD, effectName);
        }
    }

    public bool NoCD
    {
        get
        {
            bool isNoCD = false;
            if (mRoleBuffAttr.NoCD)
            {
                isNoCD = true;
            }

            return isNoCD;
        }
    }

    /// <summary>
    /// 设置单位血条显示与否
    /// </summary>
    /// <param name="visible"></param>
    public void SetHpVisible(bool visible)
    {
        if (mRoleControl != null)
        {
            mRoleControl.SetHpVisible(visible);
        }
    }

    /// <summary>
    /// 伙伴出场
    /// </summary>
    /// <param name="active"></param>
    public void SetPartnerActive(bool active)
    {
        // Keeps the mIsActive flag and the GameObject's active state in step.
        mIsActive = active;
        mRoleGO.SetActive(active);
    }

    public AnimationState getCurAnimationState()
    {
        // Only states deriving from RoleStateBase expose mAniControl, so any other current state
        // yields null.
        RoleStateBase tStateNode = fsm.CurrentState as RoleStateBase;
        if (tStateNode == null)
        {
            return null;
        }

        return tStateNode.mAniControl.GetCurrentAniState();
    }

    /// <summary>
    /// Spawns a second copy of the role's model at the role's local position, tagged as a ghost and
    /// with its box trigger disabled. It then hands the current scale, facing and animation state
    /// to a GhostControl that starts at the given alpha, 0.8 by default.
    /// </summary>
    public void CloneGhost(float alpha = 0.8f)
    {
        GameObject tModel = BattleResMgr.Instance.GetRoleModel(mData.mRes);
        if (tModel == null)
        {
            return;
        }

        GameObject tRoleObj = GameObject.Instantiate(tModel);
        tRoleObj.tag = Global.GhostTag;
        tRoleObj.transform.parent = ToolUtility.GetRoleLayerTrs();
        tRoleObj.transform.localPosition = mRoleControl.transform.localPosition;
        RoleControl tControl = tRoleObj.GetComponent<RoleControl>();
        tControl.ForbidBoxTrigger();

        Direction tDir = mRoleControl.CurDir;
        float tScale = mRoleControl.mScale;
        RoleStateBase tStateNode = fsm.CurrentState as RoleStateBase;
        if (tStateNode == null)
        {
            return;
        }

        AnimationState tAniState = tStateNode.mAniControl.GetCurrentAniState();
        GhostControl tGhost = tRoleObj.AddComponent<GhostControl>();
        tGhost.SetBase(tScale, tDir);
        tGhost.SetCurrentState(tAniState);
        tGhost.StartGhost(alpha);
    }

    public Animation GetRoleAnimation()
    {
        if (mRoleControl == null)
        {
            return null;
        }

        return mRoleControl.mAnimationNode.GetComponent<Animation>();
    }

    public Animation GetEffectAnimation1()
    {
        if (mRoleControl == null)
        {
            return null;
        }

        return mRoleControl.effAnim;
    }

    public Animation GetEffectAnimation2()
    {
        if (mRoleControl == null)
        {
            return null;
        }

        return mRoleControl.effAnim1;
    }

    public Animation GetHitBoxAnimation()
    {
        if (mRoleControl == null)
        {
            return null;
        }

        return mRoleControl.hitBoxAni;
    }

    /// <summary>
    /// The effect and the drops read positions from mRoleControl, so they run before DestroyRole is
    /// called with 1.0.
    /// </summary>
    public virtual void OnDeadOver()
    {
        PlayDeathEffect();
        DropProps();
        mRoleControl.DestroyRole(1.0f);
    }

    /// <summary>
    /// StopMove changes state only if the role is walking; all buffs are then cleared before the
    /// control's OnDead is called.
    /// </summary>
    public virtual void OnDead()
    {
        StopMove();
        if (mBuffManager != null)
        {
            mBuffManager.CleanAllBuff();
        }
        mRoleControl.OnDead();

    }

    /// <summary>
    /// 被打中
    /// </summary>
    /// <param name="hitTarget">集中谁</param>
    /// <param name="skill">此次攻击所用技能</param>
    public void OnBeHit(Role hitTarget, Skill skill)
    {
        // Only the skill's hit-effect name is used here.
        mRoleControl.BeHitEffectPlay(skill.BeHitEffName);
    }

    /// <summary>
    /// Pausing reaches both the current state and its animation control. Because Update also zeroes
    /// the FSM delta while the flag is set, the state is frozen rather than exited.
    /// </summary>
    public void SetHurtLag(bool isLag)
    {
        mIsInHurtLag = isLag;
        SetAnimationPause(isLag);
    }

    public void BeAttackFlash(bool hitBreak)
    {
        if (mRoleControl != null)
        {
            // hitBreak chooses between the two material names; both are shown for the same 0.08
            // duration argument.
            mRoleControl.BeAttackFlash(hitBreak ? "hit2Mat":"hit1Mat", 0.08f);
        }
    }

    /// <summary>
    /// A positive axis faces right, a negative axis faces left, and zero keeps the current facing;
    /// a NaN axis fails all three tests and falls back to Right.
    /// </summary>
    public Direction GetNewDirection()
    {
        Direction tDir = Direction.Right;
        if (mAxisZ > 0.0f)
        {
            tDir = Direction.Right;
        }
        else if (mAxisZ == 0.0f)
        {
            tDir = curDir;
        }
        else if (mAxisZ < 0.0f)
        {
            tDir = Direction.Left;
        }

        return tDir;
    }

    public void MakeADirection(Direction dir)
    {
        mRoleControl.MakeADirection(dir);
    }

    public void MakeADirectionByAxis()
    {
        Direction tDir = GetNewDirection();
        MakeADirection(tDir);
    }


    /// <summary>
    /// x is stored as mAxisZ and y as mAxisY; Move() uses both as its translate direction.
    /// </summary>
    public void SetMoveAxis(float x, float y)
    {
        mAxisZ = x;
        mAxisY = y;
    }

    /// <summary>
    /// The target is compared with the role's world x, and y is not used. For example, a target of
    /// 5 with the role at 2 sets mAxisZ to 1.
    /// </summary>
    public void SetMovePos(float x, float y=0)
    {
        mTargetPosZ = x;
        float zz = mRoleGO.transform.position.x;
        if (mTargetPosZ > zz)
        {
            mAxisZ = 1.0f;
        }
        else if (mTargetPosZ < zz)
        {
            mAxisZ = -1.0f;
        }
        else
        { 
            mAxisZ = 0.0f;
        }
    }

    public float GetPositionZ()
    {
        if (mRoleControl == null)
        {
            return 0.0f;
        }

        return mRoleControl.transform.position.z;
    }

    /// <summary>
    /// Only the direction toward z is taken. The target becomes the current z plus or minus
    /// Global.PlayerSpurtDistance, or the current z when they are equal. For example, at z 2 with a
    /// request for 10, the target is 2 + PlayerSpurtDistance. y is ignored.
    /// </summary>
    public void SetSpurtPos(float z, float y = 0)
    {
        float zz = mRoleGO.transform.position.z;
        if (z > zz)
        {
            mAxisZ = 1.0f;
        }
        else if (z < zz)
        {
            mAxisZ = -1.0f;
        }
        else
        { 
            mAxisZ = 0.0f;
        }
        mTargetPosZ = zz + mAxisZ * Global.PlayerSpurtDistance;
    }

    public void Spurt()
    {
    }

    /// <summary>
    /// Steps along (mAxisZ, mAxisY, 0) in the transform's local space by MoveSpeed * deltaTime,
    /// comparing world x with mTargetPosZ exactly. It returns 1 when the remaining distance is
    /// shorter than one step and that remainder is moved, 0 after a full step, and -1 when already
    /// there. For example, speed 3 and deltaTime 0.02 give a 0.06 step, so with 0.05 left it moves
    /// 0.05 and returns 1.
    /// </summary>
    public int Move()
    {
        float zz = mRoleControl.transform.position.x;
        if (zz != mTargetPosZ)
        {
            float dist = Mathf.Abs(zz - mTargetPosZ);
            float deltaZ = mRoleBase.MoveSpeed * Time.deltaTime;
            if (dist < deltaZ)
            {
                mRoleControl.transform.Translate(new Vector3(mAxisZ, mAxisY, 0) * dist);
                return 1;
            }
            else
            {
                mRoleControl.transform.Translate(new Vector3(mAxisZ, mAxisY, 0) * deltaZ);
                return 0;
            }
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// Uses the same stepping along local z, but at SpurtSpeed, and sets mIsSpurtOver on the final
    /// partial step. Arrival is tested with Mathf.Approximately, so nothing moves once the role is
    /// within float tolerance of tz.
    /// </summary>
    public void Spurt(float tz, float axisZ)
    {
        float zz = mRoleControl.transform.position.z;
        if (!Mathf.Approximately(zz, tz))
        {
            float dist = Mathf.Abs(zz - tz);
            float deltaZ = mRoleBase.SpurtSpeed * Time.deltaTime;
            if (dist < deltaZ)
            {
                mRoleControl.transform.Translate(new Vector3(0f, 0f, axisZ) * dist);
                mIsSpurtOver = true;
            }
            else
            {
                mRoleControl.transform.Translate(new Vector3(0f, 0f, axisZ) * deltaZ);
            }
        }
    }

    /// <summary>
    /// The target is first replaced by ToolUtility.GetValidPosZ using half the model width; after
    /// that, stepping and the 1/0/-1 return codes match Move().
    /// </summary>
    public int Move(float tz, float axisZ)
    {
        tz = ToolUtility.GetValidPosZ(tz, mRoleControl.GetModelWidth() / 2.0f);
        float zz = mRoleControl.transform.position.z;
        if (!Mathf.Approximately(zz, tz))
        {
            float dist = Mathf.Abs(zz - tz);
            float deltaZ = mRoleBase.MoveSpeed * Time.deltaTime;
            if (dist < deltaZ)
            {
                mRoleControl.transform.Translate(new Vector3(0f, 0f, axisZ) * dist);
                return 1;
            }
            else
            {
                mRoleControl.transform.Translate(new Vector3(0f, 0f, axisZ) * deltaZ);
                return 0;
            }
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// Has no effect outside the walk state, so attacks, hurt states and the like are never
    /// interrupted from here.
    /// </summary>
    public void StopMove()
    {
        if (IsInWalkState())
        {
            fsm.ChangeSingleState(new RoleStateStand(fsm));
        }
    }

    public void SetPreDir(Direction dir)
    {
        if (mRoleControl != null)
        {
            mRoleControl.SetPreDirection(dir);
        }
    }

    /// <summary>
    /// The target is clamped first, and a role already there just stops. A walking role gets its
    /// current state's enter data updated, so the walk retargets without re-entering the state.
    /// Otherwise a new walk starts only when Moveable allows it. The walk target's x and y come
    /// from the creation position, not the current transform.
    /// </summary>
    public void CommandMoveTo(float targetZ)
    {
        if (mRoleControl == null)
        {
            return;
        }
        float zz = mRoleControl.transform.position.z;
        targetZ = ToolUtility.GetValidPosZ(targetZ, mRoleControl.GetModelWidth() / 2.0f);

        if (Mathf.Approximately(zz, targetZ))
        {
            StopMove();
            return;
        }

        if (IsInWalkState())
        {
            RoleStateBase tStateNode = fsm.CurrentState as RoleStateBase;
            if (tStateNode != null)
            {
                RoleWalkEnterData tEnterData = new RoleWalkEnterData(new Vector3(mPosX, mGroundLineY, targetZ));
                tStateNode.UpdateEnterData(tEnterData);
            }
        }
        else
        {
            if (Moveable)
            {
                RoleWalkEnterData tEnterData = new RoleWalkEnterData(new Vector3(mPosX, mGroundLineY, targetZ));
                fsm.ChangeSingleState(new RoleStateWalk(tEnterData, fsm));
            }
        }
    }

    /// <summary>
    /// Uses the same direction rule as SetSpurtPos without writing any state, plus the GetValidPosZ
    /// clamp. A tz equal to the current z gives axis 0 and returns the clamped current position.
    /// </summary>
    public float GetValidSpurtPos(float tz)
    {
        float zz = mRoleGO.transform.position.z;
        float axisZ = 0.0f;
        if (tz > zz)
        {
            axisZ = 1.0f;
        }
        else if (tz < zz)
        {
            axisZ = -1.0f;
        }

        float spurtZ = zz + axisZ * Global.PlayerSpurtDistance;
        spurtZ = ToolUtility.GetValidPosZ(spurtZ, mRoleControl.GetModelWidth() / 2.0f);
        return spurtZ;
    }

    /// <summary>
    /// Energy is only compared with energyValue here, never spent. With the default 0 the check
    /// blocks nothing unless energy is negative, and ChangeEnergy keeps it at 0 or above.
    /// </summary>
    public void TouchCommandSpurtTo(float targetZ, int energyValue=0)
    {
        if (SpurtStateAble)
        {
            if (mRoleBattleAttr.Energy < energyValue) {
                //没有足够的能量
                SystemTip.Instance.Display(Global.NoEnoughEnergy, 2f);
                return;
            }

            targetZ = GetValidSpurtPos(targetZ);
            RoleSpurtEnterData tEnterData = new RoleSpurtEnterData(new Vector3(mPosX, mGroundLineY, targetZ));
            fsm.ChangeSingleState(new RoleStateSpurt(tEnterData, fsm));
        }
    }

    public void BaPingTouchCommand(float Z, float y, bool isDown)
    {
        // Touches are forwarded only while the current state is a RoleStateBaPingSkill; y is
        // unused.
        RoleStateBaPingSkill tStateBaping = fsm.CurrentState as RoleStateBaPingSkill;
        if (tStateBaping != null)
        {
            tStateBaping.UpdatePosition(Z, isDown);
        }
    }

    /// <summary>
    /// Each of the three effect methods places its effect at mDieEffectRoot and does nothing when
    /// no battle scene is found.
    /// </summary>
    public void PlayDeathEffect()
    {
        BattleScene tBattleScene = ToolUtility.GetBattleScene();
        if (tBattleScene != null)
        {
            tBattleScene.PlayDeathEffect(mRoleControl.mDieEffectRoot.transform.position, mRoleBase.DeathEffect, curDir);
        }
    }

    public void PlayBornEffect()
    {
        BattleScene tBattleScene = ToolUtility.GetBattleScene();
        if (tBattleScene != null)
        {
            tBattleScene.PlayBornEffect(mRoleControl.mDieEffectRoot.transform.position, mRoleBase.BornEffect);
        }
    }

    public void PlayShangeChangeEffect()
    {
        BattleScene tBattleScene = ToolUtility.GetBattleScene();
        if (tBattleScene != null)
        {
            tBattleScene.PlayShangChangeEffect(mRoleControl.mDieEffectRoot.transform.position, "fx_heroexchange");
        }
    }

    public void DropProps()
    {
        // The goods string is parsed before the scene check. Nothing drops without a scene, or
        // without a RoleControl, whose position is the drop point.
        List<Item> tItemList = ToolUtility.GetItemsByString(mRoleBase.KillGoods);
        BattleScene tBattleScene = ToolUtility.GetBattleScene();
        if (tBattleScene != null)
        {
            if (mRoleControl == null)
            {
                return;
            }

            tBattleScene.DropProps(mRoleBase.KillGold, tItemList, mRoleControl.transform.position);
        }
    }


    public void Release()
    {
        // Nulling the field makes a second call do nothing.
        if (mRoleGO != null)
        {
            GameObject.Destroy(mRoleGO);
            mRoleGO = null;
        }
    }

    public void TimeLock(bool isLock)
    {
        mTimeLocked = isLock;
    }

    void SetAnimationPause(bool isPause)
    {
        // Does nothing when the current state is not a RoleStateBase.
        RoleStateBase tStateNode = fsm.CurrentState as RoleStateBase;
        if (tStateNode != null)
        {
            if (isPause)
            {
                tStateNode.Pause();
                tStateNode.mAniControl.Pause();
            }
            else
            {
                tStateNode.Resume();
                tStateNode.mAniControl.Resume();
            }
        }
        else
        { 
            
        }
    }


	// Update is called once per frame
	public virtual void Update () 
    {
        // The control, skills, buffs and hit lag always receive the real frame time; TimeLock and
        // hurt lag affect only the FSM below.
        float delta = Time.deltaTime;
        if (mRoleControl != null)
        {
            mRoleControl.OnUpdate(delta);
        }
        if (mSkillBattleMgr != null)
        { 
            mSkillBattleMgr.Update(delta);
        }

        if (mBuffManager != null)
        {
            mBuffManager.Update(delta);
        }

        if (mBattleHitLag != null)
        {
            mBattleHitLag.Update(delta);
        }
        if (mTimeLocked)
        {
            return;
        }

        if (fsm != null) {

            // During hurt lag the FSM still gets its update call, but with zero elapsed time, so
            // time-based progress inside the state does not advance.
            if (mIsInHurtLag)
            {
                delta = 0;
            }

            fsm.Update(delta);
        }
    }

    public virtual void LateUpdate()
    {

    }

    void OnDisable()
    {
    }

    public virtual bool HandleMessage(Telegram telegram)
    {
        // Messages go straight to the FSM, so the current state decides how each one is handled.
        return fsm.HandleMessage(telegram);
    }

    public void ChangeHp(int value)
    {
        // value is signed. With Hp 30 and HpMax 100, a value of -50 gives -20, which clamps to 0
        // and makes IsDead true; +90 gives 120, which clamps to 100. The HP bar is refreshed
        // afterwards.
        int tValue = mRoleBattleAttr.Hp + value;
        mRoleBattleAttr.Hp = Mathf.Clamp(tValue, 0, mRoleBattleAttr.HpMax);
        mRoleControl.SetHpValue(mRoleBattleAttr.Hp);
    }

    /************************************************************************/
    /* 能量计算方式暂定为 每秒计算一次
    /************************************************************************/

    float m_EnergyTimeEllapsed = 0f;
    /// <summary>
    /// m_EnergyTimeEllapsed drives a one-second regeneration tick. It starts at 0, so ticking
    /// begins only after energy has been full and then drops below Global.EnergyMax, which sets it
    /// to 1. Reaching the max sets it back to 0; other changes leave it running.
    /// </summary>
    public void ChangeEnergy(int value)
    {
        // Full is checked before the change so that a drop from full can be detected afterwards.
        bool isMax = mRoleBattleAttr.Energy >= Global.EnergyMax;
        int tValue = mRoleBattleAttr.Energy + value;
        mRoleBattleAttr.Energy = Mathf.Clamp(tValue, 0, Global.EnergyMax);
        if (isMax && mRoleBattleAttr.Energy < Global.EnergyMax)
        {
            m_EnergyTimeEllapsed = 1f;
        }
        else if (mRoleBattleAttr.Energy >= Global.EnergyMax)
        { 
            //能量满
            m_EnergyTimeEllapsed = 0f;
        }
    }

    /// <summary>
    /// value是一秒的变化值
    /// </summary>
    /// <param name="delta"></param>
    /// <param name="value"></param>
    public void OnEnergyUpdate(float delta, int value)
    {
        // Counts the timer down and applies value once it expires. The timer is reset to 1 before
        // ChangeEnergy runs, so reaching the max can still set it back to 0. Only one tick happens
        // per call, so a single 2.5-second delta adds value once, not twice.
        if (m_EnergyTimeEllapsed > 0f)
        {
            m_EnergyTimeEllapsed -= delta;
            if (m_EnergyTimeEllapsed <= 0f)
            {
                m_EnergyTimeEllapsed = 1f;
                ChangeEnergy(value);
            }
        }
    }

    public bool CanUseBuffProps()
    {
        return true;
    }

    /// <summary>
    /// 是否正在攻击
    /// </summary>
    /// <returns></returns>
    public virtual bool IsInBati()
    {
        // Returns true only in RoleStateAttack, the same test as IsInAttackState, but this method
        // is virtual so subclasses can widen it.
        bool isInAttackState = false;
        RoleState tRS = (RoleState)fsm.CurrentState.Id;
        if (tRS == RoleState.RoleStateAttack)
        {
            isInAttackState = true;
        }
        return isInAttackState;
    }

    /// <summary>
    /// 是否正在指定状态
    /// </summary>
    /// <param name="rs"></param>
    /// <returns></returns>
    public bool checkInState(RoleState rs)
    {
        bool isInState = false;
        // The state's Id is cast to RoleState, so every state check here relies on FSM state Ids
        // matching RoleState values.
        RoleState tRS = (RoleState)fsm.CurrentState.Id;
        if (tRS == rs)
        {
            isInState = true;
        }
        return isInState;
    }

    /// <summary>
    /// 是否在受击飞
    /// </summary>
    /// <returns></returns>
    public bool IsInBeHitFly()
    {
        bool isInBeHitFly = false;
        RoleState tRS = (RoleState)fsm.CurrentState.Id;
        if (tRS == RoleState.RoleStateHurtFly)
        {
            isInBeHitFly = true;
        }
        return isInBeHitFly;
    }

    public bool IsInAttackState()
    {
        bool isInAttackState = false;
        RoleState tRS = (RoleState)fsm.CurrentState.Id;
        if (tRS == RoleState.RoleStateAttack)
        {
            isInAttackState = true;
        }
        return isInAttackState;
    }

    public bool IsInWalkState()
    {
        bool isInState = false;
        RoleState tRS = (RoleState)fsm.CurrentState.Id;
        if (tRS == RoleState.RoleStateWalk)
        {
            isInState = true;
        }
        return isInState;
    }

    /// <summary>
    /// Buff Wudi and skill Wudi return early; otherwise the die, spurt, XiaChang and ShangChang
    /// states count. This differs from canBeAttack, which ignores Wudi and includes hurt-fly,
    /// hurt-lie and born but not spurt.
    /// </summary>
    public bool IsInCantBeHitState()
    { 
        bool isInState = false;
        if (IsWudi)
        {
            return true;
        }

        if (m_IsInSkillWudi)
        {
            return true;
        }

        RoleState tRS = (RoleState)fsm.CurrentState.Id;
        switch (tRS)
        {
            case RoleState.RoleStateDie:
            case RoleState.RoleStateSpurt:
            case RoleState.RoleStateXiaChang:
            case RoleState.RoleStateShangChang:
                isInState = true;
                break;
            
        }
        return isInState;
    }

    /// <summary>
    /// Each state listed here blocks Moveable, SpurtStateAble and CanCastSkill.
    /// </summary>
    public bool IsInPassiveState()
    { 
        bool isPassive = false;
        RoleState tRS = (RoleState)fsm.CurrentState.Id;
        switch (tRS)
        {
            case RoleState.RoleStateBorn:
            case RoleState.RoleStateSpurt:
            case RoleState.RoleStateBaPingSkill:
            case RoleState.RoleStateHurtBack:
            case RoleState.RoleStateHurtFly:
            case RoleState.RoleStateHurtLie:
            case RoleState.RoleStateGroundLie:
            case RoleState.RoleStateStandUp:
            case RoleState.RoleStateDie:
            case RoleState.RoleStateXiaChang:
            case RoleState.RoleStateShangChang:
                isPassive = true;
                break;

        }
        return isPassive;
    }

    public bool Moveable
    {
        get
        {
            // A dead, attacking or passive role cannot start a walk; CommandMoveTo reads this only
            // when the role is not already walking.
            if (IsDead)
            {
                return false;
            }

            if (IsInAttackState())
            {
                return false;
            }

            if (IsInPassiveState())
            {
                return false;
            }

            return true;
        }
    }

    public bool SpurtStateAble
    {
        get
        { 
            // Applies the same three checks as Moveable; TouchCommandSpurtTo reads this before its
            // energy check.
            if (IsDead)
            {
                return false;
            }

            if (IsInAttackState())
            {
                return false;
            }

            if (IsInPassiveState())
            {
                return false;
            }

            return true;
        }
    }

    public bool CanCastSkill
    {
        get
        {
            // Applies the same three checks as Moveable.
            if (IsDead)
            {
                return false;
            }

            if (IsInAttackState())
            {
                return false;
            }

            if (IsInPassiveState())
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// 能否被打
    /// </summary>
    /// <returns></returns>
    public bool canBeAttack()
    {
        bool canBeAttack = true;

        // The default case keeps true, so any state not listed, attack and spurt included, can be
        // attacked.
        RoleState tRS = (RoleState)fsm.CurrentState.Id;

        switch (tRS)
        {
            case RoleState.RoleStateHurtFly:
            case RoleState.RoleStateHurtLie:
            case RoleState.RoleStateDie:
            case RoleState.RoleStateXiaChang:
            case RoleState.RoleStateShangChang:
            case RoleState.RoleStateBorn:
                canBeAttack = false;
                break;
            default:
                break;
        }

        return canBeAttack;
    }

}
