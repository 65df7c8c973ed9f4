/*
 * Stores a role's base stats, kill rewards and effect names, and Role.InitRoleData fills it from
 * the create data. Only Hp has logic: it is clamped into 0..HpMax when assigned, so HpMax must be
 * set first. Unassigned strings stay null.
 */
using UnityEngine;

public class RoleBase 
{
    private string mName;
    private int mLevel;
    private int mHp;
    private int mHpMax;
    private int mExp;
    private int mExpMax;
    private float mMoveSpeed;
    private float mAttack;
    private float mDefense;
    //基础暴击率
    private float mCrit;
    private float mTough;
    private float mBeat;

    private int mEquipAttack;
    private int mFightPoint;

    private int mKillExp;
    private int mKillGold;
    /// <summary>
    /// Role.DropProps parses this through ToolUtility.GetItemsByString into the dropped item list.
    /// </summary>
    private string mKillGoods;
    private int mKillEnergy;

    //死亡特效
    private string mDeathEffect;
    //出生特效
    private string mBornEffect;

    private string mSpurtAni;

	private string mSpurtEffect1;
	private string mSpurtEffect2;
    
    /// <summary>
    /// This is the only field with a non-default starting value, and Role.InitRoleData does not
    /// overwrite it.
    /// </summary>
    private float mSpurtSpeed = 4.0f;
	
	public RoleBase() { }
	public string Name{
		get{return mName;}
		set{mName=value;}
	}

	public int Level{
		get{return mLevel;}
		set{mLevel=value;}
	}

	public int HpMax{
		get{ return mHpMax;}
		set{ mHpMax=value;}
	}

	/// <summary>
	/// The clamp uses mHpMax as it stands at assignment: with HpMax 100, Hp 150 stores 100 and Hp
	/// -5 stores 0. With HpMax still at its default 0, any Hp becomes 0. Lowering HpMax later does
	/// not re-clamp a stored Hp.
	/// </summary>
	public int Hp
    {
        get
        {
            return mHp;
        }
        set
        {
            mHp = Mathf.Clamp(value, 0, mHpMax);
        }
    }

	public int ExpMax
    {
        get
        {
            return mExpMax;
        }
        set
        {
            mExpMax = value;
        }
    }

	public int Exp
    {
        get
        {
            return mExp;
        }
        set
        {
            mExp = value;
        }
    }

	public float MoveSpeed
    {
        get
        {
            return mMoveSpeed;
        }
        set
        {
            mMoveSpeed = value;
        }
    }

    public float SpurtSpeed
    {
        get { return mSpurtSpeed; }
        set { mSpurtSpeed = value; }
    }

	public float Attack	{
        get
        {
            return mAttack;
        }
        set
        {
            mAttack = value;
        }
    }

	public float Defense	{
        get
        {
            return mDefense;
        }
        set
        {
            mDefense = value;
        }
    }

	public float Crit	{
        get
        {
            return mCrit;
        }
        set
        {
            mCrit = value;
        }
    }

	public float Tough	{
        get
        {
            return mTough;
        }
        set
        {
            mTough = value;
        }
    }

    /// <summary>
    /// 连击
    /// </summary>
	public float Beat	{
        get
        {
            return mBeat;
        }
        set
        {
            mBeat = value;
        }
    }

	public int EquipAttack{
        get
        {
            return mEquipAttack;
        }
        set
        {
            mEquipAttack = value;
        }
    }

	public int FightPoint{
        get
        {
            return mFightPoint;
        }
        set
        {
            mFightPoint = value;
        }
    }

	public int KillExp{
        get
        {
            return mKillExp;
        }
        set
        {
            mKillExp = value;
        }
    }

	/// <summary>
	/// Role.DropProps passes this amount to the battle scene together with the parsed goods.
	/// </summary>
	public int KillGold{
        get
        {
            return mKillGold;
        }
        set
        {
            mKillGold = value;
        }
    }

    public int KillEnergy
    {
        get { return mKillEnergy; }
        set { mKillEnergy = value; }
    }


	public string KillGoods{
        get
        {
            return mKillGoods;
        }
        set
        {
            mKillGoods = value;
        }
    }

    /// <summary>
    /// Role passes DeathEffect and BornEffect by name to BattleScene, with a position taken from
    /// the role's control.
    /// </summary>
    public string DeathEffect
    {
        get
        {
            return mDeathEffect;
        }
        set
        {
            mDeathEffect = value;
        }
    }

    public string BornEffect
    {
        get
        {
            return mBornEffect;
        }
        set
        {
            mBornEffect = value;
        }
    }

    public string SpurtAni
    {
        get
        {
            return mSpurtAni;
        }
        set
        {
            mSpurtAni = value;
        }
    }

    public string SpurtEffect1 {
        get {
            return mSpurtEffect1;
        }
        set {
            mSpurtEffect1 = value;
        }
    }

    public string SpurtEffect2 {
        get {
            return mSpurtEffect2;
        }
        set {
            mSpurtEffect2 = value;
        }
    }
}
