using UnityEngine;
// AI行为参数, 原来的感应者和逃跑者的感应距离
public class AIBehaviorParam : MonoBehaviour {

    // 站立时间，感应者间隔多久感应一次，逃跑者间隔多久会飞一下
    public float idleTime = 1.0f;

    // 危险范围
    public float dangerousRange = 5.0f;
    // 游荡范围
    public float roamRange = 2.0f;

    // 技能持续时间，技能会在这段时间内计算伤害
    public float skillCheckTime = 5.0f;
}
