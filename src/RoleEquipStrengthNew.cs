/*
 * Strengthening panel that shows the target equipment, its stat and an experience bar, plus four
 * material slots whose counts come from the backpack. It has buttons to strengthen up to the max
 * level, strengthen one level, or advance. While enabled it listens for equipment-strength and
 * backpack events. A strength result for the shown equipment starts refreshUI, which sends effects
 * from the slots whose stock dropped toward the bar. After that, refreshExp ticks the bar from the
 * old experience to the new, flashing the grid and bumping the level and stat text at each level
 * crossed. CheckStrengthenValid decides what both strengthen buttons do and whether the gold
 * purchase tip is shown. Init sets the owner, which gates every button handler.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class RoleEquipStrengthNew : MonoBehaviour {

    public Text mEquipName;
    public EquipGrid mEquipGrid;
    public Text mLevelValue;
    public Text mAttrName;
    public Text mAttrValue;
    public ProgressWithGradient mProgress;
    public Text mExpValue;
    public Image mExpMax;
    public GameObject mExpTotal;
    public Text mExpTotalNeed;
    public Button mStrengthen;
    public Button mJinjieBtn;
    public GoodsGrid[] mCLGrids;
    public Button mStrengthenOnce;
    private TabPanel mBelongTo;
    /// <summary>
    /// Item ids of the four material slots, kept in step by index with mCLGrids and oldCailiaoNum;
    /// UpdateCaiLiao loops exactly four times over them.
    /// </summary>
    private readonly int[] CLEids = new int[]{ 20004, 20005, 20006, 20007 };
    /// <summary>
    /// Last backpack count seen for each material. A total below this value is what triggers the
    /// fly-to-bar effect in UpdateCaiLiao.
    /// </summary>
    List<int> oldCailiaoNum = new List<int>() { 0, 0, 0, 0 };
    List<int> newCailiaoNum = new List<int>() { 0, 0, 0, 0 };
    private Equipment mTargetEquip;
    /// <summary>
    /// Experience still needed to reach the max level and the next level. Both are recomputed on
    /// every display and passed to the confirm dialog by the two strengthen buttons.
    /// </summary>
    int mMaxLevelExp = 0;
    int mOneLevelExp = 0;
    public Text m_MoneyBuyTip;
    int oldExpNum = 0;
    int newExpNum = 0;
    /// <summary>
    /// Set true on enable and false on disable or in refreshUI. UpdateCaiLiao takes its own
    /// parameter of the same name instead of reading this field.
    /// </summary>
    bool isInit = true;

    void Awake()
    {
        EventTriggerListener.Get(mStrengthen.gameObject).onClick = OnStrengthenClick;
        EventTriggerListener.Get(mStrengthenOnce.gameObject).onClick = OnStrengthenOnceClick;
        EventTriggerListener.Get(mJinjieBtn.gameObject).onClick = OnJinJieClick;
    }

    void OnEnable()
    {
        isInit = true;
        // Paired with the removals in OnDisable, so a hidden panel stops reacting to strength
        // results and backpack changes.
        DelegateEventHandle.OnEquipStrength += OnEquipmentStrengthenNew;
        DelegateEventHandle.OnBackpackUpdate += OnBagUpdate;
    }

    void OnDisable()
    {
        isInit = false;
        DelegateEventHandle.OnEquipStrength -= OnEquipmentStrengthenNew;
        DelegateEventHandle.OnBackpackUpdate -= OnBagUpdate;
    }

    void ShowMoneyBuyTip(PayCode pCode)
    {
        DataCharging pItenm = DataCache.getChargeItemById((int)pCode);
        if (pItenm != null)
        {
            // Integer division drops the remainder, so a stored price of 650 shows as 6. If the
            // charge entry is missing, the tip keeps its current visibility and text.
            int price = pItenm.price / 100;
            int money = pItenm.rewardMoney;
            m_MoneyBuyTip.gameObject.SetActive(true);
            m_MoneyBuyTip.text = string.Format("铜钱不足，是否花费 {0} 元购买 {1} 铜钱，确认购买？", price, money);
        }
    }

    void HideMoneyBuyTip()
    {
        m_MoneyBuyTip.gameObject.SetActive(false);
    }

    void RefreshMoneyTip()
    {
        int valid = CheckStrengthenValid(mTargetEquip);
        // Only result 2, gold below the cost, shows the tip; every other result hides it.
        if (valid == 2) {
            ShowMoneyBuyTip(PayCode.Gold9w);
        } else {
            HideMoneyBuyTip();
        }
    }

    public void Init(TabPanel owner)
    {
        mBelongTo = owner;
        HideMoneyBuyTip();
    }

    /// <summary>
    /// Path used after a strength result. It sets the name, grid, stat label and the next-level and
    /// max-level experience targets at once. The level text, stat value and bar are left for
    /// refreshUI and refreshExp to roll forward with animation.
    /// </summary>
    public void refreshEquipUI(Equipment oldEquip, Equipment equip)
    {
        mTargetEquip = equip;
        mEquipName.text = equip.Name;
        mEquipGrid.SetEquipment(equip);
        string strLevelValue = string.Format("{0}/{1}", equip.Level, equip.LevelMax);
        string strAttrValue = string.Empty;
        switch (equip.SType)
        {
            case EPartType.Toukui:
                mAttrName.text = Global.HPName;
                strAttrValue = equip.Hp.ToString();
                break;

            case EPartType.Wuqi:
                mAttrName.text = Global.AttackName;
                strAttrValue = equip.Attack.ToString();
                break;

            case EPartType.Kaijia:
                mAttrName.text = Global.DefenseName;
                strAttrValue = equip.Defense.ToString();
                break;

            case EPartType.Jiezhi:
                mAttrName.text = Global.CritName;
                strAttrValue = string.Format("{0:0.00}%", equip.Crit * 100);
                break;
        }

        DataEquip dataEquip = DataCache.GetEquipById(equip.EditId);
        PartnerInfo belong = UIRole.Instance.GetCurPartner();
        // The next-level target is capped at LevelMax, so at the cap both sums are empty and both
        // values become 0.
        mOneLevelExp = GetExpNeedTotalToLevel(mTargetEquip, Mathf.Min(mTargetEquip.Level+1, mTargetEquip.LevelMax));
        mMaxLevelExp = GetExpNeedTotalToLevel(mTargetEquip, mTargetEquip.LevelMax);
        List<int> expNeededList = new List<int>();
        List<int> levelList = new List<int>();
        for (var i = oldEquip.Level; i <= equip.Level; i++)
        {
            int neededExp = GameCalculate.Instance.GetEquipStrengthExp(dataEquip.level, i, dataEquip.expRatio, dataEquip.expneed);
            expNeededList.Add(neededExp);
            levelList.Add(i + 1);
        }

        int expNeededCurrent = GameCalculate.Instance.GetEquipStrengthExp(dataEquip.level, equip.Level, dataEquip.expRatio, dataEquip.expneed);
        int oldLevel = 0;
        if (equip.Level > 1)
        {
            oldLevel = equip.Level - 1;
        }
        else {
            oldLevel = 1;
        }
        int oldExpNeeded = GameCalculate.Instance.GetEquipStrengthExp(dataEquip.level, oldLevel, dataEquip.expRatio, dataEquip.expneed) + equip.ExpCur;
        int oldExpCur = GameCalculate.Instance.GetEquipStrengthExp(dataEquip.level, oldEquip.Level, dataEquip.expRatio, dataEquip.expneed);
      
            // The coroutine runs on this component, so deactivating the object stops the animation
            // partway.
            StartCoroutine(refreshUI(oldEquip, equip));
        
        RefreshMoneyTip();
    }

    /// <summary>
    /// Immediate, non-animated display of an equipment piece, used when it is first selected or
    /// redrawn directly.
    /// </summary>
    public void SetStrengthEquip(Equipment equip)
    {
        mTargetEquip = equip;
        mEquipName.text = equip.Name;
        mEquipGrid.SetEquipment(equip);
        mLevelValue.text = string.Format("{0}/{1}", equip.Level, equip.LevelMax);
        switch (equip.SType)
        {
            case EPartType.Toukui:
                mAttrName.text = Global.HPName;
                mAttrValue.text = equip.Hp.ToString();
                break;

            case EPartType.Wuqi:
                mAttrName.text = Global.AttackName;
                mAttrValue.text = equip.Attack.ToString();
                break;

            case EPartType.Kaijia:
                mAttrName.text = Global.DefenseName;
                mAttrValue.text = equip.Defense.ToString();
                break;

            case EPartType.Jiezhi:
                mAttrName.text = Global.CritName;
                mAttrValue.text = string.Format("{0:0.00}%", equip.Crit * 100);
                break;
        }
        DataEquip dataEquip = DataCache.GetEquipById(equip.EditId);
        PartnerInfo belong = UIRole.Instance.GetCurPartner();
        mOneLevelExp = GetExpNeedTotalToLevel(mTargetEquip, Mathf.Min(mTargetEquip.Level+1, mTargetEquip.LevelMax));
        mMaxLevelExp = GetExpNeedTotalToLevel(mTargetEquip, mTargetEquip.LevelMax);
        // The bar range is the requirement for the current level alone, with ExpCur as the
        // progress within it.
        int needExp = GameCalculate.Instance.GetEquipStrengthExp(dataEquip.level, equip.Level, dataEquip.expRatio, dataEquip.expneed);
        SetExp(0, needExp, equip.ExpCur, equip.Level, equip.LevelMax);
        RefreshMoneyTip();

        // Passing true records the current counts as the baseline first, so no fly effects play
        // when equipment is first shown.
        UpdateCaiLiao(true);
    }

    /// <summary>
    /// Calls UpdateCaiLiao with false so the counts are compared against the old baseline and
    /// materials that were spent fly to the bar. It then waits one second before starting the
    /// experience animation. isInit is cleared as soon as refreshExp starts, not when it finishes.
    /// </summary>
    IEnumerator refreshUI(Equipment oldEquip, Equipment newEquip)
    {
        UpdateCaiLiao(false);
        yield return new WaitForSeconds(1f);
        StartCoroutine(refreshExp(oldEquip, newEquip));
        isInit = false;

        yield return null;
    }

    /// <summary>
    /// Sets the stat value text and plays its Animation only when the text changes, so an unchanged
    /// value does not replay it.
    /// </summary>
    public void refreshHP(string newHp)
    {
        if (mAttrValue.text != newHp)
        {
            mAttrValue.text = newHp;
            mAttrValue.GetComponent<Animation>().Play();
        }
    }

    public void refreshLevel(string newLevel)
    {
        if (mLevelValue.text != newLevel)
        {
            mLevelValue.text = newLevel;
            mLevelValue.GetComponent<Animation>().Play();
           
        }
    }

    /// <summary>
    /// Any backpack change redraws the slots and resets the baseline without playing effects.
    /// </summary>
    private void OnBagUpdate() {
        UpdateCaiLiao(true);
    }

    /// <summary>
    /// For each material this reads the backpack total and, if asked, resets the baseline to it. If
    /// the total fell below the baseline, it lowers the baseline and spawns a slot effect that
    /// moves along a three-point path to the progress bar. It then redraws the slot with the new
    /// total.
    /// </summary>
    private void UpdateCaiLiao(bool isInit)
    {
        for (int i = 0; i < 4; ++i)
        {
            // 更新数量
            int countTotal = PlayerSelf.Instance.mBackPack.GetTotalNumById(CLEids[i]);
            Item item = new Item(CLEids[i], countTotal);
            if (isInit)
            {
                // Guards the index write below in case the list holds fewer entries than there are
                // slots.
                if (oldCailiaoNum.Count - 1 < i)
                {
                    oldCailiaoNum.Add(countTotal);
                }
                oldCailiaoNum[i] = countTotal;
            }
            // With isInit true the baseline equals the total, so this branch only runs on false
            // calls where stock fell. For example, baseline 10 and total 7 plays the effect and
            // sets the baseline to 7. A rise leaves the baseline unchanged until the next true
            // call.
            if (oldCailiaoNum[i] > countTotal)
            {
                oldCailiaoNum[i] = countTotal;
                Debug.Log("材料数量减少");
                string powerEffect = string.Empty;
                // The slot index alone picks the effect prefab name.
                switch (i)
                {
                    case 0:
                        powerEffect = "strength_white";
                        break;

                    case 1:
                        powerEffect = "strength_green";
                        break;

                    case 2:
                        powerEffect = "strength_blue";
                        break;

                    case 3:
                        powerEffect = "strength_purple";
                        break;
                }


                GameObject effectPrefab = Resources.Load("Perfabs/Effects/fx_ui/" + powerEffect) as GameObject;
                GameObject effectObject = Instantiate(effectPrefab);
                effectObject.transform.SetParent(this.transform);
                effectObject.transform.position = mCLGrids[i].transform.position;
                effectObject.transform.localScale = Vector3.one;
                effectObject.transform.localEulerAngles = Vector3.zero;
                float time = 1f;
                ObjKiller killer = effectObject.AddComponent<ObjKiller>();
                // The effect gets mAliveTime 0.8 against a 1-second move.
                killer.mAliveTime = time - 0.2f;
                Hashtable ht = new Hashtable();
                List<Vector3> vecs = new List<Vector3>();
                Vector3 allStart = effectObject.transform.position;
                Vector3 allEnd = mProgress.transform.position;
                vecs.Add(allStart);
                float zOff = 0;
                // The middle point keeps the start x, sits 70% of the way up toward the bar's y,
                // and is offset 0.2 in z. For example, start z 0 and bar z -1 give a mid z of 0.2.
                if (allStart.z >= allEnd.z)
                {
                    zOff = allStart.z + 0.2f;
                }
                else
                {
                    zOff = allStart.z - 0.2f;
                }
                Vector3 midPoint = new Vector3(allStart.x, Mathf.Lerp(allStart.y, allEnd.y, 0.7f), zOff);
                vecs.Add(midPoint);
                vecs.Add(allEnd);
                ht.Add("path", vecs.ToArray());
                // islocal false makes iTween treat the path points as world positions, matching
                // the transform.position values they were built from.
                ht.Add("islocal", false);
                ht.Add("time", time);
                ht.Add("movetopath", false);
                ht.Add("easetype", iTween.EaseType.easeOutExpo);
                iTween.MoveTo(effectObject, ht);
            }
            // The slot is redrawn on every pass with the new total, whether or not an effect
            // played.
            mCLGrids[i].SetItem(item, i, gameObject, true, 1.0f, 0.2f);
        }
    }

    /// <summary>
    /// True only when the level has reached the cap and the equipment reports CanJinjie; false when
    /// there is no target.
    /// </summary>
    public bool GetCurCanJinJie()
    {
        if (mTargetEquip != null)
        {
            int curLevel = mTargetEquip.Level;
            int maxLevel = mTargetEquip.LevelMax;
            if (curLevel >= maxLevel && mTargetEquip.CanJinjie)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sums the requirement of each level from the current level up to, but not including, toLevel,
    /// then subtracts the experience already held, clamped at 0. For example, level 3 to level 5
    /// with requirements 100 and 150 and ExpCur 40 gives 250 - 40 = 210. It returns 0 when the data
    /// entry is missing or toLevel is not above the current level.
    /// </summary>
    private int GetExpNeedTotalToLevel(Equipment equip, int toLevel)
    {
        DataEquip data = DataCache.GetEquipById(equip.EditId);
        if (data == null)
        {
            return 0;
        }

        int total = 0;
        for (int i = equip.Level; i < toLevel; i++)
        {
            total += GameCalculate.Instance.GetEquipStrengthExp(data.level, i, data.expRatio, data.expneed);
        }

        if (equip.ExpCur > total)
        {
            return 0;
        }

        return (total - equip.ExpCur); 
    }

    private void SetExp(int min, int max, int cur, int curLevel, int maxLevel)
    {
        // At the cap the bar is forced to a full 0..1 range and the MAX image replaces the
        // numbers; min, max and cur are ignored. mExpTotal is hidden in both branches.
        if (curLevel >= maxLevel)
        {
            mProgress.SetRange(0, 1);
            mProgress.SetValue(1);
            mExpValue.gameObject.SetActive(false);

            mExpMax.gameObject.SetActive(true);
            mExpTotal.SetActive(false);
        }
        else
        {
            mProgress.SetRange(min, max);
            mProgress.SetValue(cur);
            mExpValue.gameObject.SetActive(true);
            mExpValue.text = string.Format("{0}/{1}", cur, max);
            mExpMax.gameObject.SetActive(false);
            mExpTotal.SetActive(false);
            mExpTotalNeed.text = mMaxLevelExp.ToString();
        }
    }

    /// <summary>
    /// Rolls the bar from the old equipment's state to the new one. The total gain is the remainder
    /// of the old level, plus the full requirement of each level in between, plus the new level's
    /// ExpCur. If the level did not change, the gain is just the ExpCur difference. Each
    /// 0.02-second tick then adds 1% of that gain. Example: level 2 at 80/100 rising to level 3 at
    /// 30 gives a gain of 20 + 30 = 50, or 0.5 per tick. After about 40 ticks the level-2 bar
    /// fills, the level text moves to 3, and the overflow carries into level 3.
    /// </summary>
    private IEnumerator refreshExp(Equipment oldEquip, Equipment newEquip)
    {
        // 获取静态数据
        DataEquip equipData = DataCache.GetEquipById(oldEquip.EditId);
        // 每次增加1%的经验
        bool equipValueIsInt = true;
        float equipBaseValue = 0.0f;
        float equipRatioValue = 0.0f;
        // 首先必须获得当前装备属性的一刀数值
        switch (oldEquip.SType)
        {
            case EPartType.Jiezhi:
                equipValueIsInt = false;
                equipBaseValue = equipData.crit;
                equipRatioValue = equipData.critRatio;
                break;

            case EPartType.Kaijia:
                equipBaseValue = equipData.defense;
                equipRatioValue = equipData.defRatio;
                break;

            case EPartType.Toukui:
                equipBaseValue = equipData.hp;
                equipRatioValue = equipData.hpRatio;
                break;

            case EPartType.Wuqi:
                equipBaseValue = equipData.attakc;
                equipRatioValue = equipData.attackRatio;
                break;
        }
        // The cap comes from the static data, not from newEquip; it feeds the level label and the
        // SetExp cap check.
        int maxLevel = equipData.levelMax;
        int oldExpCur = oldEquip.ExpCur;
        int newExpCur = newEquip.ExpCur;
        float tempExpCur = oldExpCur;
        // 获得经验总和，包括升级用的和新增的
        float sumExpGet = 0.0f;
        // 保存每个等级需要多少经验
        List<int> expNeededList = new List<int>();
        List<int> levelList = new List<int>();
        for (int i = oldEquip.Level; i <= newEquip.Level; i++)
        {
            int neededExp = GameCalculate.Instance.GetEquipStrengthExp(equipData.level, i, equipData.expRatio, equipData.expneed);
            // Same level: only the ExpCur difference. First level: what was left to finish it.
            // Last level: what was earned into it. Any level in between: its full requirement.
            if (i == oldEquip.Level && i == newEquip.Level)
            {
                sumExpGet += (newExpCur - oldExpCur);
            }
            else if (i == oldEquip.Level)
            {
                sumExpGet += (neededExp - oldExpCur);
            }
            else if (i == newEquip.Level)
            {
                sumExpGet += newExpCur;
            }
            else
            {
                sumExpGet += neededExp;
            }

            expNeededList.Add(neededExp);
            levelList.Add(i);
        }


        // Each tick adds 1% of the total gain, so the run takes about 100 ticks whatever the
        // amount; with no gain there is nothing to animate.
        float valueInterval = sumExpGet / 100.0f;
        for (int i = 0; i < expNeededList.Count; i++)
        {
            // Once the whole gain is spent, sumExpGet drops below 0 and the run ends. On the last
            // listed level that is the only way out.
            while (sumExpGet >= 0 && valueInterval > 0)
            {
                // 增长进度条
                SetExp(0, expNeededList[i], Mathf.CeilToInt(tempExpCur), levelList[i], maxLevel);
                // 等待一下
                yield return new WaitForSeconds(0.02f);
                sumExpGet -= valueInterval;
                // 到大升级的经验，本级清零，继续升级
                tempExpCur += valueInterval;

                // The last listed level is the one reached, so its threshold is no level-up.
                if (tempExpCur >= expNeededList[i] && i + 1 < levelList.Count)
                {
                    float value = GameCalculate.Instance.GetEquipValue(equipData.level, levelList[i], equipRatioValue, equipBaseValue);
                    string valueS = string.Empty;
                    if (equipValueIsInt)
                    {
                        valueS = Mathf.CeilToInt(value).ToString();
                    }
                    else
                    {
                        valueS = string.Format("{0:0.00}%", value * 100);
                    }
                    mEquipGrid.flash();
                    refreshHP(valueS);
                    refreshLevel(string.Format("{0}/{1}", levelList[i + 1], maxLevel));
                    // The overflow carries into the next level. For example, 100.5 against a
                    // requirement of 100 starts the next level at 0.5; the break then moves to the
                    // next list entry.
                    tempExpCur -= expNeededList[i];
                    break;
                }

                
                
            }
            
        }

        yield return null;
    }

    /// <summary>
    /// The level cap is checked first and gives 3. Otherwise the result is 1 when the material
    /// query returns nothing, and 2 when gold is below the cost computed from the Exp of the last
    /// item in that list. A null last item leaves the cost at 0.
    /// </summary>
    private int CheckStrengthenValid(Equipment equipment)
    {
        int valid = 0;  // 0--成功,1--材料不足,2--金币不足,3--已经达到本次培养最大等级,4--已经达到角色最大等级

        if (equipment.Level >= equipment.LevelMax)
        {
            valid = 3;
            return valid;
        }
        List<Item> list = ToolUtility.GetAllPropsByType(ItemBigType.Cailiao, 1);
        if (list.Count <= 0)
        {
            valid = 1;
        }
        else
        {
            int needGold = 0;
            Item item = list[list.Count - 1];
            if (item != null)
            {
                needGold = GameCalculate.Instance.GetGoldNeedByExp(item.Exp);
            }
            if (PlayerSelf.Instance.Gold < needGold)
            {
                valid = 2;
            }
        }

        return valid;
    }


    public void OnEquipmentStrengthenNew(Equipment oldEquip, Equipment newEquip, PartnerInfo belong)
    {
        // The money tip is refreshed for every strength event; the rest runs only for the
        // equipment on show. mTargetEquip must already be set.
        RefreshMoneyTip();
        if (mTargetEquip.EditId != oldEquip.EditId)
        {
            return;
        }

        List<Item> list = ToolUtility.GetAllPropsByType(ItemBigType.Cailiao, 1);

        refreshEquipUI(oldEquip, newEquip);
        // The upgrade sound plays only when the level actually rose, not for experience gained
        // within a level.
        if (newEquip.Level > oldEquip.Level) {
            AudioManager.Instance.PlayEffectAudio("upgradeitem", 1f);
        }
    }

    public void OnEquipmentStrengthen(Equipment oldEquip, Equipment newEquip, PartnerInfo belong)
    {
        // Redraws straight through SetStrengthEquip, without animation, when the equipment matches
        // by EditId.
        if (mTargetEquip.EditId == oldEquip.EditId)
        {
            SetStrengthEquip(newEquip);
        }
    }

    /// <summary>
    /// The two strengthen buttons differ only in the experience target they pass to the confirm
    /// dialog: mMaxLevelExp here, mOneLevelExp for the one-level button. Nothing happens until Init
    /// has set the owner.
    /// </summary>
    private void OnStrengthenClick(GameObject go)
    {
        if (mBelongTo != null)
        {
            int checkVali = CheckStrengthenValid(mTargetEquip);
            switch (checkVali)
            {
                case 0: //  材料充足
                    UIRole.Instance.ShowCailiaoConfirmDlg(mTargetEquip, mMaxLevelExp);
                    break;

                case 1: // 材料不足
                    SystemTip.Instance.Display(Global.StrengthenError1, 2.0f);
                    // OpenUIChaoZhiStone is called after the tip only when NewActivityAbout allows
                    // the pop-up.
                    if (NewActivityAbout.GetNewActPopAllowed())
                    {
                        FunctionUtility.OpenUIChaoZhiStone();
                    }
                    break;

                case 2: // 游戏币不足
                    // The callback passed to GoldAutoBuy re-runs the check and updates the money
                    // tip.
                    GameBrain.Instance.GoldAutoBuy(PayCode.Gold9w, () =>
                    {
                        RefreshMoneyTip();
                    });
                    break;

                case 3: // 本次已经达到最大等级
                    SystemTip.Instance.Display(Global.StrengthenError3, 2.0f);
                    break;

                case 4: // 装备已经达到角色最大等级
                    SystemTip.Instance.Display(Global.StrengthenError4, 2.0f);
                    break;
            }

           
        }
    }

    private void OnStrengthenOnceClick(GameObject go) 
    {
        if (mBelongTo != null)
        {
            int checkVali = CheckStrengthenValid(mTargetEquip);
            switch (checkVali)
            {
                case 0: //  材料充足
                    UIRole.Instance.ShowCailiaoConfirmDlg(mTargetEquip, mOneLevelExp);
                    break;

                case 1: // 材料不足
                    SystemTip.Instance.Display(Global.StrengthenError1, 2.0f);
                    if (NewActivityAbout.GetNewActPopAllowed())
                    {
                        FunctionUtility.OpenUIChaoZhiStone();
                    }
                    break;

                case 2: // 游戏币不足
                    GameBrain.Instance.GoldAutoBuy(PayCode.Gold9w, () =>
                    {
                        RefreshMoneyTip();
                    });
                    break;

                case 3: // 本次已经达到最大等级
                    SystemTip.Instance.Display(Global.StrengthenError3, 2.0f);
                    break;

                case 4: // 装备已经达到角色最大等级
                    SystemTip.Instance.Display(Global.StrengthenError4, 2.0f);
                    break;
            }

            
        }
    }

    private void OnJinJieClick(GameObject go)
    {
        if (mBelongTo != null)
        {
            // Advancing is handed to UIRole with the current target; this only runs once the owner
            // is set.
            UIRole.Instance.CheckToEquipJinJie(mTargetEquip);
        }
    }
}
