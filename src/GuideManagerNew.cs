/*
 * Runs a step-by-step tutorial. Init groups rows of the cached guide table into chains of items
 * and sorts them into main, single and other lists. Events arriving through OnUIActive and
 * OnPartnerLoaded go to CheckTrigger, which either runs the active chain's current item or picks a
 * new chain from player progress and fb results. RunGuideAction finds the target GameObject for an
 * item and shows the guide on it. OnEndTrigger, which is public and is also called by
 * RunGuideAction when no target is found, ends the item and moves the chain on. Progress is held
 * in m_GuideStep and in PlayerSelf.ClosedSingleGuides, and Save copies it to PlayerSelf, so Init
 * must run before any event.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuideManagerNew
{
    /// <summary>
    /// Created on first access to Instance and shared by every caller from then on.
    /// </summary>
    static GuideManagerNew instance;
    /// <summary>
    /// Chain now being played; null means none is active, and CheckTrigger then looks for a chain
    /// to start.
    /// </summary>
    GuideChainNew m_CurGuide;
    /// <summary>
    /// Only turned true, in CheckGuideEnd, once m_GuideStep equals the last entry of MainGuideSort;
    /// only Init can set it back to false.
    /// </summary>
    bool m_GuideComplete;//新手引导是否全完成
    /// <summary>
    /// Recomputed in CheckGuideEnd from whether single guide 19 is in
    /// PlayerSelf.ClosedSingleGuides.
    /// </summary>
    bool m_GuideCompleteAll;//全新手引导(包括单独提示引导)是否全完成
    /// <summary>
    /// Chain id of the last recorded main chain, 0 before any; GetNextMainGC looks it up in
    /// MainGuideSort to choose the next main chain.
    /// </summary>
    int m_GuideStep;
    /// <summary>
    /// Chain id passed to guideStatistic; main and single chains overwrite it with their own id,
    /// while other-type chains report whatever CheckTrigger last assigned.
    /// </summary>
    int m_CurProcessGuideId;

    /// <summary>
    /// 主线引导排序
    /// </summary>    
    int[] MainGuideSort = new int[] { 2, 8, 6, 27, 31, 13, 29, 25 };

    /// <summary>
    /// Chains with guideType 1, in the order Init met them; their play order comes from
    /// MainGuideSort, not from this list.
    /// </summary>
    List<GuideChainNew> m_MainGuides = new List<GuideChainNew>();
    /// <summary>
    /// Chains with guideType 2; finishing one adds its id to PlayerSelf.ClosedSingleGuides.
    /// </summary>
    List<GuideChainNew> m_SingleGuides = new List<GuideChainNew>();
    /// <summary>
    /// Chains with guideType 3, started only by the progress-dependent branches of CheckTrigger;
    /// nothing records them as done, so they can be reset and played again.
    /// </summary>
    List<GuideChainNew> m_OtherGuides = new List<GuideChainNew>();
    public GuideManagerNew() { }



    public static GuideManagerNew Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GuideManagerNew();
            }
            return instance;
        }
    }

    /// <summary>
    /// Rows that share a uid become items of one chain, in dictionary enumeration order. For
    /// example, rows with ids 5 and 6, both with uid 2 and type 1, become one main chain 2 holding
    /// two items. Abandoned rows are skipped. A row whose guideType is not 1, 2 or 3 gets a chain
    /// that joins no list, so it is never played. Every item starts as Waiting.
    /// </summary>
    public void Init(bool isComplete, int stepId)
    {
        m_GuideStep = stepId;
        m_GuideComplete = isComplete;
        m_CurGuide = null;
        m_MainGuides.Clear();
        m_SingleGuides.Clear();
        m_OtherGuides.Clear();

        Dictionary<int, DataGuideNew> guideMap = DataCache.GetGuideMap();
        foreach (var pair in guideMap)
        {
            if (pair.Value.abandoned)
            {
                continue;
            }
            GuideChainNew guideChain = null;
            // Finds the chain for this uid within the list of its own type, so the same uid under
            // two types becomes two separate chains.
            if (pair.Value.guideType == 1)
            {
                guideChain = m_MainGuides.Find(s => { return s.m_ChainId == pair.Value.uid; });
            }
            else if (pair.Value.guideType == 3)
            {
                guideChain = m_OtherGuides.Find(s => { return s.m_ChainId == pair.Value.uid; });
            }
            else if (pair.Value.guideType == 2)
            {
                guideChain = m_SingleGuides.Find(s => { return s.m_ChainId == pair.Value.uid; });
            }
            if (guideChain == null)
            {
                guideChain = new GuideChainNew();
                guideChain.m_ChainId = pair.Value.uid;
                guideChain.m_GuideType = pair.Value.guideType;
                if (pair.Value.guideType == 1)
                {
                    m_MainGuides.Add(guideChain);
                }
                else if (pair.Value.guideType == 3)
                {
                    m_OtherGuides.Add(guideChain);
                }
                else if (pair.Value.guideType == 2)
                {
                    m_SingleGuides.Add(guideChain);
                }
            }

            GuideItemNew guideItem = new GuideItemNew();
            guideItem.m_Gid = pair.Value.id;
            guideItem.m_ChainId = pair.Value.uid;
            guideItem.m_State = GuideItemState.Waiting;
            guideItem.m_StartTrigger = (GuideTrigger)pair.Value.trigger;
            guideItem.m_TriggerData1 = pair.Value.triggerData;
            guideItem.m_EndTrigger = (GuideTrigger)pair.Value.endTrigger;
            guideItem.m_TriggerData2 = pair.Value.endTriggerData;
            guideItem.m_ActionType = pair.Value.actionType;
            guideItem.m_ActionData = pair.Value.actionData;
            guideItem.m_Des = pair.Value.des;
            guideItem.m_MainStep = pair.Value.mainStep;
            guideItem.m_DesDir = pair.Value.direction;

            guideChain.Add(guideItem);
        }
        // CheckGuideEnd also refreshes m_GuideCompleteAll and may grant the gift. State is saved
        // here only when the main chains are complete.
        if (CheckGuideEnd())
        {
            Save();
        }
    }

    /// <summary>
    /// True whenever m_GuideStep is nonzero, which is the case after a main chain or a main-step
    /// item has been recorded, or when Init was given a nonzero step.
    /// </summary>
    public bool GetFirstFightGuideComplete()
    {
        return (m_GuideStep != 0);
    }

    /// <summary>
    /// Dispatches on m_ActionType. For 0, m_ActionData is used as a GameObject.Find name. For 1 to
    /// 5 and 7 it is parsed as an int id, and for 6 that int is cast to EPartType. Type 8 shows an
    /// image guide with no target, and 9 ignores the data except in the log. When a target is
    /// missing, the step is logged and ended at once so the chain does not stall. Any other action
    /// type leaves the item Ing with nothing shown.
    /// </summary>
    void RunGuideAction(GuideItemNew item)
    {
        if (m_CurGuide != null)
        {
            // Only main (1) and single (2) chains report their own id; type 3 chains keep the id
            // set before them.
            if (m_CurGuide.m_GuideType == 1
                || m_CurGuide.m_GuideType == 2)
            {
                m_CurProcessGuideId = m_CurGuide.m_ChainId;
            }
        }
        // Reported before the target lookup, so steps skipped for a missing target are counted
        // too.
        TDController.Instance.guideStatistic(m_CurProcessGuideId, item.m_Gid);
        // Must come before any OnEndTrigger call below, because OnEndTrigger rejects an item that
        // is not Ing.
        item.m_State = GuideItemState.Ing;
        if (item.m_ActionType == 0)
        {
            GameObject go = GameObject.Find(item.m_ActionData);
            if (go != null)
            {
                FunctionUtility.ShowGuide(go, item);
            }
            else
            {
                // 未找到引导目标
                Debug.LogError("Error with guide focusId " + item.m_ActionData);
                // OnEndTrigger ends this item, advances the chain and can re-enter CheckTrigger,
                // so this call may run further items before returning.
                OnEndTrigger();
            }
        }
        else if (item.m_ActionType == 1)
        {
            int id = 0;
            // A value that fails to parse leaves id at 0, and the lookup is then made for 0.
            int.TryParse(item.m_ActionData, out id);

            GameObject selectHeroGo = HeroSelect.Instance.GetTargetHeroGo(id);
            if (selectHeroGo != null)
            {
                FunctionUtility.ShowGuide(selectHeroGo, item);
            }
            else
            {
                // 未找到引导目标
                Debug.LogError("Error with guide focusId " + item.m_ActionData);
                OnEndTrigger();
            }

        }
        else if (item.m_ActionType == 2)
        {
            int id = 0;
            int.TryParse(item.m_ActionData, out id);

            GameObject selectHeroGo = UIRole.Instance.GetTargetHeroTab(id);
            if (selectHeroGo != null)
            {
                FunctionUtility.ShowGuide(selectHeroGo, item);
            }
            else
            {
                // 未找到引导目标
                Debug.LogError("Error with guide focusId " + item.m_ActionData);
                OnEndTrigger();
            }

        }
        else if (item.m_ActionType == 3)
        {
            int id = 0;
            int.TryParse(item.m_ActionData, out id);

            GameObject dragGo = UIRole.Instance.GetTargetDragObj(id);
            if (dragGo != null)
            {
                FunctionUtility.ShowGuide(dragGo, item);
            }
            else
            {
                // 未找到引导目标
                Debug.LogError("Error with guide focusId " + item.m_ActionData);
                OnEndTrigger();
            }
        }
        else if (item.m_ActionType == 4)
        {
            int id = 0;
            int.TryParse(item.m_ActionData, out id);

            GameObject selectHeroGo = UIBattle.Instance.GetTargetChoseHeadObj(id);
            if (selectHeroGo != null)
            {
                FunctionUtility.ShowGuide(selectHeroGo, item);
            }
            else
            {
                // 未找到引导目标
                Debug.LogError("Error with guide focusId " + item.m_ActionData);
                OnEndTrigger();
            }

        }
        else if (item.m_ActionType == 5)
        {
            int id = 0;
            int.TryParse(item.m_ActionData, out id);

            GameObject modeItemGo = UIActFbModeSel.Instance.GetTargetModeItemObj(id);
            if (modeItemGo != null)
            {
                FunctionUtility.ShowGuide(modeItemGo, item);
            }
            else
            {
                // 未找到引导目标
                Debug.LogError("Error with guide focusId " + item.m_ActionData);
                OnEndTrigger();
            }

        }
        else if (item.m_ActionType == 6)
        {
            int id = 0;
            int.TryParse(item.m_ActionData, out id);
            // The parsed number is cast straight to the enum; it is not checked against the
            // defined parts.
            EPartType partType = (EPartType)id;

            GameObject obj = UIRole.Instance.GetTargetEquipGridObj(partType);
            if (obj != null)
            {
                FunctionUtility.ShowGuide(obj, item);
            }
            else
            {
                // 未找到引导目标
                Debug.LogError("Error with guide focusId " + item.m_ActionData);
                OnEndTrigger();
            }

        }
        else if (item.m_ActionType == 7)
        {
            int id = 0;
            int.TryParse(item.m_ActionData, out id);

            GameObject obj = UIFBSelect.Instance.GetTargetFbObj(id);
            if (obj != null)
            {
                FunctionUtility.ShowGuide(obj, item);
            }
            else
            {
                // 未找到引导目标
                Debug.LogError("Error with guide focusId " + item.m_ActionData);
                OnEndTrigger();
            }
        }
        else if (item.m_ActionType == 8)
        {
            // No target lookup, so this type never takes the missing-target path.
            FunctionUtility.ShowGuideWithImage(null, item);        
        }
        else if (item.m_ActionType == 9)
        {

            // Target comes from the accomplishment UI alone; m_ActionData is used only in the
            // error log.
            GameObject obj = UIAccomplishment.Instance.GetCanGainBtn();
            if (obj != null)
            {
                FunctionUtility.ShowGuide(obj, item);
            }
            else
            {
                // 未找到引导目标
                Debug.LogError("Error with guide focusId " + item.m_ActionData);
                OnEndTrigger();
            }

        }
    }

    /// <summary>
    /// Returns the main chain after step in MainGuideSort. For example, step 8 sits at index 1, so
    /// chain 6 comes back, and step 0 gives the first entry, 2. The last entry, 25, returns null,
    /// meaning no main chain is left. A step that is neither 0 nor in the array leaves targetGID 0,
    /// and chain 0 is looked up.
    /// </summary>
    GuideChainNew GetNextMainGC(int step)
    {
        // Besides ending the sequence, this keeps i + 1 below in range, since the loop can then
        // never match the last index.
        if (step == MainGuideSort[MainGuideSort.Length - 1])
        {
            return null;
        }

        int targetGID = 0;
        if (step == 0)
        {
            targetGID = MainGuideSort[0];
        }
        // No break; the array's values are distinct, so at most one index matches.
        for (int i = 0; i < MainGuideSort.Length; i++)
        {
            if (MainGuideSort[i] == step)
            {
                targetGID = MainGuideSort[i + 1];
            }
        }

        return m_MainGuides.Find(s => { return s.m_ChainId == targetGID; });
    }

    /// <summary>
    /// Closed state lives in PlayerSelf, so it persists independently of this manager's fields.
    /// </summary>
    bool CheckSingleGuideIsDone(int id)
    {
        return PlayerSelf.Instance.ClosedSingleGuides.Contains(id);
    }

    /// <summary>
    /// With an active chain, only its current item can run, and only when both the trigger and the
    /// data match. With none active, chains are chosen in priority order: the guide-19 branch, then
    /// the next main chain's first item, then the chain for the current m_GuideStep. A chosen chain
    /// becomes m_CurGuide, is Reset, and CheckTrigger is re-entered with the same event so its
    /// first item can match; the re-entry takes the active-chain path, so it goes one level deep.
    /// </summary>
    void CheckTrigger(GuideTrigger trigger, string triggerData)
    {
        #region 总控
        // While mGuideStart is false, every event is dropped; nothing is queued for later.
        if (!PlayerSelf.Instance.mGuideStart)
        {
            return;
        }
        #endregion

        if (m_CurGuide != null)
        {
            GuideItemNew item = m_CurGuide.GetCurGuideItem();
            // No current item means the chain is exhausted; it is finished and saved, and this
            // event is not used to start another chain.
            if (item == null)
            {
                FinishGuideChain(ref m_CurGuide);
                Save();
                return;
            }
            // An event of a different kind leaves the active chain waiting for its own trigger.
            if (item.m_StartTrigger != trigger)
            {
                return;
            }
            // Data must match exactly; a matching trigger with other data is ignored.
            if (triggerData.Equals(item.m_TriggerData1))
            {
                RunGuideAction(item);
            }
        }
        else
        {
            #region 汉化单独引导
            // While single guide 19 is still open and fb 10006 is passed, the two events handled
            // here take precedence over main chains; other events fall through to the main logic.
            if (!CheckSingleGuideIsDone(19))//merge引导处理19
            {
                //关键路上战斗3星胜利时重置特殊引导
                if (ToolUtility.CheckFbIsPassed(10006))
                {
                    if (trigger == GuideTrigger.UIActive
                        && triggerData.Equals("Victory3Stars"))
                    {
                        // Inside fb 10006 this is chain 16 and inside 50001 it is chain 18. In any
                        // other fb, targetGID stays 0 and chain 0 is looked up.
                        int targetGID = 0;
                        if (ToolUtility.CheckInTargetFB(10006))
                        {
                            targetGID = 16;

                        }
                        else if (ToolUtility.CheckInTargetFB(50001))
                        {
                            targetGID = 18;
                        }
                        GuideChainNew targetGC = m_OtherGuides.Find(s => { return s.m_ChainId == targetGID; });
                        if (targetGC != null)
                        {
                            // Statistics for these helper chains are reported under 19.
                            m_CurProcessGuideId = 19;
                            m_CurGuide = targetGC;
                            m_CurGuide.Reset();
                            CheckTrigger(trigger, triggerData);
                            return;
                        }
                        else
                        {
                            Debug.LogError("Error:未发现引导数据" + targetGID);
                            return;
                        }
                    }
                    if (trigger == GuideTrigger.UIActive
                        && triggerData.Equals("UILobby"))
                    {
                        int targetGID = 0;
                        GuideChainNew targetGC = null;
                        // Before fb 50001 is passed, other-type chain 17 is played. After it,
                        // single chain 19 itself runs, and finishing it closes 19 and lets
                        // CheckGuideEnd set m_GuideCompleteAll.
                        if (!ToolUtility.CheckFbIsPassed(50001))
                        {
                            targetGID = 17;
                            targetGC = m_OtherGuides.Find(s => { return s.m_ChainId == targetGID; });
                        }
                        else
                        {
                            targetGID = 19;
                            targetGC = m_SingleGuides.Find(s => { return s.m_ChainId == targetGID; });
                        }
                        if (targetGC != null)
                        {
                            m_CurProcessGuideId = 19;
                            m_CurGuide = targetGC;
                            m_CurGuide.Reset();
                            CheckTrigger(trigger, triggerData);
                            return;
                        }
                        else
                        {
                            Debug.LogError("Error:未发现引导数据" + targetGID);
                            return;
                        }
                    }
                }
            }
            #endregion

            // A null result, at the end of MainGuideSort or with no matching chain, returns here,
            // so the step-specific branches below run only while a next main chain exists but its
            // first item does not match this event.
            GuideChainNew chainNew = GetNextMainGC(m_GuideStep);
            if (chainNew == null)
            {
                return;
            }
            GuideItemNew item = chainNew.GetFirstGuideItem();
            // The main chain starts only when its first item matches; it is then made current and
            // run.
            if (item.m_StartTrigger == trigger &&
            item.m_TriggerData1.Equals(triggerData))
            {
                item.m_State = GuideItemState.Ing;
                m_CurGuide = chainNew;
                RunGuideAction(item);
            }
            else
            {
                // A delayed lobby event starts other-type chain 23 whatever the step; if that
                // chain is absent, the step branches below still run.
                if (trigger == GuideTrigger.UIActive &&
                    triggerData.Equals("UILobbyDelayHandle"))
                {
                    #region for ChargeAndCurrency UI Lobby new user
                    {
                        GuideChainNew targetGC = m_OtherGuides.Find(s => { return s.m_ChainId == 23; });
                        if (targetGC != null)
                        {
                            m_CurGuide = targetGC;
                            m_CurGuide.Reset();
                            CheckTrigger(trigger, triggerData);
                            return;
                        }
                    }
                    #endregion
                }
                // Each branch sets m_CurProcessGuideId to the main chain that follows m_GuideStep
                // in MainGuideSort, and plays helper chains from m_OtherGuides depending on the
                // event. Step 27 and any other value have no branch, so the event is ignored.
                if (m_GuideStep < 2)
                {
                    m_CurProcessGuideId = 2;
                    if (trigger == GuideTrigger.UIActive && triggerData.Equals("UILobby"))
                    {
                        // Before main chain 2 has been recorded, entering the lobby plays
                        // other-type chain 1.
                        GuideChainNew targetGC = m_OtherGuides.Find(s => { return s.m_ChainId == 1; });
                        if (targetGC != null)
                        {
                            m_CurGuide = targetGC;
                            m_CurGuide.Reset();
                            CheckTrigger(trigger, triggerData);
                            return;
                        }
                    }
                }
                else if (m_GuideStep == 2)
                {
                    m_CurProcessGuideId = 8;
                    // After step 2, a 3-star victory plays chain 22 if fb 10002 is passed and
                    // chain 3 otherwise. The lobby plays 7 or 30 depending on whether the player
                    // has partner Global.JSId, or 21 if the fb is not passed.
                    bool fb10002Passed = ToolUtility.CheckFbIsPassed(10002);
                    if (trigger == GuideTrigger.UIActive
                        && triggerData.Equals("Victory3Stars"))
                    {
                        int targetGID = 0;
                        if (fb10002Passed)
                        {
                            targetGID = 22;
                        }
                        else
                        {
                            targetGID = 3;
                        }
                        GuideChainNew targetGC = m_OtherGuides.Find(s => { return s.m_ChainId == targetGID; });
                        if (targetGC != null)
                        {
                            m_CurGuide = targetGC;
                            m_CurGuide.Reset();
                            CheckTrigger(trigger, triggerData);
                            return;
                        }
                        else
                        {
                            // With no return here, control falls through to the lobby check, which
                            // cannot match a victory event.
                            Debug.LogError("Error:未发现引导数据" + targetGID);
                        }
                    }
                    if (trigger == GuideTrigger.UIActive
                        && triggerData.Equals("UILobby"))
                    {
                        int targetGID = 0;
                        if (fb10002Passed)
                        {
                            bool hasJS = PlayerSelf.Instance.HasTargetPartner(Global.JSId);
                            if (hasJS)
                            {
                                targetGID = 7;
                            }
                            else
                            {
                                targetGID = 30;
                            }
                        }
                        else
                        {
                            targetGID = 21;
                        }
                        GuideChainNew targetGC = m_OtherGuides.Find(s => { return s.m_ChainId == targetGID; });
                        if (targetGC != null)
                        {
                            m_CurGuide = targetGC;
                            m_CurGuide.Reset();
                            CheckTrigger(trigger, triggerData);
                            return;
                        }
                        else
                        {
                            Debug.LogError("Error:未发现引导数据" + targetGID);
                        }
                    }

                }
                else if (m_GuideStep == 8)
                {
                    m_CurProcessGuideId = 6;
                    // After step 8, the same pattern applies keyed on fb 10003: a victory plays 22
                    // or 3, and the lobby plays 5 or 21.
                    bool fb10003Passed = ToolUtility.CheckFbIsPassed(10003);
                    if (trigger == GuideTrigger.UIActive
                        && triggerData.Equals("Victory3Stars"))
                    {
                        int targetGID = 0;
                        if (fb10003Passed)
                        {
                            targetGID = 22;
                        }
                        else
                        {
                            targetGID = 3;
                        }
                        GuideChainNew targetGC = m_OtherGuides.Find(s => { return s.m_ChainId == targetGID; });
                        if (targetGC != null)
                        {
                            m_CurGuide = targetGC;
                            m_CurGuide.Reset();
                            CheckTrigger(trigger, triggerData);
                            return;
                        }
                        else
                        {
                            Debug.LogError("Error:未发现引导数据" + targetGID);
                        }
                    }
                    if (trigger == GuideTrigger.UIActive
                        && triggerData.Equals("UILobby"))
                    {
                        int targetGID = 0;
                        if (fb10003Passed)
                        {
                            targetGID = 5;
                        }
                        else
                        {
                            targetGID = 21;
                        }
                        GuideChainNew targetGC = m_OtherGuides.Find(s => { return s.m_ChainId == targetGID; });
                        if (targetGC != null)
                        {
                            m_CurGuide = targetGC;
                            m_CurGuide.Reset();
                            CheckTrigger(trigger, triggerData);
                            return;
                        }
                        else
                        {
                            Debug.LogError("Error:未发现引导数据" + targetGID);
                        }
                    }

                }
                else if (m_GuideStep == 6)
                {
                    m_CurProcessGuideId = 27;
                    if (trigger == GuideTrigger.UIActive
                        && triggerData.Equals("UILobby"))
                    {
                        // After step 6, only the lobby event plays a helper, chain 26.
                        int targetGID = 26;
                        GuideChainNew targetGC = m_OtherGuides.Find(s => { return s.m_ChainId == targetGID; });
                        if (targetGC != null)
                        {
                            m_CurGuide = targetGC;
                            m_CurGuide.Reset();
                            CheckTrigger(trigger, triggerData);
                            return;
                        }
                        else
                        {
                            Debug.LogError("Error:未发现引导数据" + targetGID);
                            return;
                        }
                    }
                }
                else if (m_GuideStep == 31)
                {
                    m_CurProcessGuideId = 13;
                    // After step 31, before fb 10004 is passed only the lobby plays chain 21.
                    // After it is passed, a victory plays 9 inside fb 10004 and 11 elsewhere, and
                    // the lobby plays 12 or 10 depending on fb 60001.
                    bool fb10004Passed = ToolUtility.CheckFbIsPassed(10004);

                    if (!fb10004Passed)
                    {
                        if (trigger == GuideTrigger.UIActive
                        && triggerData.Equals("UILobby"))
                        {
                            int targetGID = 21;
                            GuideChainNew targetGC = m_OtherGuides.Find(s => { return s.m_ChainId == targetGID; });
                            if (targetGC != null)
                            {
                                m_CurGuide = targetGC;
                                m_CurGuide.Reset();
                                CheckTrigger(trigger, triggerData);
                                return;
                            }
                            else
                            {
                                Debug.LogError("Error:未发现引导数据" + targetGID);
                            }
                        }
                    }
                    else
                    {
                        if (trigger == GuideTrigger.UIActive
                        && triggerData.Equals("Victory3Stars"))
                        {

                            bool inFb10004 = ToolUtility.CheckInTargetFB(10004);
                            // The initial 9 is always overwritten by one of the two branches
                            // below.
                            int targetGID = 9;
                            if (inFb10004)
                            {
                                targetGID = 9;
                            }
                            else
                            {
                                targetGID = 11;
                            }
                            GuideChainNew targetGC = m_OtherGuides.Find(s => { return s.m_ChainId == targetGID; });
                            if (targetGC != null)
                            {
                                m_CurGuide = targetGC;
                                m_CurGuide.Reset();
                                CheckTrigger(trigger, triggerData);
                                return;
                            }
                            else
                            {
                                Debug.LogError("Error:未发现引导数据" + targetGID);
                                return;
                            }
                        }
                        if (trigger == GuideTrigger.UIActive
                            && triggerData.Equals("UILobby"))
                        {
                            bool fb60001Passed = ToolUtility.CheckFbIsPassed(60001);
                            int targetGID = 0;
                            if (fb60001Passed)
                            {
                                targetGID = 12;
                            }
                            else
                            {
                                targetGID = 10;
                            }
                            GuideChainNew targetGC = m_OtherGuides.Find(s => { return s.m_ChainId == targetGID; });
                            if (targetGC != null)
                            {
                                m_CurGuide = targetGC;
                                m_CurGuide.Reset();
                                CheckTrigger(trigger, triggerData);
                                return;
                            }
                            else
                            {
                                Debug.LogError("Error:未发现引导数据" + targetGID);
                                return;
                            }
                        }
                    }
                }
                else if (m_GuideStep == 13)
                {
                    // After step 13, a victory plays chain 4 and the lobby plays chain 28.
                    m_CurProcessGuideId = 29;
                    if (trigger == GuideTrigger.UIActive
                        && triggerData.Equals("Victory3Stars"))
                    {
                        int targetGID = 4;
                        GuideChainNew targetGC = m_OtherGuides.Find(s => { return s.m_ChainId == targetGID; });
                        if (targetGC != null)
                        {
                            m_CurGuide = targetGC;
                            m_CurGuide.Reset();
                            CheckTrigger(trigger, triggerData);
                            return;
                        }
                        else
                        {
                            Debug.LogError("Error:未发现引导数据" + targetGID);
                            return;
                        }
                    }
                    if (trigger == GuideTrigger.UIActive
                        && triggerData.Equals("UILobby"))
                    {
                        int targetGID = 28;
                        GuideChainNew targetGC = m_OtherGuides.Find(s => { return s.m_ChainId == targetGID; });
                        if (targetGC != null)
                        {
                            m_CurGuide = targetGC;
                            m_CurGuide.Reset();
                            CheckTrigger(trigger, triggerData);
                            return;
                        }
                        else
                        {
                            Debug.LogError("Error:未发现引导数据" + targetGID);
                            return;
                        }
                    }
                }
                else if (m_GuideStep == 29)
                {
                    // After step 29, only the lobby plays a helper, chain 24.
                    m_CurProcessGuideId = 25;
                    if (trigger == GuideTrigger.UIActive
                        && triggerData.Equals("UILobby"))
                    {
                        int targetGID = 24;
                        GuideChainNew targetGC = m_OtherGuides.Find(s => { return s.m_ChainId == targetGID; });
                        if (targetGC != null)
                        {
                            m_CurGuide = targetGC;
                            m_CurGuide.Reset();
                            CheckTrigger(trigger, triggerData);
                            return;
                        }
                        else
                        {
                            Debug.LogError("Error:未发现引导数据" + targetGID);
                            return;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Works on list order in m_MainGuides, not on MainGuideSort. For example, with chain ids [2,
    /// 8, 6] and gcStep 6, i is 2, and since 3 is not below Count, the result is 0. An unknown id
    /// also gives 0, so 0 stands for both "first" and "none".
    /// </summary>
    int GetNextMainGcIndex(int gcStep)
    {
        int index = 0;
        int i = m_MainGuides.FindIndex(s => { return s.m_ChainId == gcStep; });
        if (i < 0)
        {
            index = 0;
        }
        else
        {
            if (i + 1 < m_MainGuides.Count)
            {
                index = i + 1;
            }
        }
        return index;
    }

    /// <summary>
    /// The UI name is the trigger data, compared with strings such as "UILobby" or "Victory3Stars"
    /// in CheckTrigger and in each item's m_TriggerData1.
    /// </summary>
    public void OnUIActive(string uiName)
    {
        CheckTrigger(GuideTrigger.UIActive, uiName);
    }

    public void OnPartnerLoaded(int eid) //hero, partner
    {
        // The partner id becomes its decimal string, so an item's m_TriggerData1 must hold the id
        // in that form to match.
        CheckTrigger(GuideTrigger.PartnerLoaded, eid.ToString());
    }


    /// <summary>
    /// Ends the current item, which must be Ing; the three guards log and return otherwise. A
    /// main-step item in a main chain records its chain as m_GuideStep, and one in a single chain
    /// closes that guide, each saving at once, so progress holds even if the rest of the chain is
    /// never seen. The chain is then advanced; when it is done it is finished and saved.
    /// </summary>
    public void OnEndTrigger()
    {
        if (m_CurGuide == null)
        {
            Debug.LogError("当前无ing引导，数据有错1");
            return;
        }
        if (m_CurGuide.GetCurGuideItem() == null)
        {
            Debug.LogError("当前无ing引导，数据有错2");
            return;
        }
        if (m_CurGuide.GetCurGuideItem().m_State != GuideItemState.Ing)
        {
            Debug.LogError("当前无ing引导，数据有错3");
            return;
        }
        m_CurGuide.GetCurGuideItem().m_State = GuideItemState.End;
        if (m_CurGuide.m_GuideType == 1
            && m_CurGuide.GetCurGuideItem().m_MainStep)
        {
            // The item's m_ChainId equals its chain's id, because Init set both from the same uid.
            m_GuideStep = m_CurGuide.GetCurGuideItem().m_ChainId;
            Save();
        }
        else if (m_CurGuide.m_GuideType == 2
            && m_CurGuide.GetCurGuideItem().m_MainStep)
        {
            RecordSingleGuide(m_CurGuide.m_ChainId);
            Save();
        }
        if (!m_CurGuide.DoNext())
        {
            FinishGuideChain(ref m_CurGuide);
            Save();
        }
        else
        {
            GuideItemNew item = m_CurGuide.GetCurGuideItem();
            // An AutoByLast item starts right away through CheckTrigger with empty data, so it
            // runs only if its m_TriggerData1 equals string.Empty.
            if (item.m_StartTrigger == GuideTrigger.AutoByLast)
            {
                Debug.Log("Auto Check!");
                CheckTrigger(GuideTrigger.AutoByLast, string.Empty);
            }
        }
    }

    /// <summary>
    /// Passing by ref lets the caller's variable be cleared; given m_CurGuide, this leaves no
    /// active chain, so the next event can pick a new one. Main chains record their id as the step
    /// and single chains are closed; other-type chains record nothing.
    /// </summary>
    void FinishGuideChain(ref GuideChainNew gc)
    {
        if (gc == null)
        {
            return;
        }
        UIWindowManager.Instance.HideUIWindow(WindowID.WindowID_GuideNew);
        if (gc.m_GuideType == 1)
        {
            m_GuideStep = gc.m_ChainId;
        }
        else if (gc.m_GuideType == 2)
        {
            RecordSingleGuide(gc.m_ChainId);
        }
        CheckGuideEnd();
        gc = null;
    }

    void RecordSingleGuide(int id)
    {
        // Keeps ClosedSingleGuides free of duplicates when a chain is recorded by both
        // OnEndTrigger and FinishGuideChain.
        if (!PlayerSelf.Instance.ClosedSingleGuides.Contains(id))
        {
            PlayerSelf.Instance.ClosedSingleGuides.Add(id);
        }
    }

    /// <summary>
    /// Called from Init and after each finished chain. It sets main completion, sets complete-all
    /// when guide 19 is closed, and then marks PlayerSelf's guide state Over. AddGift is called on
    /// every check while complete-all is true and m_GuideGiftGet is false. Only the main completion
    /// flag is returned.
    /// </summary>
    bool CheckGuideEnd()
    {
        int maxStep = MainGuideSort.Length;
        if (m_GuideStep == MainGuideSort[maxStep - 1])
        {
            m_GuideComplete = true;
        }

        m_GuideCompleteAll = PlayerSelf.Instance.ClosedSingleGuides.Contains(19);
        if (m_GuideCompleteAll)
        {
            PlayerSelf.Instance.m_GuideState = GuideState.Over;
        }
        if (m_GuideCompleteAll && !PlayerSelf.Instance.m_GuideGiftGet)//merge引导处理19
        {
            GameBrain.Instance.AddGift();
        }
        return m_GuideComplete;
    }


    /// <summary>
    /// Copies the three progress values into PlayerSelf before calling its Save, so anything
    /// PlayerSelf writes includes them.
    /// </summary>
    void Save()
    {
        PlayerSelf.Instance.m_GuideStep = m_GuideStep;
        PlayerSelf.Instance.m_GuideComplete = m_GuideComplete;
        PlayerSelf.Instance.m_GuideCompleteAll = m_GuideCompleteAll;
        PlayerSelf.Instance.Save();
    }

    /// <summary>
    /// Reflects the main chains only; single guide 19 is tracked by m_GuideCompleteAll.
    /// </summary>
    public bool GuideComplete
    {
        get { return m_GuideComplete; }
    }
}
