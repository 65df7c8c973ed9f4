/*
 * Drives the lobby's windows through their buttons and checks what each changes in the player's
 * data. It covers the entries that open windows, the bag's use and sell, skill upgrade, equipment
 * strengthen and advance, the tavern, the lineup and stage select, activity stages, the mall,
 * recharge, offer buy buttons, drama taps, the gain fly and the exp tile. Each test reaches the
 * lobby first and works through Click and direct GameBrain calls. Most tests hide the windows they
 * opened before they end.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Xunit;
using static TestGame;

public class LobbyWindowTests
{
    static UIWindowManager Wm
    {
        get { return UIWindowManager.Instance; }
    }

    static PlayerSelf Player
    {
        get { return PlayerSelf.Instance; }
    }

    /// <summary>
    /// The lobby after its first pop-ups.
    /// </summary>
    static void Lobby()
    {
        TestGame.Lobby();
        TestGame.Frames(2);
    }

    [Fact]
    public void NewPlayersLobbyEntriesOpenTheirWindowsAndBottomEntriesShowTheirTips()
    {
        // Every step runs inside NoExceptionLogged, from creating the new player to checking the
        // strengthen tip.
        NoExceptionLogged(() =>
        {
            NewPlayer();
            TestGame.Lobby();
            UILobby lobby = UILobby.Instance;
            FunctionTopLeft left = lobby.m_FunctionTopLeft;
            // Several buttons open the same Role window. The dictionary only needs its keys to be
            // unique, and each pair is checked on its own.
            var entries = new Dictionary<Component, WindowID>
            {
                { lobby.mFunctionBottom.mBagBtn, WindowID.WindowID_Bag },
                { lobby.mFunctionBottom.mRoleBtn, WindowID.WindowID_Role },
                { lobby.mFunctionBottom.mJiuGuanBtn, WindowID.WindowID_JiuGuan },
                { lobby.mFunctionBottom.mStrengthBtn, WindowID.WindowID_Role },
                { lobby.mFunctionBottom.mSkillBtn, WindowID.WindowID_Role },
                { lobby.mFunctionBottom.mJinJieBtn, WindowID.WindowID_Role },
                { lobby.mFunctionTop.mMallBtn, WindowID.WindowID_Mall },
                { lobby.mFunctionTop.mRechargeBtn, WindowID.WindowID_Recharge },
                { lobby.mFunctionTop.m7MarkBtn, WindowID.WindowID_7DaysMark },
                { lobby.mFunctionTop.mRouleeteBtn, WindowID.WindowID_Roulette },
                { lobby.mFunctionTop.mVipBtn, WindowID.WindowID_Vip },
                { lobby.mFbEnter.mNormalFb, WindowID.WindowID_FBSelect },
                { left.m_ShishiEquipBtn, WindowID.WindowID_JSEquip },
                { left.m_BianNvBtn, WindowID.WindowID_BianNv2 },
                { left.m_ZhaoXinBtn, WindowID.WindowID_ZhaoXin2 },
                { left.m_OneYuanBtn, WindowID.WindowID_OneYuan },
                { left.m_BuffBtn, WindowID.WindowID_Buff },
                { left.m_XianshiBtn, WindowID.WindowID_XianshiNew },
                { left.m_ChaoZhiBtn, WindowID.WindowID_ChaoZhiAll },
                { left.m_OnlineBtn, WindowID.WindowID_TimeGiftDetail },
                { left.m_FirstRechargeBtn, WindowID.WindowID_FirstRecharge },
            };
            foreach (var entry in entries)
            {
                Click(entry.Key);
                TestGame.Frames(1);
                // The window id is the assertion message, so a failure names the entry.
                Assert.True(Wm.CheckUIIsOpen(entry.Value), entry.Value.ToString());
                // Hiding after each check matters because several entries share WindowID_Role: a
                // Role window left open by one entry would satisfy the next entry's check.
                Wm.HideUIWindow(entry.Value);
            }
            GameBrain.Instance.AddDiamonds(Global.RolatePriceOnce);
            // The roulette entry's tip is on after exactly Global.RolatePriceOnce more diamonds
            // are added.
            Assert.True(lobby.mFunctionTop.mRouleeteEnter.m_TipObj.activeSelf);

            // 超值礼包每次启动弹一次
            for (int i = 0; i < 2; i++)
            {
                Click(lobby.mFbEnter.m_ActFb);
                TestGame.Frames(1);
                // With i == 0 the offer is expected on the first click, and not on the second.
                Assert.Equal(i == 0, Wm.CheckUIIsOpen(WindowID.WindowID_ChaoZhiAll));
                Wm.HideUIWindow(WindowID.WindowID_ChaoZhiAll);
            }
            // The activity mode window is open after both clicks.
            Assert.True(Wm.CheckUIIsOpen(WindowID.WindowID_ActFbModeSel));
            Wm.HideUIWindow(WindowID.WindowID_ActFbModeSel);

            FuncEnter[] bottom = lobby.mFunctionBottom.enters.Select(e => e.GetComponent<FuncEnter>()).ToArray();
            Assert.All(bottom, e => Assert.True(e.gameObject.activeSelf));
            FuncEnter strength = bottom.Single(e => e.mFunctionType == FunctionType.EquipStrength);
            // The strengthen tip starts off and comes on once 3 of item 20004 and 100000 gold are
            // added.
            Assert.False(strength.m_TipObj.activeSelf);
            Player.mBackPack.ItemAddById(20004, 3);
            GameBrain.Instance.AddGold(100000);
            Assert.True(strength.m_TipObj.activeSelf);
        });
    }

    [Fact]
    public void BagTabsUseAndSell()
    {
        Lobby();
        BackPack bag = Player.mBackPack;
        bag.ItemAddById(10001, 2);
        bag.ItemAddById(10013, 3);
        FunctionUtility.OpenUIBag();
        UIBag win = UIBag.Instance;
        // The bag opens on a tab that lists item 10001 but not 10013; tab 1 is the reverse.
        Assert.Null(win.GetItemObjectById(10013));

        int gold = Player.Gold, diamonds = Player.Diamond, packs = bag.GetTotalNumById(10001);
        Click(win.GetItemObjectById(10001).GetComponent<GoodsGrid>().mTouch);
        Assert.Equal("新手礼包", win.mGoodsInfo.mNameText.text);
        Assert.False(win.mGoodsInfo.mSellBtn.gameObject.activeSelf);
        Click(win.mGoodsInfo.mUseBtn);
        Assert.True(win.mUseDialogScript.gameObject.activeSelf);
        Click(win.mUseDialogScript.mUseBtn);
        Assert.Equal(packs - 1, bag.GetTotalNumById(10001));
        Assert.Equal(gold + 5000, Player.Gold);
        Assert.Equal(diamonds + 50, Player.Diamond);

        Click(win.mTabs[1].touchImg);
        Assert.Null(win.GetItemObjectById(10001));
        int potions = bag.GetTotalNumById(10013);
        gold = Player.Gold;
        Click(win.GetItemObjectById(10013).GetComponent<GoodsGrid>().mTouch);
        Click(win.mGoodsInfo.mSellBtn);
        // Max sets the sell count, so sold counts what actually left the bag.
        Click(win.mSellDialogScript.mMaxBtn);
        Click(win.mSellDialogScript.mSellBtn);
        int sold = potions - bag.GetTotalNumById(10013);
        Assert.True(sold > 0);
        // Each sold 10013 pays 50 gold; with 3 sold, gold rises by 150.
        Assert.Equal(gold + 50 * sold, Player.Gold);
        Wm.HideUIWindow(WindowID.WindowID_Bag);
    }

    [Fact]
    public void RoleShowsAttributesAndUpgradesASkill()
    {
        Lobby();
        FunctionUtility.OpenUIRole(FunctionType.Role, null);
        PartnerInfo hero = UIRole.Instance.GetCurPartner();
        RoleAttrAndSkill attr = UIRole.Instance.mTabPanel.mAttrAndSkillScript;
        Assert.Equal(hero.HpMax.ToString(), attr.mAttrHp.text);
        Assert.Equal(hero.Attack.ToString(), attr.mAttrAttack.text);

        Player.mBackPack.ItemAddById(10014, 1);
        // Exp potion 10014 and 100000 gold are given first, and the chosen skill's level must be
        // below the hero's.
        GameBrain.Instance.EatExpDrag(hero, 10014);
        GameBrain.Instance.AddGold(100000);
        FunctionUtility.OpenUISkill();
        SkillUpItem row = UIRole.Instance.mTabPanel.mSkillUpgradeScript.mSkillUpItems.First(r => r.gameObject.activeSelf && r.GetSkillChain().mUnLocked);
        SkillChain chain = row.GetSkillChain();
        // The cost is read before the click, while the chain is still at its current level.
        int level = chain.mLevel, gold = Player.Gold, cost = GameCalculate.Instance.GetSkillChainUpCost(chain);
        Assert.True(level < hero.Level);
        Click(row.mUpgrade);
        Assert.Equal(level + 1, hero.GetSkillChain(chain.Id).mLevel);
        Assert.Equal((level + 1).ToString(), row.mLevel.text);
        // Gold drops by exactly that cost, and both the chain and the row text show the next
        // level.
        Assert.Equal(gold - cost, Player.Gold);
        Wm.HideUIWindow(WindowID.WindowID_Role);
    }

    [Fact]
    public void RoleAdvancesEquipmentOnlyAtItsLevelMax()
    {
        NoExceptionLogged(() =>
        {
            NewPlayer();
            Lobby();
            GameBrain.Instance.AddGold(100000);
            // Fifty of item 20004 and 100000 gold are enough for the full strengthen below to
            // reach LevelMax.
            Player.mBackPack.ItemAddById(20004, 50);
            Click(UILobby.Instance.mFunctionBottom.mStrengthBtn);
            UIRole role = UIRole.Instance;
            RoleEquipStrengthNew strengthen = role.mTabPanel.mEquipStrengthNewScript;
            RoleEquipJinJie jinjie = role.mTabPanel.mEquipJinJieScript;
            PartnerInfo hero = role.GetCurPartner();
            int level = hero.GetDefaultEquipForStrengthen().Level, gold = Player.Gold, stones = Player.mBackPack.GetTotalNumById(20004);

            Click(strengthen.mStrengthenOnce);
            Assert.True(role.mCailiaoConfirmDlg.gameObject.activeSelf);
            Click(role.mCailiaoConfirmDlg.mConfirm);
            Equipment weapon = hero.GetDefaultEquipForStrengthen();
            // One strengthen raises the level by at least one but leaves it under LevelMax, so the
            // advance that follows must be refused.
            Assert.InRange(weapon.Level, level + 1, weapon.LevelMax - 1);
            Assert.True(Player.mBackPack.GetTotalNumById(20004) < stones);
            Assert.True(Player.Gold < gold);

            // 未满级不能进阶
            Click(strengthen.mJinjieBtn);
            Assert.True(jinjie.gameObject.activeSelf);
            Player.mBackPack.ItemAddById(weapon.UpToCL, weapon.UpCLNum);
            int drawings = Player.mBackPack.GetTotalNumById(weapon.UpToCL);
            gold = Player.Gold;
            Assert.False(jinjie.mJinJieBtn.interactable);
            // Clicking the disabled advance button changes nothing: the same Equipment object, the
            // same gold and the same drawing count.
            Click(jinjie.mJinJieBtn);
            Assert.Same(weapon, hero.GetDefaultEquipForStrengthen());
            Assert.Equal(new[] { gold, drawings }, new[] { Player.Gold, Player.mBackPack.GetTotalNumById(weapon.UpToCL) });

            // 强化到满级后进阶, 等级继承
            Wm.HideUIWindow(WindowID.WindowID_Role);
            Click(UILobby.Instance.mFunctionBottom.mStrengthBtn);
            // mStrengthen, unlike mStrengthenOnce, takes the weapon all the way to LevelMax here.
            Click(strengthen.mStrengthen);
            Click(role.mCailiaoConfirmDlg.mConfirm);
            weapon = hero.GetDefaultEquipForStrengthen();
            Assert.Equal(weapon.LevelMax, weapon.Level);
            Click(strengthen.mJinjieBtn);
            Assert.True(jinjie.mJinJieBtn.interactable);
            Click(jinjie.mJinJieBtn);
            Equipment now = hero.GetDefaultEquipForStrengthen();
            // The advanced piece has EditId UpToId and keeps the old Level; for example, level 10
            // stays 10 on the new EditId.
            Assert.Equal(new[] { weapon.UpToId, weapon.Level }, new[] { now.EditId, now.Level });
            Assert.True(now.ExpNeed > 0);
            Assert.True(now.Attack >= weapon.Attack);
            // After 75 frames the advance panel names the new piece.
            TestGame.Frames(75);
            Assert.Equal(now.Name, jinjie.mEquipNameSrc.text);
            Wm.HideUIWindow(WindowID.WindowID_Role);
            // The strengthen tab is opened once more on the advanced piece and runs two frames
            // without logging an exception.
            Click(UILobby.Instance.mFunctionBottom.mStrengthBtn);
            TestGame.Frames(2);
            Wm.HideUIWindow(WindowID.WindowID_Role);
        });
    }

    [Fact]
    public void TavernRecruitsAHeroForDiamondsAndNotUnpaid()
    {
        Lobby();
        Click(UILobby.Instance.mFunctionBottom.mJiuGuanBtn);
        UIJiuGuan tavern = UIJiuGuan.Instance;
        // The first tile the player does not own is the one bought.
        JiuGuanItem item = tavern.mGridRoot.GetComponentsInChildren<JiuGuanItem>().First(i => !i.GetHas());
        int eid = item.GetEId(), price = DataCache.GetHeroById(eid).price;
        Click(item.mTouch);
        Assert.Equal(DataCache.GetHeroById(eid).HeroName, tavern.mPartnerName.text);
        Assert.True(tavern.mBuyBtn.gameObject.activeSelf);

        // The refusal is checked only when diamonds fall short. The buy button then shows a
        // message box, OK is clicked on it, and the hero stays unowned.
        if (Player.Diamond < price)
        {
            Click(tavern.mBuyBtn);
            UIMessageBox box = (UIMessageBox)Wm.GetShownUIWindow(WindowID.WindowID_MessageBox);
            Click(box.mBtnOk);
            Assert.False(Player.HasTargetPartner(eid));
        }
        // Adding exactly price covers the buy whatever was held before, and diamonds then drop by
        // price.
        GameBrain.Instance.AddDiamonds(price);
        int diamonds = Player.Diamond;
        Click(tavern.mBuyBtn);
        Assert.True(Player.HasTargetPartner(eid));
        Assert.Equal(diamonds - price, Player.Diamond);
        // Once bought, the tile reads as owned, the detail is shown and the buy button is hidden.
        Assert.True(item.GetHas() && tavern.mDetail.gameObject.activeSelf && !tavern.mBuyBtn.gameObject.activeSelf);
        Wm.HideUIWindow(WindowID.WindowID_JiuGuan);
    }

    [Fact]
    public void LineupChoosesOwnedHeroesAndOffersTheTrialForOthers()
    {
        Lobby();
        FunctionUtility.OpenUIFubenSelect();
        UIFBSelect win = UIFBSelect.Instance;
        Click(win.mFightBtn);
        HeroSelect lineup = win.mHeroSelect;
        Assert.True(lineup.gameObject.activeSelf);
        Click(lineup.m_ResetBtn);
        // Reset empties all three slots, each written as 0.
        Assert.Equal(new[] { 0, 0, 0 }, Player.GetFightPartnerIds());

        int owned = Player.GetPartners()[0].EditId;
        Click(lineup.GetTargetHeroGo(owned));
        Assert.Equal(owned, Player.GetFightPartnerIds()[0]);
        // Choosing a hero fills slot 0 and also makes it the controlled hero, CtrlEId.
        Assert.Equal(owned, Player.CtrlEId);
        Click(lineup.m_Click1);
        Assert.Equal(0, Player.GetFightPartnerIds()[0]);

        // FirstOrDefault gives 0 when the player owns every hero, and the trial branch is then
        // skipped.
        int unowned = DataCache.GetAllHeros().Keys.FirstOrDefault(id => !Player.HasTargetPartner(id));
        if (unowned > 0)
        {
            Click(lineup.GetTargetHeroGo(unowned));
            Assert.True(Wm.CheckUIIsOpen(WindowID.WindowID_ShiWanBox));
            // An unowned hero opens the ShiWanBox trial box instead of taking a slot.
            Assert.Equal(0, Player.GetFightPartnerIds()[0]);
            Wm.HideUIWindow(WindowID.WindowID_ShiWanBox);
        }
        Wm.HideUIWindow(WindowID.WindowID_FBSelect);
    }

    [Fact]
    public void StageSelectShowsTheCurrentStageRefusesLockedOnesAndStartsTheFight()
    {
        Lobby();
        GameBrain.Instance.PassedFuben(10001);
        Click(UILobby.Instance.mFbEnter.mNormalFb);
        TestGame.Frames(1);
        UIFBSelect win = UIFBSelect.Instance;
        FubenManagerNew stages = Player.fbManager;
        Assert.Equal(stages.NormalStepId, win.GetSelectedFbId());
        Click(win.GetTargetFbObj(10001));
        Assert.Equal(10001, win.GetSelectedFbId());
        Assert.Equal(DataCache.GetFubenById(10001).des, win.mFubenDes.text);
        // FirstOrDefault gives 0 when every chapter 0 stage is unlocked, and the check is skipped.
        // Clicking a locked stage keeps 10001 selected.
        int locked = DataCache.GetAllFubenIdByChapter(0).FirstOrDefault(id => !stages.CheckFbUnlocked(id));
        if (locked > 0)
        {
            Click(win.GetTargetFbObj(locked));
            Assert.Equal(10001, win.GetSelectedFbId());
        }

        Click(win.mFightBtn);
        Click(win.mHeroSelect.m_ResetBtn);
        Click(win.mHeroSelect.m_FightBtn);
        // Fight with an empty lineup does not start a battle.
        Assert.False(TestGame.Client.mCurrentGameMode is BattleMode);
        Click(win.mHeroSelect.GetTargetHeroGo(Player.GetPartners()[0].EditId));
        // Two more heroes are added only when at least three are owned; otherwise the fight starts
        // with one.
        if (Player.GetPartnersCount() >= 3)
        {
            Click(win.mHeroSelect.GetTargetHeroGo(Player.GetPartners()[1].EditId));
            Click(win.mHeroSelect.GetTargetHeroGo(Player.GetPartners()[2].EditId));
        }
        Click(win.mHeroSelect.m_FightBtn);
        Assert.Equal(10001, ((BattleMode)TestGame.Client.mCurrentGameMode).mSceneId);
    }

    [Fact]
    public void ActivityStagesOpenOnceUnlockedAndShowTheirStagesAndCount()
    {
        Lobby();
        FunctionUtility.OpenUIActFbModeSel();
        ActFbModeSelItem exp = UIActFbModeSel.Instance.m_ItemRoot.GetComponentsInChildren<ActFbModeSelItem>().First(i => i.m_FbType == FBType.Exp);
        // If the Exp activity is not active yet, its cover is shown and a tap opens nothing.
        // Passing the stage that unlocks 50001 and reopening the window removes the cover.
        if (!Player.fbManager.CheckActFbActive(FBType.Exp))
        {
            Assert.True(exp.m_Cover.activeSelf);
            Click(exp.m_Touch);
            Assert.False(Wm.CheckUIIsOpen(WindowID.WindowID_ActFbSel));
            GameBrain.Instance.PassedFuben(DataCache.GetFubenById(50001).unlockId);
            FunctionUtility.OpenUIActFbModeSel();
            // The item is found again in the reopened window before its cover is checked.
            exp = UIActFbModeSel.Instance.m_ItemRoot.GetComponentsInChildren<ActFbModeSelItem>().First(i => i.m_FbType == FBType.Exp);
        }
        Assert.False(exp.m_Cover.activeSelf);

        Click(exp.m_Touch);
        UIActFbSel win = (UIActFbSel)Wm.GetShownUIWindow(WindowID.WindowID_ActFbSel);
        // Only stage 50001 is listed under Exp, and the count text is GetCountByType for Exp.
        Assert.Equal(new[] { 50001 }, win.m_ItemRoot.GetComponentsInChildren<ActFbSelItem>().Select(i => i.m_FbId));
        Assert.Equal(Player.fbManager.GetCountByType(FBType.Exp).ToString(), win.m_CountLeft.text);
        Click(win.m_BuZhengBtn);
        Assert.True(win.m_HeroSelect.gameObject.activeSelf);
        // Closing the stage list goes back to the mode window, which stays open.
        Click(win.m_CloseBtn);
        Assert.True(Wm.CheckUIIsOpen(WindowID.WindowID_ActFbModeSel));
        Wm.HideUIWindow(WindowID.WindowID_ActFbModeSel);
    }

    [Fact]
    public void ActivityStagesLineupStartsItsFight()
    {
        Lobby();
        GameBrain.Instance.PassedFuben(DataCache.GetFubenById(50001).unlockId);
        FunctionUtility.OpenUIActFbSel(FBType.Exp);
        UIActFbSel win = (UIActFbSel)Wm.GetShownUIWindow(WindowID.WindowID_ActFbSel);
        Click(win.m_BuZhengBtn);
        Click(win.m_HeroSelect.m_ResetBtn);
        // Take(3) fills at most three slots; fewer owned heroes fill fewer.
        foreach (PartnerInfo hero in Player.GetPartners().Take(3))
        {
            Click(win.m_HeroSelect.GetTargetHeroGo(hero.EditId));
        }
        Click(win.m_HeroSelect.m_FightBtn);
        Assert.Equal(50001, ((BattleMode)TestGame.Client.mCurrentGameMode).mSceneId);
    }

    [Fact]
    public void MallBuysThroughTheBuyDialogAndRefusesWhatItCannotPay()
    {
        Lobby();
        GameBrain.Instance.AddGold(1000);
        Click(UILobby.Instance.mFunctionTop.mMallBtn);
        MallItem[] rows = UIMall.Instance.mGridRoot.GetComponentsInChildren<MallItem>();
        // There is one row per mall entry in the data.
        Assert.Equal(DataCache.GetAllMallItems().Count, rows.Length);

        Click(rows[0].mBuy);
        UIBuyDlg dlg = UIBuyDlg.Instance;
        Assert.True(Wm.CheckUIIsOpen(WindowID.WindowID_BuyDlg));
        Assert.Equal("经验药水", dlg.mName.text);
        // A pointer down and up on the add button counts as one press, after which the count reads
        // 2.
        ExecuteEvents.Execute(dlg.mAdd.gameObject, new PointerEventData(null), ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(dlg.mAdd.gameObject, new PointerEventData(null), ExecuteEvents.pointerUpHandler);
        Assert.Equal("2", dlg.mSellNum.text);
        int gold = Player.Gold, potions = Player.mBackPack.GetTotalNumById(10013);
        Click(dlg.mBuyBtn);
        // Two of item 10013 cost 1000 gold, the same amount added before opening the mall.
        Assert.Equal(gold - 1000, Player.Gold);
        Assert.Equal(potions + 2, Player.mBackPack.GetTotalNumById(10013));
        Assert.False(Wm.CheckUIIsOpen(WindowID.WindowID_BuyDlg));

        // A second purchase opened through ShowBuyDlg(10), with the count pushed to max, is
        // checked against item 10008 and diamonds.
        FunctionUtility.ShowBuyDlg(10);
        Click(dlg.mMaxBtn);
        int diamonds = Player.Diamond, potions2 = Player.mBackPack.GetTotalNumById(10008);
        Assert.True(diamonds < 99 * 20);
        Click(dlg.mBuyBtn);
        // With diamonds under 99 * 20 the buy is refused: diamonds, item 10008 and the open dialog
        // are all unchanged.
        Assert.Equal(diamonds, Player.Diamond);
        Assert.Equal(potions2, Player.mBackPack.GetTotalNumById(10008));
        Assert.True(Wm.CheckUIIsOpen(WindowID.WindowID_BuyDlg));
        Click(dlg.mClose);
        Wm.HideUIWindow(WindowID.WindowID_Mall);
    }

    [Fact]
    public void RechargeGrantsCoinsOnlyWhenPaid()
    {
        Lobby();
        Click(UILobby.Instance.mFunctionTop.mRechargeBtn);
        UIRecharge win = UIRecharge.Instance;
        ChargeItem[] packs = win.mItemRoot.GetComponentsInChildren<ChargeItem>();
        Assert.Equal(DataCache.GetAllRecharge().Count, packs.Length);
        ChargeItem pack = packs.First(p => p.mCoinType == CoinType.Gold);

        int gold = Player.Gold, diamonds = Player.Diamond;
        Click(pack.mBuy);
        // Without a payment, the first click grants nothing.
        Assert.Equal(gold, Player.Gold);
        Assert.Equal(diamonds, Player.Diamond);
        // The finally resets PayForTests even if the click throws, so later clicks are not paid
        // for.
        ObvaVikSDK.PayForTests = true;
        try
        {
            Click(pack.mBuy);
        }
        finally
        {
            ObvaVikSDK.PayForTests = false;
        }
        // Only the paid click adds the pack's mCoinValue in gold.
        Assert.Equal(gold + pack.mCoinValue, Player.Gold);
        Wm.HideUIWindow(WindowID.WindowID_Recharge);
    }

    [Fact]
    public void OffersBuyButtonIsBackWhenTheWindowIsShownAgainWithinTheSecond()
    {
        Lobby();
        FunctionTopLeft left = UILobby.Instance.m_FunctionTopLeft;
        // Each offer pairs a way to open it, its window id, and how to fetch its buy button from
        // the shown window.
        var offers = new (System.Action open, WindowID id, System.Func<UIWindow, Button> buy)[]
        {
            (() => Click(left.m_XianshiBtn), WindowID.WindowID_XianshiNew, w => ((UINewActXianShi)w).m_BuyBtn),
            (() => Click(left.m_ShishiEquipBtn), WindowID.WindowID_JSEquip, w => ((UINewActJS)w).m_BuyBtn),
            (FunctionUtility.OpenUIChaoZhiUp, WindowID.WindowID_ChaoZhi3, w => ((UINewActChaoZhiUp)w).m_BuyBtn),
        };
        foreach (var offer in offers)
        {
            offer.open();
            Button buy = offer.buy(Wm.GetUIWindow(offer.id));
            Click(buy);
            // A click disables the buy button. The same button object is checked again after the
            // window is hidden and reopened one frame later.
            Assert.False(buy.interactable);
            Wm.HideUIWindow(offer.id);
            offer.open();
            TestGame.Frames(1);
            // The id as message names the offer that failed.
            Assert.True(buy.interactable, offer.id.ToString());
            Wm.HideUIWindow(offer.id);
        }
    }

    [Fact]
    public void DramaTakesADoubleTapAsOneAndShowsTheNextLine()
    {
        Lobby();
        // The lineup is filled with the first heroes in sort order, as many as mPForFightNew
        // holds.
        Player.SetPartnersForFight(Player.GetPartnersIdBySort().Take(Player.mPForFightNew.Length).ToArray());
        List<DataDrama> lines = DataCache.GetDramaDataById(1);
        FunctionUtility.ShowDrama(null, lines);
        UIDrama drama = (UIDrama)Wm.GetUIWindow(WindowID.WindowID_Drama);
        // m_ClickFlag shows once a line is ready for the next tap; each wait allows 30 * 5 frames.
        Assert.True(GameHost.RunUntil(() => drama.m_ClickFlag.activeSelf, 30 * 5));
        Click(drama.m_Click);
        // Two clicks in a row move on by one line only, so lines[1] is shown and the window stays
        // open.
        Click(drama.m_Click);
        Assert.True(GameHost.RunUntil(() => drama.m_ClickFlag.activeSelf, 30 * 5));
        Assert.Equal(lines[1].content, drama.m_DramaText.text);
        Assert.True(Wm.CheckUIIsOpen(WindowID.WindowID_Drama));
        // A further click then closes the drama.
        Click(drama.m_Click);
        Assert.False(Wm.CheckUIIsOpen(WindowID.WindowID_Drama));
    }

    [Fact]
    public void BoughtItemsIconFliesToTheBagSideways()
    {
        Lobby();
        UIGainFly fly = UILobby.Instance.mUIGainFly;
        // The bag point is put 300 units to the right of the fly root, so a flight toward it moves
        // along x.
        fly.mBagPoint.position = fly.transform.position + new Vector3(300, 0, 0);
        GameBrain.Instance.AddGold(1000);
        Click(UILobby.Instance.mFunctionTop.mMallBtn);
        Click(UIMall.Instance.mGridRoot.GetComponentsInChildren<MallItem>()[0].mBuy);
        Click(UIBuyDlg.Instance.mBuyBtn);
        TestGame.Frames(3);
        // Single excludes the GainFlyItem on the fly root itself and fails unless exactly one icon
        // is flying.
        GainFlyItem icon = fly.GetComponentsInChildren<GainFlyItem>().Single(g => g != fly.GetComponent<GainFlyItem>());
        // Three frames after the buy, the icon is somewhere from 100 to 300 units right of the
        // root, having moved sideways toward the bag.
        Assert.InRange(icon.transform.position.x - fly.transform.position.x, 100f, 300f);
        Wm.HideUIWindow(WindowID.WindowID_Mall);
    }

    [Fact]
    public void ExpTileShowsItsIconAgainWhenItsCountRisesFromZero()
    {
        Lobby();
        Player.mBackPack.ItemAddById(10014, 1);
        FunctionUtility.OpenUIRole(FunctionType.Role, null);
        UIRole.Instance.ShowExpDlg();
        GameObject touch = UIRole.Instance.mExpPanel.GetTargetDragObj(10014);
        GoodsGrid tile = touch.transform.parent.GetComponent<GoodsGrid>();
        // The loop presses once per held potion, and at zero the tile's icon is fully transparent.
        for (int n = Player.mBackPack.GetTotalNumById(10014); n > 0; n--)
        {
            ExecuteEvents.Execute(touch, new PointerEventData(null), ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(touch, new PointerEventData(null), ExecuteEvents.pointerUpHandler);
        }
        Assert.Equal(0f, tile.mIcon.color.a);

        // 经验面板开着时得到经验药水 (得到物品时的背包更新)
        Player.mBackPack.ItemAddById(10014, 2);
        // BackpackUpdate is fired by hand after adding two, and the tile then shows 2 with its
        // icon opaque again.
        DelegateEventHandle.BackpackUpdate();
        Assert.Equal("2", tile.mNumText.text);
        Assert.Equal(1f, tile.mIcon.color.a);
        Wm.HideUIWindow(WindowID.WindowID_ChaoZhi3);
        Wm.HideUIWindow(WindowID.WindowID_Role);
    }
}
