/*
 * Tests check that the player's currencies, heroes, equipment, skills and bag change through
 * GameBrain only as far as each rule allows. Each test starts from TestGame.Lobby and drives the
 * shared PlayerSelf and GameBrain singletons, so state carries over from one test to the next.
 * Tests therefore read counts before acting and assert on differences, not on absolute values.
 * Where a test must push the shared state to an extreme, it restores it in a finally block.
 * Snapshot turns the whole player into one string so that a single equality check can show that an
 * action changed nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

public class PlayerTests
{
    static PlayerSelf P
    {
        get { return PlayerSelf.Instance; }
    }

    static GameBrain Gb
    {
        get { return GameBrain.Instance; }
    }

    static int Has(int eid)
    {
        // Counts an item id across every bag stack, so tests compare totals rather than single
        // stacks.
        return P.mBackPack.GetTotalNumById(eid);
    }

    static PartnerInfo Hero()
    {
        return P.GetPartnerInfo(Global.DefPartId);
    }

    static void SetDiamonds(int n)
    {
        // Adds the difference between the target and the current balance, which may be negative:
        // with 120 held and n = 39, it adds -81.
        Gb.AddDiamonds(n - P.Diamond);
    }

    static void SetGold(int n)
    {
        Gb.AddGold(n - P.Gold);
    }

    // the calendar moves on: the lobby's daily timer syncs on the next frame
    static void NextDay()
    {
        // The daily-gift tests call this before claiming, so that a gift already taken on the
        // current day does not block the claim.
        P.NearestDay = 0;
        TestGame.Frames(1);
    }

    static string Snapshot()
    {
        // Gives "gold/diamond|heroes|items". Each hero is "EditId:Level:Exp:equips:skills", and
        // each equip is "EditId/Level/ExpCur". Two equal strings mean that no currency, hero,
        // equipment, skill level or bag count differs, in the order the lists are held.
        return P.Gold + "/" + P.Diamond + "|"
            + string.Join(";", P.mPartners.Select(h => h.EditId + ":" + h.Level + ":" + h.Exp + ":"
                + string.Join(",", h.Equipments.Select(e => e.EditId + "/" + e.Level + "/" + e.ExpCur)) + ":"
                + string.Join(",", h.SkillChains.Select(s => s.mLevel))))
            + "|" + string.Join(";", P.mBackPack.mItems.Select(i => i.EditId + ":" + i.Number));
    }

    [Fact]
    public void ReloadingTheArchiveGivesBackGoldDiamondsHeroesAndItems()
    {
        TestGame.Lobby();
        Gb.AddDiamonds(7);
        Gb.AddExp(Hero(), 150);
        Gb.AddProps(new List<Item> { new Item(10014, 3), new Item(20004, 1) });
        // Strengthening an equip piece gives equipment state a non-default value that the reload
        // must keep.
        Gb.StrengthenEquipNew(Hero().Equipments[0], Hero(), new List<Item> { new Item(20004, 1) }, 0);
        string before = Snapshot();

        P.Exit();
        // Nulling the private static instance fields makes the next Instance and getInstance calls
        // build new objects, so the comparison reads what Init restores. If either field is
        // renamed, GetField returns null and SetValue throws.
        typeof(PlayerSelf).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(LocalData).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        LocalData.getInstance();
        PlayerSelf.Instance.Init();

        Assert.Equal(before, Snapshot());
    }

    [Fact]
    public void UsePropsOpensTheGiftIntoGoldDiamondsAndItems()
    {
        TestGame.Lobby();
        Gb.AddProps(new List<Item> { new Item(10001, 2) });
        Item gift = P.mBackPack.mItems.Find(i => i.EditId == 10001);
        int gold = P.Gold, dia = P.Diamond, n = Has(10001), drug = Has(10013), stone = Has(20004);

        Gb.UseProps(gift, 1);

        Assert.Equal(new[] { n - 1, drug + 5, stone + 5 }, new[] { Has(10001), Has(10013), Has(20004) });
        Assert.Equal(gold + 5000, P.Gold);
        Assert.Equal(dia + 50, P.Diamond);

        // Asking for one more than is held must be refused as a whole, leaving both the count and
        // the gold at their values after the first use.
        Gb.UseProps(gift, Has(10001) + 1);
        Assert.Equal(n - 1, Has(10001));
        Assert.Equal(gold + 5000, P.Gold);
    }

    [Fact]
    public void SellPropsPaysTheirPriceButNotForMissingOrUnsellableOnes()
    {
        TestGame.Lobby();
        Gb.AddProps(new List<Item> { new Item(30003, 2), new Item(10001, 1) });
        int gold = P.Gold, n = Has(30003), gifts = Has(10001);

        Gb.SellProps(new Item(30003, 1), 2);
        // Two units bring 1000 gold, so each unit of item 30003 sells for 500.
        Assert.Equal(gold + 1000, P.Gold);
        Assert.Equal(n - 2, Has(30003));

        // Only n - 2 remain, so asking for n - 1 must fail. Item 10001 must then be refused as
        // unsellable, and neither call may pay.
        Gb.SellProps(new Item(30003, 1), n - 1);
        Gb.SellProps(new Item(10001, 1), 1);
        Assert.Equal(gold + 1000, P.Gold);
        Assert.Equal(n - 2, Has(30003));
        Assert.Equal(gifts, Has(10001));
    }

    [Fact]
    public void StrengthenEquipNewAddsExpSpendsGoldAndStopsAtTheMaxLevel()
    {
        TestGame.Lobby();
        PartnerInfo hero = Hero();
        Equipment ring = hero.GetEquipByType(EPartType.Jiezhi);
        // One unit of item 20004 adds 100 exp here. The gold is granted in full so that the
        // strengthen call is not refused for lack of funds.
        int cost = GameCalculate.Instance.GetGoldNeedByExp(100);
        Gb.AddProps(new List<Item> { new Item(20004, 1), new Item(20007, 20) });
        Gb.AddGold(cost);
        int gold = P.Gold, stones = Has(20004);
        // This predicts at most one level-up. With ExpCur 30 and ExpNeed 100, up is true and the
        // expected result is level + 1 with 30 exp.
        bool up = ring.ExpCur + 100 >= ring.ExpNeed;

        Gb.StrengthenEquipNew(ring, hero, new List<Item> { new Item(20004, 1) }, cost);

        Equipment now = hero.GetEquipByType(EPartType.Jiezhi);
        Assert.Equal(up ? ring.Level + 1 : ring.Level, now.Level);
        Assert.Equal(up ? ring.ExpCur + 100 - ring.ExpNeed : ring.ExpCur + 100, now.ExpCur);
        Assert.Equal(gold - cost, P.Gold);
        Assert.Equal(stones - 1, Has(20004));

        // Twenty units of item 20007 at no gold must stop at LevelMax with exp cleared to 0, not
        // carry over.
        Gb.StrengthenEquipNew(now, hero, new List<Item> { new Item(20007, 20) }, 0);
        now = hero.GetEquipByType(EPartType.Jiezhi);
        Assert.Equal(now.LevelMax, now.Level);
        Assert.Equal(0, now.ExpCur);
    }

    [Fact]
    public void JinJieEquipNeedsItsGoldThenTurnsThePieceIntoTheNextOne()
    {
        TestGame.Lobby();
        PartnerInfo hero = Hero();
        Equipment piece = hero.Equipments.First(e => e.UpToId > 0);
        // Advancing requires the piece to be at its max level, so the level is forced there. The
        // gold is then set one short of UpGold for the first attempt.
        piece.Level = piece.LevelMax;
        Gb.AddProps(new List<Item> { new Item(piece.UpToCL, piece.UpCLNum) });
        int cl = Has(piece.UpToCL);
        SetGold(piece.UpGold - 1);

        Gb.JinJieEquip(piece, hero);
        // The refused attempt must leave the same object in the slot and the materials untouched.
        Assert.Same(piece, hero.GetEquipByType(piece.SType));
        Assert.Equal(cl, Has(piece.UpToCL));

        Gb.AddGold(1);
        Gb.JinJieEquip(piece, hero);
        Equipment now = hero.GetEquipByType(piece.SType);
        // The old piece object still holds the pre-advance values. The new piece must have EditId
        // equal to UpToId and keep the old level and exp. Gold ending at 0 shows that exactly
        // UpGold was charged.
        Assert.Equal(new[] { piece.UpToId, piece.Level, piece.ExpCur }, new[] { now.EditId, now.Level, now.ExpCur });
        Assert.Equal(0, P.Gold);
        Assert.Equal(cl - piece.UpCLNum, Has(piece.UpToCL));
    }

    [Fact]
    public void UpgradeSkillCostsGoldAndStopsAtTheHeroLevel()
    {
        TestGame.Lobby();
        PartnerInfo hero = Hero();
        SkillChain sc = hero.SkillChains[0];
        // Adding exactly the exp for the next level puts the hero at least one level above the
        // skill, so an upgrade is possible apart from gold.
        Gb.AddExp(hero, hero.GetExpNeedToNext());
        int lv = sc.mLevel;
        SetGold(0);

        Gb.UpgradeSkill(sc, hero);
        Assert.Equal(lv, sc.mLevel);

        // There is one pass per level gap: a hero at level 5 with the skill at 3 gives two passes.
        // Gold returning to 0 on each pass shows that exactly GetSkillChainUpCost was charged.
        for (int i = hero.Level - lv; i > 0; i--)
        {
            Gb.AddGold(GameCalculate.Instance.GetSkillChainUpCost(sc));
            Gb.UpgradeSkill(sc, hero);
            Assert.Equal(0, P.Gold);
        }
        Assert.Equal(hero.Level, sc.mLevel);
        Assert.Same(sc, hero.GetSkillChain(sc.Id));

        // At the hero's level the upgrade must be refused, even with the cost in hand, and must
        // not charge.
        Gb.AddGold(GameCalculate.Instance.GetSkillChainUpCost(sc));
        int gold = P.Gold;
        Gb.UpgradeSkill(sc, hero);
        Assert.Equal(hero.Level, sc.mLevel);
        Assert.Equal(gold, P.Gold);
    }

    [Fact]
    public void EatExpDragGivesItsExpAcrossLevelsButNotPastTheMaxLevel()
    {
        TestGame.Lobby();
        PartnerInfo hero = Hero();
        Gb.AddProps(new List<Item> { new Item(10013, 2) });
        int lv = hero.Level, exp = hero.Exp, drugs = Has(10013);

        Gb.EatExpDrag(hero, 10013);

        // Rebuilds the total exp gained across level-ups. Going from level 3 with 40 exp to level
        // 5 with 90, where levels 3 and 4 need 200 and 250, gives 90 - 40 + 200 + 250 = 500.
        int gained = hero.Exp - exp;
        for (int l = lv; l < hero.Level; l++)
        {
            gained += GameCalculate.Instance.GetHeroExpNeed(l);
        }
        Assert.Equal(500, gained);
        Assert.Equal(drugs - 1, Has(10013));

        lv = hero.Level;
        exp = hero.Exp;
        try
        {
            Gb.AddExp(hero, 1000000);
            Assert.Equal(hero.MaxLevel, hero.Level);
            // At max level the item must not be consumed; the count stays at drugs - 1 from the
            // first use.
            Gb.EatExpDrag(hero, 10013);
            Assert.Equal(hero.MaxLevel, hero.Level);
            Assert.Equal(drugs - 1, Has(10013));
        }
        finally
        {
            // Puts back the level and exp read before the max-level push, then saves, so later
            // tests do not start from a maxed hero.
            hero.LevelChangeUpdate(lv, exp);
            P.Save();
        }
    }

    [Fact]
    public void BuyHeroTakesItsDiamondsOnceAndOnlyWhenThereAreEnough()
    {
        TestGame.Lobby();
        // Picks the first priced hero the player does not own yet, so the purchase can succeed.
        DataHero data = DataCache.GetAllHeros().Values.First(h => h.price > 0 && !P.HasTargetPartner(h.id));
        int heroes = P.GetPartnersCount();
        SetDiamonds(data.price - 1);

        Gb.BuyHero(data.id);
        Assert.False(P.HasTargetPartner(data.id));
        Assert.Equal(data.price - 1, P.Diamond);

        Gb.AddDiamonds(1);
        Gb.BuyHero(data.id);
        Assert.Equal(heroes + 1, P.GetPartnersCount());
        Assert.Equal(data.HeroLevel, P.GetPartnerInfo(data.id).Level);
        Assert.Equal(0, P.Diamond);

        Gb.AddDiamonds(data.price);
        // Buying a hero that is already owned must change neither the hero count nor the diamonds.
        Gb.BuyHero(data.id);
        Assert.Equal(heroes + 1, P.GetPartnersCount());
        Assert.Equal(data.price, P.Diamond);
    }

    [Fact]
    public void BuyMallItemPaysInGoldOrDiamondsAndRefusesWhatCannotBePaid()
    {
        TestGame.Lobby();
        Gb.AddGold(2000);
        int gold = P.Gold, stones = Has(20004), papers = Has(30001);

        Gb.BuyMallItem(2, 2);
        Assert.Equal(gold - 2000, P.Gold);
        Assert.Equal(stones + 10, Has(20004));

        SetDiamonds(39);
        // Two units need more than 39 diamonds, so the purchase is refused. One unit costs 20 and
        // leaves 19.
        Gb.BuyMallItem(3, 2);
        Assert.Equal(39, P.Diamond);
        Assert.Equal(papers, Has(30001));

        Gb.BuyMallItem(3, 1);
        Assert.Equal(19, P.Diamond);
        Assert.Equal(papers + 1, Has(30001));
    }

    [Fact]
    public void GetRouletteRewardGrantsGoldDiamondsOrAProp()
    {
        TestGame.Lobby();
        foreach (int type in new[] { 1, 2, 3 })
        {
            DataRoulette r = DataCache.RouletteMap.Values.First(x => x.rouletteType == type);
            // rouletteId is parsed for every type, so each chosen row needs a numeric id. For
            // types 1 and 2 the item count at that id must stay unchanged.
            int eid = int.Parse(r.rouletteId), gold = P.Gold, dia = P.Diamond, n = Has(eid);

            Gb.GetRouletteReward(r);

            Assert.Equal(gold + (type == 1 ? r.num : 0), P.Gold);
            Assert.Equal(dia + (type == 2 ? r.num : 0), P.Diamond);
            Assert.Equal(n + (type == 3 ? r.num : 0), Has(eid));
        }
    }

    [Fact]
    public void Gain7DaysGiftGivesTodaysRewardOnce()
    {
        TestGame.Lobby();
        NextDay();
        int day = P.SDayCurGain, count = P.SDayGainCount, gold = P.Gold, dia = P.Diamond;
        // The row is chosen by the current day and by whether the first week is complete, the same
        // flag passed to the claim.
        DataSign sign = DataCache.Get7DayItemById(day, !P.IsFirstWeekComplete);
        List<Item> goods = ToolUtility.GetItemsByString(sign.gainGoods);
        // Only the first goods entry is counted; with no goods the comparison is 0 to 0.
        int n = goods.Count > 0 ? Has(goods[0].EditId) : 0;

        Gb.Gain7DaysGift(day, !P.IsFirstWeekComplete);

        Assert.True(P.TodayHasGain);
        Assert.Equal(count + 1, P.SDayGainCount);
        Assert.Equal(gold + sign.gainGold, P.Gold);
        Assert.Equal(dia + sign.gainDiamond, P.Diamond);
        Assert.Equal(n + goods.Sum(i => i.Number), goods.Count > 0 ? Has(goods[0].EditId) : 0);

        // A second claim on the same day must add neither to the claim count nor to the gold.
        Gb.Gain7DaysGift(day, !P.IsFirstWeekComplete);
        Assert.Equal(count + 1, P.SDayGainCount);
        Assert.Equal(gold + sign.gainGold, P.Gold);
    }

    [Fact]
    public void GetAchievementRewardOnceTheGoalIsReached()
    {
        TestGame.Lobby();
        // Picks an unrewarded achievement of a type below SumCoinGet whose progress is still short
        // of its condition, so the first reward call must be refused.
        AchievementData ad = P.achievement.Last(a => !a.isGetReward && DataCache.AchievementMap[a.id].type < (int)AchievementType.SumCoinGet
            && a.curProcess < DataCache.AchievementMap[a.id].conditions);
        DataAchievement row = DataCache.AchievementMap[ad.id];
        int gold = P.Gold, dia = P.Diamond;

        AchievementController.Instance.getReward(ad);
        Assert.False(ad.isGetReward);
        Assert.Equal(gold, P.Gold);

        // Adds exactly the missing progress. The doubled getReward must then pay the gold and
        // diamonds only once.
        AchievementController.Instance.obtainAchievement((AchievementType)row.type, row.conditions - ad.curProcess);
        AchievementController.Instance.getReward(ad);
        AchievementController.Instance.getReward(ad);
        Assert.True(ad.isGetReward);
        Assert.Equal(gold + row.goldAward, P.Gold);
        Assert.Equal(dia + row.diamondAward, P.Diamond);
    }

    [Fact]
    public void GetTimeGiftGrantsGoldDiamondsAndGoods()
    {
        TestGame.Lobby();
        DatatimeGift gift = DataCache.timeGiftMap[3];
        int gold = P.Gold, dia = P.Diamond, stones = Has(20004);

        Gb.GetTimeGift(gift);

        Assert.Equal(gold + 3000, P.Gold);
        Assert.Equal(dia + 10, P.Diamond);
        Assert.Equal(stones + 2, Has(20004));
    }

    [Fact]
    public void BuyVipWithDiamondsOnlyThenItsDailyGiftOnceADay()
    {
        TestGame.Lobby();
        // The purchase path only runs when the player is not already VIP, since VIP state persists
        // across tests.
        if (!P.Vip.IsVip)
        {
            int price = DataCache.getChargeItemById((int)PayCode.VIP).diamondPrice;
            SetDiamonds(price - 1);
            Gb.BuyVip();
            Assert.False(P.Vip.IsVip);
            Assert.Equal(price - 1, P.Diamond);

            Gb.AddDiamonds(1);
            Gb.BuyVip();
            Assert.True(P.Vip.IsVip);
            Assert.Equal(0, P.Diamond);
        }
        int dia = P.Diamond;
        // Buying VIP while already VIP must not charge.
        Gb.BuyVip();
        Assert.Equal(dia, P.Diamond);

        NextDay();
        int gold = P.Gold, stones = Has(20007), drugs = Has(10013);
        Gb.GainVipGiftDaily();
        Gb.GainVipGiftDaily();
        Assert.True(P.Vip.GainToday);
        Assert.Equal(gold + 10000, P.Gold);
        Assert.Equal(new[] { stones + 1, drugs + 2 }, new[] { Has(20007), Has(10013) });
    }

    [Fact]
    public void ECodeExchangeGivesTheKnownCodesPropAndNothingForAnUnknownCode()
    {
        TestGame.Lobby();
        int n = Has(10009);

        Gb.ECodeExchange("XINSHOU888");
        Assert.Equal(n + 1, Has(10009));
        Assert.Contains(DataCache.GetIdByECode("XINSHOU888"), P.userECode.mCodeIds);

        string bag = Snapshot();
        // For an unknown code, Snapshot must be unchanged, so the code may grant nothing anywhere.
        Gb.ECodeExchange("NOSUCHCODE");
        Assert.Equal(bag, Snapshot());
    }

    [Fact]
    public void RealMoneyPurchasesGrantOnlyWhenPaidAndAGiftOnlyOnce()
    {
        TestGame.Lobby();
        string before = Snapshot();
        int paid = P.RechargeSuccCount;
        bool had = P.mNewActivityOneYuan;

        // With PayForTests off, neither real-money call may grant anything or count as a
        // successful recharge.
        Gb.BuyCoin(20000, CoinType.Gold, 2, false);
        Gb.NewActOneYuanBuy(EPartType.Wuqi);
        Assert.Equal(before, Snapshot());
        Assert.Equal(paid, P.RechargeSuccCount);
        Assert.Equal(had, P.mNewActivityOneYuan);

        ObvaVikSDK.PayForTests = true;
        try
        {
            int dia = P.Diamond;
            Gb.BuyCoin(20, CoinType.Diamond, 2, false);
            Assert.Equal(dia + 20, P.Diamond);
            Assert.Equal(paid + 1, P.RechargeSuccCount);
            // The one-off gift is only tested when the player did not have it before the test.
            if (!had)
            {
                int gold = P.Gold, drugs = Has(10013);
                Gb.NewActOneYuanBuy(EPartType.Wuqi);
                Assert.True(P.mNewActivityOneYuan);
                Assert.Equal(gold + 10000, P.Gold);
                Assert.Equal(drugs + 5, Has(10013));
            }
            before = Snapshot();
            paid = P.RechargeSuccCount;
            // Once the gift is owned, buying it again must change nothing and must not count a
            // recharge.
            Gb.NewActOneYuanBuy(EPartType.Wuqi);
            Assert.Equal(before, Snapshot());
            Assert.Equal(paid, P.RechargeSuccCount);
        }
        finally
        {
            // Resets the static flag so that later tests run with payment off.
            ObvaVikSDK.PayForTests = false;
        }
    }
}
