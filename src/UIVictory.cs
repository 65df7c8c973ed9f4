/*
 * Victory screen. UIVictory3Stars.Display starts a coroutine that reveals the results in 0.25 s
 * steps: the stars (normal stages only), best records, each hero's exp bar, the exp, gold and
 * diamond awards, then the dropped items. Its buttons change scene to the next stage, a replay or
 * the lobby. HeroDisplay animates one hero's exp gain. SetItem stores the starting level and exp
 * and the total gain. StartAni lets Update grow the gained amount linearly, and UpdateDisplay
 * turns each amount into a level and a bar fill, playing the level-up effect once for each new
 * level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HeroDisplay : MonoBehaviour
{
    /// <summary>
    /// Fixed length of the fill in seconds, whatever the gain, so a larger gain fills faster.
    /// </summary>
    private const float AniTotalTime = 2;

    public Image m_HeroIcon;
    public Text m_HeroLv;
    public Text m_ExpAdd;
    public ProgressSample m_ExpProgress;

    public GameObject levelEff;
    private float m_ExpAddPerSec;
    private float m_ExpAddTotal;
    private float m_CurExpAdd;

    private float m_ExpBegin;
    private int m_LvBegin;

    private float m_Ellapsed;
    private int m_MaxLv;

    private bool m_Start;
    /// <summary>
    /// Highest level whose effect has already played, so a level's effect is not restarted on every
    /// frame.
    /// </summary>
    private int m_LastUpgradeLv;

    void Start()
    {
        if (levelEff != null)
        {
            levelEff.SetActive(false);
        }
    }

    public void SetItem(int eid, int beginLv, int beginExp, int expAdd)
    {
        m_ExpAddTotal = expAdd;
        m_CurExpAdd = 0;
		// For example, a gain of 300 fills at 150 per second.
		m_ExpAddPerSec = m_ExpAddTotal / AniTotalTime;
        m_ExpBegin = beginExp;
        m_LvBegin = beginLv;

        DataHero hero = DataCache.GetHeroById(eid);
        // maxLevel caps the level loop in UpdateDisplay.
        m_MaxLv = hero.maxLevel;
        m_HeroIcon.sprite = BattleResMgr.Instance.GetUISprite(hero.choseIcon1);

        m_Start = false;
        m_Ellapsed = 0;
        m_LastUpgradeLv = 0;
        
        UpdateDisplay(m_CurExpAdd);
    }

    public void StartAni()
    {
        m_Start = true;
    }

    public void UpdateDisplay(float expAdd)
    {
        // While exp is still to come, amounts of 0.01 or less skip the redraw, so the opening call
        // in SetItem leaves the labels to the fill; a battle with no exp draws the row at once.
        if (expAdd <= 0.01f && m_ExpAddTotal > 0)
        {
            return;
        }
        // The loop spends the need for each level in turn. For example, start at level 3 with 80
        // exp and a gain of 250, with needs of 100 at level 3 and 200 at level 4: 330 becomes 230
        // at level 4, then 30 at level 5, and the bar shows 30 of level 5's need. At max level the
        // leftover is dropped and the bar shows full.
        float curValue = m_ExpBegin + expAdd;
        float heroExpNeed = GameCalculate.Instance.GetHeroExpNeed(m_LvBegin);
        int heroLv = m_LvBegin;
        while (curValue - heroExpNeed >= 0)
        {
            if (heroLv < m_MaxLv)
            {
                heroLv++;
                curValue = curValue - heroExpNeed;
                heroExpNeed = GameCalculate.Instance.GetHeroExpNeed(heroLv);
            }
            else
            {
                curValue = 0;
                heroExpNeed = 0;
                break;
            }
        }
        // The label shows the exp gained so far, truncated to a whole number.
        m_ExpAdd.text = ((int)expAdd).ToString();
        m_HeroLv.text = heroLv.ToString();
        if (heroExpNeed > 0)
        {
            m_ExpProgress.SetRange(0, heroExpNeed);
            m_ExpProgress.SetValue(curValue);
        }
        else
        {
            m_ExpProgress.SetRange(0, 1);
            m_ExpProgress.SetFull();
        }
        // Fires only when the level passes the starting level and exceeds the last level that
        // already played the effect.
        if(heroLv > m_LvBegin && m_LastUpgradeLv < heroLv)
        {
            m_LastUpgradeLv = heroLv;
            levelEff.gameObject.SetActive(true);
            levelEff.GetComponent<Animator>().Play("fx_LevelUp");
        }
    }

    /// <summary>
    /// The gain is clamped to the total on the last step, so the final display shows the exact
    /// gain, and updates stop. A total of 0 stops on the first frame.
    /// </summary>
    private void Update()
    {
        if (m_Start)
        {
            m_Ellapsed += Time.deltaTime;
            m_CurExpAdd = m_ExpAddPerSec * m_Ellapsed;
            if(m_CurExpAdd >= m_ExpAddTotal)
            {
                m_CurExpAdd = m_ExpAddTotal;
                m_Start = false;
            }
            UpdateDisplay(m_CurExpAdd);
        }
    }
}

public class UIVictory3Stars : MonoBehaviour {

    public GameObject[] m_Stars;

    public Text[] m_StarConditions;
    
    public GameObject mHistory;

    public Text m_CombeHistory;

    public Text m_TimeHistory;

    public HeroDisplay[] m_HeroDisplays;

    public GameObject m_AwardExp;

    public Text m_AwardExpText;

    public GameObject m_AwardExpVip;

    public GameObject m_AwardGold;

    public Text m_AwardGoldText;

    public GameObject m_AwardGoldVip;

    public GameObject m_AwardDiamond;

    public Text m_AwardDiamondText;

    public GameObject m_AwardDiamondFirst;

    public GoodsGrid[] m_Grids;

    public GameObject m_GoodsVipTip;

    public Button m_CloseBtn;

    public Button m_ExitBtn;

    public Button m_AgainBtn;

    public Button m_NextBtn;

    void Awake()
    {
		EventTriggerListener.Get (m_CloseBtn.gameObject).onClick = OnCloseClick;
        EventTriggerListener.Get(m_ExitBtn.gameObject).onClick = OnExitClick;
        EventTriggerListener.Get(m_AgainBtn.gameObject).onClick = OnAgainClick;
        EventTriggerListener.Get(m_NextBtn.gameObject).onClick = OnNextClick;
    }

    /// <summary>
    /// The next stage comes from the stage table's nextId; 0 leads to the lobby. A non-normal stage
    /// type needs remaining daily attempts, else a tip is shown and nothing loads. A locked next
    /// stage also returns to the lobby.
    /// </summary>
    private void OnNextClick(GameObject go)
    {
        BattleMode battleMode = ToolUtility.GetBattleMode();
        if (battleMode == null)
        {
            return;
        }
        int targetId = 0;
        DataFuben fubenData = DataCache.GetFubenById(battleMode.mSceneId);
        if (fubenData != null)
        {
            targetId = fubenData.nextId;
        }
        if (targetId == 0)
        {
            ToolUtility.ChangeScene(-1, Global.LobbyScene, "Loading");
        }
        else
        {
            if(fubenData.fbType != (int)FBType.Normal)
            {
                int count = PlayerSelf.Instance.fbManager.GetCountByType((FBType)fubenData.fbType);
                if (count <= 0)
                {
                    SystemTip.Instance.Display("今天次数已用完", 2);
                    return;
                }
            }

            FubenManagerNew.FBState state = PlayerSelf.Instance.fbManager.GetTargetState(targetId);
            if(state == FubenManagerNew.FBState.Lock)
            {
                ToolUtility.ChangeScene(-1, Global.LobbyScene, "Loading");
            }
            else
            {
                ToolUtility.ChangeScene(targetId, Global.FightScene, "Loading");
            }
            
        }
    }
    
    /// <summary>
    /// Replays the scene id of the current game mode, with the same daily-attempt check for
    /// non-normal stage types.
    /// </summary>
    private void OnAgainClick(GameObject go)
    {
        GameScene scene = GameSystem.Instance.mClient.mCurrentGameMode.mGameScene;
        if (scene != null)
        {
            DataFuben curFubenData = DataCache.GetFubenById(scene.mSceneId);

            if (curFubenData.fbType != (int)FBType.Normal)
            {
                int count = PlayerSelf.Instance.fbManager.GetCountByType((FBType)curFubenData.fbType);
                if (count <= 0)
                {
                    SystemTip.Instance.Display("今天次数已用完", 2);
                    return;
                }
            }
            ToolUtility.ChangeScene(scene.mSceneId, Global.FightScene, "Loading");
        }
    }

    /// <summary>
    /// Scene id -1 goes with the lobby scene, as in the other lobby exits.
    /// </summary>
    private void OnExitClick(GameObject go)
    {
        ToolUtility.ChangeScene(-1, Global.LobbyScene, "Loading");
    }

	private void OnCloseClick(GameObject go)
    {
    }

    /// <summary>
    /// The guide is told first; the coroutine then needs this object to be active, as Unity does
    /// not start coroutines on inactive objects.
    /// </summary>
    public void Display()
    {
        GuideManagerNew.Instance.OnUIActive(this.name);
        StartCoroutine(DelayDisplay());
	}

    IEnumerator DelayDisplay()
    {
        float intervalTime = 0.25f;

        BattleMode bm = ToolUtility.GetBattleMode();
        BattleStatistic statistic = bm.mStatistic;
        DataFuben fb = DataCache.GetFubenById(bm.mSceneId);

		if (fb == null)
			yield break;
        BattleScene scene = ToolUtility.GetBattleScene();
        int nextId = 0;
        if (bm != null)
        {
            nextId = PlayerSelf.Instance.fbManager.GetNextValidId(bm.mSceneId);
        }

        // && binds before ||, so Next is hidden for a ShiWan scene or when no valid next stage
        // exists.
        if(scene != null && scene.ShiWan || nextId <= 0)
        {
            m_NextBtn.gameObject.SetActive(false);
        }
        // Stars are shown only for normal stages, one at a time. Star 1 is always lit on victory,
        // and stars 2 and 3 use this battle's figures. For example, a BattleTime of 50 against
        // star2 60 lights star 2.
        bool isActFb = (fb.fbType != (int)FBType.Normal);
        if (isActFb == false)
        {
            m_Stars[0].transform.parent.gameObject.SetActive(true);
            m_Stars[0].SetActive(true);
            bool starGot = statistic.BattleTime <= fb.star2;
            yield return new WaitForSeconds(intervalTime);
            m_Stars[1].transform.parent.gameObject.SetActive(true);
            m_Stars[1].SetActive(starGot);
            m_StarConditions[1].text = string.Format("通关时间不超过{0}秒", fb.star2);
            m_StarConditions[1].color = starGot ? Color.green : Color.red;

            starGot = statistic.DeadCount <= fb.star3;
            yield return new WaitForSeconds(intervalTime);
            m_Stars[2].transform.parent.gameObject.SetActive(true);
            m_Stars[2].SetActive(starGot);
            m_StarConditions[2].text = fb.star3 == 0 ? "无英雄死亡" : string.Format("死亡不得超过{0}次", fb.star3);
            m_StarConditions[2].color = starGot ? Color.green : Color.red;
        }
        yield return new WaitForSeconds(intervalTime);

        mHistory.SetActive(true);
        int time = 0, combe = 0;
        // Best time and best combo come from the stored record, and show 0 when there is none.
        var fubenRecord = PlayerSelf.Instance.fbManager.GetFubenItem(bm.mSceneId);
        if (fubenRecord != null)
        {
            time = (int)fubenRecord.timeMin;
            combe = fubenRecord.combeMax;
        }
        m_TimeHistory.text = string.Format("最短用时:{0}秒", time);
        m_CombeHistory.text = string.Format("最大连击:{0}", combe);

        yield return new WaitForSeconds(intervalTime);
        m_HeroDisplays[0].transform.parent.gameObject.SetActive(true);
		// Each shown hero gets the same total exp gain; heroes beyond the slots are not shown, and
		// unused slots are hidden.
		var heros = bm.mStatistic.GetHeros();
        for (int i = 0; i < m_HeroDisplays.Length; ++i)
        {
            if (i < heros.Count)
            {
                m_HeroDisplays[i].gameObject.SetActive(true);
                var hbe = heros[i];
                m_HeroDisplays[i].SetItem(hbe.m_Eid, hbe.m_Lv, hbe.m_Exp, bm.mStatistic.GetExpGain());
                m_HeroDisplays[i].StartAni();
            }
            else
            {
                m_HeroDisplays[i].gameObject.SetActive(false);
            }
        }

        m_AwardExp.transform.parent.gameObject.SetActive(true);
        yield return new WaitForSeconds(intervalTime);
        m_AwardExp.SetActive(true);
        // VIP markers on the exp and gold awards, and the goods tip, follow the same flag.
        bool isVip = PlayerSelf.Instance.Vip.IsVip;
        m_AwardExpText.text = bm.mStatistic.GetExpGain().ToString();
        m_AwardExpVip.SetActive(isVip);

        yield return new WaitForSeconds(intervalTime);
        m_AwardGold.SetActive(true);
        m_AwardGoldText.text = bm.mStatistic.GetGoldGain().ToString();
        m_AwardGoldVip.SetActive(isVip);

        yield return new WaitForSeconds(intervalTime);
        m_AwardDiamond.SetActive(true);
        m_AwardDiamondText.text = bm.mStatistic.GetDiamondGain().ToString();
        // The first-pass marker follows the battle statistic's IsFirstPassed.
        m_AwardDiamondFirst.SetActive(bm.mStatistic.IsFirstPassed);

        yield return new WaitForSeconds(intervalTime);
        m_GoodsVipTip.SetActive(isVip);
        List<Item> items = bm.mStatistic.GetItemsGain();
        m_Grids[0].transform.parent.gameObject.SetActive(true);
        // Each item appears after half a step, and after another half step its child Animation
        // plays once. Items beyond the slot count are not shown.
        for (int i = 0; i < m_Grids.Length; ++i)
        {
            if (i < items.Count)
            {
                yield return new WaitForSeconds(intervalTime/2f);
                m_Grids[i].gameObject.SetActive(true);
                m_Grids[i].SetItem(items[i], i, this.gameObject);

                yield return new WaitForSeconds(intervalTime / 2f);
                Animation anim = m_Grids[i].GetComponentInChildren<Animation>();
                anim.clip.wrapMode = WrapMode.Once;
                anim.Play();
            }
            else
            {
                m_Grids[i].gameObject.SetActive(false);
            }
        }

    }
}
