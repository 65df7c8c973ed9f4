/*
 * Runs one battle stage as a GameMode. Init builds a BattleScene and a statistic object,
 * UiInitFirst binds the UIBattle component, and OnSceneComplete either plays the stage's start
 * drama or starts the battle at once; when a drama is shown, DrameFinish starts the battle after
 * it ends. Update does nothing while the State is Waiting. In Run it feeds energy to living
 * partners, checks enemy triggers, adds up battle time and fails the stage on timeout. Role events
 * such as creation, hits, HP, energy, death, experience and level changes are routed here and
 * passed to UIBattle when it exists, while touch, double-click and joystick notifications steer
 * the partner under control. BattleSWMode reuses this flow with zero dash cost and zero energy
 * gain, and handles victory and death its own way.
 */
using System.Collections.Generic;
using UnityEngine;


public class BattleMode : GameMode 
{
    /// <summary>
    /// Update reads this value every frame: Waiting skips all ticking, Run runs the battle logic,
    /// and End only ticks the statistic. End is set on victory, on timeout, and in BattleSWMode
    /// also on death.
    /// </summary>
    public enum State
    {
        Waiting,
        Run,
        End,
    }

    public BattleStatistic mStatistic = null;
    public State mState = State.Waiting;
    /// <summary>
    /// Copied from the scene in Init and compared with mTimeEllaps in Update. mTimeEllaps grows in
    /// both Run and End, and is reset in Init and UiInitFirst.
    /// </summary>
    public float mTimeOut;
    public float mTimeEllaps;

    public UIBattle mUIBattle = null;

    /// <summary>
    /// Holds the last killer passed to RoleDead. FightVictory and the BattleSWMode overrides read
    /// its transform to aim the camera, so a kill must be recorded before they run.
    /// </summary>
    private Role mCurKiller;
    public Role CurKiller
    {
        set
        {
            mCurKiller = value;
        }
        get
        {
            return mCurKiller;
        }
    }


    public BattleMode(int sceneId) : base(sceneId)
    {

    }

    /// <summary>
    /// The BattleScene is created before base.Init, and its timeout is copied after base.Init. The
    /// state goes back to Waiting so that Update stays idle until BattleStart.
    /// </summary>
    public override void Init()
    {
        mGameScene = new BattleScene(mSceneId);
        base.Init();
        mState = State.Waiting;
        mStatistic = new BattleStatistic(this);
        mTimeOut = mGameScene.mTimeOut;
        mTimeEllaps = 0;

        TDController.Instance.missionBegin(mSceneId.ToString());
    }

    /// <summary>
    /// Finds or creates the "UIBattle" GameObject and adds the component if it is missing, so
    /// mUIBattle is not null when Init runs. The two delegate handlers added here are removed in
    /// Release.
    /// </summary>
    public override void UiInitFirst() {
        
        mTimeEllaps = 0.0f;
        if ( mUIBattle == null )
        {
            GameObject go = GameObject.Find("UIBattle");

            if ( go == null )
            {
               go = new GameObject("UIBattle");
            }

            mUIBattle = go.GetComponent<UIBattle>();

            if ( mUIBattle == null )
            {
                mUIBattle = go.AddComponent<UIBattle>();
            }
        }
        mUIBattle.Init();
        DelegateEventHandle.OnExpUpdate += ExpChange;
        DelegateEventHandle.OnHitBreakTest += HitBreakTest;
    }

    /// <summary>
    /// Handler for OnDramaFinish. It starts the battle once the opening drama is over.
    /// </summary>
    private void DrameFinish()
    {
        BattleStart();
    }

