using System.Collections.Generic;
using UnityEngine;

public class BattleScene : GameScene
{
    public int mTimeOut;

    protected int mMaxEnemyCount;
    protected float mCurBornPosZ;
    protected int mCurMonsterGroup;
    protected List<MonsterTrigger> mMonsterTriggerList;
    protected int mCurMonsterCount = 0;
    public int CurMonsterCount
    {
        get { return mCurMonsterCount; }
        set { mCurMonsterCount = value; }
    }
    protected int mCurBossId = 0;


    protected int mCurDeadCount = 0;
    public int CurDeadCount
    {
        get { return mCurDeadCount; }
        set { mCurDeadCount = value; }
    }

    protected int mBossBornCount = 0;
    public int BossBornCount
    {
        get { return mBossBornCount; }
        set { mBossBornCount = value; }
    }


    public BattleScene(int newId) : base(newId)
    {

    }

    /// <summary>
    /// Timeout and enemy cap are read from data tables at init; a missing MaxEnemyCount key throws
    /// here.
    /// </summary>
    public override void Init()
    {
        base.Init();
        mTimeOut = DataCache.getDefineByKey(Global.FightTimeout);
        mMaxEnemyCount = DataCache.courageDefName.keyToData[Global.MaxEnemyCount].I;
    }

    public virtual void CreateRoles()
    {
        GameBrain.Instance.CreateAllEnableMonstersOnStart();
    }

    public virtual void BattleStart()
    {       
        GameBrain.Instance.BattleStart(mId);
    }

    public virtual void SetCurBornPositionZ(float posZ)
    {
        mCurBornPosZ = posZ;
    }

    public virtual float GetCurBornPositionZ()
    {
        return mCurBornPosZ;
    }

    public override void Release()
    {
        base.Release();
        GameBrain.Instance.ClearMonsterTriggerFlag();
    }

    public virtual void CheckEnemyTrigger()
    {
        // A positive born position arms the trigger; it is set from the Z where the controlled
        // partner died, and -1 disarms it again.
        if (mCurBornPosZ > 0)
        {
            Partner curPartner = RoleUtility.GetCurControlPartner();
            float posZ = curPartner.GetPositionZ();
            // Fires once the current controlled partner walks back up to that Z. Group 11 is not
            // entered here.
            if(posZ >= mCurBornPosZ)
            {
                GameBrain.Instance.EnterTriggerGroup(0);
                GameBrain.Instance.EnterTriggerGroup(1);
                GameBrain.Instance.EnterTriggerGroup(2);
                GameBrain.Instance.EnterTriggerGroup(3);
                GameBrain.Instance.EnterTriggerGroup(4);
                GameBrain.Instance.EnterTriggerGroup(5);
                GameBrain.Instance.EnterTriggerGroup(6);
                GameBrain.Instance.EnterTriggerGroup(7);
                GameBrain.Instance.EnterTriggerGroup(8);
                GameBrain.Instance.EnterTriggerGroup(9);
                GameBrain.Instance.EnterTriggerGroup(10);
                GameBrain.Instance.EnterTriggerGroup(12);
                GameBrain.Instance.SBTrigger();
                // Reset to -1 so the groups are entered only once per arming.
                mCurBornPosZ = -1;
                // Reaching the death point again clears the last-failed flag set by
                // FightFailedDie.
                if (JiFeiDianAbout.LastFailed)
                {
                    JiFeiDianAbout.LastFailed = false;
                }
            }
        }
    }

    public virtual void EnemyDie()
    {
        // Counts every enemy death in this scene, bosses included, before GameBrain is told.
        mCurDeadCount++;
        GameBrain.Instance.EnemyDie();
    }
}
