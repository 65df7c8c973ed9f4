/*
 * Keeps a battle scene's enemy bookkeeping: monster triggers, the current monster count, and the
 * dead and boss-born counters. On Init it loads the fight timeout and the maximum enemy count from
 * the define tables after base initialization.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class BattleScene : GameScene
{
    protected int mMaxEnemyCount;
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


    public override void Init()
    {
        base.Init();
        // BattleMode.Init copies this value into its own mTimeOut for the timeout check.
        mTimeOut = DataCache.getDefineByKey(Global.FightTimeout);
        mMaxEnemyCount = DataCache.defineTable.keyToData[Global.MaxEnemyCount].I;
    }

    public virtual float GetCurBornPositionZ()
    {
        return mCurBornPositionZ;
    }
}