    /// <summary>
    /// Statistics are reset and hero state is stored before any drama or battle start. A drama is
    /// shown only if the stage record exists, the player's drama check passes and drama data is
    /// found. Otherwise BattleStart runs at once. The four input listeners registered here are
    /// removed in Release.
    /// </summary>
    public override void OnSceneComplete()
    {
        mStatistic.Init();
        mStatistic.StoreHeroState();
        JiFeiDianAbout.InitEnterBattle();
        bool dramaDisplayed = false;
        DataFuben sceneData = DataCache.GetFubenById(mSceneId);
        if(sceneData != null && PlayerSelf.Instance.CheckDramaValid(sceneData.startDrama))
        {
            List<DataDrama> sceneDramaData = DataCache.GetDramaDataById(sceneData.startDrama);  
            if (sceneDramaData != null)
            {
                FunctionUtility.ShowDrama(null, sceneDramaData);
                PlayerSelf.Instance.RecordDrama(sceneData.startDrama);
                dramaDisplayed = true;
            }
        }

        if(!dramaDisplayed)
        {
            BattleStart();
        }
        DelegateEventHandle.OnDramaFinish += DrameFinish;

        NotificationDelegCenter.getInstance().addEventListener(Global.DoubleClick, DoubleClickCallback);
        NotificationDelegCenter.getInstance().addEventListener(Global.TouchPosition, TouchMoveCallback);
        NotificationDelegCenter.getInstance().addEventListener(Global.BaPingTouch, BaPingTouchCallback);
        NotificationDelegCenter.getInstance().addEventListener(Global.JoystickMove, JoyStickMoveCallback);

    }

    /// <summary>
    /// Partners receive buffs and UI hooks. The controlled partner, whose EId equals CtrlEId, also
    /// starts the stage's background music and the main-role UI. Bosses and all other roles get an
    /// AI component; an existing one is reused. base.OnRoleCreateComplete runs last for every role.
    /// </summary>
    public override void OnRoleCreateComplete(Role role)
    {
        if(role is Partner)
        {
            if(PlayerSelf.Instance.Vip.IsVip)
            {
                role.mBuffManager.AddBuff(new Buff(1005));
            }

            //如果在新手引导中，则给自己加无敌buff
            if(PlayerSelf.Instance.mGuideStart && !PlayerSelf.Instance.m_GuideCompleteAll)
            {
                role.mBuffManager.AddBuff(new Buff(1001));
            }
            
            if (role.EId == PlayerSelf.Instance.CtrlEId)
            {
                DataFuben sceneRcd = DataCache.GetFubenById(mSceneId);
                if (null != sceneRcd)
                {
                    AudioManager.Instance.PlayBgMusic(sceneRcd.bgm);
                }

                if (null != mUIBattle)
                {
                    mUIBattle.OnMainRoleComplete();
                }
            }
            else
            {
                if (null != mUIBattle)
                {
                    mUIBattle.OnOtherPartnerComplete(role as Partner);
                }
            }
        }
        else if(role is Boss)
        {
            // Reuses an AIBossControl that is already on the GameObject, or adds one. In both
            // cases the AI is initialized and then started.
            AIBossControl ai = role.mRoleGO.GetComponent<AIBossControl>();
            if (null == ai)
            {
                ai = role.mRoleGO.AddComponent<AIBossControl>();
            }

            ai.AIInit();
            ai.SetAIStart(true);

            if (null != mUIBattle)
            {
                mUIBattle.OnBossBuildComplete(role);
            }
        }
        else
        {
            AIControl ai = role.mRoleGO.GetComponent<AIControl>();
            if(null == ai)
            {
                ai = role.mRoleGO.AddComponent<AIControl>();
            }

            ai.AIInit();
            ai.SetAIStart(true);
        }
        base.OnRoleCreateComplete(role);
    }

    /// <summary>
    /// BattleSWMode overrides this with an empty body, which skips the guide notification.
    /// </summary>
    public virtual void FirstFucusCompleteInBattle()
    {
        GuideManagerNew.Instance.OnUIActive("UIBattle");
    }

    /// <summary>
    /// The HP-bar loop compares each partner with PlayerSelf.CtrlEId, not with newControlTarget.
    /// CtrlEId must therefore already name the new partner when this runs; that partner's bar is
    /// hidden and all others are shown.
    /// </summary>
    public void ChangeControlPartnerNotify(Partner newControlTarget)
    {
        // camera follow new partner
        FollowTarget followTag = Camera.main.GetComponent<FollowTarget>();

        // Uses Unity's bool conversion, so a missing or destroyed FollowTarget skips the camera
        // change.
        if (followTag)
        {
            followTag.SetFollowTarget(newControlTarget.mRoleGO.transform, true, false);
            followTag.SetFollowState(true);
        }


        List<Partner> partners = GameSystem.Instance.mClient.mRoleManager.mPartners;

        foreach (Partner pTemp in partners)
        {
            if (pTemp.EId == PlayerSelf.Instance.CtrlEId)
            {
                pTemp.SetHpVisible(false);
            }
            else
            {
                pTemp.SetHpVisible(true);
            }
        }

        if (null != mUIBattle)
        {
            mUIBattle.OnMainRoleComplete();
        }

        RefreshUniqueSkill(newControlTarget.mRoleBattleAttr.Power, null);
    }

    

