/*
 * Holds one player's game state: currencies, partner roster, backpack, dungeon progress, guide
 * progress, activity flags, lottery counters and the fight lineup, reached through a lazily
 * created shared instance. A new player goes through CreateData to get starting values, and Init
 * then wires the loaded or created state into the other managers and subscribes to the daily
 * refresh event. Exit removes that subscription. Newtonsoft serializes the object in opt-out mode,
 * and Save hands the whole archive to LocalData, so any public member without JsonIgnore becomes
 * part of the saved data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Newtonsoft.Json;

/// <summary>
/// In opt-out mode every public field and property is written unless marked JsonIgnore, so the
/// private mDiamond and mGold reach the archive only through the public DiamondReal and GoldReal
/// properties.
/// </summary>
[JsonObject(MemberSerialization.OptOut)]
public class PlayerSelf
{
    /// <summary>
    /// These initializers apply to a freshly constructed object, and CreateData assigns the same
    /// values again for a new player.
    /// </summary>
    public bool mRActivityJueXing = true;
    public bool mRActivityBuffGift = true;
    public bool mRActivityEquipGift = true;
    
    public int mNewActivityOnlineGiftStep = 1;
    
    public bool mGuideStart = true;
    
    public bool CanAutoPopActivity = true;

    public List<AchievementData> achievement = new List<AchievementData>();

    public UserECode userECode = new UserECode();

    /// <summary>
    /// Stays at MinValue until CreateData stamps the creation moment.
    /// </summary>
    public DateTime LottoryLastTime = DateTime.MinValue;

    public PlayerSelf()
    {

    }
    #region  属性变量
    private static PlayerSelf instance = null;


    /// <summary>
    /// The getter creates the instance on first access, so it never returns null, but it does not
    /// call CreateData or Init.
    /// </summary>
    public static PlayerSelf Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PlayerSelf();
            }
            return instance;
        }
    }


    //玩家是否是创建后的第一次登录
    public bool HasLoginGame = false;
    //建号的时间
    public DateTime FirstEnterGameTime;

    //一级货币 -- 钻石
    //二级货币 -- 金币
    private int mDiamond;
    private int mGold;
    //人物
    public List<PartnerInfo> mPartners;
    //背包
    public BackPack mBackPack;
    //副本管理
    public FubenManagerNew fbManager;
    //登录天数
    public int LianXuDL;
    //已经完成第一周日常任务
    public bool IsFirstWeekComplete;
    //7天领取次数
    public int SDayGainCount;
    //7天当前领取
    public int SDayCurGain;
    //7天今天领取对应之
    public bool TodayHasGain;
    //日常游戏计时器
    public int NearestYear;
    public int NearestMonth;
    public int NearestDay;
    //周在线奖励
    public int DailyMarkCount;
    //引导
    public GuideState m_GuideState;
    /// <summary>
    /// Init passes m_GuideStep and m_GuideComplete to GuideManagerNew.Init, so these two fields are
    /// the guide's saved resume point.
    /// </summary>
    public int m_GuideStep;
    public bool m_GuideComplete;
    public bool m_GuideCompleteAll;
    public bool m_GuideGiftGet;
    //单独弹窗记录
    public List<int> ClosedSingleGuides;

    public bool HasPass10004Twice = false;

    public bool HasEatExpDrag = false;

    public bool mRActivityResGift = false;
    //新的活动(boolean 默认都好false)
    public bool mNewActivityBuffBuy = false;
    public bool mNewActivityBNvBuy2 = false;
    public bool mNewActivityBNvBuy3 = false;
    public bool mNewActivityZhaoXBuy2 = false;
    public bool mNewActivityZhaoXBuy3 = false;
    public bool mNewActivityOneYuan = false;
    public bool mNewActivityJSEBuy = false;
    public bool mNewActivityXianSBuy = false;
    public bool mNewActivityChaoZhiBuy1 = false;
    public bool mNewActivityChaoZhiBuy2 = false;
    public bool mNewActivityChaoZhiBuy3 = false;
    //新的活动 在线礼包 当前时间 和 累计时间
    public int mCurOnlineGiftTimer = 0;
    public float XianshiTime = 0;

    /// <summary>
    /// Null until CreateData runs, and CheckDramaValid and RecordDrama dereference it without a
    /// check.
    /// </summary>
    public List<int> DramaRecord = null;
    //vip
    public UserVip Vip;
    //新的活动
    public NewActivityAbout NActAbout;

    //战斗时玩家的编制ID（客户端）
    public int[] mPForFightNew;

    //今日已经弹出过活动了，用于角色登录日常任务过期提示
    [JsonIgnore]
    public bool TodayHasPopActivity = false;
    //试玩角色ID
    [JsonIgnore]
    public int ShiWanEId = 0;
    //策划表ID
    [JsonIgnore]
    public int CtrlEId = 0;

    /// <summary>
    /// LoginReset is JsonIgnored, so it is false after each load until Init sets it to true.
    /// </summary>
    [JsonIgnore]
    public bool LoginReset = false;
    [JsonIgnore]
    public bool LastFailed = false;
    //是否引导选择开关等级
    public bool GuideSwitchChoosed = false;

    [JsonIgnore]
    public bool NoticeShown = false;
    // 充值次数
    public int RechargeSuccCount = 0;
    public int FirstRechargeRewardGainCount = 0;

    public bool m_FreeLottory = false;

    #endregion

    private int lottoryLuckNum;

    public int LottoryLuckNum
    {
        get
        {
            return lottoryLuckNum;
        }

        set
        {
            lottoryLuckNum = value;
        }
    }

    /// <summary>
    /// CreateData resets these lottery counters to zero and sets LottoryLastTime to the current
    /// time.
    /// </summary>
    public int lastRouletteIndex = 0;

    public int LottoryTimes = 0;
    public int LottoryTimesUsed = 0;

    #region  创建数据
    /// <summary>
    /// Builds the starting state for a new account. mPartners must exist before AddPartner runs,
    /// and the default hero is read first so its awakening flag can be passed to AddPartner.
    /// </summary>
    public void CreateData()
    {
        HasLoginGame = true;
        LobbyDelayHandle.Instance.Clear();
        LobbyDelayHandle.Instance.Add(1);
        // Writes the field directly instead of using Gold, so the starting 10000 is not reported
        // as coins obtained.
        mGold = 10000;
        mDiamond = 0;
        FirstEnterGameTime = System.DateTime.Now;
        LianXuDL = 0;
        IsFirstWeekComplete = false;
        SDayGainCount = 0;
        SDayCurGain = 0;
        TodayHasGain = false;
        NearestYear = 0;
        NearestMonth = 0;
        NearestDay = 0;
        DailyMarkCount = 0;
        //角色
        mPartners = new List<PartnerInfo>();
        mPartners.Clear();
        DataHero hero = DataCache.GetHeroById(Global.DefPartId);
        //副本管理
        fbManager = new FubenManagerNew();
        //主线副本 
        fbManager.NormalStepId = 10001;
        fbManager.AddOpenRecord(10001);
        // addAchi is false because the achievement list is only replaced with defaults further
        // down, so a refresh here would run against the old list.
        AddPartner(Global.DefPartId, 1,hero.juexing,false);
        mBackPack = new BackPack();
        mBackPack.ClearItem();
        XianshiTime = 86400f ;
        //vip
        Vip = new UserVip();
        lastRouletteIndex = 0;
        LottoryLuckNum = 0;
        LottoryTimes = 0;
        LottoryTimesUsed = 0;
        LottoryLastTime = System.DateTime.Now;

        DramaRecord = new List<int>();
        Vip = new UserVip();
        NActAbout = new NewActivityAbout();

        // A new array is all zeros, meaning every lineup slot is empty, and its length caps how
        // many ids SetPartnersForFight can copy in.
        mPForFightNew = new int[Global.MaxPartnerCount];
        mGuideStart = true;
        //引导

        m_GuideStep = 0;
        m_GuideComplete = false;
        m_GuideCompleteAll = false;
        m_GuideGiftGet = false;
        m_GuideState = GuideState.None;
        ClosedSingleGuides = new List<int>();

        //r 礼包
        HasPass10004Twice = false;
        HasEatExpDrag = false;
        mRActivityJueXing = true;
        mRActivityResGift = false;
        mRActivityBuffGift = true;
        mRActivityEquipGift = true;
        mNewActivityBuffBuy = false;
        mNewActivityBNvBuy2 = false;
        mNewActivityBNvBuy3 = false;
        mNewActivityZhaoXBuy2 = false;
        mNewActivityZhaoXBuy3 = false;
        mNewActivityOneYuan = false;
        mNewActivityJSEBuy = false;
        mNewActivityXianSBuy = false;
        mNewActivityChaoZhiBuy1 = false;
        mNewActivityChaoZhiBuy2 = false;
        mNewActivityChaoZhiBuy3 = false;

        mNewActivityOnlineGiftStep = 1;
        mCurOnlineGiftTimer = 0;

        CanAutoPopActivity = true;

        achievement = AchievementController.Instance.getDefaultAchievement();
        // Makes sure an instance exists before Clear is called on it.
        if (userECode == null)
        {
            userECode = new UserECode();
        }
        userECode.Clear();
        
        RechargeSuccCount = 0;
        FirstRechargeRewardGainCount = 0;

        GuideSwitchChoosed = false;
        m_FreeLottory = false;

    }
    #endregion

    #region 初始化数据
    /// <summary>
    /// Runs after CreateData or after saved state is loaded. mPartners and Vip are null-checked,
    /// but mBackPack and fbManager are used directly and must already exist.
    /// </summary>
    public void Init()
    {
        Debug.Log(string.Format("创建角色时间 : {0}",FirstEnterGameTime));
        Global.TDSwitch = true;
        ObvaVikSDK.Instance.getMobileOperator ();
        ObvaVikSDK.Instance.getTelShow();
        ObvaVikSDK.Instance.getTipType();

        TodayHasPopActivity = false;

        if (mPartners != null)
        {
            foreach (PartnerInfo par in mPartners)
            {
                par.InitById();
            }
        }

        mBackPack.InitById();

        fbManager.Init();
        if (Vip == null)
        {
            Vip = new UserVip();
        }
        // Resumes the guide from the saved completion flag and step.
        GuideManagerNew.Instance.Init(m_GuideComplete,m_GuideStep);

        // Gives the daily timer the saved date triple and the seven-day counters so it can detect
        // a day change.
        DailyTimer.Instance.Load(NearestYear, NearestMonth, NearestDay, LianXuDL, SDayGainCount, TodayHasGain);
        LoginReset = true;
        LastFailed = false;
        // Each Init call adds one handler. Without a matching Exit, a second Init would make every
        // daily refresh run twice.
        DelegateEventHandle.OnDailyUpdate += OnDailyUpdate;
        // Operator types other than these three leave Global.isShowAbout unchanged.
        if(Global.operatorType == OperatorType.Default)
        {
            Global.isShowAbout = false;
        }
        else if (Global.operatorType == OperatorType.DianXin)
        {
            //电信点的是1
            Global.isShowAbout = true;
        }
        else if(Global.operatorType == OperatorType.LianTong)
        {
            //内购包的是2
            Global.isShowAbout = false;
        }
    }
    #endregion

    #region 退出数据
    public void Exit()
    {
        DelegateEventHandle.OnDailyUpdate -= OnDailyUpdate;
    }
    #endregion
    /// <summary>
    /// The daily event is forwarded to the dungeon manager first and then to the VIP data.
    /// </summary>
    private void OnDailyUpdate()
    {
        fbManager.OnDailyRefresh();
        Vip.OnDailyUpdate();
    }
    #region 数据方法
    public int GetPartnersCount()
    {
        return mPartners.Count;
    }
    public List<PartnerInfo> GetPartners()
    {
        return mPartners;
    }

    /// <summary>
    /// Sorts mPartners in place, which also changes what GetFirstPartner returns and the order that
    /// is saved. The order is by FightPoint descending, then Level descending. List.Sort does not
    /// keep the existing order of equal entries.
    /// </summary>
    public List<int> GetPartnersIdBySort(bool includeUnget = false)
    {
        List<int> idList = new List<int>();
        mPartners.Sort(
                (PartnerInfo s1, PartnerInfo s2) =>
                {
                    if (s1.FightPoint > s2.FightPoint)
                    {
                        return -1;
                    }
                    else if (s1.FightPoint < s2.FightPoint)
                    {
                        return 1;
                    }
                    else if (s1.Level > s2.Level)
                    {
                        return -1;
                    }
                    else if (s1.Level < s2.Level)
                    {
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
        );
        foreach (PartnerInfo info in mPartners)
        {
            idList.Add(info.EditId);
        }

        // Ids of heroes the player does not own are appended after the owned ones, in the
        // dictionary's enumeration order.
        if (includeUnget)
        {
            Dictionary<int, DataHero> heroDic = DataCache.GetAllHeros();
            foreach (KeyValuePair<int, DataHero> pair in heroDic)
            {
                if (!idList.Contains(pair.Key))
                {
                    idList.Add(pair.Key);
                }
            }
        }

        return idList;
    }

    /// <summary>
    /// Builds a new sorted list by insertion and leaves mPartners untouched. Each partner goes in
    /// front of the first entry it beats, so equal entries keep their roster order. For example,
    /// roster FP100/L5, FP200, FP100/L7 becomes FP200, FP100/L7, FP100/L5.
    /// </summary>
    public List<PartnerInfo> GetPartnersBySort(bool includeUnget = false)
    {
        List<PartnerInfo> infoList = new List<PartnerInfo>();
        List<int> idList = new List<int>();

        for (int i = 0; i < mPartners.Count; i++)
        {
            bool isInsert = false;
            int posInSort = 0;
            //找到插入位置
            for (int j = 0; j < infoList.Count; j++)
            {
                // A partner is placed ahead of an entry only if it has more fight points, or equal
                // fight points and a higher level. Otherwise the scan continues.
                if (mPartners[i].FightPoint > infoList[j].FightPoint)
                {
                    posInSort = j;
                    isInsert = true;
                    break;
                }
                else if (mPartners[i].FightPoint == infoList[j].FightPoint && mPartners[i].Level > infoList[j].Level)
                {
                    posInSort = j;
                    isInsert = true;
                    break;
                }
            }

            if (!isInsert)
            {
                infoList.Add(mPartners[i]);
            }
            else
            {
                infoList.Insert(posInSort, mPartners[i]);
            }
            idList.Add(mPartners[i].EditId);
        }

        // Unowned heroes become temporary level-1 PartnerInfo objects that are returned in the
        // list but are not added to the roster.
        if (includeUnget)
        {
            Dictionary<int, DataHero> heroDic = DataCache.GetAllHeros();
            foreach (KeyValuePair<int, DataHero> pair in heroDic)
            {
                if (!idList.Contains(pair.Key))
                {
                    idList.Add(pair.Key);
                    PartnerInfo info = new PartnerInfo(pair.Key);
                    info.Level = 1;
                    info.JueXing = pair.Value.juexing;
                    info.InitById();
                    infoList.Add(info);
                }
            }
        }

        return infoList;
    }

    /// <summary>
    /// Sorts by level only, descending. idList is inserted at the same position as infoList so the
    /// two stay parallel, and equal levels keep roster order.
    /// </summary>
    public List<int> GetPartnersIdByLevel()
    {
        List<PartnerInfo> infoList = new List<PartnerInfo>();
        List<int> idList = new List<int>();

        for (int i = 0; i < mPartners.Count; i++)
        {
            bool isInsert = false;
            int posInSort = 0;
            //找到插入位置
            for (int j = 0; j < infoList.Count; j++)
            {
                if (mPartners[i].Level > infoList[j].Level)
                {
                    posInSort = j;
                    isInsert = true;
                    break;
                }
            }

            if (!isInsert)
            {
                infoList.Add(mPartners[i]);
                idList.Add(mPartners[i].EditId);
            }
            else
            {
                infoList.Insert(posInSort, mPartners[i]);
                idList.Insert(posInSort, mPartners[i].EditId);
            }
        }
        return idList;
    }

    /// <summary>
    /// Throws when the roster is empty. CreateData always adds the default partner, and the order
    /// depends on whether GetPartnersIdBySort has re-sorted the list.
    /// </summary>
    public PartnerInfo GetFirstPartner()
    {
        return mPartners[0];
    }
    /// <summary>
    /// Linear scan that returns the first match, or null when the partner is not owned.
    /// </summary>
    public PartnerInfo GetPartnerInfo(int eid)
    {
        foreach(PartnerInfo p in mPartners)
        {
            if(p.EditId == eid)
            {
                return p;
            }
        }
        return null;
    }

    /// <summary>
    /// In trial mode the trial hero is also the hero being controlled.
    /// </summary>
    public void SetPartnerForShiWan(int eid)
    {
        ShiWanEId = eid;
        CtrlEId = eid;
    }

    /// <summary>
    /// Writes into the existing lineup array from index 0. A shorter array leaves the later slots
    /// unchanged, and a longer one makes CopyTo throw. The first slot becomes the controlled hero,
    /// null clears every slot, and the change is saved at once.
    /// </summary>
    public void SetPartnersForFight(int[] ids)
    {
        if (ids != null)
        {
            ids.CopyTo(mPForFightNew, 0);
            CtrlEId = mPForFightNew[0];
        }
        else
        {
            for(int i = 0;i < mPForFightNew.Length; ++i)
            {
                mPForFightNew[i] = 0;
            }
            CtrlEId = 0;
        }
        Save();
    }

    /// <summary>
    /// Returns the stored array itself, so any change a caller makes to it changes the lineup.
    /// </summary>
    public int[] GetFightPartnerIds()
    {
        return mPForFightNew;
    }

    /// <summary>
    /// Compares against every slot, including empty ones, so an eid of 0 matches whenever a slot is
    /// empty.
    /// </summary>
    public bool CheckHeroInLastFight(int eid)
    {
        bool ret = false;
        foreach(var pid in mPForFightNew)
        {
            if(pid == eid)
            {
                ret = true;
                break;
            }
        }
        return ret;
    }

    /// <summary>
    /// Outside trial mode, each slot is kept only if DataCache knows the id. Trial mode ignores the
    /// lineup and returns at most the trial hero.
    /// </summary>
    public List<int> GetPartnerIdsForFight(bool isShiWan)
    {
        List<int> ids = new List<int>();
        if (!isShiWan)
        {
            foreach(int eid in mPForFightNew)
            {
                DataHero hero = DataCache.GetHeroById(eid);
                if (hero != null)
                {
                    ids.Add(eid);
                }
            }
        }
        else
        {
            DataHero hero = DataCache.GetHeroById(ShiWanEId);
            if (hero != null)
            {
                ids.Add(ShiWanEId);
            }
        }
        return ids;
    }

    /// <summary>
    /// Owned lineup heroes come back as their stored roster objects. Valid but unowned ids get
    /// temporary level-1 copies that are not added to the roster.
    /// </summary>
    public List<PartnerInfo> GetPartnersForFight(bool isShiWan = false)
    {
        List<PartnerInfo> infos = new List<PartnerInfo>();
        if (!isShiWan)
        {
            foreach(int eid in mPForFightNew)
            {
                PartnerInfo info = GetPartnerInfo(eid);
                if (info != null)
                {
                    infos.Add(info);
                }
                else
                {
                    DataHero hero = DataCache.GetHeroById(eid);
                    if(hero != null)
                    {
                        info = new PartnerInfo(eid);
                        info.Level = 1;
                        info.JueXing = hero.juexing;
                        info.InitById();
                        infos.Add(info);
                    }
                }
            }
        }
        else
        {
            DataHero hero = DataCache.GetHeroById(ShiWanEId);
            if (hero != null)
            {
                PartnerInfo info = new PartnerInfo(ShiWanEId);
                info.Level = 1;
                info.JueXing = hero.juexing;
                info.InitById();
                infos.Add(info);
            }
        }
        return infos;
    }

    /// <summary>
    /// Gives the same answer as checking GetPartnerInfo(eid) for null.
    /// </summary>
    public bool HasTargetPartner(int eid)
    {
        bool has = false;
        foreach (PartnerInfo p in mPartners)
        {
            if (p.EditId == eid)
            {
                has = true;
                break;
            }
        }
        return has;
    }

    /// <summary>
    /// No duplicate check is made. Adding an owned eid again creates a second entry, and lookups
    /// only ever find the first one.
    /// </summary>
    public void AddPartner(int eid, int level = 1, bool juexing = false,bool addAchi = true)
    {

        PartnerInfo roleData = new PartnerInfo(eid);
        roleData.Level = level;
        roleData.JueXing = juexing;
        roleData.InitById();
        mPartners.Add(roleData);
        if(addAchi)
        {
            AchievementController.Instance.refreshAchievement();
        }
    }
    public FubenManagerNew GetFbManager()
    {
        return fbManager;
    }
    /// <summary>
    /// The result code is 0 when the hero is owned but not awakened, 1 when it is not owned, and 2
    /// when it is owned and awakened. The two equipment checks below use the same scheme.
    /// </summary>
    public int CheckCanJuexingJS()
    {
        int res = 0;
        PartnerInfo info = mPartners.Find((PartnerInfo s) => { return s.EditId == Global.JSId; });
        if (info != null)
        {
            if (info.JueXing)
            {
                res = 2;
            }
            else
            {
                res = 0;
            }
        }
        else
        {
            res = 1;
        }
        return res;
    }
    /// <summary>
    /// Returns 2 when the partner's equipment is full at the given quality, 0 when it is not, and 1
    /// when the partner is not owned.
    /// </summary>
    public int CheckPartnerTargetEquipsFull(int id,ItemQuality quality)
    {
        int res = 0;
        PartnerInfo info = mPartners.Find((PartnerInfo s) => { return s.EditId == id; });
        if (info != null)
        {
            if (info.CheckTargetQualityFull(quality))
            {
                res = 2;
            }
            else
            {
                res = 0;
            }
        }
        else
        {
            res = 1;
        }
        return res;
    }
    /// <summary>
    /// Like the method above, but checks a single equipment part.
    /// </summary>
    public int CheckPartnerTargetEquipHas(int id,EPartType part, ItemQuality quality)
    {
        int res = 0;
        PartnerInfo info = mPartners.Find((PartnerInfo s) => { return s.EditId == id; });
        if (info != null)
        {
            if (info.CheckTargetQualitySingle(part,quality))
            {
                res = 2;
            }
            else
            {
                res = 0;
            }
        }
        else
        {
            res = 1;
        }
        return res;
    }

    /// <summary>
    /// Returns true only for a drama id that has never been recorded.
    /// </summary>
    public bool CheckDramaValid(int id)
    {
        if (DramaRecord.Contains(id))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Saves only when a new id is added, so repeated calls with the same id do not write the
    /// archive again.
    /// </summary>
    public void RecordDrama(int id)
    {
        if (!DramaRecord.Contains(id))
        {
            DramaRecord.Add(id);
            Save();
        }
    }
    #endregion
    #region 数据交互

    public void Load()
    {

    }

    /// <summary>
    /// Writes the whole archive through LocalData rather than this object alone.
    /// </summary>
    public void Save()
    {
        LocalData.getInstance().saveArchive();
    }


    /// <summary>
    /// Diamond and Gold are not serialized. The saved balances go through DiamondReal and GoldReal,
    /// whose setters skip achievement tracking.
    /// </summary>
    [JsonIgnore]
    public int Diamond
    {
        set { DiamondReal = value; }
        get { return DiamondReal; }
    }
    [JsonIgnore]
    public int Gold
    {
        // Reports the change in gold to achievements. For example, going from 500 to 800 adds 300
        // to SumCoinGet, going from 800 to 650 adds 150 to SumCoinUse, and setting the same value
        // reports nothing.
        set
        {
            int oldGold = GoldReal;
            GoldReal = value;
            if (GoldReal > oldGold)
            {
                AchievementController.Instance.obtainAchievement(AchievementType.SumCoinGet, GoldReal - oldGold);
            }
            else if (GoldReal < oldGold)
            {
                AchievementController.Instance.obtainAchievement(AchievementType.SumCoinUse, oldGold - GoldReal);
            }
        }
        get { return GoldReal; }
    }
    /// <summary>
    /// Serialized in place of mDiamond and assigns the raw value with no side effects.
    /// </summary>
    public int DiamondReal
    {
        get
        {
            return mDiamond;
        }
        set
        {
            mDiamond = value;
        }
    }
    /// <summary>
    /// Serialized in place of mGold. Setting this instead of Gold changes the balance without
    /// reporting anything to achievements.
    /// </summary>
    public int GoldReal
    {
        get
        {
            return mGold;
        }
        set
        {
            mGold = value;
        }
    }
    #endregion
}
