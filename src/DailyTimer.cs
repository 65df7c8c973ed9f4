/*
 * Runs a seven-day login reward cycle whose state lives on PlayerSelf. Load sets the flag that
 * lets Update run, and Update then compares the local date with the last recorded date. On a new
 * day, Sync advances the login streak, moves the claimable slot, restarts the online gift, saves
 * and raises DailyUpdate. GainCurSucc records today's claim, and the two query methods read the
 * same counters to show each slot.
 */
using UnityEngine;
using DG.Tweening;
using System;

public enum SDayGainState
{
    HasGet,
    CanGet,
    UnGet,
    None,
}

public class DailyTimer
{

    private static DailyTimer instance = null;
    private bool IsLoadOver = false;

    public DailyTimer()
    {

    }

    public static DailyTimer Instance
    {
        get
        {
            if (instance == null) instance = new DailyTimer();
            return instance;
        }
    }

    public void Load(int year, int month, int day, int days, int gaincount, bool todayGain)
    {
        IsLoadOver = true;
    }

    public void GainCurSucc()
    {
        PlayerSelf.Instance.TodayHasGain = true;

        PlayerSelf.Instance.SDayGainCount++;

        PlayerSelf.Instance.Save();
    }

    public SDayGainState Get7DayGainState(int dayIndex)
    {

        // dayIndex is zero-based and SDayGainCount counts claims, so with 3 claims days 0 to 2
        // report HasGet.
        if (dayIndex <= PlayerSelf.Instance.SDayGainCount - 1)
        {
            return SDayGainState.HasGet;
        }

        // The claimable slot is SDayCurGain - 1, and only while today's reward is unclaimed; for
        // example, SDayCurGain 4 makes day 3 CanGet.
        if (!PlayerSelf.Instance.TodayHasGain && dayIndex == PlayerSelf.Instance.SDayCurGain - 1)
        {
            return SDayGainState.CanGet;
        }

        return SDayGainState.UnGet;
    }

    public bool GetIsWillGain(int dayIndex)
    {
        // There is no minus one here, so this matches the slot one past the CanGet slot.
        return dayIndex == PlayerSelf.Instance.SDayCurGain;
    }

    private void Sync(int year, int month, int day)
    {
        // If the date is already recorded, the day has rolled over, so returning here stops the
        // streak and slot from advancing twice on one day.
        if (PlayerSelf.Instance.NearestYear == year && PlayerSelf.Instance.NearestMonth == month && PlayerSelf.Instance.NearestDay == day) return;

        PlayerSelf.Instance.LianXuDL++;

        PlayerSelf.Instance.SDayCurGain = PlayerSelf.Instance.SDayGainCount + 1; //有了这句，拿完7天（有可能不满8天就中断）后，下次登录还是会从1开始，逻辑有这保证

        // After a seventh claim SDayCurGain becomes 8, so the cycle resets to slot 1 with zero
        // claims and marks the first week done.
        if (PlayerSelf.Instance.SDayCurGain > 7)
        {
            PlayerSelf.Instance.SDayGainCount = 0;
            PlayerSelf.Instance.SDayCurGain = 1;

            PlayerSelf.Instance.IsFirstWeekComplete = true;//首次通过7天签到
        }

        PlayerSelf.Instance.TodayHasGain = false;

        PlayerSelf.Instance.NearestYear = year;
        PlayerSelf.Instance.NearestMonth = month;
        PlayerSelf.Instance.NearestDay = day;

        PlayerSelf.Instance.mNewActivityOnlineGiftStep = 1;
        // Online gift progress restarts at step 1 and takes its duration from timeGiftMap entry 1.
        PlayerSelf.Instance.mCurOnlineGiftTimer = DataCache.timeGiftMap[1].fate;

        PlayerSelf.Instance.Save();
        DelegateEventHandle.DailyUpdate();
    }

    public void Update()
    {
        if (!IsLoadOver) return;
        Sync(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
    }

}