    /// <summary>
    /// Run is set first so that Update starts ticking. Roles are created before the scene's
    /// BattleStart. The UI countdown gets the stage's star2 value, the same battle-time limit that
    /// CalcStar checks.
    /// </summary>
    public void BattleStart()
    {
        mState = State.Run;
        BattleScene sc = mGameScene as BattleScene;
        if (null != sc)
        {
            sc.CreateRoles();
            sc.BattleStart();
        }

        if (null != mUIBattle)
        {
            mUIBattle.BattleStart();
            DataFuben data = DataCache.GetFubenById(mSceneId);
        
            mUIBattle.InitCountDown(data.star2);
        }
    }

    /// <summary>
    /// A hit dealt by the controlled partner adds one to the combo, and a hit taken resets it to 0.
    /// If both roles are the controlled partner, the reset runs second and wins. Example: combo 3
    /// plus a dealt hit gives 4, and a taken hit then gives 0.
    /// </summary>
    public void HitNotify( Role attacker , Role beAttacker )
    {
        if(attacker !=null && RoleUtility.IsCurControlPartner(attacker))
        {
            mStatistic.Combe++;
        }

        if(beAttacker !=null && RoleUtility.IsCurControlPartner(beAttacker))
        {
            mStatistic.Combe = 0;
        }
    }

    public void CombeChange(int combeCount)
    {
        if (null == mUIBattle)
        { 
            return;
        }
        mUIBattle.CombeChange(combeCount);
    }

    public void SetGoFlag(bool visible)
    {
        if (null != mUIBattle)
        {
            mUIBattle.SetGoFlag(visible);
        }
    }

    /// <summary>
    /// Only buff changes on the currently controlled partner reach the UI.
    /// </summary>
    public void BuffChange(Role target)
    {
        if(RoleUtility.IsCurControlPartner(target))
        {
            mUIBattle.OnBuffChanged(target);
        }
        return;
    }


    public void BuffEffectTip(DataBuff buff)
    {
        if(buff != null)
        {
            EffectTip.Instance.Display(buff.tipIcon);
        }
    }

    /// <summary>
    /// Example: Hp 150 of HpMax 1000 gives a rate of 0.15, which turns the danger tip on. A rate of
    /// exactly 0.2 also turns it on, because only values above 0.2 turn it off. Boss HP is
    /// forwarded separately.
    /// </summary>
    public void RoleHpChange(Role target)
    {
        if (null != mUIBattle)
        {
            if(RoleUtility.IsCurControlPartner(target))
            {
                mUIBattle.OnCtrPartnerHpChange(target);
                float rate = (float)target.mRoleBattleAttr.Hp / (float)target.mRoleBattleAttr.HpMax;
                if(rate>0.2f)
                {
                    mUIBattle.StartDangerousTip(false);
                }
                else
                {
                    mUIBattle.StartDangerousTip(true);
                }
            }
            if(target is Boss)
            {
                mUIBattle.OnBossHpChange(target);
            }
        }
        
    }

    public void RoleEnergyChange(Role target)
    {
        if (null != mUIBattle)
        {
            if (RoleUtility.IsCurControlPartner(target))
            {
                mUIBattle.OnCtrlPartnerEnergyChange(target);
            }
        }
    }

    public void SkillEffectWithNocd(bool enable)
    {
        if (null != mUIBattle)
        {
            mUIBattle.SetNocdEffect(enable);
        }
    }

    public void RefreshUniqueSkill(int energyNum , Role target) 
    {
        if (null != mUIBattle)
        {            
            mUIBattle.RefreshUniqueSkill(energyNum, target);
        }
    }


