/*
 * Owns the current GameMode and the RoleManager and passes Unity's per-frame and level-load calls
 * on to them. EnterGameScene picks the mode. Id -1 gives the lobby. A level flagged shiwan gives
 * BattleSWMode with the trial hero under control. Any other level gives BattleMode with the first
 * fight partner under control. The previous mode is released before being replaced, and the new
 * one is then Init'd. The last trial state is kept for use elsewhere.
 */
using UnityEngine;

public class Client
{
    public GameMode mCurrentGameMode;
    public RoleManager mRoleManager { get; private set; }
    bool mLastInShiWanMode;
    int mLastShiWanHeroId;
    ShiWanFromType mLastShiWanFrom;

    public Client()
    {
        // The id generator is reset before any roles can be created under this client.
        IdGenerate.Instance.Reset();
        mRoleManager = new RoleManager();
        FunctionManager.Instance.Init();
        SkillOpenManager.Instance.Init();
        HeroManager.Instance.Init();

        mLastInShiWanMode = false;
        mLastShiWanHeroId = 0;
    }

    public bool LastInShiWanMode
    {
        get
        {
            return mLastInShiWanMode;
        }
        set
        {
            mLastInShiWanMode = value;
        }
    }

    public int LastShiWanHeroId
    {
        get
        {
            return mLastShiWanHeroId;
        }
    }

    public ShiWanFromType LastShiWanFrom
    {
        get
        {
            return mLastShiWanFrom;
        }
        set
        {
            mLastShiWanFrom = value;
        }
    }

    public void GameModeChange(GameMode newMode)
    {
        // The outgoing mode is always released before the new one takes its place.
        if (mCurrentGameMode != null)
        {
            mCurrentGameMode.Release();
        }
        mCurrentGameMode = newMode;
    }

    public void EnterGameScene(int id)
    {
        if (id == -1)
        {
            this.GameModeChange(new LobbyMode(id));
        }
        else
        {
            // Cleared before the lookup, so a normal level or an unknown id leaves it false.
            mLastInShiWanMode = false;

            DataFuben fuben = DataCache.GetFubenById(id);
            if (fuben != null)
            {
                if (fuben.shiwan)
                {
                    this.GameModeChange(new BattleSWMode(id));
                    mLastInShiWanMode = true;
                    mLastShiWanHeroId = PlayerSelf.Instance.ShiWanEId;
					
					PlayerSelf.Instance.CtrlEId = PlayerSelf.Instance.ShiWanEId;
                }
                else
                {
                    this.GameModeChange(new BattleMode(id));
					PlayerSelf.Instance.CtrlEId = PlayerSelf.Instance.mPForFightNew[0];
                }
            }
            else
            {
                // For an unknown id, the previous mode stays current and still receives Init
                // below.
                Debug.LogError(id + " scene is not exist");
            }
        }

        if (mCurrentGameMode != null)
        {
            mCurrentGameMode.Init();
        }
    }

    public void Update()
    {
        if (TimeFrozen.Instance != null)
        {
            TimeFrozen.Instance.OnUpdate();
        }
        if (mCurrentGameMode != null)
        {
            mCurrentGameMode.Update();
            GameScene scene = mCurrentGameMode.GetGameScene();
            // Roles are only updated while the mode has a scene.
            if (scene != null)
            {
                mRoleManager.Update();
            }
        }
    }

    public void LateUpdate()
    {
        if (mCurrentGameMode != null)
        {
            mCurrentGameMode.LateUpdate();
            GameScene scene = mCurrentGameMode.GetGameScene();
            if (scene != null)
            {
                mRoleManager.LateUpdate();
            }
        }
    }

    public void OnLevelWasLoaded(int level)
    {
        // A scene gets the level-load call when one exists. Otherwise, the lobby mode is told its
        // scene is complete, but only once UILobby exists.
        if (mCurrentGameMode != null && mCurrentGameMode.GetGameScene() != null)
        {
            mCurrentGameMode.GetGameScene().OnLevelWasLoaded(level);
        }
        else if (mCurrentGameMode is LobbyMode && UILobby.Instance != null)
        {
            mCurrentGameMode.OnSceneComplete();
        }
    }

    public void Exit()
    {
        // The player state is exited first, then saved.
        PlayerSelf.Instance.Exit();
        Debug.Log("Save before exit");
        PlayerSelf.Instance.Save();
    }
}
