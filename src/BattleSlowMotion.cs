/*
 * Holds a slow-motion flag, its duration and ratio, all privately set.
 */
using UnityEngine;

public class BattleSlowMotion
{
    public float mDuration { get; private set; }
    public bool mSlowMotion { get; private set; }
    public float mSlowRatio { get; private set; }
}