    /// <summary>
    /// A partner's death increments DeadCount, which CalcStar uses. If the controlled partner died
    /// and another partner is alive, control moves to that partner and the method returns before
    /// the all-dead check. A failed fight is reported only when no partner is left alive.
    /// </summary>
    public void RoleDead(Role killer, Role target)
    {
        CurKiller = killer;

        Partner p = target as Partner;
        if(null != p)
        {
            ++mStatistic.DeadCount;
            if(RoleUtility.IsCurControlPartner(target))
            {
                JiFeiDianAbout.DieInThisBattle = true;
                BattleScene sc = mGameScene as BattleScene;
                if (null != sc)
                {
                    // Stores the Z where the controlled partner died as the scene's current born
                    // position.
                    sc.SetCurBornPositionZ(target.GetPositionZ());
                }

                Partner aPartnerAlive = GameSystem.Instance.mClient.mRoleManager.GetAPartnerAlive();
                if (null != aPartnerAlive)
                {
                    int newControlId = aPartnerAlive.EId;

                    Vector3 lp = target.mRoleControl.transform.localPosition;

                    // The new partner takes over at the dead partner's local position.
                    GameBrain.Instance.ChangeFightPartner(newControlId, lp, null);
                    return;
                }
            }

            int curPartnetAlive = GameSystem.Instance.mClient.mRoleManager.GetPartnerAliveCount();
            if(curPartnetAlive <= 0)
            {
                FightFailedDie();
            }

        }
        else
        {
            //怪物击杀计数
            BattleScene sc = mGameScene as BattleScene;
            if(null != sc)
            {
                sc.EnemyDie();
            }
            
            DataMonster dm = DataCache.GetMonsterById(target.EId);
            DebugUtility.Log("怪物死亡，获得能量值:"+target.mRoleBase.KillEnergy, "Scene");
             
            // Example: a killer with Power 40 who kills a target with KillEnergy 15 ends with
            // Power 55. The new value is then pushed to the unique-skill UI.
            killer.mRoleBattleAttr.Power += target.mRoleBase.KillEnergy;
            RefreshUniqueSkill(killer.mRoleBattleAttr.Power , target);
            if(target is Boss)
            {
                if( null != mUIBattle )
                {
                    mUIBattle.OnBossDie();
                }
                //Boss死亡通知其他怪物死亡
                List<Role> roles = GameSystem.Instance.mClient.mRoleManager.GetAllAliveEnemy();
                foreach(Role r in roles)
                {
                    r.ChangeHp(-r.mRoleBattleAttr.Hp);
                    r.OnDead();
                    r.fsm.ChangeSingleState(new RoleStateDie(r.fsm));
                    GameBrain.Instance.KilledTarget(killer, r, true);
                }
            }
        }
    }

    /// <summary>
    /// Handler for OnExpUpdate. Only experience changes of the controlled partner (EditId equal to
    /// CtrlEId) are shown.
    /// </summary>
    public void ExpChange(PartnerInfo pInfo)
    {
        if(null != pInfo)
        {
            if(pInfo.EditId == PlayerSelf.Instance.CtrlEId)
            {
                if (null != mUIBattle)
                {
                    mUIBattle.OnCtrlPartnerExpChange(pInfo);
                }
            }
        }
    }


    /// <summary>
    /// The level-up effect on the model plays only if the partner and its control are found. The UI
    /// is notified either way.
    /// </summary>
    public void LevelUpEffect(PartnerInfo pInfo)
    {
        if(null != pInfo)
        {
            Partner target = GameSystem.Instance.mClient.mRoleManager.GetPartnerById(pInfo.EditId);
            if(null != target && null != target.mRoleControl)
            {
                target.mRoleControl.PlayLevelUpEffect();
            }

            if (null != mUIBattle)
            {
                mUIBattle.OnLevelUpEffect(pInfo);
            }
        }
    }

    /// <summary>
    /// Battle attributes are refreshed from pInfo for any partner that is found. The UI level
    /// display changes only for the controlled partner.
    /// </summary>
    public void LevelChangeInBattle(PartnerInfo pInfo)
    {
        if(null != pInfo)
        {
            Partner target = GameSystem.Instance.mClient.mRoleManager.GetPartnerById(pInfo.EditId);
            if(null != target)
            {
                target.UpdateAttrInBattle(pInfo);
            }

            if(null != target && target.EId == PlayerSelf.Instance.CtrlEId)
            {
                if (null != mUIBattle)
                {
                    mUIBattle.OnCtrlPartnerLevelChange(target);
                }
            }

        }
    }

    /// <summary>
    /// Both LastFailed flags are set even when there is no UI. mState is left unchanged, so Update
    /// keeps running in Run.
    /// </summary>
    public virtual void FightFailedDie()
    {
        JiFeiDianAbout.LastFailed = true;
        PlayerSelf.Instance.LastFailed = true;
        if (null != mUIBattle)
        {
            TDController.Instance.missionFail(mSceneId.ToString(), "dead");
            mUIBattle.FightFailedDie();
        }
    }

