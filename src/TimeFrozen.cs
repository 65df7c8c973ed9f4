/*
 * Pauses the game for a given number of OnUpdate calls by setting Time.timeScale to zero, then
 * restores Global.TimeScale. OnUpdate must run once per frame, and a new FrozenFrames call
 * restarts the count.
 */
using UnityEngine;

/// <summary>
/// 通过Time.timeScale来冻结游戏一定的帧数
/// </summary>
public class TimeFrozen
{
    private static TimeFrozen instance;

    private int mFrameEallaps;
    private int mTotalFrame;

    public TimeFrozen() { }

    public static TimeFrozen Instance
    {
        get
        {
            if (instance == null)
                instance = new TimeFrozen();
            return instance;
        }
    }

    public void FrozenFrames(int count)
    {
        mFrameEallaps = 0;
        mTotalFrame = count;
        // A count of zero or less does not change timeScale.
        if (count > 0)
        {
            Time.timeScale = 0.0f;
        }
    }

    public void OnUpdate()
    {
        if (mTotalFrame > 0)
        {
            ++mFrameEallaps;
            // With count 3, the third OnUpdate restores the scale.
            if (mFrameEallaps >= mTotalFrame)
            {
                mTotalFrame = 0;
                mFrameEallaps = 0;
                Time.timeScale = Global.TimeScale;
            }
        }
    }
}
