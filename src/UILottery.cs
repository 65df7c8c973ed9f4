/*
 * Runs the roulette lottery window: 14 slots on a ring, a luck counter that selects the draw odds,
 * and a weekly draw counter. InitWindowOnAwake and OnShow both load the saved luck, draw count and
 * last slot from PlayerSelf, reset the weekly counters when a new week has begun, map child
 * UILotteryItem objects to slot indices and fill them from DataCache.RouletteMap. A single draw
 * pays first, then the roulette coroutine settles and saves each result before rotate animates the
 * highlight around the ring. The multi-buy path settles five draws at once with no animation. The
 * hasRotating and isRotating flags keep a new draw from starting while an animation plays.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Random = UnityEngine.Random;

public class UILottery : UIWindow
{
    private static UILottery _instance;
    public static UILottery Instance { get { return _instance; } }
    public Text TxtDiamondNum;
    public Text TxtTimeCount;
    public Text TxtLuckPoint;
    public Text TxtRoTimes;

    public Button BtnBuyOnce;

    public Button BtnBuyMulty;

    public Button BtnRule;
    public Button BtnDiamond2Gold;
    public Button BtnClose;
    public Image ImgLuckStone;


    public GameObject UILotteryRule;
    public UILotteryBoxRewardPop uiLotteryBoxReward;
    public UILotteryRewradDlg uiLotteryRewardDlg;
    public UILotteryNoMoneyTips uiLotteryNoMoneyTips;
    public List<UILotteryRewardBox> uiLotteryRewardBoxes;

    /// <summary>
    /// True while one rotate animation runs. The roulette coroutine waits on it between animations.
    /// </summary>
    private bool isRotating = false;
    /// <summary>
    /// True from the start of a roulette coroutine until its reward dialog is shown. Both buy
    /// handlers refuse to draw while it is set.
    /// </summary>
    private bool hasRotating = false;
    private int _mCurLuckNum = 0;
    public int mLuckNum
    {
        get { return _mCurLuckNum; }
        private set { _mCurLuckNum = value; }
    }
    private int _mCurRouletteTimes = 0;
    public int mRouletteTimes
    {
        get { return _mCurRouletteTimes; }
        private set { _mCurRouletteTimes = value; }
    }
    /// <summary>
    /// Maps slot index to item, keyed by the number after the first underscore in the item's name
    /// minus 1. For example, a second part of 3 becomes slot 2.
    /// </summary>
    private Dictionary<int, UILotteryItem> roulettes = new Dictionary<int, UILotteryItem>();
    /// <summary>
    /// The highlighted slot, from 0 to 13. saveLuckData stores each drawn slot, and the next load
    /// resumes the highlight there.
    /// </summary>
    private int lastRoateIndex = 0;
    /// <summary>
    /// Luck as a fraction of Global.MaxLuckNum, clamped to at most 1. For example, 30 of 60 gives
    /// 0.5.
    /// </summary>
    public float mLuckStonePercent
    {
        get
        {
            float percent = (float)_mCurLuckNum / (float)Global.MaxLuckNum;
            return percent > 1f ? 1f : percent;
        }
    }

    private void OnEnable()
    {
        hasRotating = false;
        isRotating = false;
        lastRoateIndex = 0;
        DelegateEventHandle.OnResUpdate += OnResUpdate;
    }

    private void OnDisable()
    {
        DelegateEventHandle.OnResUpdate -= OnResUpdate;
    }

    private void OnResUpdate()
    {
        TxtDiamondNum.text = PlayerSelf.Instance.Diamond.ToString();
    }

    private void setLuckNum(int num)
    {
        TxtLuckPoint.text = num.ToString();
        // The shader progress adds 4 to both luck and the max, so it never reaches 0. With a max
        // of 96, luck 0 gives 4/100 = 0.04 and luck 96 gives 1.
        ImgLuckStone.material.SetFloat("_Progress", (num + 4) * 1.0f / (Global.MaxLuckNum + 4));
    }

    private void setRouletteTimes(int times)
    {
        TxtRoTimes.text = times.ToString();
    }

    /// <summary>
    /// Writes luck, the draw count and, when a slot is given, the last slot, then saves. The
    /// timestamp is renewed on every save, so the week check on the next open measures from the
    /// latest draw.
    /// </summary>
    private void saveLuckData(int index = -1)
    {
        PlayerSelf.Instance.LottoryLuckNum = mLuckNum;
        if (index != -1)
        {
            PlayerSelf.Instance.lastRouletteIndex = index;
        }
        PlayerSelf.Instance.LottoryTimes = mRouletteTimes;
        PlayerSelf.Instance.LottoryLastTime = DateTime.Now;
        PlayerSelf.Instance.Save();

        //刷新各罐子的开启情况
        foreach (var item in uiLotteryRewardBoxes)
        {
            item.refreshBox();
        }
    }

    public override void OnShow()
    {
        // A new week resets the draw counters.
        if (!checkSameWeek(PlayerSelf.Instance.LottoryLastTime))
        {
            PlayerSelf.Instance.LottoryLastTime = DateTime.Now;
            PlayerSelf.Instance.LottoryTimes = 0;
            PlayerSelf.Instance.LottoryTimesUsed = 0;
            PlayerSelf.Instance.Save();
        }
        // These values are loaded after the possible reset, so a new week shows zero draws.
        mLuckNum = PlayerSelf.Instance.LottoryLuckNum;
        mRouletteTimes = PlayerSelf.Instance.LottoryTimes;
        setLuckNum(mLuckNum);
        setRouletteTimes(mRouletteTimes);
        lastRoateIndex = PlayerSelf.Instance.lastRouletteIndex;
        TxtTimeCount.text = getLastTime();
        // Duplicating the material keeps the _Progress change from affecting other images that
        // share it. The copy it replaces was made here or in InitWindowOnAwake, so it is released.
        Material oldMaterial = ImgLuckStone.material;
        ImgLuckStone.material = ToolUtility.DuplicateMaterial(oldMaterial);
        Destroy(oldMaterial);
        // The slot map and slot data are rebuilt on each show. Clearing first keeps Dictionary.Add
        // from throwing on keys already added in InitWindowOnAwake.
        roulettes.Clear();
        foreach (var item in GetComponentsInChildren<UILotteryItem>())
        {
            int index = int.Parse(item.name.Split('_')[1]);
            roulettes.Add(index - 1, item);
        }
        // Entries with rouletteIndex 0 have no slot; every other entry fills slot rouletteIndex -
        // 1.
        foreach (var data in DataCache.RouletteMap.Values)
        {
            if (data.rouletteIndex != 0)
            {
                this.roulettes[data.rouletteIndex - 1].init(data);
            }
        }
        // Sets the starting highlight item only. refresh(false) then unlights it and lights the
        // same slot.
        mCurHighLightItem = roulettes[lastRoateIndex];
        OnResUpdate();
        refresh(false);
        // Starts the per-frame countdown in Update.
        inited = true;
        GuideManagerNew.Instance.OnUIActive(base.name);

    }

    /// <summary>
    /// Runs once, when the window is created. It registers the singleton and window id, loads state
    /// as OnShow does, makes the first material copy and wires the buttons. Buy-once and close use
    /// EventTriggerListener; multi-buy, rule and gold go through OnBtnClick by name.
    /// </summary>
    public override void InitWindowOnAwake()
    {
        _instance = this;
        windowId = WindowID.WindowID_Roulette;
        windowType = WindowType.Normal;
        if (!checkSameWeek(PlayerSelf.Instance.LottoryLastTime))
        {
            PlayerSelf.Instance.LottoryLastTime = DateTime.Now;
            PlayerSelf.Instance.LottoryTimes = 0;
            PlayerSelf.Instance.LottoryTimesUsed = 0;
            PlayerSelf.Instance.Save();
        }
        mLuckNum = PlayerSelf.Instance.LottoryLuckNum;
        mRouletteTimes = PlayerSelf.Instance.LottoryTimes;
        setLuckNum(mLuckNum);
        setRouletteTimes(mRouletteTimes);
        lastRoateIndex = PlayerSelf.Instance.lastRouletteIndex;
        TxtTimeCount.text = getLastTime();
        ImgLuckStone.material = ToolUtility.DuplicateMaterial(ImgLuckStone.material);

        windowId = WindowID.WindowID_Roulette;
        windowType = WindowType.Normal;
        foreach (var item in GetComponentsInChildren<UILotteryItem>())
        {
            int index = int.Parse(item.name.Split('_')[1]);
            roulettes.Add(index - 1, item);
        }
        EventTriggerListener.Get(BtnBuyOnce.gameObject).onClick = BtnBuyOnceClick;
        this.BtnBuyMulty.onClick.AddListener(() => OnBtnClick("BtnBuyMulty"));
        this.BtnRule.onClick.AddListener(() => OnBtnClick("BtnRule"));
        this.BtnDiamond2Gold.onClick.AddListener(() => OnBtnClick("BtnDiamond2Gold"));
        EventTriggerListener.Get(BtnClose.gameObject).onClick = OnCloseClick;



        //初始化数据配置
        foreach (var data in DataCache.RouletteMap.Values)
        {
            if (data.rouletteIndex != 0)
            {
                this.roulettes[data.rouletteIndex - 1].init(data);
            }
        }
        mCurHighLightItem = roulettes[lastRoateIndex];
        refresh(false);
        inited = true;
    }

    private string getLastTime()
    {
        // The countdown runs from this Monday 00:00 for 7 days, the week checkSameWeek resets on.
        // At a span of 0 it reads "6天23:59:59".
        var span = DateTime.Now.Subtract(DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7)));
        // Example: Wednesday 10:30:15 is 2 days 10:30:15 after Monday, which displays as
        // 4天13:29:44.
        int day = 6 - span.Days;
        int hour = 23 - span.Hours;
        int minute = 59 - span.Minutes;
        int second = 59 - span.Seconds;
        return string.Format("{0}天{1:00}:{2:00}:{3:00}", day, hour, minute, second);
    }

    /// <summary>
    /// True when the two times fall in the same Monday-to-Sunday week: fewer than 7 days apart by
    /// date, with no earlier weekday now than before.
    /// </summary>
    private bool checkSameWeek(DateTime lastTime)
    {
        var now = DateTime.Now;
        //周日是0，改为7
        int lastDay = (int)lastTime.DayOfWeek;
        if (lastDay == 0)
            lastDay = 7;
        int nowDay = (int)now.DayOfWeek;
        if (nowDay == 0)
            nowDay = 7;
        Debug.Log("lastDay:" + lastDay);
        // Whole days between the two dates. A last time in the future counts as a new week.
        int dayDelta = (now.Date - lastTime.Date).Days;
        // Example: last draw on Friday (5), now Tuesday (2) four days later. The delta is under 7,
        // but 2 < 5, so this is a new week.
        if (dayDelta >= 7 || dayDelta < 0)
            return false;
        if (nowDay >= lastDay)
        {
            Debug.Log("上次抽奖时间:" + lastDay + "今次抽奖时间:" + nowDay);
            return true;
        }
        return false;
    }

    public void showRewardPop(DataRouletteExBox data, BoxState state)
    {
        uiLotteryBoxReward.init(data, state);
    }
    /// <summary>
    /// BuyLottory(1) pays for one draw. Only on success does the coroutine settle and animate it;
    /// on failure the no-money tip is shown.
    /// </summary>
    public void BtnBuyOnceClick(GameObject go)
    {
        if (hasRotating)
        {
            Debug.LogError("当前轮盘未完成旋转");
            return;
        }
        if (GameBrain.Instance.BuyLottory(1))
        {
            //购买成功执行抽奖操作
            Debug.Log("购买成功，rotateOneTime");
            StartCoroutine(roulette(1));
        }
        else
        {
            uiLotteryNoMoneyTips.show();//购买失败
            Debug.Log("购买失败");
        }

    }


    //关闭窗口     
    void OnCloseClick(GameObject go)
    {
        AudioManager.Instance.PlayEffectAudio("close");
        UIWindowManager.Instance.HideUIWindow(WinId);
    }

    public void OnBtnClick(string sender)
    {
        Debug.Log("sender:" + sender);
        switch (sender)
        {
            // Pays through BuyLottory(2), then settles five draws in GetRewardsImmediately with no
            // wheel animation.
            case "BtnBuyMulty":
                if (hasRotating)
                {
                    Debug.LogError("当前轮盘未完成旋转");
                    return;
                }
                if (GameBrain.Instance.BuyLottory(2))
                {
                    //购买成功执行抽奖操作
                    GetRewardsImmediately();
                }
                else
                {
                    uiLotteryNoMoneyTips.show();//购买失败
                    Debug.Log("购买失败");
                }
                break;
            case "BtnRule":
                //打开抽奖规则
                UILotteryRule.SetActive(true);
                break;
            // This button has no action yet.
            case "BtnDiamond2Gold":
                //钻石购买
                break;
        }

    }

    /// <summary>
    /// Each of the five draws raises luck and the draw count before picking, so every pick uses the
    /// raised luck. A rare result resets luck to 0 for the following draws. Each reward is granted
    /// and saved at once, and the dialog shows all five afterwards.
    /// </summary>
    void GetRewardsImmediately()
    {

        List<DataRoulette> rewardList = new List<DataRoulette>();
        for (int i = 0; i < 5; i++)
        {
            mLuckNum++;
            mRouletteTimes++;
            int luckPos = getRandomIndex(mLuckNum);
            DataRoulette data = roulettes[luckPos].mData;
            if (data.isRarity)
            {
                mLuckNum = 0;
            }
            GameBrain.Instance.GetRouletteReward(data);
            rewardList.Add(data);
            saveLuckData(luckPos);
        }

        setLuckNum(mLuckNum);
        setRouletteTimes(mRouletteTimes);
        StartCoroutine(uiLotteryRewardDlg.PopShow(rewardList.ToArray()));
    }
    /// <summary>
    /// Works in two phases. First every draw is decided, rewarded and saved; then the draws are
    /// animated one at a time. tempLuckNums keeps the luck each draw was made at, so the luck
    /// display steps through those values as each animation starts.
    /// </summary>
    public IEnumerator roulette(int times)
    {
        hasRotating = true;
        if (isRotating)
        {
            Debug.Log("正在抽奖");
            yield return null;
        }
        List<DataRoulette> rewardList = new List<DataRoulette>();
        List<int> luckPoses = new List<int>();
        List<int> tempLuckNums = new List<int>();
        for (int i = 0; i < times; i++)
        {
            int luckPos = 0;

            mLuckNum++;
            mRouletteTimes++;
            tempLuckNums.Add(mLuckNum);
            luckPos = getRandomIndex(mLuckNum);
            luckPoses.Add(luckPos);
            DataRoulette data = roulettes[luckPos].mData;
            if (data.isRarity)
            {
                mLuckNum = 0;
            }
            GameBrain.Instance.GetRouletteReward(data);
            rewardList.Add(data);
            saveLuckData(luckPos);
        }

        setRouletteTimes(mRouletteTimes);
        int rCount = 0;
        for (rCount = 0; rCount < times; rCount++) //开始抽奖动画
        {
            // Waits for the previous rotate to finish. isRotating is set here, before the
            // coroutine starts, so the next pass waits as well.
            while (isRotating)
            {
                yield return new WaitForSeconds(0.3f);
            }
            setLuckNum(tempLuckNums[rCount]);
            isRotating = true;
            StartCoroutine(rotate(luckPoses[rCount]));
        }
        // rCount equals times once the loop ends, so this waits only for the last rotate to
        // finish.
        while (isRotating || rCount != times)
        {
            yield return new WaitForSeconds(0.3f);
        }
		uiLotteryRewardDlg.show(rewardList.ToArray());
        hasRotating = false;
    }

    /// <summary>
    /// Weighted pick among the 14 slots. Probabilities are scaled by 10000 and summed, then a
    /// random number from 1 to the rounded-down total picks the first slot whose running sum reaches
    /// it. Example: 0.5 and 0.5 give sums 5000 and 10000, so 4000 picks slot 0. It returns -1 if no
    /// slot matches.
    /// </summary>
    private int getRandomIndex(int luckNum)
    {
        List<float> probalitys = new List<float>();
        List<float> percentages = new List<float>();
        int destPos = -1;
        // The probabilities come from the table row for the current luck count.
        var data = DataCache.RouletteProbabilityMap[mLuckNum];
        probalitys.Add(data.probability1 * 10000);
        probalitys.Add(data.probability2 * 10000);
        probalitys.Add(data.probability3 * 10000);
        probalitys.Add(data.probability4 * 10000);
        probalitys.Add(data.probability5 * 10000);
        probalitys.Add(data.probability6 * 10000);
        probalitys.Add(data.probability7 * 10000);
        probalitys.Add(data.probability8 * 10000);
        probalitys.Add(data.probability9 * 10000);
        probalitys.Add(data.probability10 * 10000);
        probalitys.Add(data.probability11 * 10000);
        probalitys.Add(data.probability12 * 10000);
        probalitys.Add(data.probability13 * 10000);
        probalitys.Add(data.probability14 * 10000);

        for (int i = 0; i < probalitys.Count; i++)
        {
            float prev = 0;
            if (i > 0)
            {
                prev = percentages[i - 1];
            }
            percentages.Add(probalitys[i] + prev);
            Debug.Log("index:" + i + " probability:" + percentages[i]);
        }
        // Rounding down drops any fraction of the total. Random.Range with ints excludes its max,
        // so adding 1 gives a range of 1 to the total, e.g. 1 to 10000.
        int probalitySum = Mathf.FloorToInt(percentages[percentages.Count - 1]);
        Debug.Log("Max:" + probalitySum);
        int randomNum = Random.Range(0, probalitySum) + 1;
        Debug.Log("randomNum:" + randomNum);

        for (int i = 0; i < percentages.Count; i++)
        {
            if (i == 0)
            {
                if (randomNum > 0 && randomNum <= percentages[i])
                {
                    destPos = i;
                    break;
                }
            }
            else if (randomNum > percentages[i - 1] && randomNum <= percentages[i])
            {
                destPos = i;
                break;
            }

        }

        return destPos;
    }

    /// <summary>
    /// Animates the highlight in three stages. It speeds up for rotateMaxTime seconds, slows down
    /// for the same time, then takes single steps with growing delays until the next step would
    /// land on luckPos. sumDelta accumulates fractional steps, and each whole unit advances the
    /// highlight one slot.
    /// </summary>
    public IEnumerator rotate(int luckPos)
    {
        isRotating = true;
        float timer = 0;
        float startTime = Time.realtimeSinceStartup;
        float sumDelta = 0;
        float deltaTime = 0;
        while (timer < rotateMaxTime)
        {
            deltaTime = Time.realtimeSinceStartup - startTime - timer;
            timer += deltaTime;
            // Speed rises with the cube of elapsed time. At timer 1 of 2, t = 0.125 + 0.1 = 0.225,
            // so the speed is about 0.01 + 0.225 × 14.99 ≈ 3.38. That adds about 10 steps per
            // second.
            float curSpeed = Mathf.Lerp(0.01f, rotateMaxSpeed, Mathf.Pow(timer / rotateMaxTime, 3) + 0.1f);
            sumDelta += curSpeed * deltaTime * 3;
            if (sumDelta >= 1f)
            {
                sumDelta--;
                refresh();
            }
            yield return new WaitForSeconds(0.02f);
        }
        startTime = Time.realtimeSinceStartup;
        timer = 0;
        sumDelta = 0;
        while (timer < rotateMaxTime)
        {
            deltaTime = Time.realtimeSinceStartup - startTime - timer;
            timer += deltaTime;
            // Lerp clamps t at 0 while the cube is under 0.1, until about 0.93 s of 2, so full
            // speed holds briefly before slowing.
            float curSpeed = Mathf.Lerp(rotateMaxSpeed, 0.01f, Mathf.Pow(timer / rotateMaxTime, 3) - 0.1f);
            sumDelta += curSpeed * deltaTime * 3;
            if (sumDelta >= 1f)
            {
                sumDelta--;
                refresh();
            }
            yield return new WaitForSeconds(0.02f);
        }
        float lastSpeed = 0.08f;
        Debug.Log("destPos:" + luckPos);
        // The approach stops one slot before luckPos, and the delay grows by 0.01 s per step.
        while ((lastRoateIndex + 1) % 14 != luckPos)
        {
            yield return new WaitForSeconds(lastSpeed);
            refresh();
            lastSpeed += 0.01f;
        }
        yield return new WaitForSeconds(0.8f);
        // This last refresh moves onto luckPos and flashes it.
        if ((lastRoateIndex + 1) % 14 == luckPos)
        {
            refresh();
            flash();
        }
        else
        {
            Debug.LogError("没有到指定位置");
        }
		// 等待闪光时间
		yield return new WaitForSeconds(1);
        isRotating = false;
    }

    /// <summary>
    /// Peak speed and the duration of each of rotate's two timed stages.
    /// </summary>
    private float rotateMaxSpeed = 15f;
    private float rotateMaxTime = 2f;
    private UILotteryItem mCurHighLightItem;
    /// <summary>
    /// With add true, advances the highlight one slot with a sound, wrapping 13 to 0. With add
    /// false, it just relights the current slot. The previous highlight is turned off first.
    /// </summary>
    public void refresh(bool add = true)
    {
        if (add)
        {
            lastRoateIndex++;
            //播放抽奖音效
            AudioManager.Instance.PlayEffectAudio("choujiang");
        }
        lastRoateIndex %= 14;
        mCurHighLightItem.unLight();
        mCurHighLightItem = roulettes[lastRoateIndex];
        mCurHighLightItem.highLight();
    }

    public void flash()
    {
        mCurHighLightItem.flash();
    }
    void Start()
    {
    }

    bool inited = false;
    /// <summary>
    /// Refreshes the weekly countdown every frame once either init path has run.
    /// </summary>
    void Update()
    {
        if (inited)
            TxtTimeCount.text = getLastTime();
    }
}
