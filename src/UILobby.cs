/*
 * Runs the lobby window. When the scene completes, it initialises the child panels and then shows
 * at most one pending popup per pass. A new pass starts whenever a normal window, or BianNv2 or
 * ZhaoXin2, closes, so popups appear one after another. Popups come first from a queue built once
 * per login reset, then from post-battle state, then from JiFeiDianAbout activity checks. While
 * enabled, it listens to resource, backpack, VIP, recharge and activity events to refresh panels
 * and replay a purchase banner.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class UILobby : UIWindow, RActivityHandleNotify.Listener, BackPackUpdateNotify.Listener
{
	/// <summary>
	/// Set in InitWindowOnAwake and cleared in OnSceneExit, so it is null outside the lobby scene.
	/// </summary>
	public static UILobby Instance { get; private set; }

	public FunctionTop mFunctionTop;
	public FunctionTopLeft m_FunctionTopLeft;
	public FunctionBottom mFunctionBottom;
    public FubenEnter mFbEnter;
	public ResShow mResShow;

    public UIGainFly mUIGainFly;

	public GameObject mBuySuccess;

	public GameObject mKeFuBtn;

	/// <summary>
	/// Copy of PlayerSelf.Instance.LoginReset taken in InitAutoPop. It gates the AutoPopList queue
	/// in EnterLobbyDelayHandler.
	/// </summary>
	private bool loginReset = false;
	/// <summary>
	/// Pending popup kinds stored as AutoPopEnum values. EnterLobbyDelayHandler takes one from the
	/// front on each call.
	/// </summary>
	private List<int> AutoPopList = new List<int>();
	public GameObject mSetting;

	/// <summary>
	/// Copy of PlayerSelf.Instance.LastFailed. It is cleared when used, so the failure popup is
	/// tried only once.
	/// </summary>
	private bool FailedLast = false;

	public override void InitWindowOnAwake()
	{
		Debug.Log("Lobby InitWindowOnAwake");
		Instance = this;
		windowId = WindowID.WindowID_Lobby;
		windowType = WindowType.Fixed;
		// The purchase banner starts hidden, and the purchase handlers below switch it on.
		mBuySuccess.SetActive(false);

		EventTriggerListener.Get(mKeFuBtn.gameObject).onClick = OnKeFuClick;
		EventTriggerListener.Get(mSetting.gameObject).onClick = OnSettingClick;
	}

	void OnKeFuClick(GameObject go)
	{
		AudioManager.Instance.PlayEffectAudio("click", 1f);
		FunctionUtility.OpenUIKeFu();
	}

	void OnSettingClick(GameObject go)
	{
		AudioManager.Instance.PlayEffectAudio("click", 1f);
		FunctionUtility.OpenUISetting();
	}

	/// <summary>
	/// Every subscription here is undone in OnDisable. A subscription added without its removal
	/// would leave a handler attached to a disabled or destroyed lobby.
	/// </summary>
	void OnEnable()
	{
        BackPackUpdateNotify.Instance.AddListener(this);
		RActivityHandleNotify.Instance.AddListener(this);
		DelegateEventHandle.On7DayMarkUpdate += On7DayMarkupdate;
		UIWindowManager.Instance.OnWindowClose += OnWinCloseHandle;
		DelegateEventHandle.OnXianshiUpdate += OnXianshiHandle;
		DelegateEventHandle.OnRechargeActivityResult += OnRActivityUpdate;
		DelegateEventHandle.OnVipBuyResult += OnVipBuyResult;
		DelegateEventHandle.OnVipGiftDailyGain += OnVipDailyGain;

		DelegateEventHandle.OnNewActGainNormal += OnNewActNormalNotify;
		DelegateEventHandle.OnResUpdate += OnResUpdate;
		DelegateEventHandle.OnBackpackUpdate += OnBackPackUpdate;
		DelegateEventHandle.OnAchievementUpdate += OnAchievementUpdate;
        // Both recharge success and reward gain re-run the top-left entry checks, so that entry's
        // visibility and flash track FirstRechargeRewardGainCount and RechargeSuccCount.
        DelegateEventHandle.OnRechargeSuccUpdate += OnFirstRechargeUpdate;
        DelegateEventHandle.OnRechargeAwardGain += OnFirstRechargeUpdate;
    }

	void OnDisable()
	{
		DelegateEventHandle.On7DayMarkUpdate -= On7DayMarkupdate;
		RActivityHandleNotify.Instance.RemoveListener(this);
        BackPackUpdateNotify.Instance.RemoveListener(this);
		UIWindowManager.Instance.OnWindowClose -= OnWinCloseHandle;
		DelegateEventHandle.OnXianshiUpdate -= OnXianshiHandle;
		DelegateEventHandle.OnRechargeActivityResult -= OnRActivityUpdate;
		DelegateEventHandle.OnVipBuyResult -= OnVipBuyResult;
		DelegateEventHandle.OnVipGiftDailyGain -= OnVipDailyGain;
		DelegateEventHandle.OnNewActGainNormal -= OnNewActNormalNotify;

		DelegateEventHandle.OnResUpdate -= OnResUpdate;
		DelegateEventHandle.OnBackpackUpdate -= OnBackPackUpdate;
		DelegateEventHandle.OnAchievementUpdate -= OnAchievementUpdate;
        DelegateEventHandle.OnRechargeSuccUpdate -= OnFirstRechargeUpdate;
        DelegateEventHandle.OnRechargeAwardGain -= OnFirstRechargeUpdate;

    }

	public void OnSceneComplete()
	{
		Debug.Log("Lobby OnSceneComplete");
		// SDK login starts only under these platform flags, and only when the player is not yet
		// logged in.
		if (Global.isAnZhi
			|| Global.isGuoPan)
			{
			if (!Global.isLogin)
			{
				ObvaVikSDK.Instance.login();
			}
		}

		mFunctionTop.Init();
		m_FunctionTopLeft.Init();
		mFunctionBottom.Init();
		mFbEnter.Init();
		mResShow.Init();
		mUIGainFly.Init();
		mKeFuBtn.SetActive(false);
		// InitAutoPop must run before EnterLobbyDelayHandler, which reads loginReset, AutoPopList
		// and FailedLast.
		InitAutoPop();
		// Invoke defers the popup pass instead of running it inline, so it happens after this
		// method and the panel Init calls have returned.
		Invoke("EnterLobbyDelayHandler", 0.0001f);
	}

	private void InitAutoPop()
	{
		// The flag is copied and then cleared on PlayerSelf. The queue is therefore built only on
		// the first lobby entry after a reset, and later entries see an empty queue.
		loginReset = PlayerSelf.Instance.LoginReset;
		PlayerSelf.Instance.LoginReset = false;
		AutoPopList.Clear();
		// Example: TodayHasGain true, ShowBuyDlg true, mNewActivityBNvBuy2 true,
		// mNewActivityZhaoXBuy2 false and not VIP gives [Notice, ZhaoXin, Vip]. Notice is always
		// first, and EnterLobbyDelayHandler relies on that to show it before the guide switch.
		if (loginReset)
		{
			AutoPopList.Add((int)AutoPopEnum.Notice);
			if (!PlayerSelf.Instance.TodayHasGain)
			{
				AutoPopList.Add((int)AutoPopEnum.Mark);
			}
			else
			{
				if (Global.ShowBuyDlg)
				{
					if (!PlayerSelf.Instance.mNewActivityBNvBuy2)
					{
						AutoPopList.Add((int)AutoPopEnum.BianNv);
					}
					else if (!PlayerSelf.Instance.mNewActivityZhaoXBuy2)
					{
						AutoPopList.Add((int)AutoPopEnum.ZhaoXin);
					}
				}
			}
			// Whenever ShowBuyDlg is true, either Vip or ChaoZhi is queued. It is Vip unless the
			// player is already VIP and has gained today.
			if (Global.ShowBuyDlg)
			{
				if (!PlayerSelf.Instance.Vip.IsVip || !PlayerSelf.Instance.Vip.GainToday)
				{
					AutoPopList.Add((int)AutoPopEnum.Vip);
				}
				else
				{
					AutoPopList.Add((int)AutoPopEnum.ChaoZhi);
				}
			}
		}

		FailedLast = PlayerSelf.Instance.LastFailed;
		PlayerSelf.Instance.LastFailed = false;
	}

	/// <summary>
	/// Shows at most one window per call and then returns. OnWinCloseHandle calls it again on each
	/// normal window close, so the steps below act as a priority list worked through one popup at a
	/// time.
	/// </summary>
	private void EnterLobbyDelayHandler()
	{
		// Pending delayed items take precedence over everything else, including the queued notice.
		if (LobbyDelayHandle.Instance.Count() > 0)
		{
			FunctionUtility.OpenLobbyDelayHandle();
			return;
		}

		if (loginReset)
		{
			if (AutoPopList.Count > 0)
			{
				if (AutoPopList[0] == (int)AutoPopEnum.Notice)
				{
					AutoPopList.RemoveAt(0);
					FunctionUtility.OpenNotice(0);//最优先显示
					return;
				}
			}
		}

		// Until the guide switch has been chosen, nothing later in this method runs.
		if (!PlayerSelf.Instance.GuideSwitchChoosed)
		{
			FunctionUtility.OpenGuideSwitch();
			return;
		}
        // The guide manager is notified only when no other UI is open.
        if (UIWindowManager.Instance.CheckNoUIIsOpen())
        {
            GuideManagerNew.Instance.OnUIActive(name);
        }

        // While the guide window is open, the queue, the failure popup and the ShiWan return are
        // all skipped and wait for a later call.
        if (!UIWindowManager.Instance.CheckUIIsOpen(WindowID.WindowID_GuideNew))
        {
            if (loginReset)
            {
                if (AutoPopList.Count > 0)
                {
                    AutoPopEnum apType = (AutoPopEnum)AutoPopList[0];
                    AutoPopList.RemoveAt(0);
                    switch (apType)
                    {
                        case AutoPopEnum.Mark:
                            FunctionUtility.OpenUI7DayMark();
                            break;
                        case AutoPopEnum.Vip:
                            FunctionUtility.OpenUIVip();
                            break;
                        case AutoPopEnum.BianNv:
                            FunctionUtility.OpenUIBianNv1();
                            break;
                        case AutoPopEnum.ZhaoXin:
                            FunctionUtility.OpenUIZhaoXin1();
                            break;
                        case AutoPopEnum.ChaoZhi:
                            FunctionUtility.OpenUIChaoZhi();
                            break;
                        case AutoPopEnum.Notice:
                            FunctionUtility.OpenNotice(0);
                            break;
                    }
                    return;
                }
            }

            // FailedLast is cleared before trying, so a failed fight gets at most one attempt.
            // This holds even when TryShowFailedStrong opens nothing and the flow continues.
            if (FailedLast)
            {
                FailedLast = false;
                if (TryShowFailedStrong())
                {
                    return;
                }
            }


            if (GameSystem.Instance.mClient.LastInShiWanMode)
            {
                // Cleared first so the return is handled only once. The method returns after this
                // block even when no window opens, for example when coming from BianNv1 after
                // mNewActivityBNvBuy2 is already true.
                GameSystem.Instance.mClient.LastInShiWanMode = false;
                if (GameSystem.Instance.mClient.LastShiWanFrom == ShiWanFromType.JiuGuan)
                {
                    FunctionUtility.OpenUIJiuGuan();
                }
                else if (GameSystem.Instance.mClient.LastShiWanFrom == ShiWanFromType.FbSelect)
                {
                    FunctionUtility.OpenUIFubenSelect();
                }
                else if (GameSystem.Instance.mClient.LastShiWanFrom == ShiWanFromType.Role)
                {
                    var enterData = new UIRole.RoleEnterData();
                    enterData.eid = GameSystem.Instance.mClient.LastShiWanHeroId;
                    FunctionUtility.OpenUIRole(FunctionType.Role, enterData);
                }
                else if (GameSystem.Instance.mClient.LastShiWanFrom == ShiWanFromType.BianNv1)
                {
                    if (!PlayerSelf.Instance.mNewActivityBNvBuy2)
                    {
                        FunctionUtility.OpenUIBianNv1();
                    }
                }
                else if (GameSystem.Instance.mClient.LastShiWanFrom == ShiWanFromType.BianNv2)
                {
                    if (!PlayerSelf.Instance.mNewActivityBNvBuy2)
                    {
                        FunctionUtility.OpenUIBianNv2();
                    }
                }
                else if (GameSystem.Instance.mClient.LastShiWanFrom == ShiWanFromType.ZhaoXin1)
                {
                    if (!PlayerSelf.Instance.mNewActivityZhaoXBuy2)
                    {
                        FunctionUtility.OpenUIZhaoXin1();
                    }
                }
                else if (GameSystem.Instance.mClient.LastShiWanFrom == ShiWanFromType.ZhaoXin2)
                {
                    if (!PlayerSelf.Instance.mNewActivityZhaoXBuy2)
                    {
                        FunctionUtility.OpenUIZhaoXin2();
                    }
                }

                return;
            }
        }

		if (TryShowRechargeActivityAuto())
		{
			return;
		}
		// Activities are tried in the order buff, equip, JueXing, and the first that reports true
		// is opened. Every path that reaches this check calls InitEnterBattle, whether or not a
		// window opens.
		if (JiFeiDianAbout.LastFailed)
		{
			if (JiFeiDianAbout.ShowBuffActivity())
			{
				FunctionUtility.OpenUIActivity(null, RActivityType.BuffGift);
				JiFeiDianAbout.InitEnterBattle();
				return;
			}
			else if (JiFeiDianAbout.ShowEquipActivity())
			{
				FunctionUtility.OpenUIActivity(null, RActivityType.EquipGift);
				JiFeiDianAbout.InitEnterBattle();
				return;
			}
			else if (JiFeiDianAbout.ShowJueXingActivity())
			{
				FunctionUtility.OpenUIActivity(null, RActivityType.JSJueXing);
				JiFeiDianAbout.InitEnterBattle();
				return;
			}
		}

		JiFeiDianAbout.InitEnterBattle();
	}

	private void OnWinCloseHandle(WindowType type, WindowID id)
	{
		// Closing any Normal window, or BianNv2 or ZhaoXin2 whatever their type, advances the
		// popup sequence with one more EnterLobbyDelayHandler call.
		if ((type == WindowType.Normal) || (id == WindowID.WindowID_BianNv2) || (id == WindowID.WindowID_ZhaoXin2))
		{
			EnterLobbyDelayHandler();
		}

        // Closing Role, Bag or Accomplishment shows WorldTips, independently of the popup step
        // above.
        if (id == WindowID.WindowID_Role
            || id == WindowID.WindowID_Bag
            || id == WindowID.WindowID_Accomplishment)
        {
            WorldTips.Instance.Show();
        }
	}

	private bool TryShowFailedStrong()
	{
		bool succ = false;
		// JSEquip is offered when Global.JSId fought last, mNewActivityJSEBuy is false and the
		// purple-equipment check returns anything but 2. Otherwise ChaoZhi is offered if
		// Global.ShenPanId did not fight; this includes the case where JSId fought but the other
		// conditions failed. Returns whether a window was opened.
		bool jsInLast = PlayerSelf.Instance.CheckHeroInLastFight(Global.JSId);
		if (jsInLast && !PlayerSelf.Instance.mNewActivityJSEBuy
			&& PlayerSelf.Instance.CheckPartnerTargetEquipsFull(Global.JSId, ItemQuality.Purple) != 2)
		{
			FunctionUtility.OpenUIJSEquip();
			succ = true;
		}
		else
		{
			bool spInLast = PlayerSelf.Instance.CheckHeroInLastFight(Global.ShenPanId);
			if (!spInLast)
			{
				FunctionUtility.OpenUIChaoZhi();
				succ = true;
			}
		}
		return succ;
	}

	private bool TryShowRechargeActivityAuto()
	{
		return false;
	}

	public bool CheckToukuiCanStrengthen()
	{
		// Requires a non-null first partner with a Toukui item. Returns true while that item's
		// Level is below its LevelMax.
		PartnerInfo portagonist = PlayerSelf.Instance.GetFirstPartner();
		Equipment headEquip = portagonist.GetEquipByType(EPartType.Toukui);
		if (headEquip.Level < headEquip.LevelMax)
		{
			return true;
		}
		return false;
	}

    public void OnPropsGainNotify(List<Item> itemList, int gold, int diamond)
    {
        // Items, gold and diamonds gained go straight to the gain dialog.
        FunctionUtility.ShowGainDlg(itemList, gold, diamond, true);
    }

    public void OnBackPackUpdate()
    {
        mFunctionBottom.UpdateTip();
    }

    public void OnPropsUsed(int eid)
    {

    }

	/// <summary>
	/// A resource change can affect both the bottom-panel tips and the roulette check on the top
	/// panel.
	/// </summary>
	public void OnResUpdate()
	{
		mFunctionBottom.UpdateTip();
		mFunctionTop.CheckRouleete();
	}

	public void OnAchievementUpdate()
	{
		mFunctionBottom.UpdateAchievementTip();
	}

	public void On7DayMarkupdate()
	{
		if (mFunctionTop != null)
		{
			mFunctionTop.Check7DMarkFlash();
		}
	}

	private void OnNewActNormalNotify()
	{
		// Re-running FunctionTopLeft.Init hides entries whose purchase flags just became true, and
		// re-lays out the row before the banner plays.
		if (m_FunctionTopLeft != null)
		{
			m_FunctionTopLeft.Init();
		}
		if (mBuySuccess != null)
		{
			mBuySuccess.SetActive(true);
			Animation anim = mBuySuccess.GetComponent<Animation>();
			if (anim != null)
			{
				// Rewind before Play restarts the animation from the beginning, even if an earlier
				// banner is still playing.
				anim.Rewind();
				anim.Play();
			}
			// The ObjActiver is added on first use and reused afterwards. Each notification sets
			// its mAliveTime to 2.0 and calls Reset on it.
			ObjActiver objAct = mBuySuccess.GetComponent<ObjActiver>();
			if (objAct == null)
			{
				objAct = mBuySuccess.AddComponent<ObjActiver>();
			}
			objAct.mAliveTime = 2.0f;
			objAct.Reset();
		}
	}

	private void OnXianshiHandle(bool success)
	{
		// The visibility check runs on failure too. Only a successful purchase closes the Xianshi
		// window and plays the banner.
		if (mFunctionTop != null)
		{
			mFunctionTop.CheckXianshiVisible();
		}
		if (!success)
		{
			return;
		}
		UIWindowManager.Instance.HideUIWindow(WindowID.WindowID_Xianshi);
		if (mBuySuccess != null)
		{
			mBuySuccess.SetActive(true);
			Animation anim = mBuySuccess.GetComponent<Animation>();
			if (anim != null)
			{
				anim.Rewind();
				anim.Play();
			}
			ObjActiver objAct = mBuySuccess.GetComponent<ObjActiver>();
			if (objAct == null)
			{
				objAct = mBuySuccess.AddComponent<ObjActiver>();
			}
			objAct.mAliveTime = 2.0f;
			objAct.Reset();
		}
	}

	public void OnVipDailyGain(bool success)
	{
		if (mFunctionTop != null)
		{
			mFunctionTop.CheckVipFlash();
		}
	}

	public void OnVipBuyResult(bool success)
	{
		// The VIP flash is rechecked on any result, but the banner plays only on success.
		// OnRActivityUpdate follows the same pattern with the activity check.
		if (mFunctionTop != null)
		{
			mFunctionTop.CheckVipFlash();
		}
		if (!success)
		{
			return;
		}
		if (mBuySuccess != null)
		{
			mBuySuccess.SetActive(true);
			Animation anim = mBuySuccess.GetComponent<Animation>();
			if (anim != null)
			{
				anim.Rewind();
				anim.Play();
			}
			ObjActiver objAct = mBuySuccess.GetComponent<ObjActiver>();
			if (objAct == null)
			{
				objAct = mBuySuccess.AddComponent<ObjActiver>();
			}
			objAct.mAliveTime = 2.0f;
			objAct.Reset();
		}
	}

	public void OnRActivityUpdate(RActivityType type, bool success)
	{
		if (mFunctionTop != null)
		{
			mFunctionTop.CheckActivityVisible();
		}
		if (!success)
		{
			return;
		}
		if (mBuySuccess != null)
		{
			mBuySuccess.SetActive(true);
			Animation anim = mBuySuccess.GetComponent<Animation>();
			if (anim != null)
			{
				anim.Rewind();
				anim.Play();
			}
			ObjActiver objAct = mBuySuccess.GetComponent<ObjActiver>();
			if (objAct == null)
			{
				objAct = mBuySuccess.AddComponent<ObjActiver>();
			}
			objAct.mAliveTime = 2.0f;
			objAct.Reset();
		}
	}
    
    public bool CheckRoleNeedEventTip()
    {
        bool need = false;
		// Material items are pooled into one experience total by summing Exp times Number. For
		// example, items of 100 x3 and 50 x2 give 400.
		List<Item> cailiaoList = PlayerSelf.Instance.mBackPack.GetAllPropsByType(ItemBigType.Cailiao);
        int totalExp = 0;
        foreach(Item item in cailiaoList)
        {
            totalExp += item.Exp * item.Number;
        }
        List<PartnerInfo> partners = PlayerSelf.Instance.GetPartners();
        foreach (PartnerInfo partner in partners)
        {
            int needEx = partner.GetExpNeedToNext();
			// Returns true once any partner has a positive exp gap that the pool covers. A gap of
			// 350 against a pool of 400 qualifies, while a gap of 0 never does.
			if (needEx > 0 && needEx <= totalExp)
            {
                need = true;
                break;
            }
        }
        return need;
    }

	public bool CheckStrengthNeedEventTip()
	{
		bool need = false;
		// Materials here come from ToolUtility.GetAllPropsByType with a second argument of 1, not
		// from mBackPack as in CheckRoleNeedEventTip.
		List<Item> cailiaoList = ToolUtility.GetAllPropsByType(ItemBigType.Cailiao, 1);
		int totalExp = 0;
		foreach (Item item in cailiaoList)
		{
			totalExp += item.Exp * item.Number;
		}
		List<PartnerInfo> partners = PlayerSelf.Instance.GetPartners();
		foreach (PartnerInfo partner in partners)
		{
			foreach (Equipment equip in partner.Equipments)
			{
				bool expNeedEnough = false;
				bool goldNeedEnough = false;
				// Equipment at or above Global.HeroMaxLevel is skipped.
				if (equip.Level >= Global.HeroMaxLevel)
				{
					continue;
				}
				// Example: ExpNeed 500 and ExpCur 200 leave 300. With a pool of 400 the exp test
				// passes, and the gold test compares GetGoldNeedByExp(300) with
				// PlayerSelf.Instance.Gold.
				int expNeedInCur = equip.ExpNeed - equip.ExpCur;
				if (expNeedInCur > 0 && expNeedInCur <= totalExp)
				{
					expNeedEnough = true;
				}
				int goldValue = GameCalculate.Instance.GetGoldNeedByExp(expNeedInCur);
				if (goldValue <= PlayerSelf.Instance.Gold)
				{
					goldNeedEnough = true;
				}
			
				// need is overwritten for each item, but both loops break as soon as it is true.
				// The result is therefore true if any single piece passes both tests.
				need = expNeedEnough && goldNeedEnough;
				if (need)
				{
					break;
				}
			}
			if (need)
			{
				break;
			}
		}
		return need;
	}

	public bool CheckJinjieNeedEventTip()
	{
		bool need = false;
		List<PartnerInfo> partners = PlayerSelf.Instance.GetPartners();
		foreach (PartnerInfo partner in partners)
		{
			foreach (Equipment equip in partner.Equipments)
			{
				bool cailiaoNeedEnough = false;
				bool goldNeedEnough = false;
				int cailiaoId = equip.UpToCL;
				int cailiaoNum = equip.UpCLNum;
				int cailiaoCount = PlayerSelf.Instance.mBackPack.GetTotalNumById(cailiaoId);
				// Equipment with UpCLNum 0 never qualifies, even with enough gold. Otherwise the
				// backpack must hold at least UpCLNum of item UpToCL, and gold must reach UpGold.
				if (cailiaoCount >= cailiaoNum && cailiaoNum > 0)
				{
					cailiaoNeedEnough = true;
				}
				if (PlayerSelf.Instance.Gold >= equip.UpGold)
				{
					goldNeedEnough = true;
				}
				need = cailiaoNeedEnough && goldNeedEnough;
				if (need)
				{
					break;
				}
			}
			if (need)
			{
				break;
			}
		}
		return need;
	}

	public bool CheckSkillNeedEventTip()
	{
		bool need = false;
		List<PartnerInfo> partners = PlayerSelf.Instance.GetPartners();
		foreach (PartnerInfo partner in partners)
		{
			foreach (SkillChain skillChain in partner.SkillChains)
			{
				// A skill chain counts only while its level is below its partner's level, and only
				// if GetSkillChainUpCost gives a positive cost that the player's gold covers.
				if (skillChain.mLevel >= partner.Level)
				{
					continue;
				}
				int cost = GameCalculate.Instance.GetSkillChainUpCost(skillChain);
				if (cost <= 0)
				{
					continue;
				}
				if (cost <= PlayerSelf.Instance.Gold)
				{
					need = true;
					break;
				}
			}
			if (need)
			{
				break;
			}
		}
		return need;
	}

	public bool CheckMarkNeedEventTip()
	{
		return !PlayerSelf.Instance.TodayHasGain;
	}

	public bool CheckRouleeteNeedEventTip()
	{
		// Returns true when Diamond is at least Global.RolatePriceOnce.
		return PlayerSelf.Instance.Diamond >= Global.RolatePriceOnce;
	}

	public bool CheckAchievementEventTip()
	{
		bool need = false;
		List<AchievementData> adList = PlayerSelf.Instance.achievement;
		foreach (AchievementData ad in adList)
		{
			// Each achievement id must be present in DataCache.AchievementMap. An entry qualifies
			// when its curProcess has reached the table's conditions and its reward has not been
			// taken.
			DataAchievement da = DataCache.AchievementMap[ad.id];
			if (ad.curProcess >= da.conditions && !ad.isGetReward)
			{
				need = true;
				break;
			}
		}
		return need;
	}

	public void OnSceneExit()
	{
		Instance = null;
		// Clearing LobbyDelayHandle means delayed items still pending at exit are not shown on the
		// next lobby entry.
		LobbyDelayHandle.Instance.Clear();
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.H))
		{
			FunctionUtility.ShowHero(10001);
		}
	}

    private void OnFirstRechargeUpdate()
    {
        if (m_FunctionTopLeft != null)
        {
            m_FunctionTopLeft.Init();
        }
    }
}
