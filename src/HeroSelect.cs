/*
 * Runs a lineup screen where the player fills up to three fight slots from a list of hero items.
 * Display rebuilds that list and restores the slots from the saved fight ids. Clicks on an item
 * (through OnChuzhanClick), on a slot, or on reset change mSelectHeroIds and then save the whole
 * array through PlayerSelf.SetPartnersForFight. mSelectHeroIds and m_HeroList are the shared
 * state, and the slot icons and item frames are kept in step with them by hand. Items whose
 * GetCanSW is true open a ShowShiwanBox dialog instead; its callback either changes scene or opens
 * the UI where the hero is obtained. The fight button asks m_Parent, via SendMessage, to start the
 * fight.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


/// <summary>
/// 出战选项
/// </summary>
public class HeroSelect : MonoBehaviour
{
    public GameObject m_Parent;
    public GameObject m_ItemRoot;
    public Sprite m_UnHeroSprite;          //未出战英雄图标
    public Image m_Icon1;              //第一个出战
    public Image m_Icon2;               //第二个出战
    public Image m_Icon3;     //第三个出战
    public Button m_Click1;              //第一个出战
    public Button m_Click2;               //第二个出战
    public Button m_Click3;     //第三个出战
    public Button m_FightBtn;           //战斗

    public Button m_ResetBtn;           //重置
    public Image  m_Block;
    //-------------------
    private List<ChuzhanItemNew> m_HeroList = new List<ChuzhanItemNew>();
    /// <summary>
    /// One entry per slot, and a value of 0 or below means the slot is empty. Indices 0, 1 and 2
    /// are drawn in m_Icon1, m_Icon2 and m_Icon3; SetPosition ignores any higher index.
    /// </summary>
    private int[] mSelectHeroIds = new int[Global.MaxPartnerCount];

    /// <summary>
    /// Set in OnEnable and cleared in OnDisable, so it is null whenever the panel is inactive.
    /// </summary>
    public static HeroSelect Instance { get; private set; }
    /// <summary>
    /// Each handler is assigned with "=", so it replaces any earlier handler on that listener
    /// instead of adding to it.
    /// </summary>
    void Awake()
    {
        EventTriggerListener.Get(m_Click1.gameObject).onClick = OnPosition1Click;
        EventTriggerListener.Get(m_Click2.gameObject).onClick = OnPosition2Click;
        EventTriggerListener.Get(m_Click3.gameObject).onClick = OnPosition3Click;
        EventTriggerListener.Get(m_FightBtn.gameObject).onClick = OnFightClick;
        EventTriggerListener.Get(m_Block.gameObject).onClick = OnBlockClick;
        EventTriggerListener.Get(m_ResetBtn.gameObject).onClick = OnResetClick;
    }

    void OnEnable()
    {
        Instance = this;
        // Paired with the removal in OnDisable, so a hidden panel does not redraw on purchase
        // results.
        DelegateEventHandle.OnBuyHeroResult += OnBuyHeroResult;
    }

    void OnDisable()
    {
        Instance = null;
        DelegateEventHandle.OnBuyHeroResult -= OnBuyHeroResult;
    }

    /// <summary>
    /// 获取英雄对象
    /// </summary>
    /// <param name="eid"></param>
    /// <returns></returns>
    public GameObject GetTargetHeroGo(int eid)
    {
        foreach (ChuzhanItemNew item in m_HeroList)
        {
            if (item.GetId() == eid)
                return item.mTouch.gameObject;
        }
        return null;
    }
    //-----------------
    //清除出战英雄
    //-----------------
    private void ClearAllChuzhan()
    {
        foreach (ChuzhanItemNew item in m_HeroList)
        {
            // DestroyImmediate removes the old items at once, before DisplayAllHero adds new ones
            // under m_ItemRoot in the same frame.
            DestroyImmediate(item.gameObject);
        }

        m_HeroList.Clear();
    }

    /// <summary>
    /// 获取所有英雄ID
    /// </summary>
    /// <returns></returns>
    private List<int> GetAllPartnersId()
    {
        // Builds a list of ids with no duplicates, in three tiers: saved fight ids above 0, then
        // partners in GetPartnersIdByLevel order, then every other hero in the data cache.
        // Example: saved {5,0,5}, by level {7,5}, cache keys {5,7,9} gives {5,7,9}.
        List<int> resultList = new List<int>();
        for (int i = 0; i < PlayerSelf.Instance.mPForFightNew.Length; ++i)
        {
            if (PlayerSelf.Instance.mPForFightNew[i] > 0 && !resultList.Contains(PlayerSelf.Instance.mPForFightNew[i]))
            {
                resultList.Add(PlayerSelf.Instance.mPForFightNew[i]);
            }
        }

        List<int> idsByLevel = PlayerSelf.Instance.GetPartnersIdByLevel();
        for (

            int i = 0; i < idsByLevel.Count;
            ++i
        )
        {
            if (!resultList.Contains(idsByLevel[i]))
            {
                resultList.Add(idsByLevel[i]);
            }
        }

        // Heroes in this last tier follow the dictionary's enumeration order, which Dictionary
        // does not define.
        Dictionary<int, DataHero> allHeroDic = DataCache.GetAllHeros();
        foreach (KeyValuePair<int, DataHero> item in allHeroDic)
        {
            if (!resultList.Contains(item.Key))
            {
                resultList.Add(item.Key);
            }
        }
        return resultList;
    }

    //----------------------
    //点击出战人物加入到背包
    //--------------------
    private void AddChild(GameObject grid, GameObject parent)
    {
        // SetParent keeps the world transform by default, so the local position, scale and
        // rotation are reset to sit the item cleanly in the layout of parent.
        RectTransform item = grid.GetComponent<RectTransform>();
        item.SetParent(parent.GetComponent<RectTransform>());
        item.anchoredPosition = new Vector2(0, 0);
        item.localScale = Vector3.one;
        item.localEulerAngles = Vector3.zero;
    }

    //---------------------
    //显示头像
    //-------------------

    private void DisplayAllHero()
    {
        // The old items are cleared even if the prefab fails to load, which leaves the list empty.
        ClearAllChuzhan();

        GameObject go = Resources.Load(Global.UIPrefabPath + "ChuzhanItemNew") as GameObject;
        if (go != null)
        {
            List<int> pidList = GetAllPartnersId();
            for (int i = 0; i < pidList.Count; ++i)
            {
                int pid = pidList[i];
                DataHero data = DataCache.GetHeroById(pid);
                // Ids with no hero data are logged and skipped. Only instances that carry a
                // ChuzhanItemNew are parented and tracked.
                if (data == null)
                {
                    Debug.LogError(string.Format("英雄 {0} 不存在", pid));
                    continue;
                }

                GameObject target = Instantiate(go);
                ChuzhanItemNew chuzhan = target.GetComponent<ChuzhanItemNew>();
                if (chuzhan != null)
                {
                    chuzhan.SetItem(pid, this.gameObject);
                    chuzhan.SetSelected(false);
                    AddChild(target, m_ItemRoot);
                    m_HeroList.Add(chuzhan);
                }
            }
        }
    }

    private void SetPosition1(int eid)
    {
        // The old state is read before it is overwritten, so DisplayPosition plays the unselect
        // sound only when a filled slot becomes empty.
        bool isEmptyBefore = mSelectHeroIds[0] <= 0;
        mSelectHeroIds[0] = eid;
        DisplayPosition(m_Icon1, eid, isEmptyBefore);
    }
    private void SetPosition2(int eid)
    {
        bool isEmptyBefore = mSelectHeroIds[1] <= 0;
        mSelectHeroIds[1] = eid;
        DisplayPosition(m_Icon2, eid, isEmptyBefore);
    }
    private void SetPosition3(int eid)
    {
        bool isEmptyBefore = mSelectHeroIds[2] <= 0;
        mSelectHeroIds[2] = eid;
        DisplayPosition(m_Icon3, eid, isEmptyBefore);
    }

    /// <summary>
    /// A known partner gets its small icon and the select sound every time. Otherwise the slot
    /// shows m_UnHeroSprite. Example: a slot holding 5 set to an id with no PartnerInfo plays
    /// "unselecthero", but an already empty slot stays silent.
    /// </summary>
    private void DisplayPosition(Image icon, int eid, bool isEmptyBefore)
    {
        PartnerInfo pi = PlayerSelf.Instance.GetPartnerInfo(eid);
        if (pi != null)
        {
            icon.sprite =  BattleResMgr.Instance.GetUISprite(pi.SmallIcon);
            AudioManager.Instance.PlayEffectAudio("selecthero", 1f);
        }
        else
        {
            icon.sprite = m_UnHeroSprite;
            if (!isEmptyBefore)
            {
                AudioManager.Instance.PlayEffectAudio("unselecthero", 1f);
            }
        }
    }

    /// <summary>
    /// Maps a slot index to its setter. Any index outside 0 to 2 does nothing.
    /// </summary>
    private void SetPosition(int eid, int index)
    {
        switch (index)
        {
            case 0:
                {
                    SetPosition1(eid);
                    break;
                }
            case 1:
                {
                    SetPosition2(eid);
                    break;
                }
            case 2:
                {
                    SetPosition3(eid);
                    break;
                }
        }
    }

    //--------------
    //   界面函数
    //--------------
    public void Display()
    {
        // The items must be rebuilt first, so the Find below searches the new instances.
        DisplayAllHero();

        int[] pids = PlayerSelf.Instance.GetFightPartnerIds();
        bool hasUnexistPartner = false;
        // 检查是否存在不存在的英雄
        foreach (int key in pids)
        {
            if (key > 0)
            {
                PartnerInfo partner = PlayerSelf.Instance.GetPartnerInfo(key);
                if (null == partner)
                {
                    hasUnexistPartner = true;
                    break;
                }
            }
        }
        // If any saved fight hero is no longer owned, the saved lineup is replaced by three empty
        // slots; pids is that saved array, so the slots below are then drawn empty.
        if (hasUnexistPartner)
        {
            PlayerSelf.Instance.SetPartnersForFight(new int[3]);
        }
        // Slots beyond the end of pids are filled with 0, which means empty.
        for (int i = 0; i < Global.MaxPartnerCount; ++i)
        {
            int pID = 0;
            if (i < pids.Length)
            {
                pID = pids[i];
            }
            if (0 == i)
            {
                SetPosition1(pID);
            }
            else if (1 == i)
            {
                SetPosition2(pID);
            }
            else if (2 == i)
            {
                SetPosition3(pID);
            }
            // Looks up mSelectHeroIds[i] after the setter has run, so the frame follows the id
            // that was actually stored.
            ChuzhanItemNew item = m_HeroList.Find(s => s.GetId() == mSelectHeroIds[i]);
            if (item != null)
            {
                item.SetSelected(true);
            }
        }
        // Tells the guide manager only after the slots and frames are drawn.
        GuideManagerNew.Instance.OnUIActive(this.name);
    }

    /// <summary>
    /// A filled slot is emptied and its item unframed; clicking an empty slot does nothing. The
    /// other slots do not shift, so clearing slot 0 of {5,7,9} leaves {0,7,9}, which OnFightClick
    /// then refuses.
    /// </summary>
    void OnPosition1Click(GameObject go)
    {
        if (mSelectHeroIds[0] > 0)
        {
            ChuzhanItemNew chuzhan = m_HeroList.Find(s => s.GetId() == mSelectHeroIds[0]);
            if (chuzhan != null)
            {
                chuzhan.SetSelected(false);
            }

            SetPosition1(0);

            PlayerSelf.Instance.SetPartnersForFight(mSelectHeroIds);
        }
    }
    void OnPosition2Click(GameObject go)
    {
        if (mSelectHeroIds[1] > 0)
        {
            ChuzhanItemNew chuzhan = m_HeroList.Find(s => s.GetId() == mSelectHeroIds[1]);
            if (chuzhan != null)
            {
                chuzhan.SetSelected(false);
            }
            SetPosition2(0);
            PlayerSelf.Instance.SetPartnersForFight(mSelectHeroIds);
        }
    }
    void OnPosition3Click(GameObject go)
    {
        if (mSelectHeroIds[2] > 0)
        {
            ChuzhanItemNew chuzhan = m_HeroList.Find(s => s.GetId() == mSelectHeroIds[2]);
            if (chuzhan != null)
            {
                chuzhan.SetSelected(false);
            }

            SetPosition3(0);
            PlayerSelf.Instance.SetPartnersForFight(mSelectHeroIds);
        }
    }

    void OnFightClick(GameObject go)
    {
        // The first slot must be filled before a fight can start.
        if (mSelectHeroIds[0] <= 0)
        {
            SystemTip.Instance.Display(Global.NoHeroSelect, 2.0f, 0.0f);
            return;
        }

        bool needShowTip = false;
        bool isEmpty = false;
        //--------------------
        //检查是否位置为空
        //----------------------
        for (int i = 0; i < mSelectHeroIds.Length; ++i)
        {
            if (mSelectHeroIds[i] <= 0)
            {
                isEmpty = true;
            }
        }
        //---------------------
        //如果为空,检查是否有足够英雄
        //------------------
        if (isEmpty)
        {
            int allCount = PlayerSelf.Instance.GetPartnersCount();
            // A confirmation is needed only when slots are empty and the player owns at least as
            // many partners as there are slots. Example: {5,0,0} with 4 partners asks first; with
            // 2 partners the fight starts at once.
            if (allCount >= mSelectHeroIds.Length)
            {
                needShowTip = true;
            }
        }

        if (needShowTip)
        {
            FunctionUtility.ShowMessageBox(Global.ShangZhenTip, string.Empty,
                (UIMessageBox.CallbackData data) =>
                {
                    // Only the OK result starts the fight. Any other result closes the box and
                    // nothing happens.
                    if (data.mResult.Equals(UIMessageBox.OKString))
                    {
                        m_Parent.SendMessage("StartFight", this);
                    }
                    else
                    {

                    }
                }, null, false);
        }
        else
        {
            // SendMessage calls a method named StartFight on any component of m_Parent and passes
            // this panel as the argument.
            m_Parent.SendMessage("StartFight", this);
        }
    }
    void OnBlockClick(GameObject go)
    {
        // Hiding the panel runs OnDisable, which clears Instance and the purchase subscription.
        gameObject.SetActive(false);
    }

    private void OnResetClick(GameObject go)
    {
        // Each filled slot plays the unselect sound as it is emptied. Then every item is unframed
        // and the empty lineup is saved.
        for (int i = 0; i < mSelectHeroIds.Length; ++i)
        {
            SetPosition(0, i);
        }

        foreach (ChuzhanItemNew item in m_HeroList)
        {
            item.SetSelected(false);
        }
        PlayerSelf.Instance.SetPartnersForFight(mSelectHeroIds);
    }

    /// <summary>
    /// 点击英雄
    /// </summary>
    /// <param name="item"></param>
    public void OnChuzhanClick(ChuzhanItemNew item)
    {
        // Items whose GetCanSW is true only open the dialog, with the hero's resourceDes, and
        // leave the lineup untouched. BuyHeroCbData carries the eid to the callback.
        if (item.GetCanSW())
        {
            string content1 = string.Empty;
            string content2 = string.Empty;

            int eid = item.GetId();
            DataHero hero = DataCache.GetHeroById(eid);
            if (null == hero)
            {
                Debug.LogError("Not find hero in with " + eid);
                return;
            }

            BuyHeroCbData cbData = new BuyHeroCbData();
            cbData.eid = eid;

            content1 = hero.resourceDes;

            FunctionUtility.ShowShiwanBox(content1, content2, SWDialogCallback, cbData);
        }
        else
        {
            // A framed item, or one with an id of 0 or below, is ignored.
            if (item.GetSelected())
            {
                return;
            }

            if (item.GetId() <= 0)
            {
                return;
            }

            // If the hero is already in a slot, its frame is only turned back on.
            for (int i = 0; i < mSelectHeroIds.Length; ++i)
            {
                if (mSelectHeroIds[i] == item.GetId())
                {
                    item.SetSelected(true);
                    return;
                }
            }

            for (int i = 0; i < mSelectHeroIds.Length; ++i)
            {
                // The hero goes into the first slot that is exactly 0. Example: {5,0,9} and a
                // click on 7 gives {5,7,9}. When no slot is 0 the array stays as it is.
                if (mSelectHeroIds[i] == 0)
                {
                    item.SetSelected(true);
                    SetPosition(item.GetId(), i);
                    break;
                }
            }
            
            // The lineup is saved even when no slot changed.
            PlayerSelf.Instance.SetPartnersForFight(mSelectHeroIds);
        }
    }
    private void SWDialogCallback(UIShiWanBox.CallbackData data)
    {
        // There are three results. ShiWString records where the request came from, sets the
        // partner through SetPartnerForShiWan, and loads Global.FightScene through "Loading".
        // OKString opens the UI for the hero's resource type. CancelString does nothing.
        if (data.mResult == UIShiWanBox.ShiWString)
        {
            BuyHeroCbData cbData = data.mData as BuyHeroCbData;
            if (null == cbData)
            {
                return;
            }

            GameSystem.Instance.mClient.LastShiWanFrom = ShiWanFromType.FbSelect;
            PlayerSelf.Instance.SetPartnerForShiWan(cbData.eid);

            ToolUtility.ChangeScene(30001, Global.FightScene, "Loading");
        }
        else if (data.mResult == UIShiWanBox.OKString)
        {
            BuyHeroCbData cbData = data.mData as BuyHeroCbData;
            if (null != cbData)
            {
                DataHero dataHero = DataCache.GetHeroById(cbData.eid);
                // resourceType picks the route. Buy heroes are matched by id, and a Buy hero that
                // matches none of the listed ids does nothing.
                switch ((HeroResourceType)dataHero.resourceType)
                {
                    case HeroResourceType.Buy:
                        if (cbData.eid == 10004)
                        {
                            FunctionUtility.OpenUIBianNv2();
                        }
                        else if (cbData.eid == 10005)
                        {
                            FunctionUtility.OpenUIZhaoXin2();
                        }
                        else if (cbData.eid == Global.JSId)
                        {
                            int num = dataHero.resourceData;
                            // resourceData is the diamond price, and an equal balance is enough.
                            // Example: price 300 with 250 diamonds shows the tip; with 300
                            // diamonds BuyHero is called.
                            if (num > PlayerSelf.Instance.Diamond)
                            {
                                SystemTip.Instance.Display("钻石不足，请充值", 2.0f, 0.0f);
                            }
                            else
                            {
                                GameBrain.Instance.BuyHero(cbData.eid);
                            }
                        }
                        break;
                    case HeroResourceType.Fb:
                        // resourceData is passed as the argument to the stage selection UI.
                        FunctionUtility.OpenUIFubenSelect(dataHero.resourceData);
                        break;
                    case HeroResourceType.ChouJiang:
                        FunctionUtility.OpenUIRouleete();
                        break;
                    case HeroResourceType.Mark:
                        FunctionUtility.OpenUI7DayMark();
                        break;
                }
            }
        }
        else if (data.mResult == UIShiWanBox.CancelString)
        {
        }
    }


    private void OnBuyHeroResult(int eid, bool succ)
    {
        // A successful purchase rebuilds the whole screen so the new hero's state is shown. A
        // failed purchase changes nothing here.
        if (succ)
        {
            Display();
        }
    }


    /// <summary>
    /// Passed as the dialog's mData; the callback reads eid from it.
    /// </summary>
    public class BuyHeroCbData
    {
        public bool useRMB;
        public int deltaDiamond;
        public int eid;
    }
}
