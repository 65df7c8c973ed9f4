/*
 * Base class for a mode bound to a scene id. Init registers the mode with RoleBuildNotify and
 * initializes mGameScene, so the scene must be assigned before Init for it to load. Update and
 * LateUpdate forward to the scene each frame. Release unregisters the mode and releases the scene.
 * A built role reaches OnRoleCreateComplete through OnPlayerBuild; if it is the controlled
 * partner, the main camera snaps to it and follows it.
 */
using UnityEngine;

/// <summary>
/// 游戏模式基类：Client 切换模式时创建，Init 后由它的场景在加载完成时回调 UiInitFirst 与
/// OnSceneComplete；角色生成完成时（RoleBuildNotify）回调 OnRoleCreateComplete
/// </summary>
public class GameMode : RoleBuildNotify.Listener
{
    public int mSceneId;
    public GameScene mGameScene = null;

    public GameMode(int sceneId)
    {
        mSceneId = sceneId;
    }

    public virtual void Init()
    {
        RoleBuildNotify.Instance.AddListener(this);
        if (mGameScene != null)
        {
            mGameScene.Init();
        }
    }

    public GameScene GetGameScene()
    {
        return mGameScene;
    }

    //场景加载完成、内容建立后最先调用，用于初始化界面；基类没有界面
    public virtual void UiInitFirst()
    {
    }

    //场景内容建立完成；基类无事可做
    public virtual void OnSceneComplete()
    {
    }

    public void OnPlayerBuild(Role role)
    {
        OnRoleCreateComplete(role);
    }

    /// <summary>
    /// 当前控制的伙伴生成后，摄像机开始跟随它
    /// </summary>
    public virtual void OnRoleCreateComplete(Role role)
    {
        if (RoleUtility.IsCurControlPartner(role))
        {
            SetCameraFollowImmidately();
        }
    }

    //霸屏技能开始/结束；基类无事可做
    public virtual void BaPingSkill(Role owner, bool isStart)
    {
    }

    /// <summary>
    /// 摄像机立即移到当前控制的伙伴处（z 轴），再开始跟随它
    /// </summary>
    public void SetCameraFollowImmidately()
    {
        Partner p = RoleUtility.GetCurControlPartner();
        if (p == null)
        {
            return;
        }
        Transform cam = Camera.main.transform;
        // Only z is taken from the partner and the camera keeps its x and y, so it jumps along the
        // scene's depth before following starts.
        cam.position = new Vector3(cam.position.x, cam.position.y, p.mRoleGO.transform.position.z);
        FollowTarget follow = Camera.main.GetComponent<FollowTarget>();
        // If the main camera has no FollowTarget, it is still moved, but no following starts.
        if (follow)
        {
            follow.SetFollowTarget(p.mRoleGO.transform, true, false);
            follow.SetFollowState(true);
        }
    }

    public virtual void Update()
    {
        if (mGameScene != null)
        {
            mGameScene.Update();
        }
    }

    public virtual void LateUpdate()
    {
        if (mGameScene != null)
        {
            mGameScene.LateUpdate();
        }
    }

    public virtual void Release()
    {
        RoleBuildNotify.Instance.RemoveListener(this);
        if (mGameScene != null)
        {
            mGameScene.Release();
            // Clearing the reference makes later Update, LateUpdate and Release calls skip the
            // scene.
            mGameScene = null;
        }
    }
}
