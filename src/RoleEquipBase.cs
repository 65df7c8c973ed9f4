/*
 * Drives the hero panel on the equipment tab. For an owned hero it shows the name, the portrait,
 * gear in four fixed grids, the level, the fight point and an experience bar. For a hero the
 * player lacks it shows the grey state, with where the hero is obtained and its price. Display is
 * the entry point and stores the shown hero in m_Eid; experience, skill and strengthen events that
 * name that hero re-run SetBaseInfo or Display, but only while the panel is enabled and
 * subscribed. Grid clicks go back through OnEquipGridClick to the tab set by Init, and the three
 * buttons start the upgrade, trial and acquisition flows.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class RoleEquipBase : MonoBehaviour
{
    //装备格子
    public EquipGrid[] mEquipGrids;
    //英雄名字
    public Text mName;
    //英雄形象
    public Image mModel;
    //英雄等级
    public Text mLevelText;
    //英雄战力
    public Text mFightPointText;
    //英雄经验 斜体的渐变的进度条 [非常规组件]
    public ProgressWithGradient mExpProgress;
    //英雄经验文字
    public Text mExpValue;
    //满级文字
    public Image mExpMax;
    //英雄升级按钮
    public Button mUpgradeBtn;
    //英雄的星级
    public GameObject[] m_Stars;
    //资源获得地
    public Text m_ResourceText; 
    //资源金额
    public Text m_PriceText;
    //试玩按钮
    public Button m_ShiwanBtn;
    //获得按钮
    public Button m_GainBtn;
    //未获得组件
    public GameObject mUngetComs;
    //已拥有组件
    public GameObject mHasgetComs;

    //所属tab分页
    private TabPanel mBelongTo;
    
    //伙伴的详细信息
    private PartnerInfo mPartnerInfo;

    //英雄EID
    private int m_Eid;

    //旧等级
    private int m_LevelOld;

    /// <summary>
    /// Holds only the non-null entries from the most recent SetEquipments call; it is cleared and
    /// refilled on every call, so it never carries gear across heroes.
    /// </summary>
    private List<Equipment> mEquips = new List<Equipment>();

    /// <summary>
    /// Every grid starts empty and unselected and receives this panel, so its clicks can come back
    /// through OnEquipGridClick.
    /// </summary>
    void Awake()
    {
        foreach (EquipGrid equipGrid in mEquipGrids)
        {
            equipGrid.SetEquipment(null);
            equipGrid.SetSelect(false);
            equipGrid.Init(this);
        }

        EventTriggerListener.Get(mUpgradeBtn.gameObject).onClick = OnUpgradeClick;
        EventTriggerListener.Get(m_ShiwanBtn.gameObject).onClick = OnShiwanClick;
        EventTriggerListener.Get(m_GainBtn.gameObject).onClick = OnGainClick;
    }
    /// <summary>
    /// The subscriptions exist only while the panel is enabled, so events raised while it is hidden
    /// do not refresh it; OnDisable removes the same method groups so a disabled panel is not
    /// called back.
    /// </summary>
    void OnEnable()
    {
        DelegateEventHandle.OnExpUpdate += OnExpUpdate;
        DelegateEventHandle.OnEquipStrength += OnEquipmentStrengthenNew;
        DelegateEventHandle.OnSkillUpdate += OnSkillUpdate;
    }

    void OnDisable()
    {
        DelegateEventHandle.OnExpUpdate -= OnExpUpdate;
        DelegateEventHandle.OnEquipStrength -= OnEquipmentStrengthenNew;
        DelegateEventHandle.OnSkillUpdate -= OnSkillUpdate;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(TabPanel owner)
    {
        // Until this runs mBelongTo is null, and OnEquipGridClick silently drops grid clicks.
        mBelongTo = owner;
    }

    /// <summary>
    /// 显示英雄 右侧装备页显示的英雄基本信息
    /// </summary>
    /// <param name="eid"></param>
    public void Display(int eid, bool tick = false)
    {
        // m_Eid is stored before the lookups, so the event filters and buttons act on this hero
        // even when the player does not own it.
        m_Eid = eid;
        // A null PartnerInfo means the hero is not owned; the static hero table then supplies
        // name, portrait and acquisition data instead.
        mPartnerInfo = PlayerSelf.Instance.GetPartnerInfo(eid);
        if (mPartnerInfo != null)
        {
            mHasgetComs.SetActive(true);
            mUngetComs.SetActive(false);

            mName.text = mPartnerInfo.Name;
            SetPartnerModel(mPartnerInfo.ModelIcon);
            SetEquipments(mPartnerInfo.Equipments);
            // tick is passed through so level and fight point animate only on event-driven
            // refreshes, not when a hero is simply selected.
            SetBaseInfo(mPartnerInfo, tick);
        }
        else
        {
            //为获得灰态
            mHasgetComs.SetActive(false);
            mUngetComs.SetActive(true);
            // Passing an empty list empties all four grids, so gear from the previously shown hero
            // does not stay on screen.
            SetEquipments(new List<Equipment>());

            DataHero heroData = DataCache.GetHeroById(eid);
            if (heroData != null)
            {
                mName.text = heroData.HeroName;
                SetPartnerModel(heroData.modelIcon);

                m_ResourceText.text = heroData.resourceDes;
                m_PriceText.gameObject.SetActive(false);
                // For Buy heroes resourceData is the price; OnGainClick compares the same field
                // against the player's diamonds.
                if (heroData.resourceType == (int)HeroResourceType.Buy)
                {
                    m_PriceText.text = heroData.resourceData.ToString();
                }
            }
            else
            {
                Debug.LogError(eid+" id 错误");
            }
        }
        // Stars come from the static table, so they are set the same way for owned and unowned
        // heroes.
        SetHeroStars(eid);
        GuideManagerNew.Instance.OnUIActive(gameObject.name);
    }

    //设置英雄星级
    private void SetHeroStars(int eid)
    {
        DataHero heroDetail= DataCache.GetHeroById(eid);
        // nStar stays 0 for an unknown id, which hides every star. Example: heroStar 3 with five
        // star objects activates indices 0, 1 and 2 and hides 3 and 4.
        int nStar = 0;
        if (heroDetail != null)
        {
            nStar = heroDetail.heroStar;
        }

        for (int i = 0; i < m_Stars.Length; i++)
        {
            m_Stars[i].SetActive(i < nStar);
        }
    }

    /// <summary>
    /// Returns the touch panel of the first grid whose gear has the given slot type. It returns
    /// null when no grid holds such gear, which is always the case for an unowned hero because
    /// Display empties its grids.
    /// </summary>
    public GameObject GetTargetEquipGridObj(EPartType type)
    {
        foreach (var equipGrid in mEquipGrids)
        {
            if (equipGrid.GetEquipment() != null)
            {
                if (equipGrid.GetEquipment().SType == type)
                {
                    return equipGrid.mTouchPanel.gameObject;
                }
            }
        }

        return null;
    }
    //设置英雄头像
    public void SetPartnerModel(string modelIcon)
    {
        mModel.gameObject.SetActive(true);
        mModel.sprite = BattleResMgr.Instance.GetUISprite(modelIcon);
        // SetNativeSize resizes the image to the sprite, so portraits of different sizes are not
        // stretched to the previous one.
        mModel.SetNativeSize();
    }
    //设置英雄装备
    public void SetEquipments(List<Equipment> equipList)
    {
        mEquips.Clear();
        foreach (Equipment equip in equipList)
        {
            if (equip != null)
                mEquips.Add(equip);
        }

        int count = mEquipGrids.Length;
        // With fewer grids than Global.PartnersEquipNum wired in, mEquips is still refilled but
        // the grids are left untouched. The switch below writes grids 0 to 3, so the array needs
        // at least four entries.
        if (count < Global.PartnersEquipNum)
            return;

        // Each slot type has a fixed grid: helmet 0, weapon 1, armour 2, ring 3. Items of any
        // other type are not shown, and a slot the hero has no gear for is emptied.
        foreach (EquipGrid equipGrid in mEquipGrids)
        {
            equipGrid.SetEquipment(null);
            equipGrid.SetSelect(false);
        }
        foreach (var item in mEquips)
        {
            // If two items share a slot type, the later one in the list overwrites the earlier one
            // in that grid.
            switch (item.SType)
            {
                case EPartType.Toukui://头盔
                    mEquipGrids[0].SetEquipment(item);
                    mEquipGrids[0].SetSelect(false);
                    break;
                case EPartType.Wuqi://武器
                    mEquipGrids[1].SetEquipment(item);
                    mEquipGrids[1].SetSelect(false);
                    break;
                case EPartType.Kaijia://铠甲
                    mEquipGrids[2].SetEquipment(item);
                    mEquipGrids[2].SetSelect(false);
                    break;
                case EPartType.Jiezhi://戒指
                    mEquipGrids[3].SetEquipment(item);
                    mEquipGrids[3].SetSelect(false);
                    break;
            }
        }
    }
    //设置装备格子的选中状态
    public void SetSelect(Equipment equip)
    {
        // Matching is by EditId. Empty grids are skipped and keep their current selection flag.
        // equip is read without a null check, so it must be non-null whenever any grid holds gear.
        foreach (var item in mEquipGrids)
        {
            if (item.GetEquipment() == null)
                continue;

            if (equip.EditId == item.GetEquipment().EditId)
                item.SetSelect(true);
            else
                item.SetSelect(false);
        }
    }
    //英雄属性基本信息
    public void SetBaseInfo(PartnerInfo target, bool tick = false)
    {
        // The level pops only on tick refreshes whose level differs from the last one shown.
        // m_LevelOld is updated on every call, so the comparison is always against whatever this
        // panel displayed last.
        if (tick && m_LevelOld != target.Level)
        {
            TweenScale tScale = mLevelText.GetComponent<TweenScale>();
            if (tScale != null)
            {
                tScale.ResetToBeginningExtension();
                tScale.PlayForward();
            }
        }
        m_LevelOld = target.Level;
        mLevelText.text = target.Level.ToString();
        mFightPointText.text = target.FightPoint.ToString();
        // The fight point pops on every tick refresh, even when its value did not change.
        if (tick)
        {
            TweenScale tScale = mFightPointText.GetComponent<TweenScale>();
            if (tScale != null)
            {
                tScale.ResetToBeginningExtension();
                tScale.PlayForward();
            }
        }
        int Exp = target.Exp;
        int ExpMax = target.ExpMax;

        // The max state needs both the level cap and a full bar. Example: MaxLevel 60, Level 60,
        // Exp 100, ExpMax 100 shows the max image; with Exp 80 the text reads 80/100 and the bar
        // stays visible.
        if (target.Level >= target.MaxLevel && Exp >= ExpMax)
        {
            mExpValue.gameObject.SetActive(false);
            mExpMax.gameObject.SetActive(true);
        }
        else
        {
            mExpValue.gameObject.SetActive(true);
            mExpMax.gameObject.SetActive(false);
            // Rich text colours the "/ExpMax" part yellow, for example 80 followed by a yellow
            // "/100".
            mExpValue.text = string.Format("{0}<color=#ffff00ff>/{1}</color>", Exp, ExpMax);
            // The range is set before the value, so the bar fills Exp out of ExpMax; 80 of 100
            // fills 80 percent.
            mExpProgress.SetRange(0, ExpMax);
            mExpProgress.SetValue(Exp);
        }
    }
    
    public void OnEquipGridClick(Equipment item,EquipGrid grid)
    {
        if (mBelongTo != null)
            mBelongTo.OnEquipGridClick(item, grid);
    }

    //当前英雄技能升级
    public void OnSkillUpdate(int scId, PartnerInfo pInfo)
    {
        // Events for any hero other than the one shown are ignored.
        if (pInfo.EditId == m_Eid)
        {
            SetBaseInfo(pInfo,true);
        }
    }

    //装备强化回调
    public void OnEquipmentStrengthenNew(Equipment oldEquip, Equipment newEquip, PartnerInfo belong)
    {
        // A full Display is used here rather than SetBaseInfo because the strengthened piece
        // changes the grids. SetSelect then runs because SetEquipments cleared every selection.
        if (belong.EditId == m_Eid)
        {
            Display(belong.EditId, true);
            SetSelect(newEquip);
        }
    }


    //装备强化回调
    public void OnEquipmentStrengthen(Equipment oldEquip,Equipment newEquip,PartnerInfo belong)
    {
        if (belong.EditId == m_Eid)
        {
            Display(belong.EditId,true);
        }
    }

    /// <summary>
    /// 升级按钮
    /// </summary>
    /// <param name="go"></param>
    void OnUpgradeClick(GameObject go)
    {
        // Upgrading needs an owned hero; an unowned one has no level to raise.
        if (mPartnerInfo == null)
            return;

        DataHero heroDetail = DataCache.GetHeroById(m_Eid);
        if (heroDetail == null)
        {
            return;
        }

        // The cap is taken from the static table's maxLevel, not from PartnerInfo.MaxLevel.
        if (mPartnerInfo.Level >= heroDetail.maxLevel)
        {
            SystemTip.Instance.Display("英雄已达最高级，无法继续升级", 2f, 0f);
            return;
        }

        //是否有经验道具
        List<Item> items = PlayerSelf.Instance.mBackPack.GetAllPropsByType(ItemBigType.Cailiao, 0);
        // Any item returned by this backpack query counts as an experience item. An empty result
        // shows a tip and, if activity pop-ups are allowed, opens a purchase UI.
        if (items.Count <= 0)
        {
            SystemTip.Instance.Display("经验道具不足", 2f, 0f);
            if (NewActivityAbout.GetNewActPopAllowed())
            {
                FunctionUtility.OpenUIChaoZhiUp();
            }
            return;
        }

        // Reached only for an owned hero below the cap who has at least one experience item.
        UIRole.Instance.ShowExpDlg();
    }


    /// <summary>
    /// 试玩按钮
    /// </summary>
    /// <param name="go"></param>
    void OnShiwanClick(GameObject go)
    {
        // Both the trial origin and the trial partner are stored on long-lived singletons before
        // ChangeScene leaves this scene.
        GameSystem.Instance.mClient.LastShiWanFrom = ShiWanFromType.Role;


        PlayerSelf.Instance.SetPartnerForShiWan(m_Eid);

        ToolUtility.ChangeScene(30001, Global.FightScene, "Loading");
    }

    /// <summary>
    /// 获得按钮
    /// </summary>
    /// <param name="go"></param>
    void OnGainClick(GameObject go)
    {
        // The route depends on the hero's resourceType; an unknown id does nothing.
        DataHero heroDetail = DataCache.GetHeroById(m_Eid);
        if (heroDetail != null)
        {
            HeroResourceType heroResource = (HeroResourceType)heroDetail.resourceType;
            switch (heroResource)
            {
                case HeroResourceType.Buy:
                    //花费购买
                    //都是钻石购买 判断钻石数量是否足够

                    if (m_Eid == 10004)
                    {
                        FunctionUtility.OpenUIBianNv2();

                        return;
                    }
                    else if (m_Eid == 10005)
                    {
                        FunctionUtility.OpenUIZhaoXin2();
                        return;
                    }
                    else if (m_Eid == Global.JSId)
                    {
                        // Diamonds are checked locally before BuyHero. Example: a price of 300
                        // with 250 diamonds shows the tip and returns without buying.
                        int nNeed = heroDetail.resourceData;
                        if(nNeed > PlayerSelf.Instance.Diamond)
                        {
                            SystemTip.Instance.Display("钻石不足，请充值", 2f, 0f);
                            return;
                        }

                        //购买流程
                        GameBrain.Instance.BuyHero(m_Eid);
                    }
                    break;
                case HeroResourceType.Fb:
                    //副本数值 显示一个副本的选则界面
                    FunctionUtility.OpenUIFubenSelect(heroDetail.resourceData);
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


    /// <summary>
    /// 英雄升级
    /// </summary>
    void OnExpUpdate(PartnerInfo pInfo)
    {                                 
        // The null check guards the EditId read below; events for other heroes are ignored.
        if (pInfo == null)
            return;


        if (pInfo.EditId == m_Eid)
        {
            SetBaseInfo(pInfo, true);
        }
    }
}
