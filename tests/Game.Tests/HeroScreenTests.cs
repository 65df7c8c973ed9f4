using System.Collections.Generic;
using System.Linq;
using Xunit;
using static TestGame;

/// <summary>
/// The lobby's hero screens: the stage lineup, the role window's tabs and the equipment strengthen.
/// </summary>
public class HeroScreenTests
{
    static PlayerSelf P => PlayerSelf.Instance;
    static GameBrain Gb => GameBrain.Instance;

    /// <summary>
    /// Only these strengthen materials in the bag, in this order, and this much gold.
    /// </summary>
    static void Materials(int gold, params Item[] items)
    {
        P.mBackPack.mItems.RemoveAll(i => i.BigType == ItemBigType.Cailiao && i.SmallType == 1);
        Gb.AddProps(items.ToList());
        Gb.AddGold(gold - P.Gold);
    }

    [Fact]
    public void LineupOpenedAgainAfterASavedHeroIsNoLongerOwnedStartsEmpty()
    {
        Lobby();
        FunctionUtility.OpenUIFubenSelect();
        UIFBSelect win = UIFBSelect.Instance;
        HeroSelect lineup = win.mHeroSelect;
        Click(win.mFightBtn);
        Click(lineup.m_ResetBtn);
        int owned = P.GetPartners()[0].EditId;
        Click(lineup.GetTargetHeroGo(owned));

        // the archive's lineup names a hero the player does not own
        P.SetPartnersForFight(new[] { owned, DataCache.GetAllHeros().Keys.First(id => !P.HasTargetPartner(id)), 0 });
        Click(lineup.m_Block);
        Click(win.mFightBtn);
        Assert.Equal(new[] { 0, 0, 0 }, P.GetFightPartnerIds());
        Click(lineup.GetTargetHeroGo(owned));
        Assert.Equal(new[] { owned, 0, 0 }, P.GetFightPartnerIds());
        UIWindowManager.Instance.HideUIWindow(WindowID.WindowID_FBSelect);
    }

    [Fact]
    public void RoleWindowShowingAnUnownedHeroShowsNoGearAndFollowsOtherHeroesChanges()
    {
        NewPlayer();
        Lobby();
        FunctionUtility.OpenUIRole(FunctionType.Role, null);
        TabPanel tabs = UIRole.Instance.mTabPanel;
        PartnerInfo hero = P.GetPartners()[0];
        Assert.All(tabs.mEquipScript.mEquipGrids, g => Assert.NotNull(g.GetEquipment()));
        int[] unowned = DataCache.GetAllHeros().Values.Where(h => h.price > 0 && !P.HasTargetPartner(h.id)).Select(h => h.id).ToArray();
        Click(tabs.GetTargetHeroTab(unowned[0]));
        Assert.All(tabs.mEquipScript.mEquipGrids, g => Assert.Null(g.GetEquipment()));

        // the owned hero's skill and gear change, another hero is bought: the unowned one stays shown
        Gb.AddExp(hero, hero.GetExpNeedToNext());
        Gb.AddGold(100000);
        int level = hero.SkillChains[0].mLevel;
        Gb.UpgradeSkill(hero.SkillChains[0], hero);
        Gb.AddProps(new List<Item> { new Item(20004, 1) });
        Gb.StrengthenEquipNew(hero.GetDefaultEquipForStrengthen(), hero, new List<Item> { new Item(20004, 1) }, 0);
        Gb.AddDiamonds(DataCache.GetHeroById(unowned[1]).price);
        Gb.BuyHero(unowned[1]);
        Assert.Equal(level + 1, hero.SkillChains[0].mLevel);
        Assert.Equal(2, hero.GetDefaultEquipForStrengthen().Level);
        Assert.True(P.HasTargetPartner(unowned[1]));
        Assert.Equal(DataCache.GetHeroById(unowned[0]).HeroName, tabs.mEquipScript.mName.text);
        Assert.All(tabs.mEquipScript.mEquipGrids, g => Assert.Null(g.GetEquipment()));
        UIWindowManager.Instance.HideUIWindow(WindowID.WindowID_Role);
    }

    [Fact]
    public void StrengthenChargesNoMoreGoldThanHeldAndItsBarEndsWithoutError()
    {
        NewPlayer();
        Lobby();
        PartnerInfo hero = P.GetPartners()[0];

        // level 1 to 2 with one stone; then 110 to the next level with gold for 110: the 300 stone
        // that would fill the gap costs more than that
        Materials(200, new Item(20004, 1));
        Click(UILobby.Instance.mFunctionBottom.mStrengthBtn);
        UIRole role = UIRole.Instance;
        RoleEquipStrengthNew strengthen = role.mTabPanel.mEquipStrengthNewScript;
        Click(strengthen.mStrengthenOnce);
        Click(role.mCailiaoConfirmDlg.mConfirm);
        Materials(220, new Item(20005, 1), new Item(20004, 1));
        Click(strengthen.mStrengthenOnce);
        Click(role.mCailiaoConfirmDlg.mConfirm);
        Assert.Equal(20, P.Gold);
        Assert.Equal(1, P.mBackPack.GetTotalNumById(20005));
        Assert.Equal(new[] { 2, 100 }, new[] { hero.GetDefaultEquipForStrengthen().Level, hero.GetDefaultEquipForStrengthen().ExpCur });
        UIWindowManager.Instance.HideUIWindow(WindowID.WindowID_Role);

        // the advanced weapon at 10/20 takes 2500 exp to 340/360 at level 18: the bar's last tick
        // reaches that level's threshold
        Equipment weapon = hero.GetDefaultEquipForStrengthen();
        Materials(100000, new Item(20007, 1), new Item(weapon.UpToCL, weapon.UpCLNum));
        Gb.StrengthenEquipNew(weapon, hero, new List<Item> { new Item(20007, 1) }, 0);
        Gb.JinJieEquip(hero.GetDefaultEquipForStrengthen(), hero);
        Materials(100000, new Item(20007, 1), new Item(20004, 5));
        Click(UILobby.Instance.mFunctionBottom.mStrengthBtn);
        NoExceptionLogged(() =>
        {
            Click(strengthen.mStrengthen);
            Click(role.mCailiaoConfirmDlg.mConfirm);
            TestGame.Frames(150);
        });
        Assert.Equal(new[] { 18, 340 }, new[] { hero.GetDefaultEquipForStrengthen().Level, hero.GetDefaultEquipForStrengthen().ExpCur });
        Assert.Equal("18/20", strengthen.mLevelValue.text);
        UIWindowManager.Instance.HideUIWindow(WindowID.WindowID_Role);
    }
}
