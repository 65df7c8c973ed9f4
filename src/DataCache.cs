/*
 * Holds every config table in memory as static dictionaries keyed by an int id; LoadData fills
 * them and the lookup and query methods read them. LoadData picks a table by name, parses the JSON
 * array with Json.NET and assigns a freshly built dictionary, so each call replaces that whole
 * table instead of merging rows. Lookups never throw on an unknown id; they return null, 0 or an
 * empty list. Before a table is loaded its map is the empty dictionary from its initializer, so
 * queries on it find nothing.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 配置表缓存: LoadData 把一张表(JSON 数组)解析成按 id 存放的行, 各个查询都从这些行里回答
/// </summary>
public static class DataCache
{
    /// <summary>
    /// Private per-table maps; each starts empty and LoadData replaces it as a whole rather than
    /// editing it in place.
    /// </summary>
    static Dictionary<int, DataHero> mHeroMap = new Dictionary<int, DataHero>();
    static Dictionary<int, DataMonster> mMonsterMap = new Dictionary<int, DataMonster>();
    static Dictionary<int, MonsterGroup> mMonsterGroupMap = new Dictionary<int, MonsterGroup>();
    static Dictionary<int, DataSkill> mSkillMap = new Dictionary<int, DataSkill>();
    static Dictionary<int, DataSkillChain> mSkillChainMap = new Dictionary<int, DataSkillChain>();
    static Dictionary<int, DataBuff> mBuffMap = new Dictionary<int, DataBuff>();
    static Dictionary<int, DataEquip> mEquipMap = new Dictionary<int, DataEquip>();
    static Dictionary<int, DataProps> mPropsMap = new Dictionary<int, DataProps>();
    static Dictionary<int, DataFuben> mFubenMap = new Dictionary<int, DataFuben>();
    static Dictionary<int, DataMall> mMallMap = new Dictionary<int, DataMall>();
    static Dictionary<int, DataCharging> mChargingMap = new Dictionary<int, DataCharging>();
    static Dictionary<int, DataRecharge> mRechargeMap = new Dictionary<int, DataRecharge>();
    static Dictionary<int, DataRechargeAward> mRechargeAwardMap = new Dictionary<int, DataRechargeAward>();
    static Dictionary<int, DataSign> mSignMap = new Dictionary<int, DataSign>();
    static Dictionary<int, DataVip> mVipMap = new Dictionary<int, DataVip>();
    static Dictionary<int, DataGiftCode> mGiftCodeMap = new Dictionary<int, DataGiftCode>();
    static Dictionary<int, DataUi> mUiMap = new Dictionary<int, DataUi>();
    static Dictionary<int, DataGuideNew> mGuideMap = new Dictionary<int, DataGuideNew>();
    static Dictionary<int, DataFuncOpenTip> mFuncOpenTipMap = new Dictionary<int, DataFuncOpenTip>();
    /// <summary>
    /// Drama ids repeat across rows, so each id maps to all rows with that id, in file order.
    /// </summary>
    static Dictionary<int, List<DataDrama>> mDramaMap = new Dictionary<int, List<DataDrama>>();

    /// <summary>
    /// These maps are public and read directly; LoadData assigns a new dictionary, so code that
    /// kept the old reference keeps seeing the old rows.
    /// </summary>
    public static Dictionary<int, DataAchievement> AchievementMap = new Dictionary<int, DataAchievement>();
    public static Dictionary<int, DataRoulette> RouletteMap = new Dictionary<int, DataRoulette>();
    public static Dictionary<int, DataRouletteExBox> RouletteExBoxMap = new Dictionary<int, DataRouletteExBox>();
    public static Dictionary<int, DataRouletteProbability> RouletteProbabilityMap = new Dictionary<int, DataRouletteProbability>();
    public static Dictionary<int, DatatimeGift> timeGiftMap = new Dictionary<int, DatatimeGift>();
    /// <summary>
    /// Constants are keyed by string rather than int, so they live in DefineTable instead of a
    /// ToMap dictionary.
    /// </summary>
    public static DefineTable defineTable = new DefineTable();

    /// <summary>
    /// Each enumerates the Values of whichever dictionary the field holds at the moment of the
    /// call.
    /// </summary>
    public static IEnumerable<DataHero> HeroList { get { return mHeroMap.Values; } }
    public static IEnumerable<DataMonster> MonsterList { get { return mMonsterMap.Values; } }
    public static IEnumerable<DataSkill> SkillList { get { return mSkillMap.Values; } }
    public static IEnumerable<DataBuff> BuffList { get { return mBuffMap.Values; } }

    /// <summary>
    /// 解析一张表; tableName 为文件名去掉扩展名
    /// </summary>
    public static void LoadData(string tableName, string json)
    {
        // Matching is exact and case-sensitive; an unknown name only logs a warning and leaves
        // every table unchanged.
        switch (tableName)
        {
            // ToMap finishes parsing before the assignment, so if the JSON fails to parse the
            // exception propagates and the previous table stays in place.
            case "hero": mHeroMap = ToMap<DataHero>(json, d => d.id); break;
            case "monster": mMonsterMap = ToMap<DataMonster>(json, d => d.id); break;
            case "monsterGroup": mMonsterGroupMap = ToMap<MonsterGroup>(json, d => d.id); break;
            case "skill": mSkillMap = ToMap<DataSkill>(json, d => d.id); break;
            // This table's key property is ID rather than id.
            case "skillChain": mSkillChainMap = ToMap<DataSkillChain>(json, d => d.ID); break;
            case "buff": mBuffMap = ToMap<DataBuff>(json, d => d.id); break;
            case "equip": mEquipMap = ToMap<DataEquip>(json, d => d.id); break;
            case "props": mPropsMap = ToMap<DataProps>(json, d => d.id); break;
            case "fuben": mFubenMap = ToMap<DataFuben>(json, d => d.id); break;
            case "mall": mMallMap = ToMap<DataMall>(json, d => d.id); break;
            case "charging": mChargingMap = ToMap<DataCharging>(json, d => d.id); break;
            case "recharge": mRechargeMap = ToMap<DataRecharge>(json, d => d.id); break;
            case "rechargeAward": mRechargeAwardMap = ToMap<DataRechargeAward>(json, d => d.id); break;
            case "sign": mSignMap = ToMap<DataSign>(json, d => d.id); break;
            case "vip": mVipMap = ToMap<DataVip>(json, d => d.id); break;
            case "giftCode": mGiftCodeMap = ToMap<DataGiftCode>(json, d => d.id); break;
            case "ui": mUiMap = ToMap<DataUi>(json, d => d.id); break;
            case "guideNew": mGuideMap = ToMap<DataGuideNew>(json, d => d.id); break;
            case "funcOpenTip": mFuncOpenTipMap = ToMap<DataFuncOpenTip>(json, d => d.id); break;
            case "achievement": AchievementMap = ToMap<DataAchievement>(json, d => d.id); break;
            case "roulette": RouletteMap = ToMap<DataRoulette>(json, d => d.id); break;
            case "rouletteExBox": RouletteExBoxMap = ToMap<DataRouletteExBox>(json, d => d.id); break;
            case "rouletteProbability": RouletteProbabilityMap = ToMap<DataRouletteProbability>(json, d => d.id); break;
            case "timeGift": timeGiftMap = ToMap<DatatimeGift>(json, d => d.id); break;
            case "drama":
                // 同一剧情id的多行按表中顺序排成一段
                mDramaMap = new Dictionary<int, List<DataDrama>>();
                // The map was reset just above, before parsing, so a parse failure here leaves the
                // drama table empty instead of keeping the old rows.
                foreach (DataDrama row in JsonConvert.DeserializeObject<List<DataDrama>>(json))
                {
                    // Example: rows with ids 5, 5, 7 give 5 -> [first row, second row] and 7 ->
                    // [third row].
                    if (!mDramaMap.ContainsKey(row.id))
                    {
                        mDramaMap[row.id] = new List<DataDrama>();
                    }
                    mDramaMap[row.id].Add(row);
                }
                break;
            case "define":
                // As with drama, the old table is dropped before parsing; when two rows share a
                // key the later one wins because the indexer overwrites.
                defineTable = new DefineTable();
                foreach (DataDefine row in JsonConvert.DeserializeObject<List<DataDefine>>(json))
                {
                    defineTable.keyToData[row.key] = row;
                }
                break;
            default:
                Debug.LogWarning("未知的表 " + tableName);
                break;
        }
    }

    /// <summary>
    /// Builds a new dictionary from a JSON array using the given key selector; when two rows share
    /// a key the later row replaces the earlier one, since the indexer overwrites where Add would
    /// throw.
    /// </summary>
    static Dictionary<int, T> ToMap<T>(string json, Func<T, int> key)
    {
        Dictionary<int, T> map = new Dictionary<int, T>();
        foreach (T row in JsonConvert.DeserializeObject<List<T>>(json))
        {
            map[key(row)] = row;
        }
        return map;
    }

    /// <summary>
    /// TryGetValue leaves row at its default, which for a class is null, so a missing id yields
    /// null and callers must check for it.
    /// </summary>
    static T Find<T>(Dictionary<int, T> map, int id) where T : class
    {
        T row;
        map.TryGetValue(id, out row);
        return row;
    }

    public static DataHero GetHeroById(int id) { return Find(mHeroMap, id); }
    public static DataMonster GetMonsterById(int id) { return Find(mMonsterMap, id); }
    public static MonsterGroup GetMonsterGroupById(int id) { return Find(mMonsterGroupMap, id); }
    public static DataSkill GetSkillById(int id) { return Find(mSkillMap, id); }
    public static DataSkillChain GetSkillChainById(int id) { return Find(mSkillChainMap, id); }
    public static DataBuff GetBuffById(int id) { return Find(mBuffMap, id); }
    public static DataEquip GetEquipById(int id) { return Find(mEquipMap, id); }
    public static DataProps GetPropsById(int id) { return Find(mPropsMap, id); }
    public static DataFuben GetFubenById(int id) { return Find(mFubenMap, id); }
    public static DataMall GetMallItemById(int id) { return Find(mMallMap, id); }
    public static DataCharging getChargeItemById(int id) { return Find(mChargingMap, id); }
    public static DataRechargeAward GetRechargeAwardById(int id) { return Find(mRechargeAwardMap, id); }
    public static DataGiftCode GetECodeDataById(int id) { return Find(mGiftCodeMap, id); }
    public static DataUi GetUiDataById(int id) { return Find(mUiMap, id); }
    public static DataFuncOpenTip GetFuncOpenTipById(int id) { return Find(mFuncOpenTipMap, id); }
    /// <summary>
    /// Returns the cached list itself, so any change a caller makes to it shows up in every later
    /// lookup of that id.
    /// </summary>
    public static List<DataDrama> GetDramaDataById(int id) { return Find(mDramaMap, id); }

    /// <summary>
    /// These return the live dictionaries rather than copies, and a later LoadData of the same
    /// table does not update a reference already handed out.
    /// </summary>
    public static Dictionary<int, DataHero> GetAllHeros() { return mHeroMap; }
    public static Dictionary<int, DataMall> GetAllMallItems() { return mMallMap; }
    public static Dictionary<int, DataRecharge> GetAllRecharge() { return mRechargeMap; }
    public static Dictionary<int, DataVip> GetVipAwardData() { return mVipMap; }
    public static Dictionary<int, DataGuideNew> GetGuideMap() { return mGuideMap; }

    /// <summary>
    /// 七日签到: 首周为第1-7行, 之后各周为第8-14行
    /// </summary>
    public static DataSign Get7DayItemById(int day, bool isFirstWeek)
    {
        // Rows 1-7 serve the first week and rows 8-14 every later week; for example, day 3 outside
        // the first week reads row 10. A day with no row returns null.
        return Find(mSignMap, isFirstWeek ? day : day + 7);
    }

    /// <summary>
    /// 兑换码对应的id, 无效的码为0
    /// </summary>
    public static int GetIdByECode(string code)
    {
        // Linear scan with exact string equality; if several rows share a code, the first one the
        // dictionary enumerates wins. Zero doubles as the not-found result, so a row with id 0
        // would look the same as no match.
        foreach (DataGiftCode data in mGiftCodeMap.Values)
        {
            if (data.code == code)
            {
                return data.id;
            }
        }
        return 0;
    }

    /// <summary>
    /// 常量表中的整数值, 没有该键为0
    /// </summary>
    public static int getDefineByKey(string key)
    {
        DataDefine data;
        return defineTable.keyToData.TryGetValue(key, out data) ? data.I : 0;
    }

    /// <summary>
    /// 指定大类和小类的所有道具id(按id排序)
    /// </summary>
    public static List<int> GetTargetTypeIds(int bigType, int smallType)
    {
        List<int> ids = new List<int>();
        // Both type and subType must match; the ids are sorted afterwards because dictionary
        // enumeration order is not guaranteed.
        foreach (DataProps data in mPropsMap.Values)
        {
            if (data.type == bigType && data.subType == smallType)
            {
                ids.Add(data.id);
            }
        }
        ids.Sort();
        return ids;
    }

    public static List<int> GetAllFubenId()
    {
        // Every fuben id of any type, in ascending order.
        List<int> ids = new List<int>(mFubenMap.Keys);
        ids.Sort();
        return ids;
    }

    /// <summary>
    /// 某一章的主线关卡id(按id排序)
    /// </summary>
    public static List<int> GetAllFubenIdByChapter(int chapter)
    {
        List<int> ids = new List<int>();
        foreach (DataFuben data in mFubenMap.Values)
        {
            // Only rows with fbType 0 count toward a chapter; the other types are listed by
            // GetAllFubenIdByType.
            if (data.fbType == 0 && data.chapter == chapter)
            {
                ids.Add(data.id);
            }
        }
        ids.Sort();
        return ids;
    }

    /// <summary>
    /// 某一类活动副本的id(按id排序)
    /// </summary>
    public static List<int> GetAllFubenIdByType(FBType type)
    {
        List<int> ids = new List<int>();
        foreach (DataFuben data in mFubenMap.Values)
        {
            // The enum is cast to its underlying int so it can be compared with the integer stored
            // in fbType.
            if (data.fbType == (int)type)
            {
                ids.Add(data.id);
            }
        }
        ids.Sort();
        return ids;
    }
}
