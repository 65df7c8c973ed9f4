/*
 * Abstract scene of a mode. Init sets mLoading and loads the scene named by the subclass. When
 * Unity reports the load, OnLevelWasLoaded builds the content and then calls the current mode's
 * UiInitFirst before its OnSceneComplete. Release calls Exit, then drops the layer references.
 */
using UnityEngine;

/// <summary>
/// 模式的场景：Init 按 GetCurSceneName 加载场景，加载完成（OnLevelWasLoaded）后 BuildSceneContent
/// 建立内容，再通知当前模式 UiInitFirst 与 OnSceneComplete
/// </summary>
public abstract class GameScene
{
    public int mSceneId;
    public int mTimeOut;
    public GameObject mGameLayer;
    public Transform mRoleLayer;
    public Transform mEffectLayer;

    //已请求加载、等待加载完成
    private bool mLoading = false;

    public GameScene(int sceneId)
    {
        mSceneId = sceneId;
    }

    public virtual void Init()
    {
        mLoading = true;
        Application.LoadLevel(GetCurSceneName());
    }

    public abstract string GetCurSceneName();

    public abstract void BuildSceneContent();

    /// <summary>
    /// 只处理自己请求的那次加载，其他场景（如过渡场景）的加载不建立内容
    /// </summary>
    public void OnLevelWasLoaded(int level)
    {
        if (!mLoading)
        {
            return;
        }
        // The flag is cleared before building, so any later load that this scene did not request
        // is ignored.
        mLoading = false;

        BuildSceneContent();

        // The mode is read from the client, not from an owner held by this scene.
        GameMode mode = GameSystem.Instance.mClient.mCurrentGameMode;
        mode.UiInitFirst();
        mode.OnSceneComplete();
    }

    //把 z 限制在场景可走的范围内
    public abstract float GetValidPosZ(float z, float offset = 0);

    public abstract void Update();

    //场景本身没有每帧的后处理
    public virtual void LateUpdate()
    {
    }

    //离开场景时释放场景中的角色等
    public abstract void Exit();

    public virtual void Release()
    {
        Exit();
        mLoading = false;
        mGameLayer = null;
        mRoleLayer = null;
        mEffectLayer = null;
    }
}
