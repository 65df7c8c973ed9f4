/*
 * Drives the lobby's UI windows end to end under xUnit. Each test enters the lobby, opens a window
 * through FunctionUtility or the window manager, presses its buttons, and checks PlayerSelf's
 * gold, diamonds and flags against the DataCache rows that define the rewards. Time moves only
 * through TestGame.Frames and GameHost.RunUntil, which either step a set number of frames or step
 * until a condition holds within a frame budget. State lives in singletons such as PlayerSelf and
 * UIWindowManager, so several tests hide or close their windows before returning. Many tests click
 * a claim or buy button twice to show that the reward is granted only once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static TestGame;

public class WindowTests
{
    static UIWindowManager WM { get { return UIWindowManager.Instance; } }

    /// <summary>
    /// Looks up an open or cached window by id and casts it, so asking for the wrong type throws
    /// InvalidCastException instead of returning null.
    /// </summary>
    static T Win<T>(WindowID id) where T : UIWindow
    {
        return (T)WM.GetUIWindow(id);
    }

    // 跨天: DailyTimer 在下一帧按新的一天刷新签到和在线礼包
    static void NextDay()
    {
        PlayerSelf.Instance.NearestDay = 0;
        TestGame.Frames(1);
    }

    static void Lobby()
    {
        TestGame.Lobby();
    }

    /// <summary>
    /// A five-draw spin costs RolatePriceMulti and pays RolateRewardGold per draw plus each prize.
    /// The prizes are read back from the reward dialog's text.
    /// </summary>
    [Fact]
    public void LotteryDrawsPayDiamondsAndGrantTheWheelRewards()
    {
        Lobby();
        GameBrain.Instance.AddDiamonds(Global.RolatePriceMulti + Global.RolatePriceOnce);
        PlayerSelf p = PlayerSelf.Instance;
        int diamond = p.Diamond, gold = p.Gold, times = p.LottoryTimes;

        FunctionUtility.OpenUIRouleete();
        UILottery lottery = UILottery.Instance;
        lottery.BtnBuyMulty.onClick.Invoke();
        TestGame.Frames(60);

        // The dialog lists one prize per line. RemoveEmptyEntries drops the empty piece after the
        // trailing newline.
        string[] lines = lottery.uiLotteryRewardDlg.mRewardsText.text.Split('\n', System.StringSplitOptions.RemoveEmptyEntries);
        // Each line is matched to the roulette row whose "name xnum" text it equals. First throws
        // if no row matches, which fails the test.
        List<DataRoulette> won = lines.Select(l => DataCache.RouletteMap.Values.First(r => l == r.name + " x" + r.num)).ToList();
        Assert.Equal(5, won.Count);
        Assert.Equal(times + 5, p.LottoryTimes);
        // Diamond prizes are rouletteType 2. Example: 500 diamonds, a multi price of 450 and one
        // type-2 prize of 20 give 500 - 450 + 20 = 70.
        Assert.Equal(diamond - Global.RolatePriceMulti + won.Where(r => r.rouletteType == 2).Sum(r => r.num), p.Diamond);
        // Gold prizes are rouletteType 1 and come on top of the fixed gold per draw. Example: 1000
        // gold, RolateRewardGold 10 and one type-1 prize of 50 give 1000 + 50 + 50 = 1100.
        Assert.Equal(gold + 5 * Global.RolateRewardGold + won.Where(r => r.rouletteType == 1).Sum(r => r.num), p.Gold);

        lottery.uiLotteryRewardDlg.gameObject.SetActive(false);
        diamond = p.Diamond;
        // The single draw is expected to be free while the guide is running and its free draw has
        // not been used. Otherwise it costs RolatePriceOnce.
        int cost = p.m_GuideState == GuideState.Ing && !p.m_FreeLottory ? 0 : Global.RolatePriceOnce;
        Click(lottery.BtnBuyOnce);
        // A single draw shows its dialog only after the wheel animation, so the test waits up to
        // 900 frames for it.
        Assert.True(GameHost.RunUntil(() => lottery.uiLotteryRewardDlg.gameObject.activeSelf, 30 * 30));
        Assert.Equal(times + 6, p.LottoryTimes);
        // One prize means the text is exactly one "name xnum" line followed by a newline.
        DataRoulette one = DataCache.RouletteMap.Values.First(r => lottery.uiLotteryRewardDlg.mRewardsText.text == r.name + " x" + r.num + "\n");
        Assert.Equal(diamond - cost + (one.rouletteType == 2 ? one.num : 0), p.Diamond);
        // lastRouletteIndex is expected to be zero-based, one below the row's rouletteIndex.
        Assert.Equal(one.rouletteIndex - 1, p.lastRouletteIndex);
        TestGame.Frames(40);
        WM.HideUIWindow(WindowID.WindowID_Roulette);
    }

    /// <summary>
    /// Picks the first box whose required draw count is above the draws already spent on boxes.
    /// First throws if every box is used up.
    /// </summary>
    [Fact]
    public void LotteryBoxOpensOnceTheWeeksDrawsReachItsCount()
    {
        Lobby();
        PlayerSelf p = PlayerSelf.Instance;
        FunctionUtility.OpenUIRouleete();
        UILottery lottery = UILottery.Instance;
        int used = p.LottoryTimesUsed;
        UILotteryRewardBox box = lottery.uiLotteryRewardBoxes.First(b => DataCache.RouletteExBoxMap[b.mBoxId].times > used);
        DataRouletteExBox data = DataCache.RouletteExBoxMap[box.mBoxId];
        Click(box.mBoxBtn);
        // Before enough draws are made, the box dialog shows no get button.
        Assert.Equal(p.LottoryTimes >= data.times, lottery.uiLotteryBoxReward.mGetBtn.gameObject.activeSelf);
        // Diamonds are added before every five-draw buy so no purchase fails for lack of funds.
        // The loop stops once draws reach the box's count.
        while (p.LottoryTimes < data.times)
        {
            GameBrain.Instance.AddDiamonds(Global.RolatePriceMulti);
            lottery.BtnBuyMulty.onClick.Invoke();
        }
        Assert.True(box.mCanOpenObj.activeSelf);
        int gold = p.Gold;

        Click(box.mBoxBtn);
        Click(lottery.uiLotteryBoxReward.mGetBtn);
        Assert.Equal(gold + data.gainGold, p.Gold);
        // Opening a box sets the spent-draw counter to that box's count, not to the total number
        // of draws.
        Assert.Equal(data.times, p.LottoryTimesUsed);
        Assert.True(box.mOpenedObj.activeSelf);
        // Reopening a box that has already been claimed must not show the get button again.
        Click(box.mBoxBtn);
        Assert.False(lottery.uiLotteryBoxReward.mGetBtn.gameObject.activeSelf);
        TestGame.Frames(60);
        WM.HideUIWindow(WindowID.WindowID_Roulette);
    }

    [Fact]
    public void SevenDaysMarkClaimsTodaysGiftOnce()
    {
        Lobby();
        NextDay();
        PlayerSelf p = PlayerSelf.Instance;
        int day = p.SDayCurGain, gold = p.Gold, diamond = p.Diamond;
        // The second argument selects the first-week table until the first week is complete.
        DataSign sign = DataCache.Get7DayItemById(day, !p.IsFirstWeekComplete);

        FunctionUtility.OpenUI7DayMark();
        // SDayCurGain is one-based while mDayItems is zero-based, so day 3 is element 2.
        SDaysItem today = Win<UI7DaysMark>(WindowID.WindowID_7DaysMark).mDayItems[day - 1];
        Assert.True(today.mBtn.interactable && today.mBtn.gameObject.activeSelf);
        Click(today.mBtn);
        // A second click on today's item must not add gold or diamonds again.
        Click(today.mBtn);

        Assert.Equal(gold + sign.gainGold, p.Gold);
        Assert.Equal(diamond + sign.gainDiamond, p.Diamond);
        Assert.True(p.TodayHasGain);
        Assert.Equal(day, p.SDayGainCount);
        Assert.False(today.mBtn.interactable);
        Click(Win<UI7DaysMark>(WindowID.WindowID_7DaysMark).mClose);
        Assert.False(WM.CheckUIIsOpen(WindowID.WindowID_7DaysMark));
    }

    /// <summary>
    /// NextDay resets the gift chain, which the test then expects to start at step 1.
    /// </summary>
    [Fact]
    public void OnlineGiftIsClaimedOnceItsTimeIsUpAndMovesToTheNextStep()
    {
        Lobby();
        NextDay();
        PlayerSelf p = PlayerSelf.Instance;
        DatatimeGift first = DataCache.timeGiftMap[1];
        Assert.Equal(1, p.mNewActivityOnlineGiftStep);
        OnlineTimer.instance.Stop();
        UIOnlineSumTime.Instance.fresh();
        int gold = p.Gold;

        FunctionUtility.OpenUITimeGift();
        UITimeGiftDetail gift = Win<UITimeGiftDetail>(WindowID.WindowID_TimeGiftDetail);
        // With time still left, the gain button is hidden and clicking it grants nothing.
        Assert.False(gift.mGainBtn.gameObject.activeSelf);
        Click(gift.mGainBtn);
        Assert.Equal(gold, p.Gold);
        Click(gift.mCloseBtn);

        // The budget is 30 frames per unit of step 1's fate, plus two units of margin. needClick
        // turning false marks the countdown as finished.
        Assert.True(GameHost.RunUntil(() => !UIOnlineSumTime.Instance.needClick, 30 * (first.fate + 2)));
        Assert.Equal(0, p.mCurOnlineGiftTimer);
        FunctionUtility.OpenUITimeGift();
        Assert.True(gift.mGainBtn.gameObject.activeSelf);
        Click(gift.mGainBtn);

        Assert.Equal(gold + first.gainGold, p.Gold);
        // Claiming moves to step 2, reloads the timer from step 2's fate, starts the countdown
        // again and closes the detail window.
        Assert.Equal(2, p.mNewActivityOnlineGiftStep);
        Assert.Equal(DataCache.timeGiftMap[2].fate, p.mCurOnlineGiftTimer);
        Assert.True(UIOnlineSumTime.Instance.needClick);
        Assert.False(WM.CheckUIIsOpen(WindowID.WindowID_TimeGiftDetail));
    }

    [Fact]
    public void AchievementRewardIsTakenOnceFromItsTab()
    {
        Lobby();
        PlayerSelf p = PlayerSelf.Instance;
        // Takes the first unclaimed achievement whose type ranks below SumCoinGet. Reporting its
        // type with exactly its conditions value brings it to completion.
        AchievementData kill = p.achievement.First(a => !a.isGetReward && DataCache.AchievementMap[a.id].type < (int)AchievementType.SumCoinGet);
        AchievementController.Instance.obtainAchievement((AchievementType)DataCache.AchievementMap[kill.id].type, DataCache.AchievementMap[kill.id].conditions);
        int gold = p.Gold, diamond = p.Diamond;

        FunctionUtility.OpenUIAccomplishment();
        // Collected before claiming, so it may hold several finished achievements.
        List<AchievementData> ready = p.achievement.Where(a => !a.isGetReward && a.curProcess >= DataCache.AchievementMap[a.id].conditions).ToList();
        Assert.Contains(kill, ready);
        GameObject get = UIAccomplishment.Instance.GetCanGainBtn();
        Click(get.transform);
        Click(get.transform);

        // Single requires exactly one of the ready achievements to be claimed after the two
        // clicks. Zero or two claims throw.
        DataAchievement row = DataCache.AchievementMap[ready.Single(a => a.isGetReward).id];
        Assert.Equal(gold + row.goldAward, p.Gold);
        Assert.Equal(diamond + row.diamondAward, p.Diamond);
        WM.HideUIWindow(WindowID.WindowID_Accomplishment);
    }

    [Fact]
    public void VipIsBoughtWithDiamondsThenGivesTheDailyGiftOnce()
    {
        Lobby();
        PlayerSelf p = PlayerSelf.Instance;
        int price = DataCache.getChargeItemById((int)PayCode.VIP).diamondPrice;
        GameBrain.Instance.AddDiamonds(price);
        // An existing VIP is not charged again, so the diamond check depends on this.
        bool wasVip = p.Vip.IsVip;
        int diamond = p.Diamond;

        FunctionUtility.OpenUIVip();
        UIVip vip = Win<UIVip>(WindowID.WindowID_Vip);
        Click(vip.m_VipBtn);
        Assert.True(p.Vip.IsVip);
        Assert.Equal(wasVip ? diamond : diamond - price, p.Diamond);
        // Sprite 1 marks VIP with today's gift still unclaimed, and sprite 2 marks it already
        // claimed.
        Assert.Same(vip.m_StateSprites[p.Vip.GainToday ? 2 : 1], vip.m_Icon.sprite);

        TestGame.Frames(31);
        bool gained = p.Vip.GainToday;
        int gold = p.Gold;
        Click(vip.m_VipBtn);
        Assert.True(p.Vip.GainToday);
        // If the daily gift was already taken, the second click adds no gold and the button stays
        // disabled.
        Assert.Equal(gained ? gold : gold + DataCache.GetVipAwardData()[1].gainGold, p.Gold);
        Assert.Same(vip.m_StateSprites[2], vip.m_Icon.sprite);
        Assert.False(vip.m_VipBtn.interactable);
        Click(vip.m_CloseBtn);
    }

    [Fact]
    public void PaidActivityOffersStayUnpaidAndGrantNothing()
    {
        Lobby();
        // With PayForTests false, none of the three buy clicks below is expected to change the
        // player.
        ObvaVikSDK.PayForTests = false;
        PlayerSelf p = PlayerSelf.Instance;
        // Joins gold, diamonds and four purchase counters and flags, so one string comparison
        // covers them all.
        System.Func<string> state = () => string.Join(",", p.Gold, p.Diamond, p.RechargeSuccCount, p.FirstRechargeRewardGainCount, p.mNewActivityOneYuan, p.mNewActivityXianSBuy);
        string before = state();

        FunctionUtility.OpenUIOneYuan();
        Click(Win<UINewActOneYuan>(WindowID.WindowID_OneYuan).m_BuyBtn);
        FunctionUtility.OpenUIXianShi();
        Click(Win<UINewActXianShi>(WindowID.WindowID_XianshiNew).m_BuyBtn);
        WM.InvokeUIWindow(WindowID.WindowID_Xianshi);
        Click(Win<UIXianshiActivity>(WindowID.WindowID_Xianshi).mRechargeBtn);
        Assert.Equal(before, state());
        FunctionUtility.OpenUIActivity(null, RActivityType.BuffGift);
        UIRechargeActivity act = Win<UIRechargeActivity>(WindowID.WindowID_RActivity);
        // The recharge activity window is expected to stay hidden only when all three of its
        // offers are already owned.
        Assert.Equal(!(p.mRActivityJueXing && p.mRActivityBuffGift && p.mRActivityEquipGift), act.isShown);

        FunctionUtility.OpenUIRechargeAward();
        UIFirstRecharge first = Win<UIFirstRecharge>(WindowID.WindowID_FirstRecharge);
        Assert.True(first.isShown);
        // Before any recharge the window offers the recharge button. After one it offers the gain
        // button instead.
        Assert.Equal(p.RechargeSuccCount == 0, first.m_RechargeBtn.gameObject.activeSelf);
        Assert.Equal(p.RechargeSuccCount > 0, first.m_GainBtn.gameObject.activeSelf);
        Click(first.m_Close);
        Assert.False(first.isShown);
    }

    /// <summary>
    /// Buying the gift spends its diamondPrice, adds 3 of item 10006 and closes the window.
    /// </summary>
    [Fact]
    public void DiamondPricedActivityGiftIsBoughtOnceAndClosesItsWindow()
    {
        Lobby();
        PlayerSelf p = PlayerSelf.Instance;
        DataCharging data = DataCache.getChargeItemById((int)PayCode.BUFFGift);
        GameBrain.Instance.AddDiamonds(data.diamondPrice);
        int diamond = p.Diamond, potions = p.mBackPack.GetTotalNumById(10006);
        Assert.False(p.mNewActivityBuffBuy);

        FunctionUtility.OpenUIBuff();
        UINewActBuff buff = Win<UINewActBuff>(WindowID.WindowID_Buff);
        Assert.Equal(data.diamondPrice.ToString(), buff.m_NewValue.text);
        Click(buff.m_BuyBtn);

        Assert.True(p.mNewActivityBuffBuy);
        Assert.Equal(diamond - data.diamondPrice, p.Diamond);
        Assert.Equal(potions + 3, p.mBackPack.GetTotalNumById(10006));
        Assert.False(WM.CheckUIIsOpen(WindowID.WindowID_Buff));
        FunctionUtility.OpenUIBuff();
        // mNewActivityBuffBuy is now set, so the second buy must leave diamonds unchanged.
        Click(buff.m_BuyBtn);
        Assert.Equal(diamond - data.diamondPrice, p.Diamond);
        Click(buff.m_CloseBtn);
    }

    [Fact]
    public void DramaShowsEachLineAndFinishesOnTheLastClick()
    {
        Lobby();
        PlayerSelf p = PlayerSelf.Instance;
        // Fills the fight slots with the first partners in sort order, as many as mPForFightNew
        // holds.
        p.SetPartnersForFight(p.GetPartnersIdBySort().Take(p.mPForFightNew.Length).ToArray());
        List<DataDrama> lines = DataCache.GetDramaDataById(1);
        UIWindowManager.CallbackData closed = null;
        int finished = 0;
        System.Action onFinish = () => finished++;
        // OnDramaFinish is a static event, so the handler is removed after the loop to keep it
        // from counting in later tests.
        DelegateEventHandle.OnDramaFinish += onFinish;

        FunctionUtility.ShowDrama(d => closed = d, lines);
        UIDrama drama = Win<UIDrama>(WindowID.WindowID_Drama);
        foreach (DataDrama line in lines)
        {
            // A line can be clicked only once its click flag shows. The wait allows up to 150
            // frames per line.
            Assert.True(GameHost.RunUntil(() => drama.m_ClickFlag.activeSelf, 30 * 5));
            Assert.Equal(line.content, drama.m_DramaText.text);
            // Role 1 speaks from the left icon. Every other role uses the right icon.
            Assert.Equal(line.role == 1, drama.m_LeftIcon.gameObject.activeSelf);
            Assert.Equal(line.role != 1, drama.m_RightIcon.gameObject.activeSelf);
            Click(drama.m_Click);
        }
        DelegateEventHandle.OnDramaFinish -= onFinish;

        Assert.Equal(1, finished);
        Assert.False(WM.CheckUIIsOpen(WindowID.WindowID_Drama));
        // The close callback receives the very list that was passed in, not a copy.
        Assert.Same(lines, closed.mData);
    }

    [Fact]
    public void NoticeShowsItsTabSwitchesOnATabClickAndConfirmsOnceTheGuideIsOver()
    {
        Lobby();
        // Answering no on the guide switch comes first, because the confirm check below expects
        // the guide to be over.
        FunctionUtility.OpenGuideSwitch();
        Click(Win<UIGuideSwitch>(WindowID.WindowID_GuideSwitch).mNoBtn);
        FunctionUtility.OpenNotice(3);
        UINotice notice = Win<UINotice>(WindowID.WindowID_Notice);
        TabItem[] tabs = notice.m_TabRoot.GetComponentsInChildren<TabItem>();
        // The notice is expected to build six tabs, the first week sign-in tab shown first.
        Assert.Equal(6, tabs.Length);
        Assert.Contains("7天", notice.m_Content.text);
        Assert.True(notice.m_ConfirmBtn.gameObject.activeSelf);

        Click(tabs.First(t => t.tabStringText.text == "官方活动").touchImg);
        Assert.Contains("微信", notice.m_Content.text);
        // The confirm button appears only on the sign-in tab, and confirming there opens the
        // seven-day window.
        Assert.False(notice.m_ConfirmBtn.gameObject.activeSelf);
        Click(tabs.First(t => t.tabStringText.text == "首周签到").touchImg);
        Click(notice.m_ConfirmBtn);
        Assert.True(WM.CheckUIIsOpen(WindowID.WindowID_7DaysMark));
        WM.HideUIWindow(WindowID.WindowID_7DaysMark);
    }

    [Fact]
    public void MessageBoxHandsItsDataToTheCallbackWithTheButtonPressed()
    {
        Lobby();
        List<string> got = new List<string>();
        // The callback records the pressed button's string concatenated with the data passed in, 7
        // here and 8 below.
        FunctionUtility.ShowMessageBox("a", "b", d => got.Add(d.mResult + d.mData), 7);
        UIMessageBox box = Win<UIMessageBox>(WindowID.WindowID_MessageBox);
        Assert.Equal("a", box.mContent1.text);
        Assert.Equal("b", box.mContent2.text);
        Click(box.mBtnOk);
        Assert.False(WM.CheckUIIsOpen(WindowID.WindowID_MessageBox));
        FunctionUtility.ShowMessageBox("c", "d", d => got.Add(d.mResult + d.mData), 8);
        // The same box instance is reused for the second message, so its cancel button answers the
        // second call.
        Click(box.mBtnCancel);

        // Each message reports only its own button and data, in call order.
        Assert.Equal(new[] { UIMessageBox.OKString + 7, UIMessageBox.CancelString + 8 }, got);
    }

    [Fact]
    public void DetailDialogListsTheItemAndItsSourceStages()
    {
        Lobby();
        Item item = new Item(DataCache.GetPropsById(20004));
        FunctionUtility.ShowDetailDlg(item);
        UIDetailDialog dlg = UIDetailDialog.Instance;

        Assert.Equal(item.Name, dlg.mName.text);
        BagItemSrcItem[] rows = dlg.mItemRoot.GetComponentsInChildren<BagItemSrcItem>();
        // Item 20004 is expected to list stages 10001 and 10003 as its sources, in that order.
        Assert.Equal(new[] { DataCache.GetFubenById(10001).name, DataCache.GetFubenById(10003).name }, rows.Select(r => r.mSrcName.text));
        Click(dlg.mBlockPanel);
        Assert.False(WM.CheckUIIsOpen(WindowID.WindowID_Detail));
    }

    [Fact]
    public void WhosyourdaddySwitchSetsTheControlledHerosStatsAndRestoresThem()
    {
        Lobby();
        PlayerSelf p = PlayerSelf.Instance;
        p.SetPartnersForFight(p.GetPartnersIdBySort().Take(p.mPForFightNew.Length).ToArray());
        // Entering the stage loads asynchronously, so the test waits up to 1800 frames for a
        // controlled partner.
        GameHost.EnterStage(10001);
        Assert.True(GameHost.RunUntil(() => RoleUtility.GetCurControlPartner() != null, 30 * 60));
        Partner hero = RoleUtility.GetCurControlPartner();
        Whosyourdaddy daddy = new GameObject("Whosyourdaddy").AddComponent<Whosyourdaddy>();

        daddy.mSwitch = true;
        // The component applies the switch in its next frame, so one frame passes before each
        // check.
        TestGame.Frames(1);
        RoleBattleAttr attr = hero.mRoleBattleAttr;
        Assert.Equal(new[] { 99999f, 99999f, 99999f, 99999f }, new[] { attr.HpMax, attr.Hp, attr.Attack, attr.Defense });
        daddy.mSwitch = false;
        TestGame.Frames(1);
        // Switching off restores HpMax from the partner's stored info.
        Assert.Equal(p.GetPartnerInfo(hero.EId).HpMax, hero.mRoleBattleAttr.HpMax);
        Assert.NotEqual(99999f, hero.mRoleBattleAttr.Attack);

        // Returns to the lobby scene so the next test starts from the lobby.
        ToolUtility.ChangeScene(-1, Global.LobbyScene, "Loading");
        Assert.True(GameHost.RunUntil(GameHost.InLobby, 30 * 60));
    }
}