    /// <summary>
    /// Update sets State.End before calling this method, so the failure is reported once.
    /// </summary>
    public virtual void FightFailedNotime()
    {
        if (null != mUIBattle)
        {
            TDController.Instance.missionFail(mSceneId.ToString(), "timeout");
            mUIBattle.FightFailedNotime();
        }
    }

    /// <summary>
    /// Only reports the failure. State and UI are left unchanged.
    /// </summary>
    public virtual void FightFailedGiveUp()
    {
        TDController.Instance.missionFail(mSceneId.ToString(), "giveup");
    }

    /// <summary>
    /// The star count starts at 1, gains one if BattleTime is at most star2 and one if DeadCount is
    /// at most star3, so it ranges from 1 to 3. Example: with star2 120 and star3 0, a 95-second
    /// win with one death gives 2 stars. Without a stage record, Stars keeps its previous value.
    /// </summary>
    void CalcStar()
    {
        DataFuben scRcd = DataCache.GetFubenById(mSceneId);
        if (null != scRcd)
        {
            int star = 1;

            if (mStatistic.BattleTime <= scRcd.star2)
            {
                ++star;
            }

            if (mStatistic.DeadCount <= scRcd.star3)
            {
                ++star;
            }

            mStatistic.Stars = star;
        }
    }

    /// <summary>
    /// State.End stops the battle logic in Update. Stars are calculated before the success report
    /// so the statistic carries them. The camera delay and the UI victory both use the same
    /// 1.5-second wlTime.
    /// </summary>
    public virtual void FightVictory()
    {
        mState = State.End;

        CalcStar();

        TDController.Instance.missionSuccess(mSceneId.ToString(), mStatistic);
        GameBrain.Instance.PassedFuben(mSceneId);
        float wlTime = 1.5f;

        // Clamps the killer's Z through GetValidPosZ so that the camera focus stays at a valid
        // position.
        float validPosZ = ToolUtility.GetValidPosZ(CurKiller.mRoleControl.transform.position.z, 0);
        CameraDelay.Instance.OpenCameraDelay(0.2f, wlTime, new Vector3(CurKiller.mRoleControl.transform.position.x, CurKiller.mRoleControl.transform.position.y, validPosZ));
        if (null != mUIBattle)
        {
            mUIBattle.FightVictory(mStatistic, wlTime);

        }
    }

    /// <summary>
    /// Shows or hides the panel and time-locks or unlocks every role except the owner, according to
    /// isStart.
    /// </summary>
    public override void BaPingSkill(Role owner,bool isStart)
    {
        mUIBattle.BaPingSkillPanel(isStart);
        List<Role> targets = GameSystem.Instance.mClient.mRoleManager.GetAllPlayerExceptTarget(owner);
        foreach (Role target in targets)
        {
            target.TimeLock(isStart);
        }
    }


    /// <summary>
    /// While Waiting, not even base.Update or the elapsed timer runs. In End the statistic still
    /// ticks, but the method returns before the countdown display, which stays on its last value.
    /// </summary>
    public override void Update()
    {
        if (mState != State.Waiting)
        {
            base.Update();
            mTimeEllaps += Time.deltaTime;
        }

        if (mState == State.Waiting)
        {
            
        }
        else if (mState == State.Run)
        {
            if (null != mStatistic)
            {
                mStatistic.Update(Time.deltaTime);
            }

            BattleScene battleSc = mGameScene as BattleScene;
            if (null != battleSc)
            {
                battleSc.CheckEnemyTrigger();
            }

            List<Partner> ps = GameSystem.Instance.mClient.mRoleManager.GetAllPartnersInBattle();
            if(null != ps)
            {
                foreach(Partner p in ps)
                {
                    if(!p.IsDead)
                    {
                        // Each living partner gets GetEnergyPerSecond as its per-second rate for
                        // this frame's delta time, and the UI is refreshed afterwards.
                        p.OnEnergyUpdate(Time.deltaTime, GetEnergyPerSecond());
                        RoleEnergyChange(p);
                    }
                }
            }

            // BattleTime grows only in Run. It drives the countdown display and the star2 check in
            // CalcStar.
            mStatistic.BattleTime += Time.deltaTime;

            // 超过场景时限即超时失败; 英雄全死时已按阵亡失败, 等复活
            if (mTimeEllaps >= mTimeOut && GameSystem.Instance.mClient.mRoleManager.GetPartnerAliveCount() > 0)
            {
                mState = State.End;
                FightFailedNotime();
            }
        }
        else if (mState == State.End)
        {
            if (null != mStatistic)
            {
                mStatistic.Update(Time.deltaTime);
            }
            return;
        }

        if(null != mUIBattle)
        {
            mUIBattle.ShowCountDown(mStatistic.BattleTime);
        }

    }

