using UnityEngine;

/// <summary>
/// 在线礼包倒计时, on real time. While running, each reading stores the seconds left in the player
/// (mCurOnlineGiftTimer), so the count goes on from there after the window closes or the game
/// restarts.
/// </summary>
public class OnlineTimer
{
    public static OnlineTimer instance = new OnlineTimer();

    private bool mRunning;
    private float mEndTime;

    /// <summary>
    /// Starts counting down from seconds; a running count goes on as it was.
    /// </summary>
    public void Ready(float seconds)
    {
        if (!mRunning)
        {
            mRunning = true;
            mEndTime = Time.realtimeSinceStartup + seconds;
        }
    }

    public void Stop()
    {
        mRunning = false;
    }

    public int getTime()
    {
        if (!mRunning)
        {
            return PlayerSelf.Instance.mCurOnlineGiftTimer;
        }
        int left = Mathf.Max(0, Mathf.CeilToInt(mEndTime - Time.realtimeSinceStartup));
        PlayerSelf.Instance.mCurOnlineGiftTimer = left;
        return left;
    }
}
