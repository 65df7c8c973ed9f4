/*
 * Applies the game's economy and progression rules to the shared PlayerSelf state, through a
 * single lazily created instance. It spends and grants gold, diamonds, backpack props, heroes and
 * equipment. It levels heroes, equipment and skills, settles kills, revives and stage clears in
 * battle, and turns payment results into rewards. Almost every changing method keeps the same
 * order: check preconditions, change PlayerSelf, call PlayerSelf.Instance.Save(), then raise
 * events through DelegateEventHandle, BackPackUpdateNotify and similar hubs so listeners refresh.
 * Paid packs go through PayController.payRMB with PayCallback, or through BuyNewGiftByNewJiFei,
 * which spends diamonds (buying any shortfall first) and then runs a private *Gain method that
 * grants the content and sets a one-time flag on PlayerSelf.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameBrain
{
    #region 单例

    /// <summary>
    /// Backing field for Instance; it is filled on first access and never cleared or replaced in
    /// this class.
    /// </summary>
    private static GameBrain instance;
    /// <summary>
    /// 单例
    /// </summary>
    public static GameBrain Instance
    {

        get
        {
            // The first read of Instance creates the object; every later read returns that same
            // object, so all callers share one GameBrain.
            if (instance == null)
            {
                instance = new GameBrain();
            }
            return instance;
        }
    }

    #endregion

    #region 道具相关
    /// <summary>
    /// 道具使用
    /// </summary>
    public void UseProps(Item item, int count)
    {
        // DeleteProp reports whether the props were removed. Everything below runs only when it
        // returns true, so a failed removal grants nothing, logs nothing and sends no
        // notification.
        bool succ = PlayerSelf.Instance.mBackPack.DeleteProp(item.EditId, count);
        if (succ)
        {
            // talkingdata
            TDController.Instance.useItem(item.Name, count);
            
            List<Item> itemsGain = new List<Item>();
            // Gain holds "id,num" pairs separated by ';'. Example: "1001,2;1002,1" used with count
            // 3 adds 6 of prop 1001 and 3 of prop 1002.
            string gainItem = item.Gain;
            string[] items = gainItem.Split(';');
            foreach (string iStr in items)
            {
                // An empty or comma-less entry splits into a single field and fails the Length
                // check below, so it is skipped.
                string[] nums = iStr.Split(',');
                int id = 0;
                int num = 1;
                // Both halves must parse as integers, or the whole pair is skipped. TryParse
                // overwrites the defaults of id and num even when it fails.
                if (nums != null &&
                    nums.Length >= 2 &&
                    int.TryParse(nums[0], out id) &&
                    int.TryParse(nums[1], out num))
                {
                    DataProps data = DataCache.GetPropsById(id);
                    // Ids with no row in the props table are skipped entirely: they are neither
                    // added to the backpack nor shown in the gain list.
                    if (data != null)
                    {
                        Item i = new Item(data);
                        // Each pair's amount is multiplied by the number of items used, and the
                        // same product is both displayed and added.
                        i.Number = num * count;
                        itemsGain.Add(i);
                        PlayerSelf.Instance.mBackPack.ItemAddById(id, num * count);
                    }
                }
            }
            // Gold and diamonds are added directly here, so the Mathf.Clamp to Global.GoldMax and
            // Global.DiamondMax used in AddGoldDiamondAndProps does not apply on this path.
            PlayerSelf.Instance.Gold += item.GainGold * count;
            PlayerSelf.Instance.Diamond += item.GainDiamond * count;
            // One Save covers the removal, the granted props and the currency change. Listeners
            // are told only after that.
            PlayerSelf.Instance.Save();
            BackPackUpdateNotify.Instance.NotifyBackPackUpdate();
            BackPackUpdateNotify.Instance.NotifyPropsUsed(item.EditId);
            // The gain popup receives the built list and the already multiplied gold and diamond
            // totals.
            BackPackUpdateNotify.Instance.NotifyPorpsGain(itemsGain, item.GainGold * count, item.GainDiamond * count);
            DelegateEventHandle.ResUpdateNotify();
        }
    }

    /// <summary>
    /// 领取限时礼包
    /// </summary>
    /// <param name="data"></param>
    public void GetTimeGift(DatatimeGift data)
    {
        // Gold and diamonds from the gift are added unclamped before the goods string is parsed.
        PlayerSelf.Instance.Gold += data.gainGold;
        PlayerSelf.Instance.Diamond += data.gainDiamond;
        List<Item> props = new List<Item>();
        // Both the ASCII and the full-width semicolon and comma count as separators, so table text
        // typed with either kind parses the same way.
        char[] separatorArr = new char[] { ';', '；' };
        string[] goods = data.gainGoods.Split(separatorArr);
        char[] separatorComma = new char[] { ',', '，' };
        foreach (string gItem in goods)
        {
            string[] idAndNum = gItem.Split(separatorComma);
            int id = 0, num = 0;
            // When the id parses, the count is read from the second field. If that field does not
            // parse, num stays 0 and a zero-count item is still added to the list.
            if (int.TryParse(idAndNum[0], out id))
            {
                int.TryParse(idAndNum[1], out num);
                props.Add(new Item(id, num));
            }               
        }
        // AddProps puts the items in the backpack, saves and raises the backpack update. The Save
        // and resource refresh below then cover the currency change as well.
        AddProps(props);
        PlayerSelf.Instance.Save();
        DelegateEventHandle.ResUpdateNotify();
    }

    /// <summary>
    /// 抽奖获取道具奖励
    /// </summary>
    public void GetRouletteReward(DataRoulette data)
    {
        // rouletteType selects the reward kind: 1 gold, 2 diamonds, 3 a prop, 4 a hero, 5 an
        // equipment piece. Any other value grants nothing, but the Save and the resource refresh
        // still run.
        switch (data.rouletteType)
        {
            case 1:// 金币
                PlayerSelf.Instance.Gold += data.num;
                DebugUtility.Log("抽奖获取金币:" + data.num);
                break;
            case 2:// 钻石
                PlayerSelf.Instance.Diamond += data.num;
                DebugUtility.Log("抽奖获取钻石:" + data.num);
                break;
            case 3:// 道具
                List<Item> props = new List<Item>();
                // rouletteId is stored as text; int.Parse throws a FormatException if it is not a
                // number.
                int id = int.Parse(data.rouletteId);
                DebugUtility.Log("id:" + id + "name;" + data.name);
                // data.num is used as the prop count. For gold and diamonds the same field is the
                // currency amount.
                props.Add(new Item(id, data.num));
                DebugUtility.Log("抽奖获取道具:" + props[0].Name);
                AddProps(props);
                break;
            case 5:// 装备
                int eid = int.Parse(data.rouletteId);
                // The piece is put straight onto hero Global.BianNId at level 1. GainEquip shows a
                // tip and returns without equipping if that hero is not owned.
                GainEquip(eid, 1, Global.BianNId);
                break;
            case 4:// 英雄
                int hid = int.Parse(data.rouletteId);
                // GainHero returns false and adds nothing when the hero is already owned, so a
                // duplicate hero draw is lost.
                GainHero(hid);
                break;

        }
        // Runs for every reward type, including unknown ones.
        PlayerSelf.Instance.Save();
        DelegateEventHandle.ResUpdateNotify();
    }
    #endregion

    /// <summary>
    /// 领取成就奖励
    /// </summary>
    public void GetAchievementReward(DataAchievement data)
    {
        DebugUtility.Log("达成成就,领取奖励:" + data.goldAward + ":diamend" + data.diamondAward);

        // Both achievement awards are added unclamped, then saved and announced in one step.
        PlayerSelf.Instance.Gold += data.goldAward;
        PlayerSelf.Instance.Diamond += data.diamondAward;
        PlayerSelf.Instance.Save();

        DelegateEventHandle.ResUpdateNotify();
    }

    #region 战斗中相关

    /// <summary>
    /// 战斗中使用道具
    /// </summary>
    public void UseBattleProps(int eid)
    {
        // Battle props work only while the current game mode is a BattleMode. Outside battle the
        // call does nothing.
        BattleMode battle = ToolUtility.GetBattleMode();
        if (battle == null)
            return;

        // At least one of the prop must be in the backpack before any tables are read.
        int num = PlayerSelf.Instance.mBackPack.GetTotalNumById(eid);
        if (num > 0)
        {
            DataProps prop = DataCache.GetPropsById(eid);
            // The prop's buffId links it to the buff table. A prop with no matching buff row does
            // nothing and is not consumed.
            DataBuff buff = DataCache.GetBuffById(prop.buffId);
            if (buff != null)
            {
                // The buff goes on the partner currently under control. Nothing happens, and
                // nothing is consumed, when there is none or it is dead.
                Partner part = RoleUtility.GetCurControlPartner();
                if (part == null || part.IsDead) return;

                // 添加是否有同类型效果判定
                if (part.mBuffManager.CheckHasSameTypeBuff(buff))
                {
                    // An active buff of the same type blocks use. The tip is shown for 2 seconds
                    // at height 120, and the prop stays in the backpack.
                    SystemTip.Instance.Display(Global.BuffSameType, 2f, 120f);
                    return;
                }

                // The prop is removed only after every check has passed, so a blocked use never
                // costs anything.
                if (PlayerSelf.Instance.mBackPack.DeleteProp(eid,1))
                {
                    // talkingdata
                    TDController.Instance.useItem(prop.name, 1);
                    
                    // A fresh Buff is built from the id for the partner. The DataBuff row read
                    // above is used only for the on-screen effect tip.
                    Buff b = new Buff(prop.buffId);
                    part.mBuffManager.AddBuff(b);
                    battle.BuffEffectTip(buff);
                    PlayerSelf.Instance.Save();

                    // Two backpack events follow: a general refresh and the id of the prop that
                    // was used.
                    BackPackUpdateNotify.Instance.NotifyBackPackUpdate();
                    BackPackUpdateNotify.Instance.NotifyPropsUsed(eid);
                }
            }
        }
    }

    #endregion



    #region 物品出售
    /// <summary>
    /// 出售物品(道具)
    /// </summary>
    /// <param name="item"></param>
    /// <param name="number"></param>
    public void SellProps(Item item, int number)
    {
        // Null items and items whose CanSell is false are ignored without any tip.
        if (item != null && item.CanSell)
        {
            // The total is computed before removal. Example: Price 50 and number 3 give 150 gold.
            int priceTotal = item.Price * number;
            // If the backpack cannot remove that many, no gold is paid and nothing is announced.
            bool succ = PlayerSelf.Instance.mBackPack.DeleteProp(item.EditId, number);
            if (succ)
            {
                // talkingdata
                TDController.Instance.useItem(item.Name, number);
                
                // The sale gold is added unclamped.
                PlayerSelf.Instance.Gold += priceTotal;
                PlayerSelf.Instance.Save();
                BackPackUpdateNotify.Instance.NotifyBackPackUpdate();
                DelegateEventHandle.ResUpdateNotify();
            }
        }
    }
    #endregion

    #region 装备相关


    /// <summary>
    /// 装备进阶
    /// </summary>
    public void JinJieEquip(Equipment target, PartnerInfo belong)
    {
        // Both the piece and its owner are required. Any failed check below returns silently, with
        // nothing spent.
        if (belong != null && target != null)
        {
            if (!target.CanJinjie)
                return;

            // The current exp and level carry over to the advanced piece, so advancing does not
            // reset strengthening progress.
            int expCur = target.ExpCur;// 精华继承
            int lev = target.Level;// 等级继承
            // UpToCL is the material prop id and UpCLNum the amount needed. The player must hold
            // at least that many and have UpGold gold.
            int clId = target.UpToCL;
            int clNum = target.UpCLNum;
            int haveNum = PlayerSelf.Instance.mBackPack.GetTotalNumById(clId);
            if (haveNum < clNum)
                return;

            if (PlayerSelf.Instance.Gold < target.UpGold)
                return;

            // UpToId is the equipment id after advancing. If that id has no equipment row, nothing
            // is charged and nothing changes.
            int finalEid = target.UpToId;
            DataEquip detail = DataCache.GetEquipById(finalEid);
            if (detail != null)
            {
                // The new piece gets its id, level and exp before InitById is called.
                Equipment newEquip = new Equipment();
                newEquip.EditId = finalEid;
                newEquip.Level = lev;
                newEquip.ExpCur = expCur;
                newEquip.InitById();

                // The owner swaps the old piece for the new one before the costs are taken.
                belong.EquipUpdate(target, newEquip);

                // The earlier count check is what ensures there is enough material; the return
                // value of DeleteProp is not read here.
                PlayerSelf.Instance.mBackPack.DeleteProp(clId, clNum);
                // talkingdata
                TDController.Instance.useItem(DataCache.GetPropsById(clId).name, clNum);
                
                // The gold cost is read from the old piece, the same value that was checked above.
                PlayerSelf.Instance.Gold -= target.UpGold;
                PlayerSelf.Instance.Save();
                DelegateEventHandle.ResUpdateNotify();
                // Listeners receive both the old and the new piece together with their owner.
                EquipUpdateNotify.Instance.NotifyEquipmentJinJie(target, newEquip, belong);
            }            
        }
    }


    /// <summary>
    /// 装备强化(1级1级增加)
    /// </summary>
    public void StrengthenEquipNew(Equipment target, PartnerInfo belong, List<Item> items, int totalGold)
    {
        // Level and exp are simulated on local copies. The target is replaced only at the end,
        // through EquipUpdate.
        if (belong != null && items != null)
        {
            int expCur = target.ExpCur;
            int eid = target.EditId;
            int lev = target.Level;
            int addExp = 0;
            bool reachMax = false;
            List<Item> cost = new List<Item>();

            // Each material entry counts Number times, and every unit contributes that entry's
            // Exp.
            for (int i = 0; i < items.Count; i++)
            {
                for (int j = 0; j < items[i].Number; j++)
                {
                    // addExp is reset for each unit, so a unit's exp is fully spent before the
                    // next unit starts. Exp left over when the cap is reached is discarded.
                    addExp = items[i].Exp;

                    cost.Add(items[i]);

                    // 尝试每点属性升级
                    while (addExp > 0)
                    {
                        // The row is read on every pass, but eid never changes in this method, so
                        // each pass reads the same row.
                        DataEquip info = DataCache.GetEquipById(eid);
                        // levelMax caps strengthening. Once the cap is reached, the flag stops the
                        // remaining work.
                        if (lev >= info.levelMax)
                        {
                            reachMax = true;
                            break;
                        }
                        else
                        {
                            // lev + 1 级需要获取当前等级的比例
                            int levExp = GameCalculate.Instance.GetEquipStrengthExp(info.level, lev, info.expRatio, info.expneed);
                            // itemExpNeed is what still remains to the next level. Example: the
                            // level needs 100 and expCur is 30, so 70 is needed; a unit worth 150
                            // raises the level, then 80 goes toward the following level with
                            // expCur reset to 0.
                            int itemExpNeed = levExp - expCur;
                            // Exactly enough exp also raises the level and leaves addExp at 0,
                            // which ends the loop.
                            if (addExp >= itemExpNeed)
                            {
                                addExp -= itemExpNeed;
                                expCur = 0;
                                lev += 1;// 升级之后查表要注意是增加1点属性，而不是从0开始
                            }
                            else
                            {
                                // A partial amount is stored as progress toward the next level.
                                expCur += addExp;
                                addExp = 0;
                            }
                        }
                    }

                    // This leaves only the loop over units of the current entry. Later entries
                    // still enter the loop, hit the cap check on their first unit, and stop there.
                    if (reachMax)
                        break;
                }
            }

            // 升级成功
            DataEquip da = DataCache.GetEquipById(eid);
            // The equipment row is read again; when it is missing, nothing is replaced, removed or
            // charged, but achievements are still refreshed.
            if (da != null)
            {
                // A new piece with the simulated final level and exp replaces the target.
                Equipment newEquip = new Equipment();
                newEquip.EditId = eid;
                newEquip.Level = lev; 
                newEquip.ExpCur = expCur;
                newEquip.InitById();
                belong.EquipUpdate(target, newEquip);

                // 删除道具
                for (int i = 0; i < items.Count; i++)
                {
                    // Every listed entry is logged and removed with its full Number, whether or
                    // not all of its units were applied before the cap.
                    TDController.Instance.useItem(items[i].Name, items[i].Number);
                    PlayerSelf.Instance.mBackPack.DeleteProp(items[i].EditId, items[i].Number);
                }

                // totalGold comes from the caller and is subtracted here without comparing it to
                // the player's gold.
                PlayerSelf.Instance.Gold -= totalGold;
                PlayerSelf.Instance.Save();
                DelegateEventHandle.ResUpdateNotify();
                // This path announces through DelegateEventHandle.EquipStrengthUpdate, while
                // StrengthenEquip uses EquipUpdateNotify.
                DelegateEventHandle.EquipStrengthUpdate(target, newEquip, belong);
            }

            // Runs whenever belong and items are non-null, even if the equipment row was missing.
            AchievementController.Instance.refreshAchievement();
        }
    }

    /// <summary>
    /// 装备强化(已逻辑支持多级一起)
    /// </summary>
    public void StrengthenEquip(Equipment target, PartnerInfo belong, List<Item> clList)
    {
        // Each list entry counts as a single unit worth its Exp, regardless of its Number field.
        if (belong != null && clList != null)
        {
            int expCur = target.ExpCur;
            int eid = target.EditId;
            int lev = target.Level;
            int addExp = 0;
            bool reachMax = false;
            List<Item> consumes = new List<Item>();

            for (int i = 0; i < clList.Count; i++)
            {
                // Every entry that is reached is recorded as consumed, including the one on which
                // the cap is found.
                addExp = clList[i].Exp;
                consumes.Add(clList[i]);

                // 尝试每点属性升级
                while (addExp > 0)
                {
                    DataEquip info = DataCache.GetEquipById(eid);
                    if (lev >= info.levelMax)
                    {
                        reachMax = true;
                        break;
                    }
                    else
                    {
                        // Same requirement formula as StrengthenEquipNew: the exp for the next
                        // level minus the exp already stored.
                        int itemExpNeed = GameCalculate.Instance.GetEquipStrengthExp(info.level, lev, info.expRatio, info.expneed) - expCur;
                        if (addExp >= itemExpNeed)
                        {
                            addExp -= itemExpNeed;
                            expCur = 0;
                            lev += 1;
                        }
                        else
                        {
                            expCur += addExp;
                            addExp = 0;
                        }
                    }
                }

                // Here reaching the cap leaves the whole list, so entries after it are never added
                // to consumes and stay in the backpack.
                if (reachMax)
                    break;
            }

            // 升级成功
            DataEquip da = DataCache.GetEquipById(eid);
            if (da != null)
            {
                // The piece is built from the equipment row, then level and exp are overridden
                // before InitById.
                Equipment newEquip = new Equipment(da);
                newEquip.Level = lev;
                newEquip.ExpCur = expCur;
                newEquip.InitById();
                belong.EquipUpdate(target, newEquip);

                // 删除道具
                for (int i = 0; i < consumes.Count; i++)
                {
                    TDController.Instance.useItem(consumes[i].Name, consumes[i].Number);
                    // Exactly one prop is removed per consumed entry. This method takes no gold.
                    PlayerSelf.Instance.mBackPack.DeleteProp(consumes[i].EditId,1);
                }
                PlayerSelf.Instance.Save();
                DelegateEventHandle.ResUpdateNotify();
                // Listeners receive the old piece, the new piece and the owner.
                EquipUpdateNotify.Instance.NotifyEquipmentStrengthen(target, newEquip, belong);

            }
        }
    }

    /// <summary>
    /// 技能升级
    /// </summary>
    public void UpgradeSkill(SkillChain target, PartnerInfo belong)
    {
        if (belong != null && target != null)
        {
            // 技能等级不能超过英雄等级
            if (target.mLevel < belong.Level)
            {
                // The gold price comes from GameCalculate for the chain's current state.
                int upCost = GameCalculate.Instance.GetSkillChainUpCost(target);
                // Having exactly the price is enough. With too little gold nothing happens and no
                // tip is shown.
                if (upCost <= PlayerSelf.Instance.Gold)
                {
                    // The skill goes up by exactly one level per call; the check above keeps it
                    // below the hero's level.
                    belong.SkillUpdate(target, target.mLevel + 1);
                    PlayerSelf.Instance.Gold -= upCost;
                    PlayerSelf.Instance.Save();
                    // Two separate skill events fire: one through SkillUpdateNotify and one
                    // through DelegateEventHandle.
                    SkillUpdateNotify.Instance.NotifySkillUpdate(target.Id, belong);
                    DelegateEventHandle.SkillUpdate(target.Id, belong);
                    DelegateEventHandle.ResUpdateNotify();
                }
            }
            // Achievements are refreshed even when no upgrade happened.
            AchievementController.Instance.refreshAchievement();
        }
    }

    #endregion         

    #region BuffGift

    /// <summary>
    /// Grants one of prop 10012, marks both buff-gift flags as bought, saves, and reports success
    /// for RActivityType.BuffGift.
    /// </summary>
    private void ActivationBuffGift()
    {
        int buffId = 10012;
        PlayerSelf.Instance.mBackPack.ItemAddById(buffId, 1);
        PlayerSelf.Instance.mRActivityBuffGift = true;
        PlayerSelf.Instance.mNewActivityBuffBuy = true;
        PlayerSelf.Instance.Save();
        DelegateEventHandle.RechargeActivityResult(RActivityType.BuffGift, true);
    }

    #endregion

    #region 装备礼包

    /// <summary>
    /// 7日签到 礼包
    /// </summary>
    void ActivationEquipment()
    {
        // Four fixed equipment ids go onto hero 10001, each at its table levelMax.
        int create1 = 10004;
        int create2 = 20004;
        int create3 = 30004;
        int create4 = 40004;
        int heroId = 10001;
        PartnerInfo hero = PlayerSelf.Instance.GetPartnerInfo(heroId);
        // Without that hero no equipment is applied, but the flags below are still set and success
        // is still reported.
        if (hero != null)
        {
            DataEquip create = DataCache.GetEquipById(create1);
            hero.ChangeEquipmentOnly(create1, create.levelMax, true);

            create = DataCache.GetEquipById(create2);
            hero.ChangeEquipmentOnly(create2, create.levelMax, true);

            create = DataCache.GetEquipById(create3);
            hero.ChangeEquipmentOnly(create3, create.levelMax, true);

            create = DataCache.GetEquipById(create4);
            hero.ChangeEquipmentOnly(create4, create.levelMax, true);

            // Equipment stats are recomputed first, then the hero's totals, once all four pieces
            // are in place.
            hero.UpdateEquipAttr();
            hero.UpdateTotalAttr();
        }
        PlayerSelf.Instance.mRActivityEquipGift = true;
        PlayerSelf.Instance.mNewActivityJSEBuy = true;
        PlayerSelf.Instance.Save();
        DelegateEventHandle.RechargeActivityResult(RActivityType.EquipGift, true);
    }

    #endregion

    /// <summary>
    /// 购买英雄
    /// </summary>
    /// <param name="eid"></param>
    public void BuyHero(int eid)
    {
        // An already owned hero cannot be bought again; the call returns silently.
        bool hasAlready = PlayerSelf.Instance.HasTargetPartner(eid);
        if (hasAlready) return;
        DataHero dataHero = DataCache.GetHeroById(eid);
        if (dataHero != null)
        {
            int hp = dataHero.price;
            // The hero's price is paid in diamonds and must be covered in full.
            if (PlayerSelf.Instance.Diamond >= hp)
            {
                // The return value of GainHero is not checked here; the diamonds are deducted
                // after the hero is added.
                GainHero(eid);
                PlayerSelf.Instance.Diamond -= hp;
                PlayerSelf.Instance.Save();
                DelegateEventHandle.ResUpdateNotify();
                DelegateEventHandle.BuyHeroNotify(eid, true);
                GainHeroTip(eid);
                // The analytics purchase is recorded with the hero's name and diamond price.
                TDController.Instance.purchaseItem(dataHero.HeroName, 1, dataHero.price);
            }
        } 
    }

    /// <summary>
    /// 给角色更换装备，直接穿戴，不显示穿戴对比界面，不减少原有装备数量
    /// </summary>
    /// <param name="equip">装备</param>
    /// <param name="hero">英雄</param>
    public void GainEquip(int equip, int level, int hero)
    {
        // The hero must be owned; otherwise Global.NoHero is shown and nothing is equipped.
        PartnerInfo pInfo = PlayerSelf.Instance.GetPartnerInfo(hero);
        if(pInfo == null)
        {
            SystemTip.Instance.Display(Global.NoHero);
            return;
        }

        // Save and the tip happen only when ChangeEquipmentOnly reports that it made a change.
        if (pInfo.ChangeEquipmentOnly(equip, level, true))
        {
            PlayerSelf.Instance.Save();
            DataEquip deData = DataCache.GetEquipById(equip);
            // The tip names the hero and the equipment row's name.
            SystemTip.Instance.Display(string.Format("{0} 获得并装备了 {1}", pInfo.Name, deData.name));
        }
    }

    /// <summary>
    /// 获得英雄 所有英雄获得的入口
    /// </summary>
    /// <param name="eid">英雄id</param>
    public bool GainHero(int eid)
    {
        // Every hero grant in this class passes through here, so the already-owned check applies
        // everywhere. A duplicate only logs an error and returns false.
        bool hasAlready = PlayerSelf.Instance.HasTargetPartner(eid);
        if (hasAlready)
        {
            DebugUtility.LogError("已拥有该英雄");
            return false;
        }
        DataHero data = DataCache.GetHeroById(eid);
        if (data != null)
        {
            // The hero is added at the table's starting level and awakening value.
            PlayerSelf.Instance.AddPartner(eid, data.HeroLevel, data.juexing);
            // Owning Global.BianNId sets mNewActivityBNvBuy2, which NewActBianNv2Buy checks to
            // refuse the hero-only pack.
            if (eid == Global.BianNId)
            {
                PlayerSelf.Instance.mNewActivityBNvBuy2 = true;
            }

            FunctionUtility.ShowHero(eid);

            return true;
        }

        // Also false when the hero id has no table row.
        return false;
    }

    private void GainHeroTip(int eid)
    {
        DataHero dataHero = DataCache.GetHeroById(eid);
        // The tip is built by concatenation, so string.Format only receives a plain string here.
        SystemTip.Instance.Display(string.Format("恭喜获得英雄 " + dataHero.HeroName));
    }

    #region VIP

    /// <summary>
    /// 购买Vip
    /// </summary>
    public void BuyVip()
    {
        // An existing VIP is refused with a tip before any payment starts.
        bool hasAlready = PlayerSelf.Instance.Vip.IsVip;
        if (hasAlready)
        {
            SystemTip.Instance.Display("已拥有Vip，无需重复购买");
            return;
        }

        // VIP is bought at the diamondPrice of the PayCode.VIP charge row, with any diamond
        // shortfall bought with money first. On success GainToday is cleared so the daily gift can
        // be claimed right away.
        BuyNewGiftByNewJiFei(PayCode.VIP, () =>
        {
            PlayerSelf.Instance.Vip.IsVip = true;
            PlayerSelf.Instance.Vip.GainToday = false;
            PlayerSelf.Instance.Save();
            DelegateEventHandle.VipBuyResult(true);
            DelegateEventHandle.ResUpdateNotify();
        });
    }

    /// <summary>
    /// 领取VIP每日礼包
    /// </summary>
    public void GainVipGiftDaily()
    {
        // The gift is given once until GainToday is cleared again. Nothing in this method clears
        // it.
        if (!PlayerSelf.Instance.Vip.GainToday)
        {
            Dictionary<int, DataVip> allVipItems = DataCache.GetVipAwardData();
            List<Item> props = new List<Item>();
            int gold = 0;
            // id是连续的，但是这么写更不容易意外
            foreach (KeyValuePair<int, DataVip> item in allVipItems)
            {
                // Each row grants either gold or goods. Gold is assigned rather than summed, so if
                // several rows carry gold, the last one enumerated sets the amount.
                if (item.Value.gainGold > 0)
                {
                    gold = item.Value.gainGold;
                }
                else if (!string.IsNullOrEmpty(item.Value.gainGoods))
                {
                    // 怪物禁魔石最多掉落1个，所以目前只可能为道具
                    string[] items = item.Value.gainGoods.Split(',');
                    int id = 0, num = 0;
                    // The goods text is a single "id,num" pair, and both halves must parse for the
                    // prop to be added.
                    if (int.TryParse(items[0], out id) && int.TryParse(items[1], out num))
                    {
                        props.Add(new Item(id, num));
                    }
                }
            }
            // Gold is clamped to its limit, props are added, and the result is saved and announced
            // there. The same list and gold then feed the gain popup below.
            AddGoldDiamondAndProps(gold, 0, props);
            PlayerSelf.Instance.Vip.GainToday = true;
            PlayerSelf.Instance.Save();
            DelegateEventHandle.VipDailyGain(true);
            BackPackUpdateNotify.Instance.NotifyPorpsGain(props, gold, 0);
        }
    }

    #endregion 

    #region 限时促销等充值活动

    /// <summary>
    /// 限时体验礼包
    /// </summary>
    public void XianshiActivity(int value)
    {
        // value is not read. The payment result comes back through PayCallback, whose GDGift case
        // runs ActivationResGift.
        PayController.Instance.payRMB(PayCode.GDGift, PayCallback);
    }

    /// <summary>
    /// Only JSJueXing and BuffGift are handled; other types do nothing, and value is not read.
    /// </summary>
    public void RechargeActivity(RActivityType type, int value)
    {
        switch (type)
        {
            case RActivityType.JSJueXing:
                // A result of 0 does nothing here. Result 1 shows Global.UngetJS, result 2 shows
                // Global.HasJuexing.
                int result = PlayerSelf.Instance.CheckCanJuexingJS();
                if (result == 0)
                {
                    // 可购买成功
                }
                else if (result == 1)
                {
                    SystemTip.Instance.Display(Global.UngetJS);
                }
                else if (result == 2)
                {
                    SystemTip.Instance.Display(Global.HasJuexing);
                }
                break;
            case RActivityType.BuffGift:
                // BuffGift is paid with money directly; PayCallback then runs BuffGiftGain.
                PayController.Instance.payRMB(PayCode.BUFFGift, PayCallback);
                break;
        }
    }

    private void ActivationJXJueXing()
    {
        // Awakens hero 10001 if it is owned. The flag is set and success is reported either way.
        PartnerInfo jxInfo = PlayerSelf.Instance.GetPartnerInfo(10001);
        if (jxInfo != null)
        {
            jxInfo.JueXingOption();
        }
        PlayerSelf.Instance.mRActivityJueXing = true;
        PlayerSelf.Instance.Save();
        DelegateEventHandle.RechargeActivityResult(RActivityType.JSJueXing, true);
    }

    private void ActivationResGift()
    {
        // Grants one of prop 10009, sets the gift flag, saves, and raises XianshiNotify.
        int id = 10009;
        PlayerSelf.Instance.mBackPack.ItemAddById(id, 1);
        PlayerSelf.Instance.mRActivityResGift = true;
        PlayerSelf.Instance.Save();
        DataProps data = DataCache.GetPropsById(id);
        if (data != null)
        {
            Item iTem = new Item(data);
            List<Item> items = new List<Item>();
            items.Add(iTem);
        }
        DelegateEventHandle.XianshiNotify(true);
    }

    #endregion

    #region 战斗相关

    /// <summary>
    /// 改变英雄的生命值
    /// </summary>
    /// <param name="target">被操作的目标</param>
    /// <param name="hp">值</param>
    public void ChangeHpInBattle(Role target, int hp)
    {
        // The change is applied in any mode. The battle display is told only when the current game
        // mode is a BattleMode.
        if (target != null)
        {
            target.ChangeHp(hp);
            BattleMode battle = GameSystem.Instance.mClient.mCurrentGameMode as BattleMode;
            if (battle != null)
            {
                battle.RoleHpChange(target);
            }
        }
    }

    /// <summary>
    /// 改变英雄的能量值
    /// </summary>
    /// <param name="target"></param>
    /// <param name="value"></param>
    public void ChangeEnergyInBattle(Role target, int value)
    {
        if (target != null)
        {
            // Same pattern as ChangeHpInBattle, but for energy and the energy display.
            target.ChangeEnergy(value);
            BattleMode battle = GameSystem.Instance.mClient.mCurrentGameMode as BattleMode;
            if (battle != null)
            {
                battle.RoleEnergyChange(target);
            }
        }
    }

    #endregion

    #region 奖励

    public void AddGoldDiamondAndProps(int gold, int diamond, List<Item> items)
    {
        // Both sums are clamped to the range 0 to the Global limit. Example: Gold 95 with gold
        // -120 gives -25, which is stored as 0.
        int gAll = PlayerSelf.Instance.Gold + gold;
        PlayerSelf.Instance.Gold = Mathf.Clamp(gAll, 0, Global.GoldMax);
        gAll = PlayerSelf.Instance.Diamond + diamond;
        PlayerSelf.Instance.Diamond = Mathf.Clamp(gAll, 0, Global.DiamondMax);
        // A null list skips the props but still saves and notifies.
        if (items != null)
        {
            foreach (Item item in items)
            {
                PlayerSelf.Instance.mBackPack.ItemAddById(item.EditId, item.Number);
            }
        }
        // One Save and one backpack and resource refresh cover all three changes.
        PlayerSelf.Instance.Save();
        BackPackUpdateNotify.Instance.NotifyBackPackUpdate();
        DelegateEventHandle.ResUpdateNotify();
    }

    public void AddProps(List<Item> items)
    {
        // A null list does nothing at all: no Save and no event.
        if (items != null)
        {
            foreach (Item item in items)
            {
                PlayerSelf.Instance.mBackPack.ItemAddById(item.EditId, item.Number);
            }
            PlayerSelf.Instance.Save();
            BackPackUpdateNotify.Instance.NotifyBackPackUpdate();
        }
    }

    /// <summary>
    /// 增加金币
    /// </summary>
    /// <param name="num"></param>
    public void AddGold(int num)
    {
        // Negative amounts are accepted and floor at 0, so this also serves to take gold away.
        int gAll = PlayerSelf.Instance.Gold + num;
        PlayerSelf.Instance.Gold = Mathf.Clamp(gAll, 0, Global.GoldMax);
        PlayerSelf.Instance.Save();
        DelegateEventHandle.ResUpdateNotify();
    }

    /// <summary>
    /// 增加钻石
    /// </summary>
    /// <param name="num"></param>
    public void AddDiamonds(int num)
    {
        // Same clamping as AddGold, using Global.DiamondMax.
        int gAll = PlayerSelf.Instance.Diamond + num;
        PlayerSelf.Instance.Diamond = Mathf.Clamp(gAll, 0, Global.DiamondMax);
        PlayerSelf.Instance.Save();
        DelegateEventHandle.ResUpdateNotify();
    }

    /// <summary>
    /// 当前英雄增加经验
    /// </summary>
    /// <param name="num"></param>
    public void AddExpToCur(int num)
    {
        // Works only in battle, and only for the partner currently under control, found by its
        // EId.
        BattleMode battle = ToolUtility.GetBattleMode();
        if (battle == null)
            return;

        Partner part = RoleUtility.GetCurControlPartner();
        if (part == null)
            return;
        PartnerInfo pInfo = PlayerSelf.Instance.GetPartnerInfo(part.EId);
        if(pInfo != null)
        {
            AddExp(pInfo, num);
        }
    }

    /// <summary>
    /// 英雄增加经验
    /// </summary>
    public bool AddExp(PartnerInfo pInfo, int expValue)
    {
        // Returns false and changes nothing at max level. Otherwise it returns true, even when the
        // level did not change.
        if (pInfo.Level >= pInfo.MaxLevel)
        {
            return false;
        }
        // Incoming exp is added to the stored progress before levels are taken off.
        int exp = pInfo.Exp + expValue;
        int expMax = pInfo.ExpMax;
        int lev = pInfo.Level;

        // Each pass spends one level's requirement. Example: level 5, Exp 80, ExpMax 100 and a
        // gain of 150 give 230, then 130 at level 6 with ExpMax = GetHeroExpNeed(6). If that need
        // is 120, the hero ends at level 7 with 10 exp.
        while (exp >= expMax)
        {        
            exp -= expMax;
            // Once the level equals MaxLevel, any exp that would overflow is dropped and the loop
            // stops with exp 0.
            if (lev < pInfo.MaxLevel)
            {
                lev += 1;
                // The requirement is looked up for the level just reached.
                expMax = GameCalculate.Instance.GetHeroExpNeed(lev);
            }
            else
            {
                exp = 0;
                expMax = 0;
                break;
            }  
        }

        if (lev != pInfo.Level)
        {
            // talkingdata
            int maxLev = RoleUtility.GetPartnersMaxLevel();
            if(lev > maxLev)
                TDController.Instance.updateLevel(lev);
        }

        // Level and leftover exp are written to the hero in one call.
        pInfo.LevelChangeUpdate(lev, exp);
        PlayerSelf.Instance.Save();

        // Both events fire whenever exp was applied, whether or not the level rose.
        DelegateEventHandle.LevelUpNotify(pInfo);
        DelegateEventHandle.ExpUpdateNotify(pInfo);
        return true;

    }

    #endregion

    /// <summary>
    /// 食用经验药
    /// </summary>
    /// <param name="pInfo"></param>
    /// <param name="dragId"></param>
    public void EatExpDrag(PartnerInfo pInfo, int dragId)
    {
        // Same exp loop as AddExp, but fed by one exp prop. It refuses at max level or when none
        // is held, showing a tip.
        if (pInfo.Level >= pInfo.MaxLevel)
        {
            SystemTip.Instance.Display("英雄已达最高级，无法继续升级");
            return;
        }

        int hasNum = PlayerSelf.Instance.mBackPack.GetTotalNumById(dragId);
        if (hasNum <= 0)
        {
            SystemTip.Instance.Display("道具不足");
            return;
        }

        // A prop id missing from the table returns without consuming anything.
        DataProps prop = DataCache.GetPropsById(dragId);
        if (prop == null)
            return;

        // gainExp is the exp granted by one prop.
        int expValue = prop.gainExp;
        int exp = pInfo.Exp + expValue;
        int expMax = pInfo.ExpMax;
        int lev = pInfo.Level;

        while (exp >= expMax)
        {
            exp -= expMax;
            if (lev < pInfo.MaxLevel)
            {
                lev += 1;
                expMax = GameCalculate.Instance.GetHeroExpNeed(lev);
            }
            else
            {
                exp = 0;
                expMax = 0;
                break;
            }
        }

        if (lev != pInfo.Level)
        {
            // talkingdata
            int maxLev = RoleUtility.GetPartnersMaxLevel();
            if(lev > maxLev)
                TDController.Instance.updateLevel(lev);
        }

        // One prop is removed after the result has been computed; the return value of DeleteProp
        // is not read.
        PlayerSelf.Instance.mBackPack.DeleteProp(dragId, 1);
        pInfo.LevelChangeUpdate(lev, exp);

        // 引导流程
        if (!PlayerSelf.Instance.HasEatExpDrag)
        {
            // The first use sets a persisted flag and queues the EatExpRed guide event once.
            PlayerSelf.Instance.HasEatExpDrag = true;
            LobbyDelayHandle.Instance.Add((int)EGuideEvent.EatExpRed);
        }

        PlayerSelf.Instance.Save();
        DelegateEventHandle.LevelUpNotify(pInfo);
        DelegateEventHandle.ExpUpdateNotify(pInfo);
        // 更新背包数据
        DelegateEventHandle.BackpackUpdate();
    }

    #region 战斗相关

    /// <summary>
    /// 击杀目标
    /// </summary>
    /// <param name="attacker"></param>
    /// <param name="beAttacker"></param>
    public void KilledTarget(Role attacker, Role beAttacker, bool needNotify = true)
    {
        // Does nothing unless the target is already dead.
        if (beAttacker.IsDead)
        {
            // Outside battle the method returns before RoleDead, whatever needNotify is.
            BattleMode battle = ToolUtility.GetBattleMode();
            if (battle == null)
                return;

            BattleScene scene = ToolUtility.GetBattleScene();
            // In ShiWan scenes kills earn nothing and count toward no achievement, but the death
            // is still reported below.
            if (scene != null && scene.ShiWan)
            {
                // 实玩模式下不统计击杀
            }
            else
            {
                // Only Partner attackers earn kill rewards.
                Partner owner = attacker as Partner;
                if (owner != null)
                {
                    // Kill exp, gold and goods go into the battle statistics, not straight to the
                    // player. PassedFuben pays them out when the stage is cleared.
                    List<Item> propGain = ToolUtility.GetItemsByString(beAttacker.mRoleBase.KillGoods);
                    battle.mStatistic.ExpGain(beAttacker.mRoleBase.KillExp);
                    battle.mStatistic.GoldGain(beAttacker.mRoleBase.KillGold);
                    battle.mStatistic.ItemsGain(propGain);

                    // 杀怪和杀人来区分
                    if (!(beAttacker is Partner))
                    {
                        // 统计击杀怪物相关成就
                        AchievementController.Instance.obtainAchievement(AchievementType.EnemyKillNum, 1);
                        // The monster's type selects one per-kind achievement counter. Types
                        // outside 0 to 11 add only to the general kill count above.
                        int eId = beAttacker.EId;
                        DataMonster data = DataCache.GetMonsterById(eId);
                        if (data != null)
                        {
                            switch (data.monsterType)
                            {
                                case 0:
                                    AchievementController.Instance.obtainAchievement(AchievementType.EnemyKillNum_shishigui, 1);
                                    break;
                                case 1:
                                    AchievementController.Instance.obtainAchievement(AchievementType.EnemyKillNum_huofa, 1);
                                    break;
                                case 2:
                                    AchievementController.Instance.obtainAchievement(AchievementType.EnemyKillNum_leifa, 1);
                                    break;
                                case 3:
                                    AchievementController.Instance.obtainAchievement(AchievementType.EnemyKillNum_dunbing, 1);
                                    break;
                                case 4:
                                    AchievementController.Instance.obtainAchievement(AchievementType.EnemyKillNum_xiaoshou, 1);
                                    break;
                                case 5:
                                    AchievementController.Instance.obtainAchievement(AchievementType.EnemyKillNum_niutou, 1);
                                    break;
                                case 6:
                                    AchievementController.Instance.obtainAchievement(AchievementType.EnemyKillNum_jiansheng, 1);
                                    break;
                                case 7:
                                    AchievementController.Instance.obtainAchievement(AchievementType.EnemyKillNum_terry, 1);
                                    break;
                                case 8:
                                    AchievementController.Instance.obtainAchievement(AchievementType.EnemyKillNum_king, 1);
                                    break;
                                case 9:
                                    AchievementController.Instance.obtainAchievement(AchievementType.EnemyKillNum_nvwang, 1);
                                    break;
                                case 10:
                                    AchievementController.Instance.obtainAchievement(AchievementType.EnemyKillNum_shenqiang, 1);
                                    break;
                                case 11:
                                    AchievementController.Instance.obtainAchievement(AchievementType.EnemyKillNum_yingmo, 1);
                                    break;
                            }
                        }                       
                    }
                }
            }
            // battle is always non-null here because of the early return, so needNotify alone
            // decides whether RoleDead runs.
            if (battle != null && needNotify)
            {
                battle.RoleDead(attacker, beAttacker);                
            }
        }
    }

    #endregion


    #region 复活相关


    /// <summary>
    /// 复活
    /// </summary>
    public void Revive()
    {
        // A revive costs Global.ReviveGoodsNeed diamonds. With fewer, the failure event fires and
        // nothing else changes.
        if (PlayerSelf.Instance.Diamond < Global.ReviveGoodsNeed)
        {
            DelegateEventHandle.ReviveResultNotify(false);
            return;
        }

        // 先清除老的
        GameSystem.Instance.mClient.mRoleManager.RemoveAllPartners();

        BattleScene scene = ToolUtility.GetBattleScene();
        if (scene != null)
        {
            // All partners were removed just before; CreateRoles rebuilds the mPartners list
            // iterated below.
            scene.CreateRoles();

            List<Partner> parts = GameSystem.Instance.mClient.mRoleManager.mPartners;
            foreach (Partner p in parts)
            {
                // Only active partners are put in the revive state and buffed.
                if (p.mIsActive)
                {
                    p.fsm.ChangeSingleState(new RoleStateRevive(p.fsm));
                    // 复活无敌一定的时间
                    Buff b = new Buff(Global.ReviveBuffId1004);
                    // Every revived partner gets buff Global.ReviveBuffId1004, a VIP also gets
                    // Global.ReviveBuffId1005, and during an unfinished guide a full-hp buff is
                    // added too.
                    p.mBuffManager.AddBuff(b);
                    // VIP
                    if (PlayerSelf.Instance.Vip.IsVip)
                    {
                        p.mBuffManager.AddBuff(new Buff(Global.ReviveBuffId1005));
                    }
                    // 如果是新手引导中的情况下的
                    if (PlayerSelf.Instance.mGuideStart && !PlayerSelf.Instance.m_GuideCompleteAll)
                    {
                        p.mBuffManager.AddBuff(new Buff((int)EGuideBuff.FullHp));
                    }

                    // buff 效果提示
                    BattleMode battle = ToolUtility.GetBattleMode();
                    // The effect tip shows only the Global.ReviveBuffId1004 buff, once for each
                    // active partner.
                    if (battle != null)
                    {
                        DataBuff buff = DataCache.GetBuffById(Global.ReviveBuffId1004);
                        battle.BuffEffectTip(buff);
                    }
                }
            }
        }
        // Diamonds are taken after the roles are rebuilt, then saved and announced.
        PlayerSelf.Instance.Diamond -= Global.ReviveGoodsNeed;
        PlayerSelf.Instance.Save();
        DelegateEventHandle.ReviveResultNotify(true);
        DelegateEventHandle.ResUpdateNotify();

        // 设置记录，这一关限制路灯终结名次
        JiFeiDianAbout.ReviveInThisBattle = true;
        // JiFeiDianAbout.ReviveInThisBattle is set just before, so the rest of this battle knows a
        // revive happened.
        TDController.Instance.purchaseItem("复活", 1, Global.ReviveGoodsNeed);
    }

    #endregion

    #region 副本相关

    /// <summary>
    /// 通关一个副本
    /// </summary>
    /// <param name="sceneId"></param>
    public void PassedFuben(int sceneId)
    {
        // 副本10004 通关两次解锁某功能 引导
        if (sceneId == 10004)
        {
            // The win counter for stage 10004 lives on LobbyDelayHandle and rises on every clear.
            // The second clear queues the PassGuide8 event once, guarded by a persisted flag.
            LobbyDelayHandle lobbyDelay = LobbyDelayHandle.Instance;
            if (++lobbyDelay.VictoryCountIn10004 == 2 &&
                !PlayerSelf.Instance.HasPass10004Twice)
            {
                PlayerSelf.Instance.HasPass10004Twice = true;
                LobbyDelayHandle.Instance.Add((int)ELobbyDelayEvent.PassGuide8);
            }
        }

        // battle can be null; without it, the record, exp and loot steps below are all skipped.
        BattleMode battle = GameSystem.Instance.mClient.mCurrentGameMode as BattleMode;
        DataFuben fbData = DataCache.GetFubenById(sceneId);
        // An unknown stage id returns here, so nothing below runs, including Save and the
        // achievement refresh.
        if (fbData == null) return;
        // When PassedAFuben returns true, the first-clear branch adds fbData.firstBlood diamonds
        // and checks unlocks.
        bool firstBloodGain = PlayerSelf.Instance.fbManager.PassedAFuben(sceneId);
        // 首胜钻石奖励
        if (firstBloodGain)
        {
            TDController.Instance.onRewardVirtualCurrency(fbData.firstBlood, "首胜" + sceneId);
            if (battle != null)
            {
                // The first-clear diamonds go into the statistics and reach the player through
                // GetDiamondGain below, not directly.
                battle.mStatistic.DiamondGain(fbData.firstBlood);
                battle.mStatistic.IsFirstPassed = true;
            }
            // 通关之后根据配置定时升级两个英雄
            HeroManager.Instance.OnFbPassed(sceneId);

            // 解锁检查
            List<int> ids = DataCache.GetAllFubenId();
            // Every stage with a non-zero fbType whose unlockId is this stage gets an unlock
            // notification.
            foreach (int id in ids)
            {
                DataFuben curData = DataCache.GetFubenById(id);
                if (curData.fbType != 0 && 
                    curData.unlockId == sceneId)
                {
                    // 副战场解锁
                    PlayerSelf.Instance.fbManager.ActFbUnlockNotify(id);
                }
            }
        }

        if (battle != null)
        {
            // 通关记录
            PlayerSelf.Instance.fbManager.UpdateHistory(sceneId,battle.mStatistic.BattleTime, 
                battle.mStatistic.Combe, battle.mStatistic.DeadCount,battle.mStatistic.Stars);
            // vip 加成
            bool isVip = PlayerSelf.Instance.Vip.IsVip;
            if(isVip)
            {
                // ExpGain is also called once per kill to add up exp, so this adds the current
                // total once more. Example: 200 collected becomes 400 for a VIP.
                battle.mStatistic.ExpGain((int)(battle.mStatistic.GetExpGain() * 1f));                
            }
            
            // 参加战斗的参战者
            List<PartnerInfo> parters = PlayerSelf.Instance.GetPartnersForFight();

            foreach (PartnerInfo pInfo in parters)
            {
                // Every fighting partner receives the full total, not a share of it.
                AddExp(pInfo, battle.mStatistic.GetExpGain());
            }

            // vip 加成
            if (isVip)
            {
                // Same VIP handling for gold: the collected gold is added once more.
                battle.mStatistic.GoldGain((int)(battle.mStatistic.GetGoldGain() * 1f));
            }
            List<Item> itemsGain = battle.mStatistic.GetItemsGain();
            if (isVip)
            {
                foreach (Item item in itemsGain)
                {
                    // VIP doubles each item count in place. Example: Number 3 becomes 6.
                    item.Number += (int)(item.Number * 1f);
                }
            }
            // All battle gains are paid through the clamped path, which also saves and notifies.
            AddGoldDiamondAndProps(battle.mStatistic.GetGoldGain(), battle.mStatistic.GetDiamondGain(), itemsGain);
        }
        PlayerSelf.Instance.Save();

        // Achievements are refreshed after every clear of a known stage.
        AchievementController.Instance.refreshAchievement();
    }

    #endregion

    #region 替换上场功能
    /// <summary>
    /// 替换上场
    /// </summary>
    /// <param name="eid"></param>
    /// <param name="completeCallback"></param>
    public bool ChangeFightPartner(int eid, Action completeCallback = null)
    {
        // The incoming partner must exist and be alive. It enters at the current partner's local
        // position; with no current partner the change fails.
        Partner hero = RoleUtility.GetTargetPartner(eid);
        if (hero == null || hero.IsDead)
        {
            return false;
        }

        Partner cur = RoleUtility.GetCurControlPartner();
        if (cur != null)
        {
            Vector3 curPos = cur.mRoleGO.transform.localPosition;
            return ChangeFightPartner(eid, curPos, completeCallback);
        }
        DebugUtility.Log("Change Fail");
        return false;
    }

    /// <summary>
    /// 更换上场对象
    /// </summary>
    /// <param name="eid">目标</param>
    /// <param name="pos">位置</param>
    /// <param name="completeCallback">回调</param>
    public bool ChangeFightPartner(int eid, Vector3 pos, Action completeCallback = null)
    {
        // Returns true only when the target exists and is alive. A dead or missing target changes
        // nothing.
        bool ret = false;

        Partner hero = RoleUtility.GetTargetPartner(eid);
        if (hero != null && !hero.IsDead)
        {
            Partner cur = RoleUtility.GetCurControlPartner();
            // The outgoing partner is put in the leave state only if it is alive.
            if (cur != null && !cur.IsDead)
            {
                cur.fsm.ChangeSingleState(new RoleStateXiaChang(cur.fsm));
            }

            RoleShangChangeEnterData data = new RoleShangChangeEnterData(pos, completeCallback);
            // 为了解决buff控制问题，要设置角色的eid，便于由控制逻辑判定，可操作对象
            PlayerSelf.Instance.CtrlEId = eid;
            Partner partner = RoleUtility.GetTargetPartner(eid);
            // The incoming partner enters with the given position and callback.
            partner.fsm.ChangeSingleState(new RoleStateShangChang(data,partner.fsm));

            BattleMode battle = ToolUtility.GetBattleMode();
            if (battle != null)
            {
                // The battle mode is told which partner is now under control.
                battle.ChangeControlPartnerNotify(partner);
            }

            DelegateEventHandle.PartnerChangeNotify();
            ret = true;
        }
        return ret;
    }

    #endregion

    /// <summary>
    /// 购买金币或钻石
    /// </summary>
    public void BuyCoin(int coinNum, CoinType coinType, int rmb, bool is360)
    {
        // If the coin type is neither gold nor diamond, PayCode.Gold2w is charged.
        PayCode payCode = PayCode.Gold2w;
        if (coinType == CoinType.Gold)
        {
            payCode = PayController.Instance.getPayCodeGold(coinNum);
        }
        else if (coinType == CoinType.Diamond)
        {
            payCode = PayController.Instance.getPayCodeDiamond(coinNum);
        }
        // is360 is passed through to payRMB unchanged.
        PayController.Instance.payRMB(payCode, PayCallback, is360);
    }

    private void PayCallbackForXianshi(PayCode payCode, bool isSuccess)
    {
        // Runs ActivationResGift on success, as PayCallback's GDGift case does.
        if (isSuccess)
        {
            ActivationResGift();
        }
    }

    #region 友盟 新计费点 回掉

    private void PayCallback(PayCode payCode, bool isSuccess)
    {
        // A failed payment does nothing: no reward and no analytics record.
        if (isSuccess)
        {
            switch (payCode)
            {
                    // 充值 金币和钻石
                case PayCode.Gold2w:
                case PayCode.Gold4w:
                case PayCode.Gold9w:
                case PayCode.Gold15w:
                case PayCode.Gold40w:
                case PayCode.Diamond20:
                case PayCode.Diamond45:
                case PayCode.Diamond96:
                case PayCode.Diamond160:
                case PayCode.Diamond450:
                    // rewardType 1 pays gold and 2 pays diamonds. rewardNum is text read with
                    // int.Parse, so a non-numeric value throws.
                    DataCharging charge = DataCache.getChargeItemById((int)payCode);
                    if (charge.rewardType == 1)
                    {
                        int gold = int.Parse(charge.rewardNum);
                        BuyCoinCallback(gold, CoinType.Gold);
                    }
                    else if (charge.rewardType == 2)
                    {
                        int diamond = int.Parse(charge.rewardNum);
                        BuyCoinCallback(diamond, CoinType.Diamond);
                    }
                    break;
                case PayCode.BUFFGift:// 原战斗强化
                    // Gift codes reuse the same *Gain methods as the diamond path in
                    // BuyNewGiftByNewJiFei, so paying either way grants the same content and sets
                    // the same flag.
                    BuffGiftGain();
                    break;
                case PayCode.JSEquip:// 剑圣装备
                    JSEquipGain();
                    break;
                case PayCode.GDGift:// 限时体验传说道具礼包
                    ActivationResGift();
                    break;
                // 每日特价 变女武礼包
                case PayCode.BianNvAll: // 礼包1：变女武，本体+装备1级
                    BianNv1Gain();
                    break;
                case PayCode.BianNvH: // 礼包2：变女武 本体
                    BianNv2Gain();
                    break;
                case PayCode.BianNvE: // 礼包3：变女武 装备1级 
                    BianNv3Gain();
                    break;
                // 1元
                case PayCode.OneYuan:
                    OneYuanGain();
                    break;
                // 每日特价 招馨礼包
                case PayCode.ZhaoXinAll: // 礼包1：招馨，本体+装备1级
                    ZhaoXinAllGain();
                    break;
                case PayCode.ZhaoXinH: // 礼包2：招馨 本体
                    ZhaoXinHGain();
                    break;
                case PayCode.ZhaoXinE: // 礼包3：招馨 装备1级 
                    ZhaoXinEGain();
                    break;
                // 超值限时礼包
                case PayCode.ChaoZhiStone: // 超值礼包1:禁魔石*N
                    ChaoZhiStoneGain();
                    break;
                case PayCode.ChaoZhiTuzhi: // 超值礼包2:禁魔图纸*N 
                    ChaoZhiTuzhiGain();
                    break;
                case PayCode.ChaoZhiUp: // 超值礼包3:强化券*N
                    ChaoZhiUpGain();
                    break;
                // 限时体验
                case PayCode.XianShi: 
                    XianShiGain();
                    break;
            }

            // After any success the charge row is read again for analytics. price/100 is integer
            // division, so 600 records 6 and 199 records 1.
            DataCharging charging = DataCache.getChargeItemById((int)payCode);
            // talkingdata
            TDController.Instance.purchaseItem(charging.NameCN, 1, charging.price/100);
        }
    }

    private void BuyCoinCallback(int coinNum,CoinType coinType)
    {
        // The amount is added with clamping, then the gain animation is shown with no items.
        if (coinType == CoinType.Gold)
        {
            AddGold(coinNum);
            GainFlyNotify.Instance.NotifyGainFly(null, coinNum, 0);
        }
        else if (coinType == CoinType.Diamond)
        {
            AddDiamonds(coinNum);
            GainFlyNotify.Instance.NotifyGainFly(null, 0, coinNum);
        }
    }

    #endregion

    #region 抽奖

    /// <summary>
    /// 抽奖相关 返回成功不成功
    /// </summary>
    /// <param name="type"></param>
    public bool BuyLottory(int type)
    {
        // Type 1 is a single draw and type 2 a five-draw. Any other type returns false without
        // charging.
        bool success = false;
        switch (type)
        {
            case 1:
// 如果是引导流程第二次抽奖，免费+ 新流程里不弹充值界面 begin              
                GuideState state = PlayerSelf.Instance.m_GuideState;
                // During the guide, the first single draw is free. It returns true at once, with
                // no diamond cost and no bonus gold, and the persisted flag allows this only once.
                if (state == GuideState.Ing && 
                   !PlayerSelf.Instance.m_FreeLottory)
                {
                    PlayerSelf.Instance.m_FreeLottory = true;
                    PlayerSelf.Instance.Save();
// 免费+ end
                    return true;
                }

                // With too few diamonds the draw fails with no tip.
                if (PlayerSelf.Instance.Diamond < Global.RolatePriceOnce)
                {
                    success = false;
                }
                else
                {
                    PlayerSelf.Instance.Diamond -= Global.RolatePriceOnce;
                    // A single paid draw also grants Global.RolateRewardGold gold.
                    PlayerSelf.Instance.Gold += Global.RolateRewardGold;
                    // talkingdata
                    TDController.Instance.purchaseItem("抽奖一次", 1, Global.RolatePriceOnce);
                    PlayerSelf.Instance.Save();
                    DebugUtility.Log("单次购买");
                    success = true;
                }
                break;
            case 2:
                if (PlayerSelf.Instance.Diamond < Global.RolatePriceMulti)
                {
                    success = false;
                }
                else
                {
                    PlayerSelf.Instance.Diamond -= Global.RolatePriceMulti;
                    // A five-draw grants five times that gold.
                    PlayerSelf.Instance.Gold += Global.RolateRewardGold * 5;
                    // talkingdata
                    TDController.Instance.purchaseItem("抽奖五次", 1, Global.RolatePriceMulti);
                    DebugUtility.Log("购买五次");
                    PlayerSelf.Instance.Save();
                    success = true;
                }
                break;
        }

        return success;
    }

    #endregion

    #region 商城相关

    /// <summary>
    /// 商城购买
    /// </summary>
    public void BuyMallItem(int mallId, int number)
    {
        DataMall data = DataCache.GetMallItemById(mallId);
        if (data == null)
        {
            return;
        }
        // Example: unit price 200 and number 3 cost 600.
        int totalPrice = data.price * number;
        bool purchaseSucc = false;
        // coinType 0 pays in gold and 1 in diamonds. Any other type never succeeds, so nothing is
        // granted.
        if (data.coinType == 0)
        {
            if (totalPrice <= PlayerSelf.Instance.Gold)
            {
                PlayerSelf.Instance.Gold -= totalPrice;
                purchaseSucc = true;
            }
        }
        else if (data.coinType == 1)
        {
            if (totalPrice <= PlayerSelf.Instance.Diamond)
            {
                PlayerSelf.Instance.Diamond -= totalPrice;
                purchaseSucc = true;
            }
        }
        // 购买道具
        if (purchaseSucc)
        {
            int itemEid = data.eid;
            // Each mall row holds count props per purchase, so the backpack receives count ×
            // number.
            int itemCount = data.count * number;
            PlayerSelf.Instance.mBackPack.ItemAddById(itemEid, itemCount);
            PlayerSelf.Instance.Save();
            DelegateEventHandle.ResUpdateNotify();
            BackPackUpdateNotify.Instance.NotifyBackPackUpdate();
            // 添加飞的图标表现
            List<Item> props = new List<Item>();
            // The gain animation shows one item built from the prop row.
            DataProps propData = DataCache.GetPropsById(itemEid);
            Item itemAdd = new Item(propData);
            props.Add(itemAdd);
            GainFlyNotify.Instance.NotifyGainFly(props, 0, 0);
            // Analytics records 0 for gold purchases and the unit diamond price otherwise.
            float price;
            if (data.coinType == 0)
            {
                price = 0;
            }
            else
            {
                price = data.price;
            }
            // talkingdata
            TDController.Instance.purchaseItem(data.name, number, price);
        }
    }

    #endregion

    #region 7日签到礼包相关

    public void Gain7DaysGift(int day, bool isFirstWeek)
    {
        // day starts at 1, while the timer's states start at index 0. Anything other than CanGet
        // returns silently.
        SDayGainState state = DailyTimer.Instance.Get7DayGainState(day - 1);
        if (state != SDayGainState.CanGet)
            return;

        DataSign data = DataCache.Get7DayItemById(day, isFirstWeek);
        if (data != null)
        {
            List<Item> items = ToolUtility.GetItemsByString(data.gainGoods);

            // Gold, diamonds and goods are granted through the clamped path first.
            AddGoldDiamondAndProps(data.gainGold, data.gainDiamond, items);
            bool tip = false;
            // 增加英雄
            if (data.gainHero > 0)
            {
                // The hero tip is shown later, and only when GainHero actually added the hero.
                tip = GainHero(data.gainHero);
            }
            // 增加装备
            if (data.gainEquip > 0)
            {                
                DataEquip deData = DataCache.GetEquipById(data.gainEquip);
                // Gift equipment goes onto hero Global.ShenPanId at the piece's levelMax.
                GainEquip(data.gainEquip, deData.levelMax, Global.ShenPanId);
            }
            PlayerSelf.Instance.Save();
            if (tip)
            {
                DelegateEventHandle.BuyHeroNotify(data.gainHero, true);
                GainHeroTip(data.gainHero);
            }
            // The day is marked claimed after all grants.
            DailyTimer.Instance.GainCurSucc();
            DelegateEventHandle.SDayMarkNotify();
            // The gain popup appears only when there was something besides a hero or equipment.
            if (items.Count > 0 || data.gainGold > 0 || data.gainDiamond > 0)
            {
                BackPackUpdateNotify.Instance.NotifyPorpsGain(items, data.gainGold, data.gainDiamond);
            }
        }
    }

    #endregion

    #region 新增礼包需求

    #region 原有的战斗礼包（剑圣，女王）

    /// <summary>
    /// 原战斗礼包 (新计费点 已对接 2016.2.23)
    /// </summary>
    public void NewActBuffBuy()
    {
        // The pack can be bought once; the flag is set by BuffGiftGain.
        if (PlayerSelf.Instance.mNewActivityBuffBuy)
        {
            SystemTip.Instance.Display("已购买过此礼包，无法购买");
            return;
        }

        // Spends diamonds, buying any shortfall first, then runs BuffGiftGain.
        BuyNewGiftByNewJiFei(PayCode.BUFFGift, BuffGiftGain);
    }

    private void BuffGiftGain()
    {
        DataCharging data = DataCache.getChargeItemById((int)PayCode.BUFFGift);
        if (data != null)
        {
            // 1丹炉1爆灵 
            List<Item> props = ToolUtility.GetItemsByString(data.rewardId);
            foreach (Item item in props)
            {
                PlayerSelf.Instance.mBackPack.ItemAddById(item.EditId, item.Number);
            }
            // The flag is set only after the props are added, and it persists.
            PlayerSelf.Instance.mNewActivityBuffBuy = true;
            PlayerSelf.Instance.Save();
            DelegateEventHandle.NewActGainNomalNotify();
        }
    }
    #endregion

    #region 剑圣装备礼包

    /// <summary>
    /// 剑圣15级套装装备  
    /// </summary>
    public void NewActJSEquipBuy()
    {
        if (PlayerSelf.Instance.mNewActivityJSEBuy)
        {
            SystemTip.Instance.Display("已购买过此礼包，无法购买");
            return;
        }

        // 判断是否有该英雄
        int id = 10001;
        // Hero 10001 must be owned before payment starts.
        PartnerInfo info = PlayerSelf.Instance.GetPartnerInfo(id);
        if (info == null)
        {
            SystemTip.Instance.Display("尚未获得英雄 剑圣 ，无法购买该礼包");
            return;
        }

        BuyNewGiftByNewJiFei(PayCode.JSEquip, JSEquipGain);
    }

    private void JSEquipGain()
    {
        // Also reached from PayCallback's JSEquip case, so the hero is checked again here. Without
        // it nothing is equipped and the flag stays unset.
        DataCharging data = DataCache.getChargeItemById((int)PayCode.JSEquip);
        if (data != null)
        {
            int id = 10001;
            PartnerInfo info = PlayerSelf.Instance.GetPartnerInfo(id);

            if (info == null)
            {
                return;
            }

            List<int> Eids = ToolUtility.GetEquipListByString(data.rewardEqiup);
            foreach (int eid in Eids)
            {
                // Each piece in rewardEqiup is put on at level 1.
                info.ChangeEquipmentOnly(eid, 1, true);
            }
            PlayerSelf.Instance.mNewActivityJSEBuy = true;
            PlayerSelf.Instance.Save();
            DelegateEventHandle.NewActGainNomalNotify();
            DelegateEventHandle.ResUpdateNotify();
        }
    }

    #endregion

    #region 变女武礼包

    /// <summary>
    /// 变女武礼包1，包括：
    /// 【1】该英雄
    /// 【2】指定怪物阴魔装备（完整60级，套装装备）
    /// </summary>
    public void NewActBianNv1Buy()
    {
        DebugUtility.Log("BianNv1Buy");
        // The full pack is refused only when both the hero-only flag and the equipment-only flag
        // are set.
        if (PlayerSelf.Instance.mNewActivityBNvBuy2 && PlayerSelf.Instance.mNewActivityBNvBuy3)
        {
            SystemTip.Instance.Display("已购买过此礼包，无法购买");
            return;
        }
        BuyNewGiftByNewJiFei(PayCode.BianNvAll, BianNv1Gain);
    }

    /// <summary>
    /// 变女武礼包2，包括：
    /// 【1】该英雄
    /// </summary>
    public void NewActBianNv2Buy()
    {
        DebugUtility.Log("BianNv2Buy");
        if (PlayerSelf.Instance.mNewActivityBNvBuy2)
        {
            SystemTip.Instance.Display("已购买过此礼包，无法购买");
            return;
        }

        // 判断是否已有该英雄
        int eid = 10004;
        // Hero 10004 must not be owned, since this pack contains only the hero.
        PartnerInfo info = PlayerSelf.Instance.GetPartnerInfo(eid);
        if (info != null)
        {
            DataHero data = DataCache.GetHeroById(eid);
            SystemTip.Instance.Display(string.Format("您已拥有英雄 {0} , 无法购买此礼包", data.HeroName));
            return;
        }

        BuyNewGiftByNewJiFei(PayCode.BianNvH, BianNv2Gain);
    }

    /// <summary>
    /// 变女武礼包3，包括：
    /// 【2】指定怪物阴魔装备（完整60级，套装装备）
    /// </summary>
    public void NewActBianNv3Buy()
    {
        DebugUtility.Log("BianNv3Buy");
        if (PlayerSelf.Instance.mNewActivityBNvBuy3)
        {
            SystemTip.Instance.Display("已购买过此礼包，无法购买");
            return;
        }

        // 判断是否有该英雄
        int eid = 10004;
        // Hero 10004 must be owned, since this pack contains only that hero's equipment.
        PartnerInfo info = PlayerSelf.Instance.GetPartnerInfo(eid);
        if (info == null)
        {
            DataHero data = DataCache.GetHeroById(eid);
            SystemTip.Instance.Display(string.Format("尚未拥有英雄 {0} , 无法购买此礼包", data.HeroName));
            return;
        }

        BuyNewGiftByNewJiFei(PayCode.BianNvE, BianNv3Gain);
    }

    private void BianNv1Gain()
    {
        DataCharging data = DataCache.getChargeItemById((int)PayCode.BianNvAll);
        if (data != null)
        {
            // 礼包内容 1.买送英雄 2.送装备
            int eid = data.rewardHero;

            // If the hero was already owned, GainHero adds nothing, and the equipment below goes
            // onto the existing hero.
            GainHero(eid);
            PartnerInfo info = PlayerSelf.Instance.GetPartnerInfo(eid);
            if (info == null)
            {
                DebugUtility.LogError(string.Format("英雄{0}丢失", eid));
                return;
            }
            List<int> Eids = ToolUtility.GetEquipListByString(data.rewardEqiup);
            foreach (int equipId in Eids)
            {
                info.ChangeEquipmentOnly(equipId, 1, true);
            }
            // The full pack sets both sub-pack flags, so neither smaller pack can be bought
            // afterwards.
            PlayerSelf.Instance.mNewActivityBNvBuy2 = true;
            PlayerSelf.Instance.mNewActivityBNvBuy3 = true;
            PlayerSelf.Instance.Save();
            DelegateEventHandle.BuyHeroNotify(eid, true);
            DelegateEventHandle.NewActGainNomalNotify();
            DelegateEventHandle.ResUpdateNotify();
        }
    }

    private void BianNv2Gain()
    {
        DataCharging data = DataCache.getChargeItemById((int)PayCode.BianNvH);
        if (data != null)
        {
            // 礼包内容 1.买送英雄
            int eid = data.rewardHero;
            // Both flags of the full pack are not needed here; only the hero-only flag is set.
            GainHero(eid);
            PlayerSelf.Instance.mNewActivityBNvBuy2 = true;
            PlayerSelf.Instance.Save();
            DelegateEventHandle.NewActGainNomalNotify();
            DelegateEventHandle.ResUpdateNotify();
        }
    }

    private void BianNv3Gain()
    {
        DataCharging data = DataCache.getChargeItemById((int)PayCode.BianNvE);
        if (data != null)
        {
            // 礼物内容 1.送装备（完整60级，套装装备）
            int eid = 10004;
            // Equipment goes to hero 10004. Without that hero nothing is granted and the flag
            // stays unset.
            PartnerInfo info = PlayerSelf.Instance.GetPartnerInfo(eid);
            if (info == null)
            {
                return;
            }
            List<int> Eids = ToolUtility.GetEquipListByString(data.rewardEqiup);
            foreach (int equipId in Eids)
            {
                info.ChangeEquipmentOnly(equipId, 1, true);
            }
            PlayerSelf.Instance.mNewActivityBNvBuy3 = true;
            PlayerSelf.Instance.Save();
            DelegateEventHandle.NewActGainNomalNotify();
            DelegateEventHandle.ResUpdateNotify();
        }
    }
    #endregion

    #region 1元礼包
    public void NewActOneYuanBuy(EPartType type)
    {
        DebugUtility.Log("OneYuanBuy");
        if (PlayerSelf.Instance.mNewActivityOneYuan)
        {
            SystemTip.Instance.Display("已购买过此礼包，无法购买");
            return;
        }

        // Paid with money directly, not through the diamond path. The callback grants only on
        // success.
        PayController.Instance.payRMB(PayCode.OneYuan, (pCode, succ) =>
        {
            if (succ)
            {
                OneYuanGain();
            }
        });
    }

    private void OneYuanGain()
    {
        DataCharging data = DataCache.getChargeItemById((int)PayCode.OneYuan);
        if (data != null)
        {
            // rewardMoney is added to Gold and rewardGold to Diamond, both unclamped.
            PlayerSelf.Instance.Gold += data.rewardMoney;
            PlayerSelf.Instance.Diamond += data.rewardGold;
            List<Item> propsAgain = ToolUtility.GetItemsByString(data.rewardId);
            foreach (Item item in propsAgain)
            {
                PlayerSelf.Instance.mBackPack.ItemAddById(item.EditId, item.Number);
            }

            // Setting this flag blocks a second purchase through NewActOneYuanBuy.
            PlayerSelf.Instance.mNewActivityOneYuan = true;
            PlayerSelf.Instance.Save();
            DelegateEventHandle.ResUpdateNotify();
            DelegateEventHandle.NewActGainNomalNotify();
        }
    }

    #endregion

    #region 每日特价 招馨礼包

    public void NewActZhaoXin1Buy()
    {
        DebugUtility.Log("ZhaoXin1Buy");
        // Same rules as the BianNv packs: the full pack is refused only when both sub-pack flags
        // are set.
        if (PlayerSelf.Instance.mNewActivityZhaoXBuy2 && PlayerSelf.Instance.mNewActivityZhaoXBuy3)
        {
            SystemTip.Instance.Display("已购买过此礼包，无法购买");
            return;
        }
        BuyNewGiftByNewJiFei(PayCode.ZhaoXinAll, ZhaoXinAllGain);
    }

    public void NewActZhaoXin2Buy()
    {
        DebugUtility.Log("ZhaoXin2Buy");
        // Only the hero-only flag is checked. Unlike the BianNv packs, hero ownership is not
        // checked before payment.
        if (PlayerSelf.Instance.mNewActivityZhaoXBuy2)
        {
            SystemTip.Instance.Display("已购买过此礼包，无法购买");
            return;
        }
        BuyNewGiftByNewJiFei(PayCode.ZhaoXinH, ZhaoXinHGain);
    }

    public void NewActZhaoXin3Buy()
    {
        DebugUtility.Log("ZhaoXin3Buy");
        // No check here that the hero is owned; ZhaoXinEGain returns without granting if hero
        // 10005 is missing.
        if (PlayerSelf.Instance.mNewActivityZhaoXBuy3)
        {
            SystemTip.Instance.Display("已购买过此礼包，无法购买");
            return;
        }
        BuyNewGiftByNewJiFei(PayCode.ZhaoXinE, ZhaoXinEGain);
    }

    private void ZhaoXinAllGain()
    {
        DataCharging data = DataCache.getChargeItemById((int)PayCode.ZhaoXinAll);
        if (data != null)
        {
            // 礼包内容 1.买送英雄 2.送装备
            int eid = data.rewardHero;
            // An already owned hero is not added again, and the equipment goes onto the existing
            // one.
            GainHero(eid);
            PartnerInfo info = PlayerSelf.Instance.GetPartnerInfo(eid);
            if (info == null)
            {
                DebugUtility.LogError(string.Format("英雄{0}丢失", eid));
                return;
            }
            List<int> Eids = ToolUtility.GetEquipListByString(data.rewardEqiup);
            foreach (int equipId in Eids)
            {
                info.ChangeEquipmentOnly(equipId, 1, true);
            }
            // The full pack sets both sub-pack flags.
            PlayerSelf.Instance.mNewActivityZhaoXBuy2 = true;
            PlayerSelf.Instance.mNewActivityZhaoXBuy3 = true;
            PlayerSelf.Instance.Save();
            DelegateEventHandle.BuyHeroNotify(eid, true);
            DelegateEventHandle.NewActGainNomalNotify();
            DelegateEventHandle.ResUpdateNotify();
        }
    }

    private void ZhaoXinHGain()
    {
        DataCharging data = DataCache.getChargeItemById((int)PayCode.ZhaoXinH);
        if (data != null)
        {
            // Only the hero-only flag is set.
            int eid = data.rewardHero;
            GainHero(eid);
            PlayerSelf.Instance.mNewActivityZhaoXBuy2 = true;
            PlayerSelf.Instance.Save();
            DelegateEventHandle.NewActGainNomalNotify();
            DelegateEventHandle.ResUpdateNotify();
        }
    }

    private void ZhaoXinEGain()
    {
        DataCharging data = DataCache.getChargeItemById((int)PayCode.ZhaoXinE);
        if (data != null)
        {
            // 礼物内容 1.送装备（完整60级，套装装备）
            int eid = 10005;
            PartnerInfo info = PlayerSelf.Instance.GetPartnerInfo(eid);
            if (info == null)
            {
                return;
            }
            List<int> Eids = ToolUtility.GetEquipListByString(data.rewardEqiup);
            foreach (int equipId in Eids)
            {
                info.ChangeEquipmentOnly(equipId, 1, true);
            }
            PlayerSelf.Instance.mNewActivityZhaoXBuy3 = true;
            PlayerSelf.Instance.Save();
            DelegateEventHandle.NewActGainNomalNotify();
            DelegateEventHandle.ResUpdateNotify();
        }
    }
    #endregion

    #region 超值限时礼包
    public void NewActChaoZhiStone()
    {
        DebugUtility.Log("ChaoZhiStone");
        // These packs have no already-bought check before payment, so they can be bought
        // repeatedly. The flags are still set on every grant.
        BuyNewGiftByNewJiFei(PayCode.ChaoZhiStone, ChaoZhiStoneGain);
    }

    public void NewActChaoZhiTuZhi()
    {
        DebugUtility.Log("ChaoZhiTuZhi");
        BuyNewGiftByNewJiFei(PayCode.ChaoZhiTuzhi, ChaoZhiTuzhiGain);
    }

    public void NewActChaoZhiUp()
    {
        DebugUtility.Log("ChaoZhiUp");
        BuyNewGiftByNewJiFei(PayCode.ChaoZhiUp, ChaoZhiUpGain);

    }

    private void ChaoZhiStoneGain()
    {
        DataCharging data = DataCache.getChargeItemById((int)PayCode.ChaoZhiStone);
        if (data != null)
        {
            // rewardId lists the props, in the format ToolUtility.GetItemsByString reads.
            List<Item> props = ToolUtility.GetItemsByString(data.rewardId);
            foreach (Item item in props)
            {
                PlayerSelf.Instance.mBackPack.ItemAddById(item.EditId, item.Number);
            }
            PlayerSelf.Instance.mNewActivityChaoZhiBuy1 = true;
            PlayerSelf.Instance.Save();
            DelegateEventHandle.NewActGainNomalNotify();
            // Besides the general events, the backpack refresh fires for the added props.
            DelegateEventHandle.BackpackUpdate();
            DelegateEventHandle.ResUpdateNotify();
        }
    }

    private void ChaoZhiTuzhiGain()
    {
        DataCharging data = DataCache.getChargeItemById((int)PayCode.ChaoZhiTuzhi);
        if (data != null)
        {
            List<Item> props = ToolUtility.GetItemsByString(data.rewardId);
            foreach (Item item in props)
            {
                PlayerSelf.Instance.mBackPack.ItemAddById(item.EditId, item.Number);
            }
            PlayerSelf.Instance.mNewActivityChaoZhiBuy2 = true;
            PlayerSelf.Instance.Save();
            DelegateEventHandle.NewActGainNomalNotify();
            DelegateEventHandle.BackpackUpdate();
            DelegateEventHandle.ResUpdateNotify();
        }
    }

    private void ChaoZhiUpGain()
    {
        DataCharging data = DataCache.getChargeItemById((int)PayCode.ChaoZhiUp);
        if (data != null)
        {
            List<Item> props = ToolUtility.GetItemsByString(data.rewardId);
            foreach (Item item in props)
            {
                PlayerSelf.Instance.mBackPack.ItemAddById(item.EditId, item.Number);
            }
            PlayerSelf.Instance.mNewActivityChaoZhiBuy3 = true;
            PlayerSelf.Instance.Save();
            DelegateEventHandle.NewActGainNomalNotify();
            DelegateEventHandle.BackpackUpdate();
            DelegateEventHandle.ResUpdateNotify();
        }
    }
    #endregion

    #region 限时体验
    public void NewActXianShiBuy()
    {
        DebugUtility.Log("XianShiBuy");

        // Refused when already bought. The payment result goes through PayCallback's XianShi case.
        if (PlayerSelf.Instance.mNewActivityXianSBuy)
        {
            SystemTip.Instance.Display("已购买过此礼包，无法购买");
            return;
        }

        PayController.Instance.payRMB(PayCode.XianShi, PayCallback);
    }

    private void XianShiGain()
    {
        DataCharging data = DataCache.getChargeItemById((int)PayCode.XianShi);
        if (data != null)
        {
            // rewardMoney becomes gold and rewardGold becomes diamonds, both unclamped.
            int gold = data.rewardMoney;
            int diamond = data.rewardGold;
            PlayerSelf.Instance.Gold += gold;
            PlayerSelf.Instance.Diamond += diamond;
            // The flag is set here, so NewActXianShiBuy refuses a second purchase.
            PlayerSelf.Instance.mNewActivityXianSBuy = true;
            PlayerSelf.Instance.Save();
            DelegateEventHandle.ResUpdateNotify();
            DelegateEventHandle.NewActGainNomalNotify();
        }
    }

    #endregion

    #region 特殊的支付流程

    /// <summary>
    /// for6 支付以后 钻石可以使用 ； 为了给漏洞以修补的时间，暂时新增此流程的处理
    /// </summary>
    /// <param name="giftPayCode">礼包支付点</param>
    /// <param name="buySuccessCallback">购买成功的（使用钻石，或者购买钻石后补全的）</param>
    private void BuyNewGiftByNewJiFei(PayCode giftPayCode, Action buySuccessCallback)
    {
        DataCharging giftChargeItem = DataCache.getChargeItemById((int)giftPayCode);
        // The pack's price in diamonds comes from its charge row.
        int diamondNeed = giftChargeItem.diamondPrice;
        if (diamondNeed == 0)
        {
            // A zero price only logs an error and continues, so the pack is granted for nothing.
            Debug.LogError(string.Format("支付点为{0}的礼包，需求钻石为0！", giftPayCode));
        }
        if (PlayerSelf.Instance.Diamond >= diamondNeed)
        {
            // With enough diamonds the price is taken and the grant callback runs at once. The
            // callbacks shown here save after granting.
            PlayerSelf.Instance.Diamond -= diamondNeed;
            if (buySuccessCallback != null)
            {
                buySuccessCallback();
            }
        }
        else
        {
            // 钻石不足，先购买所差的钻石
            int lack = diamondNeed - PlayerSelf.Instance.Diamond;
            // lack is the shortfall. Example: price 300 and 120 held give 180, which
            // getPayCodeDiamond turns into a diamond pack code.
            PayCode diamondCode = PayController.Instance.getPayCodeDiamond(lack);
            PayController.Instance.payRMB(diamondCode, (pCode, succ) =>
            {
                // A failed or cancelled payment returns with nothing bought and no diamonds
                // changed.
                if (!succ)
                {
                    return;
                }
                // The reward is read from the code actually paid, which may give more diamonds
                // than lack.
                DataCharging diamondPay = DataCache.getChargeItemById((int)pCode);
                if (diamondPay != null)
                {
                    int rewardDiamond = 0;
                    // rewardNum is text; if it does not parse, 0 diamonds are added.
                    int.TryParse(diamondPay.rewardNum, out rewardDiamond);
                    PlayerSelf.Instance.Diamond += rewardDiamond;
                    // After the top-up the full price is checked again before it is taken and the
                    // pack granted.
                    if (PlayerSelf.Instance.Diamond >= diamondNeed)
                    {
                        PlayerSelf.Instance.Diamond -= diamondNeed;
                        if (buySuccessCallback != null)
                        {
                            buySuccessCallback();
                        }
                    }
                    else
                    {
                        // If the bought diamonds still fall short, they are kept and saved, and
                        // the pack is not granted.
                        PlayerSelf.Instance.Save();
                        DelegateEventHandle.ResUpdateNotify();
                        Debug.LogError("支付表里的钻石需求与钻石奖励数据有问题");
                    }
                }
            });
        }
    }

    /// <summary>
    /// （弹出提示）界面金币不足自动购买方案
    /// </summary>
    /// <param name="pCode"></param>
    public void PopGoldAutoBuy(PayCode pCode)
    {
        DataCharging data = DataCache.getChargeItemById((int)pCode);
        // price is divided by 100 with integer division, the same scaling PayCallback uses for
        // analytics, and shown as the money amount.
        int money = data.price / 100;
        int gold = data.rewardMoney;
        string str = string.Format("是否花费 {0} 元购买 {1} 铜钱？", money, gold);
        // The purchase starts only if the dialog returns the OK result string.
        FunctionUtility.ShowMessageBox(str, null, (resault) =>
        {
            if (resault != null && resault.mResult.Equals(UIMessageBox.OKString))
            {
                PayController.Instance.payRMB(pCode, (payCode, succ) =>
                {
                    if (succ)
                    {
                        // The gold amount was read before the dialog opened. Success adds it
                        // through the clamped AddGold.
                        Instance.AddGold(gold);
                    }
                });
            }
        });
    }

    /// <summary>
    /// 金币不足自动购买
    /// </summary>
    /// <param name="pCode">Payment code.</param>
    /// <param name="buyCallback">Buy callback.</param>
    public void GoldAutoBuy(PayCode pCode, Action buyCallback = null)
    {
        DataCharging data = DataCache.getChargeItemById((int)pCode);
        // The reward is read from the row before paying and added only on a successful payment.
        int gold = data.rewardMoney;
        PayController.Instance.payRMB(pCode, (payCode, succ) =>
        {
            if (succ)
            {
                Instance.AddGold(gold);
                // 如果支付成功，是否有进一步自动购买
                if (buyCallback != null)
                {
                    // The optional follow-up runs only after the gold has been added.
                    buyCallback.Invoke();
                }
            }
            else// 支付失败
            {
                // Any failed payment shows a generic tip.
                SystemTip.Instance.Display("购买失败");
            }
        });
    }

    #endregion

    #endregion

    #region 兑换码
    /// <summary>
    /// 兑换码兑换
    /// </summary>
    public void ECodeExchange(string code)
    {
        // The code maps to an id and then to a gift row. An unknown code yields no row, and
        // nothing happens.
        int id = DataCache.GetIdByECode(code);
        DataGiftCode ecodeData = DataCache.GetECodeDataById(id);
        if (ecodeData != null)
        {
            int editId = ecodeData.editId;
            // Each code grants one of its prop, and the id is appended to userECode.
            PlayerSelf.Instance.mBackPack.ItemAddById(editId, 1);
            // 记录
            PlayerSelf.Instance.userECode.Add(id);
            PlayerSelf.Instance.Save();
            DelegateEventHandle.BackpackUpdate();
            // tip
            DataProps propData = DataCache.GetPropsById(editId);
            // Quality 2, 3 and 4 select the green, blue and purple flags; every other quality
            // keeps white.
            string icSetStr = Global.WhiteFlag;
            if (propData.quality == 2)
            {
                icSetStr = Global.GreenFlag;
            }
            else if (propData.quality == 3)
            {
                icSetStr = Global.BlueFlag;
            }
            else if (propData.quality == 4)
            {
                icSetStr = Global.PurpleFlag;
            }

            // The flag is inserted as a colour in a rich-text tag around the prop name.
            string tipStr = string.Format("获得 <color=#{0}>{1}</color> 一份", icSetStr, propData.name);
            SystemTip.Instance.Display(tipStr);
        }
    }

    #endregion

    #region 礼包

    /// <summary>
    /// 主界面的礼包
    /// </summary>
    public void AddGift()
    {
        // Adds one of prop 10001, queues the Gift lobby event and sets the guide flag. This method
        // makes no Save call.
        PlayerSelf.Instance.mBackPack.ItemAddById(10001, 1);
        LobbyDelayHandle.Instance.Add((int)ELobbyDelayEvent.Gift);
        PlayerSelf.Instance.m_GuideGiftGet = true;
    }

    #endregion

    #region 首次充值 礼包
    /// <summary>
    /// 充值成功
    /// </summary>
    public void RechargeSuccNotify()
    {
        // Every successful recharge raises the count that FirstRechargeGain compares against.
        PlayerSelf.Instance.RechargeSuccCount++;
        PlayerSelf.Instance.Save();
        DelegateEventHandle.RechargeSuccNotify();
    }

    private void RechargeGainInternal(int id)
    {
        // The hero comes from awardHero, while equipment goes to the hero named by forHero. A
        // missing forHero skips the equipment.
        DataRechargeAward data = DataCache.GetRechargeAwardById(id);
        if (data != null)
        {
            int hId = data.awardHero;
            string equipStr = data.awardEquip;
            GainHero(hId); 
            // 增加装备
            PartnerInfo pInfo = PlayerSelf.Instance.GetPartnerInfo(data.forHero);
            if (pInfo != null)
            {
                // Each listed piece is put on at level 1, and the tip appears only when the list
                // is non-empty.
                List<int> E = ToolUtility.GetEquipListByString(data.awardEquip);
                if (E.Count > 0)
                {
                    foreach (int qid in E)
                    {
                        pInfo.ChangeEquipmentOnly(qid, 1, true);
                    }
                    SystemTip.Instance.Display("领取并装备成功");
                } 
            }
        }
    }

    /// <summary>
    /// 第一次充值赠送：第一次充值领取女王，第二次充值领取追女王
    /// </summary>
    /// <param name="count">1 or 2 表示领取 女王or追女王</param>
    /// <returns></returns>
    public bool FirstRechargeGain(int count)
    {
        if (count == 1)
        {
            // Tier 1 needs at least one recharge and nothing claimed yet.
            if (PlayerSelf.Instance.RechargeSuccCount > 0 && PlayerSelf.Instance.FirstRechargeRewardGainCount <= 0)
            {
                RechargeGainInternal(1);
                PlayerSelf.Instance.FirstRechargeRewardGainCount = 1;
                PlayerSelf.Instance.Save();
                DelegateEventHandle.RechargeAwardGainNotify();
                return true;             
            }
        }
        else if (count == 2)
        {
            // Tier 2 needs at least two recharges and accepts a claim count of 0 or 1. Claiming
            // tier 2 first sets the count to 2, after which the tier 1 check always fails.
            if (PlayerSelf.Instance.RechargeSuccCount > 1 && PlayerSelf.Instance.FirstRechargeRewardGainCount <= 1)
            {
                RechargeGainInternal(2);
                PlayerSelf.Instance.FirstRechargeRewardGainCount = 2;
                PlayerSelf.Instance.Save();
                DelegateEventHandle.RechargeAwardGainNotify();
                return true;
            }
        }
        else
        {
            // Any other count only logs an error and returns false.
            Debug.LogError("功能未开启");
        }
        return false;
    }

    #endregion
}