    public override void LateUpdate()
    {
        base.LateUpdate();
    }

    /// <summary>
    /// Removes the handlers added in UiInitFirst and OnSceneComplete before the base release.
    /// </summary>
    public override void Release()
    {

        DelegateEventHandle.OnHitBreakTest -= HitBreakTest;
        DelegateEventHandle.OnExpUpdate -= ExpChange;
        DelegateEventHandle.OnDramaFinish -= DrameFinish;
        NotificationDelegCenter.getInstance().removeEventListener(Global.DoubleClick);
        NotificationDelegCenter.getInstance().removeEventListener(Global.TouchPosition);
        NotificationDelegCenter.getInstance().removeEventListener(Global.BaPingTouch);
        NotificationDelegCenter.getInstance().removeEventListener(Global.JoystickMove);
        base.Release();
    }

    /// <summary>
    /// Handler for OnHitBreakTest. It forces the controlled partner into the hurt-fly state with
    /// fixed enter data and does not change HP.
    /// </summary>
    private void HitBreakTest()
    {
        Partner p = RoleUtility.GetCurControlPartner();
        if (null != p)
        {
            RoleHurtFlyEnterData data = new RoleHurtFlyEnterData(
                0,
                0,
                Direction.Right,
                0.5f);

            p.fsm.ChangeSingleState(new RoleStateHurtFly(data, p.fsm));
        }
    }

    /// <summary>
    /// Energy taken by each double-click dash. BattleSWMode overrides it to 0.
    /// </summary>
    public virtual int GetSpurtEnergyCost()
    {
       return 25;
    }

    /// <summary>
    /// The per-second energy rate passed to OnEnergyUpdate in Update: 6 for VIP players, 5
    /// otherwise, and 0 in BattleSWMode.
    /// </summary>
    public virtual int GetEnergyPerSecond()
    {
        if (PlayerSelf.Instance.Vip.IsVip)
        {
            return 6;
        }
        else
        {
            return 5;
        }
    }

    /// <summary>
    /// Passes the touch's Z, Y and press state to the controlled partner. Nothing happens when no
    /// partner is under control.
    /// </summary>
    public void BaPingTouchCallback(Notification no)
    {
        BaPingTouchData data = no as BaPingTouchData;
        float posZ = data.posZ;
        float posY = data.posY;
        bool isDown = data.isDown;
        Partner p = RoleUtility.GetCurControlPartner();
        if (null != p)
        {
            p.BaPingTouchCommand(posZ, posY, isDown);
        }
    }


    public void TouchMoveCallback( Notification no)
    {
        TouchPositionData data = no as TouchPositionData;
        float posZ = data.posZ;
        Partner p = RoleUtility.GetCurControlPartner();
        if (null != p)
        {
            p.CommandMoveTo(posZ);
        }
    }

    /// <summary>
    /// A dash needs SpurtStateAble and at least GetSpurtEnergyCost energy. It targets 10 units
    /// along Z, and an axis of 0 counts as positive. Example: Z 3 with axisZ -0.4 targets -7,
    /// keeping X and the ground Y. With cost 25, energy 24 shows the tip, while energy 25 dashes
    /// and leaves 0.
    /// </summary>
    public void DoubleClickCallback( Notification no)
    {
        DoubleClickData data = no as DoubleClickData;
        float axisZ = data.axisZ;
        Partner p = RoleUtility.GetCurControlPartner();
        if (null != p)
        {
            if (!p.SpurtStateAble)
            {

            }
            else
            {
                if (p.mRoleBattleAttr.Energy < GetSpurtEnergyCost())
                {
                    SystemTip.Instance.Display(Global.NoEnoughEnergy ,2,0);
                }
                else
                {
                    float curZ = p.GetPositionZ();

                    float finalTarget;
                    if (axisZ >= 0)
                    {
                        finalTarget = curZ + 10;
                    }
                    else
                    {
                        finalTarget = curZ - 10;
                    }
                    RoleSpurtEnterData spurtData = new RoleSpurtEnterData(new Vector3(p.mPosX, p.mGroundLineY, finalTarget)); 

                    p.fsm.ChangeSingleState(new RoleStateSpurt(spurtData, p.fsm));

                    // Energy is deducted through GameBrain after the dash state is entered.
                    GameBrain.Instance.ChangeEnergyInBattle(p, -GetSpurtEnergyCost());
                }
            }

        }
    }

    

