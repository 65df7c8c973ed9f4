using System.Collections.Generic;

/// <summary>
/// 副本进度, kept in the archive (PlayerSelf.fbManager): a record for each stage opened, with its
/// state, best stars, shortest time, fewest deaths and highest combo; the main line's current stage; and today's
/// attempts left for each activity stage type (reset by the daily refresh).
/// </summary>
public class FubenManagerNew
{
    //活动副本每日次数
    private const int ActFbDailyCount = 3;

    public enum FBState
    {
        Lock,
        Locked = Lock, // SelectItem's name for Lock
        Open,
        Passed,
    }

    public class FubenItem
    {
        public int id;
        public FBState state;
        public int stars;
        public float timeMin;
        public int combeMax;
        public int deadCount;
    }

    //主线当前关卡
    public int NormalStepId;
    public List<FubenItem> mFubenItems = new List<FubenItem>();
    //活动副本今日剩余次数, by FBType
    public Dictionary<FBType, int> mCounts = new Dictionary<FBType, int>();

    /// <summary>
    /// After creating or loading: every activity type gets its count if the archive has none.
    /// </summary>
    public void Init()
    {
        foreach (FBType type in new FBType[] { FBType.Exp, FBType.Gold, FBType.Equip })
        {
            if (!mCounts.ContainsKey(type))
            {
                mCounts[type] = ActFbDailyCount;
            }
        }
    }

    public void OnDailyRefresh()
    {
        mCounts.Clear();
        Init();
    }

    public FubenItem GetFubenItem(int id)
    {
        return mFubenItems.Find(s => s.id == id);
    }

    public void AddOpenRecord(int id)
    {
        if (GetFubenItem(id) == null && DataCache.GetFubenById(id) != null)
        {
            FubenItem item = new FubenItem();
            item.id = id;
            item.state = FBState.Open;
            mFubenItems.Add(item);
        }
    }

    public FBState GetTargetState(int id)
    {
        FubenItem item = GetFubenItem(id);
        return item != null ? item.state : FBState.Lock;
    }

    public bool CheckFbUnlocked(int id)
    {
        return GetTargetState(id) != FBState.Lock;
    }

    /// <summary>
    /// 通关: marks the stage passed and opens the next one (a main-line next becomes the current
    /// stage); an activity stage spends one of today's attempts. True on the first pass (首胜).
    /// </summary>
    public bool PassedAFuben(int id)
    {
        DataFuben data = DataCache.GetFubenById(id);
        if (data == null)
        {
            return false;
        }
        AddOpenRecord(id);
        FubenItem item = GetFubenItem(id);
        bool first = item.state != FBState.Passed;
        item.state = FBState.Passed;

        FBType type = (FBType)data.fbType;
        if (type != FBType.Normal && mCounts.ContainsKey(type) && mCounts[type] > 0)
        {
            mCounts[type]--;
        }
        if (data.nextId > 0 && DataCache.GetFubenById(data.nextId) != null)
        {
            AddOpenRecord(data.nextId);
            if (type == FBType.Normal && id == NormalStepId)
            {
                NormalStepId = data.nextId;
            }
        }
        return first;
    }

    /// <summary>
    /// 副战场解锁: an activity stage whose unlockId was just passed.
    /// </summary>
    public void ActFbUnlockNotify(int id)
    {
        AddOpenRecord(id);
    }

    public void UpdateHistory(int id, float time, int combe, int deadCount, int stars)
    {
        FubenItem item = GetFubenItem(id);
        if (item == null)
        {
            return;
        }
        // timeMin 0: no record yet
        if (item.timeMin <= 0 || deadCount < item.deadCount)
        {
            item.deadCount = deadCount;
        }
        if (item.timeMin <= 0 || time < item.timeMin)
        {
            item.timeMin = time;
        }
        if (combe > item.combeMax)
        {
            item.combeMax = combe;
        }
        if (stars > item.stars)
        {
            item.stars = stars;
        }
    }

    /// <summary>
    /// Today's attempts left; the main line has no limit.
    /// </summary>
    public int GetCountByType(FBType type)
    {
        if (type == FBType.Normal)
        {
            return int.MaxValue;
        }
        int count;
        return mCounts.TryGetValue(type, out count) ? count : 0;
    }

    /// <summary>
    /// An activity type is open once one of its stages is.
    /// </summary>
    public bool CheckActFbActive(FBType type)
    {
        return DataCache.GetAllFubenIdByType(type).Exists(id => CheckFbUnlocked(id));
    }

    /// <summary>
    /// The unlock text of the type's first stage.
    /// </summary>
    public string GetActFbOpenCondition(FBType type)
    {
        List<int> ids = DataCache.GetAllFubenIdByType(type);
        if (ids.Count > 0)
        {
            return DataCache.GetFubenById(ids[0]).unlockDes;
        }
        return string.Empty;
    }

    /// <summary>
    /// The type's furthest open stage: the main line's current stage, or the last open stage of an
    /// activity type (0 when none is open).
    /// </summary>
    public int GetFbStepByType(FBType type)
    {
        if (type == FBType.Normal)
        {
            return NormalStepId;
        }
        return DataCache.GetAllFubenIdByType(type).FindLast(id => CheckFbUnlocked(id));
    }

    /// <summary>
    /// The stage after id if it is open, else 0.
    /// </summary>
    public int GetNextValidId(int id)
    {
        DataFuben data = DataCache.GetFubenById(id);
        if (data != null && data.nextId > 0 && CheckFbUnlocked(data.nextId))
        {
            return data.nextId;
        }
        return 0;
    }

    /// <summary>
    /// The main-line chapter (0-based) that holds the stage; 0 when no chapter does.
    /// </summary>
    public int GetTargetChapter(int id)
    {
        for (int chapter = 0; chapter <= GetMaxChapter(); chapter++)
        {
            if (DataCache.GetAllFubenIdByChapter(chapter).Contains(id))
            {
                return chapter;
            }
        }
        return 0;
    }

    /// <summary>
    /// The chapter of the current main-line stage.
    /// </summary>
    public int GetLatestChapter()
    {
        return GetTargetChapter(NormalStepId);
    }

    /// <summary>
    /// The last chapter the tables hold.
    /// </summary>
    public int GetMaxChapter()
    {
        int chapter = 0;
        while (DataCache.GetAllFubenIdByChapter(chapter + 1).Count > 0)
        {
            chapter++;
        }
        return chapter;
    }
}
