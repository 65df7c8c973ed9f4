/*
 * Represents one timed buff read from the buff table by id. Init attaches it to a BuffManager, and
 * Start turns on invincibility, no-cooldown or attribute-up effects on that manager's role. Update
 * counts the table's cd down and sets mRemoveSelfInLogic at zero, leaving the Release call and
 * list removal to the BuffManager. Release turns off the same effects Start turned on.
 */
using UnityEngine;

public class Buff
{
	bool mRunning = false;
    public BuffManager mOwner { get; private set; }
    public int mBuffId { get; private set; }

    // 可叠加次数最大值
    public int mMaxOverlap { get; private set; }
    // 当前覆盖次数
    public int mOverlap { get; private set; }

    // cd最大值
    public float mTimeOutMax { get; private set; }
    // cd当前值
    public float mTimeLeft { get; private set; }
    //是否在逻辑里删除自己
    public bool mRemoveSelfInLogic { get; private set; }

    public string mIcon { get; private set; }
    public bool mWudi { get; private set; }
    public bool mNoCD { get; private set; }
    public float mAddAttrPer { get; private set; }
    public float mAddAttackPer { get; private set; }
    public float mAddDefensePer { get; private set; }
    public string mEffectName { get; private set; }
    public BuffType mBuffType{ get; private set; }

    public Buff(int id)
    {
        mRemoveSelfInLogic = false;
        mBuffId = id;

		DataBuff db = DataCache.GetBuffById(mBuffId);
		// With no table row, every field keeps its default. The cd is then 0, so the first Update
		// marks the buff for removal.
		if(db != null )
		{
            mTimeOutMax = db.cd;
            mTimeLeft = db.cd;
            mIcon = db.icon;
            mWudi = db.wudi;
            mNoCD = db.noCd;
            mAddAttrPer = db.addAttr;
            mAddAttackPer = db.addAttack;
            mAddDefensePer = db.addDefense;
            mEffectName = db.effect;

            mBuffType = (BuffType)db.buffType;
		}
    }

    /// <summary>
    /// Has to run before anything that uses mOwner, because Start and Release both reach the role
    /// through it.
    /// </summary>
    public void Init(BuffManager owner)
    {
        mOwner = owner;

        Start();
    }

	public void Start()
	{
        mRunning = true;
        if(mWudi)
        {
            mOwner.mOwner.SetWudiByBuff(true, mEffectName);
        }
        if(mNoCD)
        {
            mOwner.mOwner.SetNoCDByBuff(true, mEffectName);

            // The no-cooldown skill UI changes only when the buffed role is the partner under
            // control.
            if (RoleUtility.IsCurControlPartner(mOwner.mOwner))
            {
                BattleMode mode = ToolUtility.GetBattleMode();
                if (mode != null)
                {
                    mode.SkillEffectWithNocd(true);
                }
            }
        }
        if (mAddAttrPer > 0)
        {
            mOwner.mOwner.SetAttrUpBuffEffect(true, mEffectName);
        }
	}

    /// <summary>
    /// Adds one overlap, capped at mMaxOverlap. Example: with a max of 3, an overlap of 3 stays 3.
    /// </summary>
    public void BuffOverlap(int time = 1)
    {
        mOverlap++;
        mOverlap =  Mathf.Min(mOverlap, mMaxOverlap);
    }

	public void Update(float timeDelta)
	{
	    // A buff that has not been through Init does not count down.
	    if (!mRunning)
	    {
	        return;
	    }

		mTimeLeft -= timeDelta;
		if(mTimeLeft <= 0)
		{
            mRemoveSelfInLogic = true;
		}
	}

    public void Release()
    {
        if (mWudi)
        {
            mOwner.mOwner.SetWudiByBuff(false, mEffectName);
        }
        if (mNoCD)
        {
            mOwner.mOwner.SetNoCDByBuff(false, mEffectName);

            if (RoleUtility.IsCurControlPartner(mOwner.mOwner))
            {
                BattleMode mode = ToolUtility.GetBattleMode();
                if (mode != null)
                {
                    mode.SkillEffectWithNocd(false);
                }
            }
        }
        if (mAddAttrPer > 0)
        {
            
            mOwner.mOwner.SetAttrUpBuffEffect(false, mEffectName);
        }
    }
}
