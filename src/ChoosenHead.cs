/*
 * One partner head in the battle switch bar: it shows an alive or dead icon, an hp bar and a focus
 * mark. A click sends ChoseHero with this head's id to the parent given in Init, so Init must run
 * before ShowChoosenHead or any click. After each partner change, StartCd blocks clicks for three
 * seconds while Update drains the cooldown fill.
 */
using UnityEngine;

public class ChoosenHead : MonoBehaviour
{
    /// <summary>
    /// Seconds a head stays unclickable after a switch; also the divisor of the cooldown fill.
    /// </summary>
    const  float CDTime = 3;

    public UnityEngine.UI.Image     m_HeadIcon;
    public GameObject               m_DeadFlag;
    public GameObject               m_ChoosenFlag;
    public UnityEngine.UI.Image     m_HpBg;
    public ProgressSample           m_HpProgress;
    public UnityEngine.UI.Button    m_ClickBtn;
    
    public UnityEngine.UI.Image    m_CdFrame;

    bool            m_IsAlive;
    GameObject      m_Parent;

    /// <summary>
    /// True when a click may request a switch.
    /// </summary>
    bool            m_IsOk;
    /// <summary>
    /// Seconds of switch cooldown left; 0 when idle.
    /// </summary>
    float           m_Ellapsed;

    public int    m_Eid { get; private set; }

    void    Awake()
    {
        EventTriggerListener.Get(m_ClickBtn.gameObject).onClick = OnClick;
    }
    
    public void Init(int id, GameObject parent)
    {
        m_Parent = parent;
        m_Eid    = id;
    }

    //------------------------------------------------------------------------
    public void     ShowChoosenHead()
    {
        // An id of zero or less marks an empty slot, so the head is hidden.
        if (m_Eid <= 0)
        {
            base.gameObject.SetActive(false);
            return;
        }
        else
        {
            base.gameObject.SetActive(true);
        }

        Partner p = RoleUtility.GetTargetPartner(m_Eid);

        m_IsAlive = false;
        if (p != null && !p.IsDead)
        {
            m_IsAlive = true;             
        }        

        DataHero data = DataCache.GetHeroById(m_Eid);

        // choseIcon1 is for a living partner; choseIcon2 is for a dead partner or one that is not
        // found.
        string icon = m_IsAlive ? data.choseIcon1 : data.choseIcon2;
        m_HeadIcon.sprite = BattleResMgr.Instance.GetUISprite(icon);
        m_DeadFlag.SetActive(!m_IsAlive);
        m_CdFrame.fillAmount    = 0;

        SetHp(p);

        // Shown heads can be clicked at once, unless a switch's cooldown is still running.
        m_IsOk = m_Ellapsed <= 0;
    }
    //------------------------------------------------------------------------
    public void SetFocus(bool isFocus)
    {
        m_ChoosenFlag.SetActive(isFocus);
    }

    public void SetHp(int eid)
    {
        Partner p = RoleUtility.GetTargetPartner(eid);

        SetHp(p);
    }

    /// <summary>
    /// A partner not found (null) leaves the bar as it is; the hp bar is hidden for dead partners.
    /// </summary>
    public void SetHp(Partner p)
    {
        if (p == null)
        {
            return;
        }
        m_HpProgress.SetRange(0, p.mRoleBattleAttr.HpMax);
        m_HpProgress.SetValue(p.mRoleBattleAttr.Hp);

        m_HpBg.gameObject.SetActive(!p.IsDead);
        m_HpProgress.gameObject.SetActive(!p.IsDead);
    }

    public void StartCd()
    {
        m_Ellapsed = CDTime;
        m_IsOk = false;
    }

    void    Update()
    {
        if(m_Ellapsed > 0)
        {
            m_Ellapsed -= Time.deltaTime;
            if(m_Ellapsed <= 0)
            {
                m_Ellapsed = 0;
                m_IsOk = true;
            }

            // For example, 1.5 s left of 3 gives a fill of 0.5; the fill reaches 0 once the
            // cooldown ends.
            m_CdFrame.fillAmount = m_Ellapsed / CDTime;
        }
    }

    //------------------------------------------------------------------------
    void OnClick(GameObject go)
    {
        // Clicks do nothing for a dead or missing partner, during cooldown, or on the head already
        // in focus.
        if(!m_IsAlive)
        {
            return;
        }

        if(!m_IsOk)
        {
            return;
        }

        if (m_ChoosenFlag.activeSelf)
        {
            return;
        }

        m_Parent.SendMessage("ChoseHero", m_Eid);
    }
}
