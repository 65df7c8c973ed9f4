/*
 * MonoBehaviour that runs one monster's AI through an AIActionQueue. AIInit must run before
 * SetAIStart or Update. It resolves the owner Role from RoleControl, loads its DataMonster,
 * randomises thinkInterval, and creates the queue, behavior parameters and skill caster. Each
 * frame, Update advances the queue; once the queue has been empty for longer than thinkInterval,
 * AIBehaviorIdle either queues turn-then-Dangerous when a target is found or wait-then-roam when
 * none is. Behaviors are called by name through reflection, which lets AIActionState switch
 * between them. AIBehaviorDangerous queues an approach and an attack only when a chain is chosen
 * and the shared cooldown is over.
 */
using UnityEngine;
using System.Reflection;
// AI控制器
public class AIControl : MonoBehaviour {

    // AI行为队列 ： 在怪物的AI中使用会行为队列，方便在编辑器扩展行为
    public AIActionQueue mAIActionQueue;

    // 是否已经开启AI
    public bool mIsAIStart;
    // 拥有者
    public Role mOwner;

    // 站立时间
    float mStandTime;

    // AI行为参数
    public AIBehaviorParam mBehaviorParam;
    // AI技能投放
    public AISkillCast mAISkillCast;

	//策划表


	DataMonster dataMonster;
	/// <summary>
	/// AIInit replaces this default with the monster's thinkInterval times a random 0.5–1.5, e.g. 2
	/// becomes anything from 1 to 3, so monsters of one kind get different intervals.
	/// </summary>
	float thinkInterval=2;
	void Awake()
    {
    }

    //AI初始化
    public virtual void AIInit()
    {
        if (mOwner == null)
        {
			mOwner = this.GetComponent<RoleControl>().mOwner; 
			 dataMonster= DataCache.GetMonsterById(mOwner.EId);
			thinkInterval = dataMonster.thinkInterval*Random.Range(0.5f,1.5f);



        }

        // 构建AI行为队列
        if (mAIActionQueue == null)
        {
            mAIActionQueue = new AIActionQueue();
        }
        // 构建AI行为参数
        if (mBehaviorParam == null)
        {

			mBehaviorParam = this.GetComponent<AIBehaviorParam>();

            if (mBehaviorParam == null)
            {
                mBehaviorParam = gameObject.AddComponent<AIBehaviorParam>();
            }
        }
		if (mAISkillCast == null) {
			mAISkillCast = new AISkillCast (mOwner);
		}

       
    }
	/// <summary>
	/// True while fewer than attackCD seconds have passed since attackTimeRecord; e.g. with
	/// attackCD 3 and the last attack at 10 s, Time.time 12 gives true and 13.5 gives false.
	/// </summary>
	public bool inCommCd()
	{
		if (Time.time - mOwner.attackTimeRecord > dataMonster.attackCD) {
			return false;
		} else {
			return true;
		}

	}
    // 调用AI行为
    public void CallAIBehavior(string behavior)
    {

        // Finds a public method named "AIBehavior" plus the name on the runtime type, so
        // "Dangerous" reaches AIBehaviorDangerous including subclass overrides; an unknown name
        // only logs.
        MethodInfo method = this.GetType().GetMethod("AIBehavior" + behavior);
        if (null != method)
        {
            method.Invoke(this,null);
        }
        else
        {
            DebugUtility.Log(behavior + " Method state not exist!", string.Empty);
        }
    }

    // 被击
    public void OnBeHit()
    {

    }

    // 设置AI开启标志
    public void SetAIStart(bool isStart)
    {
        mIsAIStart = isStart;
        StartAI();
    }

    void StartAI()
    {
        mAIActionQueue.ClearAction();
    }

    // AI行为: 公共状态
    public virtual void AIBehaviorGlobal()
    {
    }

    // AI行为: 待机状态
    public virtual void AIBehaviorIdle()
    {
        mOwner.mTargetMgr.SelectTarget(mOwner.mDangerousRange);
        // 如果有目标进入危险状态，否则 等待-移动一下
        if (mOwner.mTargetMgr.GetTargetDefault() != null)
        {
            mAIActionQueue.ClearAction();
            mAIActionQueue.AddAction(new AIActionTurnToTarget(mOwner));
            mAIActionQueue.AddAction(new AIActionState("Dangerous",mOwner));
        }
        else
        {
            mAIActionQueue.ClearAction();
            mAIActionQueue.AddAction(new AIActionWait(mBehaviorParam.idleTime, mOwner)); 
            // The roam point is spread evenly within ±roamRange of the current world z; e.g.
            // roamRange 2, z 5 and Random.value 0.75 give 5 + 0.25·2·2 = 6.
            float tz = mOwner.mRoleGO.transform.position.z + (Random.value - 0.5f) * 2.0f * mBehaviorParam.roamRange;
            mAIActionQueue.AddAction(new AIActionMoveToPoint(tz, mOwner));
        }
    }

    // AI行为: 危险状态
    public virtual void AIBehaviorDangerous()
    {
        mAIActionQueue.ClearAction();
        Role target = mOwner.mTargetMgr.GetTargetDefault();
        if (target != null)
        {
            // 移动到目标身边
            if (mAISkillCast != null)
            {
                SkillChain skillChain = mAISkillCast.GetFitSkillChain();
                if (skillChain != null && !inCommCd())
                {
                    // 有合适的技能连，去释放技能
                    float offset = skillChain.GetNextSkill().AttackRange * Mathf.Abs(mOwner.mRoleGO.transform.localScale.z) * Random.Range(0.5F, 1F);
                    float tz = target.mRoleGO.transform.position.z;
					float z =mOwner.mRoleGO.transform.position.z;
					// A target at larger z gets a negative offset, so the owner stops on the
					// target's near side: target z 10 with offset 2 means moving to z 8.
					if(tz>z)
					{
						offset =-offset;
					}
                    mAIActionQueue.AddAction(new AIActionMoveToTarget(target.mRoleGO.transform, offset, mOwner));
                    mAIActionQueue.AddAction(new AIActionAttack(skillChain, mOwner));

                }
            }
        }
        else
        {
            // 回到IDLE状态
            mAIActionQueue.AddAction(new AIActionState("Idle", mOwner));
        }
    }

    // Update is called once per frame
	public virtual void Update () 
    { 
        if (!mIsAIStart || mOwner == null || mOwner.IsInPassiveState())
        {
            return;
        }

        // 默认行为: 所有AI共用的行为都可以写在该函数内
        AIBehaviorGlobal();

        // 行为队列
        if (!mAIActionQueue.IsEmpty())
        {
            mAIActionQueue.Update(Time.deltaTime);
        }

        if (mAIActionQueue.IsEmpty())
        {
            mStandTime += Time.deltaTime;
            if (mStandTime > thinkInterval)
            {


                mStandTime = 0.0f;
                AIBehaviorIdle(); 
            }
        }
        else
        {
            mStandTime = 0.0f;
        }
	}
}
