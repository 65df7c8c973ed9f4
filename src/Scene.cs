/*
 * Holds one scene's settings: id, type, time-out, current section index and ground height. Init
 * loads the map prefab from Resources, places it at the origin under the current game mode's game
 * layer and keeps its MapConfig, which GetSectionCount then reads. If the prefab does not load,
 * MapConfig stays unset.
 */
using UnityEngine;

public class Scene
{
    public class Boundary
    {
        public Vector3 mPointLeft;
        public Vector3 mPointRight;
    };
    private int mSceneId;
    private int mSceneType;
    private float mTimeOut;
    public int mCurSecIndex;
    //场景地面y的高度
    public float mGroundLineY = 0.5f;

    public MapConfig mMapConfig
    {
        get;
        private set;
    }

    public Scene(int id)
    {
        mSceneId = id;
    }

    public void Init()
    {
        GameObject map = Resources.Load("Perfabs/Maps/Map0") as GameObject;
        if (null != map)
        {
            GameObject go = Object.Instantiate(map);
            go.transform.parent = GameSystem.Instance.mClient.mCurrentGameMode.mGameScene.mGameLayer.transform;
            go.transform.localPosition = Vector3.zero;
            mMapConfig = go.GetComponent<MapConfig>();
            // The section index is reset to 0 only when a map was created.
            mCurSecIndex = 0;
        }
    }

    public int GetSectionCount()
    {
        return mMapConfig.GetSectionCount();
    }

    /// <summary>
    /// The born-point and boundary getters return 0 whatever the map or section.
    /// </summary>
    public float GetCurBornPointZ()
    {
        return 0.0f;
    }

    public float GetCurLeftBoundZ()
    {
        return 0.0f;
    }

    public float GetCurRightBoundZ()
    {
        return 0.0f;
    }

    public float GetGroundHeight()
    {
        return mGroundLineY;
    }

    public float TimeOut
    {
        get
        {
            return mTimeOut;
        }
        set
        {
            mTimeOut = value;
        }
    }
    public int SceneType
    {
        get
        {
            return mSceneType;
        }
        set
        {
            mSceneType = value;
        }
    }
}
