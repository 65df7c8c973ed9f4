/*
 * Runs the startup loading screen through the LoadState steps. LoadStartNew may show a fading tip
 * first, then LoadStart starts one BeginLoader coroutine per database file. The last loader to
 * finish initializes the data tables, loads them one by one and starts PreLoadRes. PreLoadRes
 * awaits each asset preload in turn and counts finished ones in m_ProgressRecord; Update turns
 * that count into the bar, the percent text and the runner position. PreLoadResFinished
 * initializes player data and sets Complete. Output.Instance must already exist, because the
 * loaders log through it.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;


public class Scene0Test : MonoBehaviour {
    /// <summary>
    /// Set in Awake and OnEnable and cleared in OnDisable, so it is null whenever this component is
    /// disabled.
    /// </summary>
    public static Scene0Test Instance {get;private set;}
    void Awake()
    {
        Instance = this;
        // Fills the version text but leaves it hidden.
        DisplayVersion(false);
    }

    void OnEnable()
    {
        Instance = this;
    }

    void OnDisable()
    {
        Instance = null;
    }
		
    void DisplayVersion(bool show)
    {
        m_VersionText.text = "版本号:"+Global.apkVersionName;
        m_VersionText.gameObject.SetActive(show);
    }

    enum LoadState
    {
        None = 0,
        LoadTabs = 1,
        PreloadAsset = 2,
        LoadPlayerInfo = 3,
        LoadComplete = 4,
    }

    public Animation m_Circle;
    public ProgressWithGradient m_ProgressSlide;
    public Text m_ProgressText;
    public Text m_LoadTip;
    public GameObject m_RunAni;
    public GameObject m_PointLeft;
    public GameObject m_PointRight;
    public Image m_HealthTipImg;
    public GameObject m_HealthTip;
    public Text m_VersionText;

    /// <summary>
    /// Shared by every BeginLoader coroutine; table loading starts only when it reaches
    /// fileName.Length, which is 2 here.
    /// </summary>
    private int loadFileNum = 0;
    private bool m_LoadComplete = false;
    private float m_AniLength = 0.0f;
    private float m_AniEllapsed = 0.0f;
    private const float m_AniVal = 0.03f;
    private LoadState m_State = LoadState.None;
    private string[] fileName = { "res.db", "res1.db" };
    /// <summary>
    /// While true, the File.Exists check in LoadStart never skips a file, so every file is copied
    /// again.
    /// </summary>
    private bool isDebugMode = true;

    private int m_ProgressRecord = 0;
    private int m_ProgressCount = 0;

    /// <summary>
    /// Only None, PreloadAsset and LoadPlayerInfo change the UI; LoadTabs and LoadComplete just
    /// record the state and log.
    /// </summary>
    void ChangeState(LoadState target)
    {
        m_State = target;
        Debug.Log("change to state " + target);
        if (m_State == LoadState.None)
        {
            m_ProgressSlide.SetRange(0, 100);
            m_ProgressSlide.SetValue(0);
            m_ProgressText.text = "0%";
            m_LoadTip.text = "准备游戏数据";
            m_RunAni.gameObject.SetActive(false);
        }
        else if (m_State == LoadState.PreloadAsset)
        {
            // The bar range is the asset total, which PreLoadRes sets before it switches to this
            // state; Update then feeds the raw count.
            m_ProgressSlide.SetRange(0, m_ProgressCount);
            m_ProgressSlide.SetValue(0);
            m_ProgressText.text = "0%";
            m_LoadTip.text = "努力加载中。。。";
            m_RunAni.gameObject.SetActive(true);
            SetRunAniPosition(0);
        }
        else if (m_State == LoadState.LoadPlayerInfo)
        {
            m_LoadTip.text = "初始化玩家信息,准备进入游戏";
        }
        Debug.Log("change to state " + target + " end");
    }

    public void LoadStartNew()
    {
        // The tip is shown when the operator is LianTong or when Global.HealthTip is set;
        // otherwise loading starts at once.
        if(Global.operatorType == OperatorType.LianTong || Global.HealthTip)
        {
            m_HealthTip.SetActive(true);

            StartCoroutine(FadeTip(() => {
                
                m_HealthTip.SetActive(false);
                LoadStart();

            }));
        }
        else
        {
            m_HealthTip.SetActive(false);
            LoadStart();
        }
    }

    /// <summary>
    /// Holds the tip fully opaque for 1 second, then lowers alpha by 0.5 per second. At 60 fps
    /// alpha drops about 0.0083 a frame, so the fade takes about 120 frames, roughly 2 seconds,
    /// before the callback runs.
    /// </summary>
    IEnumerator FadeTip(Action callback)
    {
        yield return new WaitForSeconds(1);

        float alpha = 1;

        while(alpha > 0)
        {
            m_HealthTipImg.color = new Color(1,1,1,alpha);

            alpha -= Time.deltaTime * 0.5f;

            yield return new WaitForEndOfFrame();
        }

        if (callback != null)
            callback();
    }

    public void LoadStart()
    {
        ChangeState(LoadState.None);
        m_LoadComplete = false;

        for (int i = 0; i < fileName.Length; i++)
        {
            string filePath = "";
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                filePath = Application.streamingAssetsPath + "/" + fileName[i];
            }
            else
            {
                filePath = "file://" + Application.streamingAssetsPath + "/" + fileName[i];
            }
            if (!isDebugMode && File.Exists(filePath))
            {
                continue;
            }
            StartCoroutine(BeginLoader(filePath, fileName[i]));
        }

    }

    IEnumerator BeginLoader(string filePath,string file)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On iOS the file is copied synchronously and overwrites any earlier copy, so this
            // branch reaches the count check without yielding.
            File.Copy(filePath, Application.persistentDataPath + "/" + file, true);
            loadFileNum++;
        }
        else
        {
            WWW www = new WWW(filePath);
            yield return www;
            // FileMode.Create overwrites any earlier copy in persistentDataPath; a failed load
            // writes nothing and is not counted, so the tables never load from it.
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                FileStream sw = new FileStream(Application.persistentDataPath + "/" + file, FileMode.Create);
                sw.Write(www.bytes, 0, www.bytes.Length);
                loadFileNum++;
                sw.Close();
            }
            www.Dispose();
        }

        Output.Instance.Log("加载初始化 时间 " + Time.realtimeSinceStartup);
        // Each loader checks after its own file, so only the one whose file brings the count to
        // the total goes on to load the tables.
        if (loadFileNum == fileName.Length)
        {
            ChangeState(LoadState.LoadTabs);
            DataSource.InitDataSource();

            Output.Instance.Log("加载表开始 时间 " + Time.realtimeSinceStartup);
            foreach (var item in DataSource.vfMap)
            {
                // The table name is the last path segment up to its first dot, e.g.
                // "tables/skill.bytes" gives "skill".
                string[] tempArr = item.Key.Split('/');
                DataCache.LoadData(tempArr[tempArr.Length - 1].Split('.')[0], item.Value);
                Output.Instance.Log(string.Format("加载{0} 时间 {1}", tempArr[tempArr.Length - 1].Split('.')[0], Time.realtimeSinceStartup));
                // Waiting between tables spreads the loading over several frames.
                yield return new WaitForSeconds(0.01f);
            }
            StartCoroutine(PreLoadRes());
        }
    }

    IEnumerator PreLoadRes()
    {
        Output.Instance.Log("加载预设开始1 时间" + Time.realtimeSinceStartup);
        float begin_time = Time.realtimeSinceStartup;

        List<string> audioList = new List<string>();
        List<string> ceffectList = new List<string>();
        List<string> objList = new List<string>();
        List<string> uispriteList = new List<string>();
        List<string> roleModelList = new List<string>();
        List<string> uiGoList = new List<string>();
        // 加载技能图标
        foreach (DataSkill data in DataCache.SkillList)
        {
            // Length > 1 skips null, empty and one-character names.
            if (data.icon != null && data.icon.Length > 1)
            {
                uispriteList.Add(data.icon);
            }
        }

        // buff图标
        foreach (DataBuff data in DataCache.BuffList)
        {
            if (data.effect != null && data.effect.Length > 1)
            {
                ceffectList.Add(data.effect);
            }

            if (data.tipIcon != null && data.tipIcon.Length > 1)
            {
                uispriteList.Add(data.tipIcon);
            }
        }

        // 预加载一些UI基础元素
        uiGoList.Add("HudText");
        uiGoList.Add("SystemTipItem");
        uiGoList.Add("EffectTipItem");
        uiGoList.Add("GoodsGrid");
        uiGoList.Add("ChargeItem");
        uiGoList.Add("MallItem");


        // 加载一些特效资源
        ceffectList.Add("get_fx");

        // 加载通关后掉落
        objList.Add("DropGold");
        objList.Add("DropProps");

        // 光环  开始倒数的效果
        objList.Add("GuangHuanObj");


        audioList.Add("monsterappear");
        audioList.Add("bossappear");
        audioList.Add("click");
        audioList.Add("selecthero");
        audioList.Add("unselecthero");
        audioList.Add("heroFlash");
        audioList.Add("revival");

        // This total is both the bar range and the divisor in Update; it must be set before
        // ChangeState(PreloadAsset).
        m_ProgressCount = uiGoList.Count + ceffectList.Count + objList.Count + audioList.Count + uispriteList.Count;
        m_ProgressRecord = 0;

        ChangeState(LoadState.PreloadAsset);
        // 开始加载
        foreach (string assetName in uiGoList)
        {
            yield return StartCoroutine(BattleResMgr.Instance.PreLoadUIGameobject(assetName));
            m_ProgressRecord++;
        }
        Debug.Log("Preload uiGoList end");

        foreach (string assetName in ceffectList)
        {
            yield return StartCoroutine(BattleResMgr.Instance.PreLoadCharacterEffect(assetName));
            m_ProgressRecord++;
        }
        Debug.Log("Preload ceffectList end");

        foreach (string assetName in objList)
        {
            yield return StartCoroutine(BattleResMgr.Instance.PreLoadObj(assetName));
            m_ProgressRecord++;
        }
        Debug.Log("Preload objList end");

        foreach (string assetName in audioList)
        {
            yield return StartCoroutine(AudioResMgr.Instance.PreLoad(assetName));
            m_ProgressRecord++;
        }
        Debug.Log("Preload audioList end");

        foreach (string assetName in uispriteList)
        {
            yield return StartCoroutine(BattleResMgr.Instance.PreLoadUISprite(assetName));
            m_ProgressRecord++;
        }
        Debug.Log("Preload uispriteList end");

        Output.Instance.Log("加载预设结束1 时间" + Time.realtimeSinceStartup);
        PreLoadResFinished();

    }

    /// <summary>
    /// Runs synchronously after the last preload; Complete turns true only once player data is
    /// initialized.
    /// </summary>
    void PreLoadResFinished()
    {
        ChangeState(LoadState.LoadPlayerInfo);

        Output.Instance.Log("加载玩家信息开始 时间" + Time.realtimeSinceStartup);
        LocalData.getInstance();
        PlayerSelf.Instance.Init();
        Output.Instance.Log("加载玩家信息结束 时间" + Time.realtimeSinceStartup);
        m_LoadComplete = true;
        ChangeState(LoadState.LoadComplete);
    }

    public bool Complete
    {
        get
        {
            return m_LoadComplete;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_State == LoadState.PreloadAsset)
        {
            // With 10 of 40 assets done, progress is 0.25, which P0 formats as a rounded whole
            // percentage such as "25%" (the exact form depends on culture).
            float progress = (float)m_ProgressRecord / (float)m_ProgressCount;

            m_ProgressSlide.SetValue(m_ProgressRecord);
            m_ProgressText.text = string.Format("{0:P0}", progress);
            SetRunAniPosition(progress);
        }
    }

    /// <summary>
    /// Moves the runner along the straight line from the left marker to the right one; 0 puts it on
    /// the left marker, 1 on the right, and Vector3.Lerp clamps values outside that range.
    /// </summary>
    void SetRunAniPosition(float progress)
    {
        RectTransform trAni = m_RunAni.GetComponent<RectTransform>();
        RectTransform trLeftPoint = m_PointLeft.GetComponent<RectTransform>();
        RectTransform trRightPoint = m_PointRight.GetComponent<RectTransform>();
        trAni.anchoredPosition3D = Vector3.Lerp(trLeftPoint.anchoredPosition3D, trRightPoint.anchoredPosition3D, progress);
    }
}
