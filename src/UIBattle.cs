/*
 * Drives the battle screen UI. Init hides nearly every panel and looks up the Hud and ScreenFade
 * objects when they are unassigned, then battle events (main role ready, HP, energy, exp, boss,
 * combo, countdown) turn panels on and push role values into them. A static Instance is set in
 * OnEnable and cleared in OnDisable, the same window in which recharge-activity events are
 * subscribed. Victory starts two coroutines: one shows the star effect, the other plays any end
 * drama, then a recharge activity window, then the victory dialog, each step handing on through a
 * window callback.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

public class UIBattle : MonoBehaviour
{
    public GameObject mSkillPanelLeft;
    public GameObject mSkillPanelRight;
    public BuffPanel mBuffPanel;
    public GameObject mJoysticTouch;
    public GameObject mJoystick;
    public GameObject mDirectionkey;
    public GameObject mHud;
    public DangerousTip mDangerTip;
    /// <summary>
    /// Cached in Init from mHud's Hud component; ShowDamageNumber silently does nothing while it is
    /// still null, for example before Init has run.
    /// </summary>
    private Hud mHudScript;
    public GameObject mBaPingTouch;
    public BossHp mBossHp;
    public PartnerHeadPanel mPartnerHead;
    public ChoosenBar mChoosenBar;
    public UnityEngine.UI.Button mPauseBtn;
    public PauseMenu mPauseMenu;
    public CountDown mCountDown;
    public Combe mCombe;
    public GameObject mGoFlag;

    public PartnerExp mPartnerExp;

    public GameObject mOptionBlock;

    public GameObject mVictoryEffect;
    public VictoryDialog mVictoryDlg;
    public UIVictory3Stars mVictoryDlgNew;
    public FightFailed mFightFailed;
    public FailedWithoutTime mFailedWithoutTime;

    public BattleUIEffect mBattleUIEffect;

    public GameObject m_FightGuideObj;


    public UnityEngine.UI.Button m_IKnowBtn;


    // 提示充值成功预制
    public GameObject mBuySuccess;
    // 死亡增益预制
    public GameObject mDieEnergyEff;

    /// <summary>
    /// Non-null only between OnEnable and OnDisable, so callers reaching it while this object is
    /// disabled get null.
    /// </summary>
    public static UIBattle Instance { get; private set; }

    private void Awake()
    {
        // The pause button and the pause that PauseDelay schedules both end in Pause.
        EventTriggerListener.Get(mPauseBtn.gameObject).onClick = OnPauseClick;

        // The guide button only hides the fight guide overlay; it does not report anything to the
        // guide manager.
        EventTriggerListener.Get(m_IKnowBtn.gameObject).onClick = OnIKnowClick;
    }

    private void OnIKnowClick(GameObject go)
    {
        m_FightGuideObj.SetActive(false);
    }

    /// <summary>
    /// 根据指定英雄ID获得所在挑人条上对应头像显示obj;
    /// 将用于指引使用，当在挑人条上找不到该头像时，将返回null
    /// </summary>
    /// <param name="heroId">要获得的英雄ID</param>
    /// <returns></returns>
    public GameObject GetTargetChoseHeadObj(int heroId)
    {
        if (mChoosenBar != null)
        {
            return mChoosenBar.GetTargetHeroHeadObj(heroId);
        }

        return null;
    }

    public void Init()
    {
		// The pause button is hidden only while the guide has started but is not complete; every
		// other combination shows it.
		if(!PlayerSelf.Instance.m_GuideComplete && PlayerSelf.Instance.mGuideStart)
		{
			mPauseBtn.gameObject.SetActive(false);
		}
		else
		{
			mPauseBtn.gameObject.SetActive(true);
		}
        if (mSkillPanelLeft != null)
        {
            mSkillPanelLeft.SetActive(false);
        }
        if (mSkillPanelRight != null)
        {
            // Clears the no-cooldown effect through the right panel's BattleUISkill before the
            // panel is hidden, so a new battle starts without it.
            SetNocdEffect(false);
            mSkillPanelRight.SetActive(false);
        }
        if (mJoysticTouch != null)
        {
            mJoysticTouch.SetActive(false);
        }
        if (mJoystick != null)
        {
            mJoystick.SetActive(false);
        }
        if (mDirectionkey != null)
        {
            // The direction key is the only movement control Init leaves visible; the joystick and
            // its touch area are hidden.
            mDirectionkey.SetActive(true);
        }
        if (mCountDown != null)
        {
            mCountDown.gameObject.SetActive(false);
        }
        if (mBuffPanel != null)
        {
            mBuffPanel.gameObject.SetActive(false);
        }

        // Falls back to a scene search by name; if no "Hud" object exists either, the GetComponent
        // call on the next line throws.
        if (mHud == null)
        {
            mHud = GameObject.Find("Hud");
        }
        mHudScript = mHud.GetComponent<Hud>();
        if (mDangerTip == null)
        {
            // Same name-based fallback for the danger tip; a missing "ScreenFade" object makes the
            // GetComponent call throw.
            GameObject fade = GameObject.Find( "ScreenFade" );
            mDangerTip = fade.GetComponent<DangerousTip>();
        }

        if (mBaPingTouch != null)
        {
            mBaPingTouch.SetActive(false);
        }

        if (mBossHp != null)
        {
            mBossHp.gameObject.SetActive(false);
        }

        if (mPartnerHead != null)
        {
            mPartnerHead.gameObject.SetActive(false);
        }

        if (mPartnerExp != null)
        {
            mPartnerExp.gameObject.SetActive(false);
        }

        if (mChoosenBar != null)
        {
            mChoosenBar.gameObject.SetActive(false);
            // The bar is initialized while hidden; OnMainRoleComplete later decides whether it is
            // shown.
            mChoosenBar.Init();
        }

        if (mPauseMenu != null)
        {
            mPauseMenu.gameObject.SetActive(false);
        }

        if (mCombe != null)
        {
            mCombe.FadeOut(true);
        }


        if (mGoFlag != null)
        {
            mGoFlag.SetActive(false);
        }

        if (mOptionBlock != null)
        {
            mOptionBlock.SetActive(false);
        }

        if (mVictoryEffect != null)
        {
            mVictoryEffect.gameObject.SetActive(false);
            
        }

        if (mVictoryDlg != null)
        {
            mVictoryDlg.gameObject.SetActive(false);
        }

        if (mVictoryDlgNew != null)
        {
            mVictoryDlgNew.gameObject.SetActive(false);
        }

        if (mFightFailed != null)
        {
            mFightFailed.gameObject.SetActive(false);
        }

        if (mFailedWithoutTime != null)
        {
            mFailedWithoutTime.gameObject.SetActive(false);
        }

        if (m_FightGuideObj != null)
        {
            m_FightGuideObj.SetActive(false);
        }

        // Unlike the other panels this one has no null check, so Init needs mBuySuccess assigned.
        mBuySuccess.SetActive(false);
    }

    private void OnEnable()
    {
        // Whichever UIBattle was enabled last becomes Instance.
        Instance = this;

		
		//监听新增的充值活动
		DelegateEventHandle.OnRechargeActivityResult += OnRActivityUpdate;

        //监听新增的充值活动-普通版
        DelegateEventHandle.OnNewActGainNormal += OnNewActNormalNotify;
    }

    private void OnDisable()
    {
        Instance = null;
		
		//监听新增的充值活动
		DelegateEventHandle.OnRechargeActivityResult -= OnRActivityUpdate;

        DelegateEventHandle.OnNewActGainNormal -= OnNewActNormalNotify;
    }

    /// <summary>
    /// 普通版充值活动完成
    /// </summary>
    private void OnNewActNormalNotify()
    {
        // Shows the purchase-success prompt: replays its Animation from the start if it has one,
        // then ensures it has an ObjActiver, adding one if missing, with a 2 second alive time and
        // a reset.
        if (mBuySuccess != null)
        {
            this.mBuySuccess.SetActive(true);
            Animation anim = this.mBuySuccess.GetComponent<Animation>();
            if (anim != null)
            {
                this.mBuySuccess.GetComponent<Animation>().Rewind();
                this.mBuySuccess.GetComponent<Animation>().Play();
            }
            ObjActiver op = this.mBuySuccess.GetComponent<ObjActiver>();
            if (op == null)
            {
                op = this.mBuySuccess.AddComponent<ObjActiver>();
            }
            op.mAliveTime = 2.0f;
            op.Reset();

        }
    }

	/// <summary>
	/// 充值活动完成，发放奖励
	/// </summary>
	private void OnRActivityUpdate(RActivityType type, bool success)
	{
		// A failed activity result shows nothing; a successful one shows the same prompt as
		// OnNewActNormalNotify.
		if(! success)
		{
			return;
		}

		if (mBuySuccess != null)
        {
            this.mBuySuccess.SetActive(true);
            Animation anim = this.mBuySuccess.GetComponent<Animation>();
            if (anim != null)
            {
                this.mBuySuccess.GetComponent<Animation>().Rewind();
                this.mBuySuccess.GetComponent<Animation>().Play();
            }
            ObjActiver op = this.mBuySuccess.GetComponent<ObjActiver>();
            if (op == null)
            {
                op = this.mBuySuccess.AddComponent<ObjActiver>();
            }
            op.mAliveTime = 2.0f;
            op.Reset();

        }
    }

    public void BattleStart()
    {
        // mCountDown is used here without a null check, unlike in Init and ShowCountDown.
        mCountDown.gameObject.SetActive(true);

		// The fight guide overlay appears only while the guide is running, incomplete, and the
		// first-fight guide step is not yet done; the guide manager is then told the
		// "FightTipForGuide" UI is active.
		if(PlayerSelf.Instance.mGuideStart && !PlayerSelf.Instance.m_GuideComplete && !GuideManagerNew.Instance.GetFirstFightGuideComplete())
		{
			this.m_FightGuideObj.SetActive(true);

			GuideManagerNew.Instance.OnUIActive("FightTipForGuide");
		}
    }
	
    public void InitCountDown(int fitTime)
    {
        mCountDown.Init(fitTime);
    }

    public void OnMainRoleComplete()
    {
        // With no controlled partner no panel is touched, but the end-of-frame focus coroutine
        // below still starts.
        Partner p = RoleUtility.GetCurControlPartner();
        if(p!=null)
        {
            BattleScene scene = ToolUtility.GetBattleScene();

            if (mSkillPanelRight != null)
            {
                mSkillPanelRight.SetActive(true);    
                BattleUISkill script = mSkillPanelRight.GetComponent<BattleUISkill>();
                script.Init(p);
            }

            if (mBuffPanel != null)
            {
                // In a ShiWan scene the buff panel is hidden but is still initialized with the
                // partner.
                if (scene != null && scene.ShiWan)
                {
                    mBuffPanel.gameObject.SetActive(false);
                }
                else
                {
                    mBuffPanel.gameObject.SetActive(true);
                }
                mBuffPanel.Init(p);
            }

            if(mPartnerHead!=null)
            {
                mPartnerHead.gameObject.SetActive(true);    
                mPartnerHead.SetBaseInfo(p);
                // The head panel takes its range as maximum first, then minimum 0.
                mPartnerHead.SetHpRange(p.mRoleBattleAttr.HpMax, 0);
                mPartnerHead.SetHpValue(p.mRoleBattleAttr.Hp);
                mPartnerHead.SetEnergyRange(p.mRoleBattleAttr.EnergyMax, 0);
                mPartnerHead.SetEnergy(p.mRoleBattleAttr.Energy);
                mPartnerHead.DisplayBuff(p);
                mPartnerHead.ShowVipTip(PlayerSelf.Instance.Vip.IsVip);
            }

            if (scene != null && scene.ShiWan)
            {
                mPartnerExp.gameObject.SetActive(false);
            }
            else
            {
                mPartnerExp.gameObject.SetActive(false);
            }
            // mPartnerExp has no null check, so this method needs it assigned.
            mPartnerExp.SetInitData(p.mRoleBase.ExpMax, p.mRoleBase.Exp);

            if (mChoosenBar != null)
            {
                bool visible = true;
                if (scene != null && scene.ShiWan)
                {
                    visible = false;
                }
                else
                {
                    // Counts non-zero entries in mPForFightNew: {12, 0, 0} gives 1 and hides the
                    // bar, while {12, 7, 0} gives 2 and shows it.
                    int validPCount = 0;
                    foreach (var item in PlayerSelf.Instance.mPForFightNew)
                    {
                        if (item > 0)
                        {
                            validPCount++;
                        }
                    }
                    if (validPCount <= 1)
                    {
                        visible = false;
                    }
                }
                mChoosenBar.gameObject.SetActive(visible);
                // true marks this head as the controlled partner's; OnOtherPartnerComplete passes
                // false.
                mChoosenBar.DisplayChooseHead(p.EId, true);
            }
        }
		// The battle mode is told that the first focus is complete only after the current frame
		// ends, after the panel changes above.
		StartCoroutine(FightEnterCompleteDelay());
    }

	private IEnumerator FightEnterCompleteDelay()
	{
		yield return new WaitForEndOfFrame();
		BattleMode battle = ToolUtility.GetBattleMode();
		if(battle != null)
		{
			battle.FirstFucusCompleteInBattle();
		}
	}

    public void OnOtherPartnerComplete(Partner p)
    {
        if (mChoosenBar != null)
        {
            // Shows the bar regardless of the ShiWan and partner-count rules that
            // OnMainRoleComplete applies.
            mChoosenBar.gameObject.SetActive(true);
            mChoosenBar.DisplayChooseHead(p.EId, false);
        }
    }

    public void OnControlPartnerChanged()
    {
        // A control switch reruns the full main-role setup, including another end-of-frame focus
        // notification.
        OnMainRoleComplete();
    }

    public void OnCtrPartnerHpChange(Role target)
    {
        if (target!=null)
        {
            // mPartnerHead is dereferenced without a null check here, unlike in OnBuffChanged.
            mPartnerHead.SetHpRange(target.mRoleBattleAttr.HpMax, 0);
            mPartnerHead.SetHpValue(target.mRoleBattleAttr.Hp);
            if (mChoosenBar != null)
            {
                mChoosenBar.OnPartnerHpChange(target.EId);
            }
        }
    }

    public void OnCtrlPartnerEnergyChange(Role target)
    {
        if (target!=null)
        {
            mPartnerHead.SetEnergyRange(target.mRoleBattleAttr.EnergyMax, 0);
            mPartnerHead.SetEnergy(target.mRoleBattleAttr.Energy);
        }
    }

    public void OnCtrlPartnerExpChange(PartnerInfo pInfo)
    {
        if (pInfo != null)
        {
            // The range is reset from 0 to ExpMax on each change, so a new maximum after a
            // level-up is picked up before the value is set.
            mPartnerExp.SetRange(0, pInfo.ExpMax);
            mPartnerExp.SetValue(pInfo.Exp, true);
        }
    }
    /// 伙伴升级特效
	public void OnLevelUpEffect(PartnerInfo pInfo){
		if(mBattleUIEffect != null){
			mBattleUIEffect.LevelUpEffect(pInfo);
		}
	}
    public void OnBuffChanged(Role target)
    {
        if (mPartnerHead!=null)
        {
            mPartnerHead.DisplayBuff(target);
        }
    }

    public void OnCtrlPartnerLevelChange(Partner partner)
    {
        mPartnerHead.SetBaseInfo(partner);
        mPartnerHead.SetHpRange(partner.mRoleBattleAttr.HpMax, 0);
        mPartnerHead.SetHpValue(partner.mRoleBattleAttr.Hp);
        mPartnerExp.SetInitData(partner.mRoleBase.ExpMax, partner.mRoleBase.Exp);
    }

    public void OnBossBuildComplete(Role target)
    {
        if (mBossHp != null)
        {
            mBossHp.gameObject.SetActive(true);
            // The boss bar covers 0 to HpMax, split across the target's mHpLines lines.
            mBossHp.SetRangeAndLineCount( 0, target.mRoleBattleAttr.HpMax, target.mHpLines );
            mBossHp.SetBossHp(target.mRoleBattleAttr.Hp);
        }
    }

    public void OnBossDie()
    {
        if (mBossHp != null)
        {
            mBossHp.gameObject.SetActive(false);
        }
    }

    public void OnBossHpChange(Role target)
    {
        if (mBossHp != null)
        {
            mBossHp.SetBossHp(target.mRoleBattleAttr.Hp);
        }
    }

    public void SetNocdEffect(bool enable)
    {
        // mSkillPanelRight is dereferenced directly; only the missing BattleUISkill component is
        // tolerated.
        BattleUISkill script = mSkillPanelRight.GetComponent<BattleUISkill>();
        if (script != null)
        {
            script.SetNocdEffect(enable);
        }
    }

    public void RefreshUniqueSkill(int energyNum, Role target)
    {
        // With a target, energy is granted only after a flying effect reaches the skill button, in
        // DestroyDieEnergyEffect; without one, the skill is refreshed at once with false.
        BattleUISkill script = mSkillPanelRight.GetComponent<BattleUISkill>();
        if (target != null)
        {
            // UI上放死亡动效，动效播完刷新能量
            GameObject obj = GameObject.Instantiate(mDieEnergyEff);
            // 这样坐标系是正确的
            obj.transform.SetParent(script.mSkillBtns[(int)EnumUKeyMap.none].transform.parent);

            // 转换点一,本地坐标
            obj.transform.localPosition = new Vector3(-600, 0, 0);
            // 转换点二：世界坐标
            if (target.mRoleGO != null)
            {
                obj.transform.position = target.mRoleGO.transform.position;
            }
            //施放位置不在UI上，需要在UI上转换一次
            // 转换点三：本地坐标
            // 这个是UI上,最后位置
            obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, 0);

            // Tween settings use iTween's hashtable keys: a 2 second local-space path move with
            // exponential easing, calling back into this object when done.
            Hashtable args = new Hashtable();
            // The path runs from the effect's local position to the unique-skill button's local
            // position, both pushed 100 along z.
            List<Vector3> listVec = ToolUtility.getRandomPath(obj.transform.localPosition+new Vector3(0,0,100), 
                script.mSkillBtns[(int)EnumUKeyMap.none].transform.localPosition + new Vector3(0, 0, 100));

            Debug.Log("pathCount:" + listVec.Count);

            args.Add("path", listVec.ToArray());

            args.Add("time", 2f);
            args.Add("movetopath", false);
            args.Add("islocal", true);
            args.Add("easetype", iTween.EaseType.easeInOutExpo);
            // iTween calls the completion method by name on oncompletetarget, so
            // DestroyDieEnergyEffect must keep that name and a single object parameter.
            args.Add("oncomplete", "DestroyDieEnergyEffect");
            args.Add("oncompletetarget", this.gameObject);

            Hashtable completeParams = new Hashtable();
            // These keys are read back in DestroyDieEnergyEffect, which unboxes "power" as int, so
            // energyNum must stay an int.
            completeParams.Add("dieEff", obj);
            completeParams.Add("power", energyNum);
            args.Add("oncompleteparams", completeParams);

            iTween.MoveTo(obj, args);
        }
        else if (script != null)
        {
            script.RefreshUniqueSkill(energyNum, false);
        }
    }

    public void DestroyDieEnergyEffect(object parameter)
    {
		Debug.Log("能量开始增长");
        // Receives the oncompleteparams table built in RefreshUniqueSkill, destroys the effect
        // object, then refreshes the skill with true, unlike the immediate path's false.
        Hashtable para = parameter as Hashtable;
        object dieEff = para["dieEff"];
        int powerInt = (int)para["power"];
        GameObject.Destroy(dieEff as GameObject);
        BattleUISkill script = mSkillPanelRight.GetComponent<BattleUISkill>();
        if (script != null)
        {
            script.RefreshUniqueSkill(powerInt, true);
        }
    }

    public void ShowDamageNumber(string text, ActionType type, Vector3 pos, bool isPartner)
    {
        if (this.mHudScript!=null)
        {
            this.mHudScript.Display(text, type, pos, isPartner);
        }
    }

    public void ShowCountDown(float time)
    {
        if (mCountDown!=null)
        {
            mCountDown.Display(time);
        }
    }

    public void CombeChange(int count)
    {
        if (mCombe == null)
        {
            return;
        }

        // Both branches update the displayed count, so a count of 0 or less is still written
        // before the counter fades out.
        if (count>0)
        {
            mCombe.Display(count);
            mCombe.FadeIn(true);
        }
        else
        {
            mCombe.Display(count);
            mCombe.FadeOut(false);
        }
    }

    public void SetGoFlag(bool visible)
    {
        if (mGoFlag!=null)
        {
            mGoFlag.SetActive(visible);
        }
    }

    public void FightFailedDie()
    {
        if (mFightFailed!=null)
        {
            mFightFailed.gameObject.SetActive(true);
            mFightFailed.Display();

            AudioManager.Instance.PlayEffectAudio("fail", 1.0f);
        }
    }

    public void FightFailedNotime()
    {
        if (mFailedWithoutTime != null)
        {
            mFailedWithoutTime.gameObject.SetActive(true);
        }
    }

    public void FightVictorySWMode(float delayTime)
    {
        // The option block is active only during the wait and is turned off before any offer
        // window or the pause menu opens.
        if (mOptionBlock != null)
        {
            mOptionBlock.SetActive(true);
        }
        StartCoroutine(VictorySWModeDelay(delayTime));
    }

    private IEnumerator VictorySWModeDelay(float time)
    {
        yield return new WaitForSeconds(time);

        if (mOptionBlock != null)
        {
            mOptionBlock.SetActive(false);
        }

        // An offer window opens only when popups are allowed and the trial hero matches one of the
        // two ids; its close callback is ShowNextStep, otherwise ShowNextStep runs at once with
        // null.
        bool noOfferOpened = true;
        if (NewActivityAbout.GetNewActPopAllowed())
        {
            if (PlayerSelf.Instance.ShiWanEId == Global.BianNId)
            {
                noOfferOpened = false;
                FunctionUtility.OpenUIBianNv1(new UIWindowManager.Callback(ShowNextStep), null);
            }
            else if (PlayerSelf.Instance.ShiWanEId == Global.ZhaoXId)
            {
                noOfferOpened = false;
                FunctionUtility.OpenUIZhaoXin1(new UIWindowManager.Callback(ShowNextStep), null);
            }
        }

        if (noOfferOpened)
        {
            ShowNextStep(null);
        }
    }

    /// <summary>
    /// A "BuySuccess" marker from the offer window restores the time scale to 1, resumes the BGM
    /// and loads the lobby; any other result opens the pause menu without its continue button.
    /// </summary>
    private void ShowNextStep(UIWindowManager.CallbackData data)
    {
        // 是否为购买成功后返回标识
        if (data != null && !string.IsNullOrEmpty(data.mDiyStr) && data.mDiyStr.Equals("BuySuccess"))
        {
            Global.TimeScale = 1f;
            Time.timeScale = Global.TimeScale;
            AudioManager.Instance.ResumeBGM();
            ToolUtility.ChangeScene( -1, Global.LobbyScene, "Loading");

            return;
        }

        mPauseMenu.gameObject.SetActive(true);
        mPauseMenu.HideContinueBtn();
    }

    /// <summary>
    /// /当前战斗胜利
    /// </summary>
    /// <param name="stat">账本</param>
    /// <param name="delayTime"></param>
    public void FightVictory(BattleStatistic stat, float delayTime)
    {
        // The two coroutines run independently: with delayTime 1 the star effect appears at 1.8
        // seconds and the drama and dialog chain starts at 4 seconds.
        StartCoroutine(showFightVictory(stat, delayTime));
        StartCoroutine(DramaDeal(delayTime + 3.0f));

    }

    private IEnumerator showFightVictory(BattleStatistic stat, float delayTime)
    {
        int starNum = 0;

        // Stars are shown only for Normal fubens; every other type shows 0 stars.
        int id = ToolUtility.GetBattleScene().mSceneId; 
        DataFuben fbData = DataCache.GetFubenById(id);
        if(fbData.fbType == (int)FBType.Normal)
        {
            starNum = stat.Stars;
        }
        else
        {
            starNum = 0;
        }
        Debug.Log("准备展示胜利界面，等待两秒");
        yield return new WaitForSeconds(1.8f);
        Debug.Log("准备展示胜利界面，开始");

        if (mOptionBlock != null)
        {
            mOptionBlock.SetActive(true);
        }

        if (mVictoryEffect != null)
        {
            mVictoryEffect.SetActive(true);  

            ObjActiver script = mVictoryEffect.GetComponent<ObjActiver>();


            Animator ani = mVictoryEffect.GetComponent<Animator>();
            // Unscaled time lets the victory animation play even when Time.timeScale is 0.
            ani.updateMode = AnimatorUpdateMode.UnscaledTime;  


            UIWinStar winStar = mVictoryEffect.GetComponent<UIWinStar>();

            winStar.setStarNum(starNum);
        }

        AudioManager.Instance.PlayEffectAudio("success", 1.0f); // You Win
    }

    #region 播放战斗结束后的对话
    private IEnumerator DramaDeal(float time)
    {
        yield return new WaitForSeconds(time);

        bool dramaFlag = false;
        BattleMode bm = ToolUtility.GetBattleMode();

        if (bm != null)
        {
            DataFuben fb = DataCache.GetFubenById(bm.mSceneId);

            // The end drama plays only if the player has not yet seen it and its data exists; it
            // is recorded right away, and ShowDialogues runs as its callback or directly
            // otherwise.
            if (fb != null && PlayerSelf.Instance.CheckDramaValid(fb.endDrama))
            {
                List<DataDrama> dramaData = DataCache.GetDramaDataById(fb.endDrama);

                if (dramaData != null)
                {
                    FunctionUtility.ShowDrama(new UIWindowManager.Callback(ShowDialogues), dramaData);
                    PlayerSelf.Instance.RecordDrama(fb.endDrama);
                    dramaFlag = true;
                }
            }
        }

        if (!dramaFlag)
        {
            ShowDialogues(null);
        }
    }
    #endregion


    #region 充值活动

    private void ShowDialogues(UIWindowManager.CallbackData data)
    {
        // The first matching activity wins (buff, then equip); either activity window returns
        // through RActivityCallback to the victory dialog.
        if (JiFeiDianAbout.ShowBuffActivity())
        {
            ShowRActivityBuffInBattle();
        }
        else if (JiFeiDianAbout.ShowEquipActivity())
        {
            ShowRActivityEquipInBattle();
        }
        else
        {
            ShowVictoryDlg();
        }
    }

    private void ShowRActivityBuffInBattle()
    {
        FunctionUtility.OpenUIActivity(new UIWindowManager.Callback(RActivityCallback), RActivityType.BuffGift);
    }

    private void ShowRActivityEquipInBattle()
    {
        FunctionUtility.OpenUIActivity(new UIWindowManager.Callback(RActivityCallback), RActivityType.EquipGift);
    }

    private void ShowRActivityJueXInBattle()
    {
        FunctionUtility.OpenUIActivity(new UIWindowManager.Callback(RActivityCallback), RActivityType.JSJueXing);
    }

    private void RActivityCallback(UIWindowManager.CallbackData data)
    {
        ShowVictoryDlg();
    }

    private void ShowVictoryDlg()
    {
        // The victory dialog opens only when a battle mode exists.
        BattleMode bm = ToolUtility.GetBattleMode();
        if (bm != null)
        {
            DataFuben fb = DataCache.GetFubenById(bm.mSceneId);
            if (mVictoryDlgNew != null)
            {
                mVictoryDlgNew.gameObject.SetActive(true);
                mVictoryDlgNew.Display();
            }
            
        }
    }

    #endregion

    public void StartDangerousTip(bool enable)
    {
        mDangerTip.StartDangerousTip(enable);
    }

    public void BaPingSkillPanel(bool isShow){
        mBaPingTouch.SetActive(isShow);
    }

    public void Pause()
    {
        // Global.TimeScale is mirrored into Time.timeScale; ShowNextStep restores both to 1 before
        // leaving to the lobby.
        Global.TimeScale = 0;
        Time.timeScale = Global.TimeScale;
        if(Global.BGMSwitch)
        {
            // The BGM is paused only when the BGM switch is on.
            AudioManager.Instance.PauseBGM();
        }
        mPauseMenu.gameObject.SetActive(true);
    }

    public void PauseDelay(float time)
    {
        StartCoroutine(ShowPause(time));
    }

    private IEnumerator ShowPause(float delayTime)
    {
        // WaitForSeconds runs on scaled time, so this delay does not finish while the time scale
        // is already 0.
        yield return new WaitForSeconds(delayTime);
        this.Pause();
    }

    public void OnPauseClick(GameObject go)
    {
        this.Pause();
    }
}
