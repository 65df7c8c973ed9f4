/*
 * Drives the bottom bar of function entries. Init first runs UpdateDisplay, which activates only
 * the entries whose FunctionType FunctionManager reports open and packs them into the anchored
 * positions of the locations placeholders. It then refreshes the tips, which only look at entries
 * left active. The ordinary tips come from per-type UILobby checks, while the Accomplishment tip
 * is set only by UpdateAchievementTip, so each can be refreshed on its own. Most clicks play a
 * click sound and then open the matching UI through FunctionUtility.
 */
using UnityEngine;
using UnityEngine.UI;

public class FunctionBottom : MonoBehaviour
{
    public GameObject[] locations;
    public GameObject[] enters;

    public Button mRoleBtn;
    public Button mStrengthBtn;
    public Button mSkillBtn;
    public Button mJinJieBtn;
    public Button mChoujiangBtn;
    public Button mBagBtn;
    public Button mJiuGuanBtn;
    public Button mAccomplishmentBtn;

    /// <summary>
    /// Each handler is assigned with =, so it replaces any earlier onClick handler on that button's
    /// listener instead of adding to it.
    /// </summary>
    void Start()
    {
        EventTriggerListener.Get(mRoleBtn.gameObject).onClick = OnRoleClick;
        EventTriggerListener.Get(mStrengthBtn.gameObject).onClick = OnStrengthenClick;
        EventTriggerListener.Get(mSkillBtn.gameObject).onClick = OnSkillClick;
        EventTriggerListener.Get(mJinJieBtn.gameObject).onClick = OnJinJieClick;
        EventTriggerListener.Get(mChoujiangBtn.gameObject).onClick = OnChouJiangClick;
        EventTriggerListener.Get(mBagBtn.gameObject).onClick = OnBagClick;
        EventTriggerListener.Get(mJiuGuanBtn.gameObject).onClick = OnJiuGuanClick;
        EventTriggerListener.Get(mAccomplishmentBtn.gameObject).onClick = OnAccomplishClick;
    }

    void Update()
    {

    }

    public void Init()
    {
        UpdateDisplay();

        UpdateTip();
        UpdateAchievementTip();
    }

    void UpdateDisplay()
    {
        // pos counts placed entries and indexes locations. An entry without a FuncEnter is neither
        // shown, hidden nor moved, and uses no slot. Example: with entries 0 and 2 open and 1
        // closed, entry 0 goes to locations[0] and entry 2 to locations[1].
        int pos = 0;
        foreach (GameObject go in enters)
        {
            // Returns once every location is used, leaving all remaining entries in their current
            // active state and position, even ones whose function is closed.
            if (pos >= locations.Length || pos >= enters.Length)
            {
                Debug.LogError("index out of range");
                return;
            }
            FuncEnter fe = go.GetComponent<FuncEnter>();
            if (fe != null)
            {
                bool visible = FunctionManager.Instance.CheckFunctionOpen(fe.mFunctionType);
                if (visible)
                {
                    go.SetActive(true);
                    // Only anchoredPosition is copied, and it is relative to each object's own
                    // anchors and parent, so a location and an entry line up only when they share
                    // those.
                    Vector2 posLoc = locations[pos].GetComponent<RectTransform>().anchoredPosition;
                    go.GetComponent<RectTransform>().anchoredPosition = posLoc;
                    pos++;
                }
                else
                {
                    go.SetActive(false);
                }
            }
        }
        return;
    }

    public void UpdateTip()
    {
        foreach (GameObject go in enters)
        {
            // Hidden entries are skipped, so this depends on UpdateDisplay having run first; every
            // active entry is expected to carry a FuncEnter.
            if (go.activeSelf)
            {
                FuncEnter fe = go.GetComponent<FuncEnter>();
                // Types with no case below keep false, so their tips are hidden. Accomplishment is
                // excluded from SetTip so that this pass does not clear the tip
                // UpdateAchievementTip set.
                bool visible = false;
                switch (fe.mFunctionType)
                {
                    case FunctionType.Role:
                        visible = UILobby.Instance.CheckRoleNeedEventTip();
                        break;
                    case FunctionType.EquipStrength:
                        visible = UILobby.Instance.CheckStrengthNeedEventTip();
                        break;
                    case FunctionType.Skill:
                        visible = UILobby.Instance.CheckSkillNeedEventTip();
                        break;
                    case FunctionType.EquipJinjie:
                        visible = UILobby.Instance.CheckJinjieNeedEventTip();
                        break;
                }

                if (fe.mFunctionType != FunctionType.Accomplishment)
                {
                    fe.SetTip(visible);
                }
            }
        }
    }

    public void UpdateAchievementTip()
    {
        // Queried once before the loop because the same value applies to every active
        // Accomplishment entry.
        bool visible = UILobby.Instance.CheckAchievementEventTip();
        foreach (GameObject go in enters)
        {
            if (go.activeSelf)
            {
                FuncEnter fe = go.GetComponent<FuncEnter>();
                if (fe.mFunctionType == FunctionType.Accomplishment)
                {
                    fe.SetTip(visible);
                }
            }
        }
    }

    void OnAccomplishClick(GameObject obj)
    {
        // Unlike the other handlers, this one plays no click sound, and it shows the special gift
        // after opening.
        FunctionUtility.OpenUIAccomplishment();
        NewActivityAbout.ShowSpecialGift();
    }

    void OnRoleClick(GameObject go)
    {
        AudioManager.Instance.PlayEffectAudio("click");
        FunctionUtility.OpenUIRole(FunctionType.Role, null);
    }

    void OnStrengthenClick(GameObject go)
    {
        AudioManager.Instance.PlayEffectAudio("click");
        FunctionUtility.OpenUIStrengthen();
    }

    void OnSkillClick(GameObject go)
    {
        AudioManager.Instance.PlayEffectAudio("click");
        FunctionUtility.OpenUISkill();
    }

    void OnJinJieClick(GameObject go)
    {
        AudioManager.Instance.PlayEffectAudio("click");
        FunctionUtility.OpenUIJinJie();
    }

    void OnChouJiangClick(GameObject go)
    {
    }

    void OnBagClick(GameObject go)
    {
        AudioManager.Instance.PlayEffectAudio("click");
        FunctionUtility.OpenUIBag();
    }

    void OnJiuGuanClick(GameObject go)
    {
        AudioManager.Instance.PlayEffectAudio("click");
        FunctionUtility.OpenUIJiuGuan();
    }
}
