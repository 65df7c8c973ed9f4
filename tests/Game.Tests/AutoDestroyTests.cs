/*
 * Steps a frame clock and checks that AutoDestroy removes its GameObject only once destroyTime has
 * passed, while one with autoDestroy set to false survives.
 */
using UnityEngine;
using Xunit;

public class AutoDestroyTests
{
    [Fact]
    public void DestroysItsObjectOnlyAfterItsTime()
    {
        FrameClock.Reset();
        GameObject go = new GameObject("fx");
        go.AddComponent<AutoDestroy>().destroyTime = 0.5f;
        GameObject kept = new GameObject("kept");
        AutoDestroy off = kept.AddComponent<AutoDestroy>();
        off.destroyTime = 0.5f;
        off.autoDestroy = false;

        // Four steps of 0.1 reach 0.4, short of the 0.5 destroyTime; the three further steps below
        // reach 0.7, past it.
        for (int i = 0; i < 4; i++) FrameClock.Step(0.1f);
        Assert.True(go != null);

        for (int i = 0; i < 3; i++) FrameClock.Step(0.1f);
        Assert.True(go == null);
        Assert.True(kept != null);
    }
}
