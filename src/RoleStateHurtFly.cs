/*
 * Launches a hit role into the air and lands it. Enter sets a signed horizontal speed from the
 * data's direction, lifts the role to at least ground height and picks the gravity. Execute then
 * updates the vertical speed and the position each frame. The state ends only on landing, when y
 * falls below the ground transform's y, never on a clip end, and StandUp follows.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 被击飞
/// </summary>

public class RoleHurtFlyEnterData : FSMEnterData
{
    //飞行高度
    public float mTargetHeight;
    //纵向速度
    public float mYSpeed;
    //横向速度
    public float mZSpeed;
    //起来延时
    public float mStandUpDelay;

    public Direction mFlyDir;

    public RoleHurtFlyEnterData(float zSpeed, float ySpeed, Direction dir,float standupdelay)
    {
        mZSpeed = zSpeed;
        mYSpeed = ySpeed;
        mStandUpDelay = standupdelay;
        mFlyDir = dir;
    }
}

public class RoleStateHurtFly : RoleStateBase
{
    public float mFlyHeightMax = 1.5f;
    public float mEllapsed;
    public float mStandUpDelay;


    private bool mFlyUp;
    private bool mFlying;
    private Direction mFlyDir;
    private float mVSpeed;
    private float mHSpeed;
    private float mGravity = 10.0f;
    private float _V;
    private float _H;
    private float _G;
    private float _Vsrc;

    private float _Vup = 0.8f;

    private Role target;
    private string aniFlyhit;
    private string aniFlyup;
    private string aniFlykeep;
    private string aniFlydown;
    private string aniFlybounce;
    private string aniFlyback;
    private string aniHit3;
    private string aniHit4;
    private FlyState flyState;


    private Transform transform;

    private float sleepTime;
    private Vector3[] path1 = new Vector3[1];
    private Vector3[] path2 = new Vector3[1];
    private Vector3[] path3 = new Vector3[2];
    private float flyTime = 0.5f;

    public RoleStateHurtFly(RoleHurtFlyEnterData data, FSMSystem<Role> owner)
        : base(owner)
    {
        Id = RoleStates.HurtFly;
        mVSpeed = data.mYSpeed;
        mHSpeed = data.mZSpeed;
        mStandUpDelay = data.mStandUpDelay;
        mFlyDir = data.mFlyDir;
    }

    /// <summary>
    /// Gravity used when the data gives no upward speed.
    /// </summary>
    static float g = 1.8f;


    public override void Enter(Role target)
    {
        mEllapsed = 0;
        this.target = target;
        transform = target.mRoleGO.transform;
        target.mRoleGO.transform.DOKill();
        aniFlyhit = target.mRoleControl.prefix + "_flyhit";
        aniFlyup = target.mRoleControl.prefix + "_flyup";
        aniFlykeep = target.mRoleControl.prefix + "_flykeep";
        aniFlydown = target.mRoleControl.prefix + "_flydown";
        aniFlybounce = target.mRoleControl.prefix + "_flybounce";
        aniFlyback = target.mRoleControl.prefix + "_flyback";
        aniHit3 = target.mRoleControl.prefix + "_hit3";
        aniHit4 = target.mRoleControl.prefix + "_hit4";

        flyState = FlyState.flying;
        sleepTime = 0;
        _V = mVSpeed;
        _H = mHSpeed * (mFlyDir == Direction.Left ? -1 : 1);

        // Starting at or above ground height keeps s below at zero or less, and the landing test
        // in Execute works from above.
        if (transform.position.y < ToolUtility.GetGroundTrs().position.y) {
            transform.position += new Vector3(0, ToolUtility.GetGroundTrs().position.y - transform.position.y, 0);
        }

        mAniControl.StopAll();

        _G = g;
        // With an upward speed, gravity is chosen so the arc lands 0.5 s (flyTime) after launch
        // from any height. With h above ground, h + v/2 - G/8 = 0 gives G = 8h + 4v, which the
        // lines below compute, since s = -h. For example, on the ground with v of 2, G is 8, the
        // peak comes at 0.25 s and the landing at 0.5 s. The flyhit clip is started with the same
        // 0.5 s target time.
        if (mVSpeed > 0)
        {
            mAniControl.Start(aniFlyhit, false, false, "","","",false,flyTime);

            float s = ToolUtility.GetGroundTrs().position.y - transform.position.y;
            _G = (8 * s - 4 * mVSpeed);
            _G = -_G;
        }
        else
        {
            // Without upward speed, gravity stays at g and flyhit is queued rather than played. A
            // role on the ground then drops below it on the first step and lands at once.
            mAniControl.Start(aniFlyhit, false, false,"","","",true);
        }
    }

    public override void Exit(Role target)
    {
        base.Exit(target);
    }

    public override void Execute(Role target, float deltaTime)
    {
        base.Execute(target, deltaTime);

        if (flyState == FlyState.flying)
        {
            // Velocity is updated before position, and Unity's frame time is used instead of the
            // deltaTime argument.
            _V -= _G * Time.deltaTime;

            transform.position += new Vector3(0, _V * Time.deltaTime, 0);
            transform.position += new Vector3(0, 0, _H * Time.deltaTime);

            //落地
            if (transform.position.y < ToolUtility.GetGroundTrs().position.y)
            {
                // On landing, y snaps to the ground and z goes through GetValidPosZ, the only z
                // check during the flight.
                transform.position = new Vector3(transform.position.x, ToolUtility.GetGroundTrs().position.y, ToolUtility.GetValidPosZ(transform.position.z));
                IsOver = true;
            }
        }
    }


    public void BeAttack()
    {

    }

    //退出状态前由fsm自动调用，获取缺省的状态
    public override FSMState<Role> GetDefaultNext()
    {
        return new RoleStateStandUp(mOwner);
    }

    //动画播放结束，override基类接口，不要自定义名字了
    public override void OnAnimationPlayEnd(string name)
    {
    }
}
