/*
 * Entry point of the game. Awake stores the singleton and keeps the object across scene loads, and
 * Start begins loading through Scene0Test. Update polls until that loading is complete, then
 * creates the Client once; after that, each frame ticks DailyTimer and the client. A level load
 * goes to the UI manager first and then to the client, and quitting calls Client.Exit.
 */
using UnityEngine;

/// <summary>
/// 游戏入口，第一个场景里的脚本：启动加载界面，加载完成后创建Client并进入大厅，
/// 每帧的更新和场景加载转给Client和界面管理器，退出时存档。
/// </summary>
public class GameSystem : MonoBehaviour {
    public static GameSystem Instance { get; private set; }

    public Client mClient;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        Scene0Test.Instance.LoadStartNew();
    }

    void Update()
    {
        if (mClient != null)
        {
            DailyTimer.Instance.Update();
            mClient.Update();
        }
        else if (Scene0Test.Instance != null && Scene0Test.Instance.Complete)
        {
            // 表、资源和玩家信息都已加载，进入大厅
            mClient = new Client();
            mClient.EnterGameScene(-1);
        }
    }

    void LateUpdate()
    {
        if (mClient != null)
        {
            mClient.LateUpdate();
        }
    }

    void OnLevelWasLoaded(int level)
    {
        UIWindowManager.Instance.OnLevelWasLoaded(level);
        if (mClient != null)
        {
            mClient.OnLevelWasLoaded(level);
        }
    }

    void OnApplicationQuit()
    {
        if (mClient != null)
        {
            mClient.Exit();
        }
    }
}