    /// <summary>
    /// Each event sets a new target 10 units ahead of the partner's current Z in the axis
    /// direction, so input that keeps coming keeps the partner moving. An axis of 0 clears the
    /// direction and stops the partner.
    /// </summary>
    public void JoyStickMoveCallback( Notification no)
    {
        JoystickEventData joyData = no as JoystickEventData;
        float axisZ = joyData.axisZ;

        Partner p = RoleUtility.GetCurControlPartner();

        if(null != p)
        {
            float posZ = p.GetPositionZ();
            if (axisZ > 0)
            {
                p.SetPreDir(Direction.Right);
                p.CommandMoveTo(posZ+10);
            }
            else if( axisZ<0)
            {
                p.SetPreDir(Direction.Left);
                p.CommandMoveTo(posZ - 10);
            }
            else if(axisZ == 0)
            {
                p.SetPreDir(Direction.Null);
                p.StopMove();
            }
        }
    }

}

public class BattleSWMode : BattleMode
{

    public BattleSWMode(int sceneId) : base(sceneId)
        {
            Debug.Log("ShiWanMode");
        }

        public override void Init()
        {
            mGameScene = new BattleScene(mSceneId);
            base.Init();
            mState = State.Waiting;
            mStatistic = new BattleStatistic(this);
            mTimeOut = mGameScene.mTimeOut;
            mTimeEllaps = 0;
        }

        /// <summary>
        /// Unlike the base version, this skips CalcStar, the mission-success report and
        /// PassedFuben. It only ends the battle, delays the camera on the killer and shows the UI
        /// for this mode.
        /// </summary>
        public override void FightVictory()
        {
            Debug.Log("FightVictory in ShiWanMode");
            mState = State.End;

            float wlTime = 1.5f;

            float validPosZ = ToolUtility.GetValidPosZ(CurKiller.mRoleControl.transform.position.z, 0);
            CameraDelay.Instance.OpenCameraDelay(0.2f, wlTime, new Vector3(CurKiller.mRoleControl.transform.position.x, CurKiller.mRoleControl.transform.position.y, validPosZ));
            if (null != mUIBattle)
            {
            mUIBattle.FightVictorySWMode(wlTime);
            }
        }

        /// <summary>
        /// Unlike the base version, this sets State.End, aims the camera at the killer of the last
        /// partner and pauses the UI. It sets no LastFailed flag and reports no failure.
        /// </summary>
        public override void FightFailedDie()
        {
            Debug.Log("FightFailedDie in ShiWanMode");
            mState = State.End;

            float wlTime = 1.5f;

            float validPosZ = ToolUtility.GetValidPosZ(CurKiller.mRoleControl.transform.position.z, 0);
            CameraDelay.Instance.OpenCameraDelay(0.2f, wlTime, new Vector3(CurKiller.mRoleControl.transform.position.x, CurKiller.mRoleControl.transform.position.y, validPosZ));
            if (null != mUIBattle)
            {
                mUIBattle.PauseDelay(wlTime);
            }
        }

        public override void FirstFucusCompleteInBattle()
        {
        }

        /// <summary>
        /// With zero cost, a dash needs only SpurtStateAble, and no energy is deducted.
        /// </summary>
        public override int GetSpurtEnergyCost()
        {
            return 0;
        }

        /// <summary>
        /// Passes 0 as the rate to OnEnergyUpdate for every partner.
        /// </summary>
        public override int GetEnergyPerSecond()
        {
           return 0;
        }
 }

/// <summary>
/// A plain data record; BattleScene keeps a list of these in mMonsterTriggerList.
/// </summary>
public class MonsterTrigger
{
    public float posZ;
    public int groupId;
    public bool enable;
}
