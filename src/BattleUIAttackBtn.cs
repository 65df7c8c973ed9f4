/*
 * Attack-button variant of the skill button that tells the controlled partner's MainRoleSkillInput
 * every frame whether its key is held. The press, release, exit and click handlers set flags that
 * Update combines. Unlike the base Init, it never hides itself for a missing, invalid or locked
 * chain.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleUIAttackBtn : BattleUISkillBtn
{
    private bool mIsPress = false;
    private bool isClick = false;

    /// <summary>
    /// Clears the cooldown fill and shows the touch area. The icon is set only when the chain is
    /// valid and has a next skill.
    /// </summary>
    public override void Init(SkillChain sc)
    {
        mSkillChain = sc;

        mCdFrame.fillAmount = 0;
        mTouch.gameObject.SetActive(true);
        if (mSkillChain != null && mSkillChain.IsValid)
        {
            mSkillChain.mSkillChainInputKey = mIndex;

            Skill s = mSkillChain.GetNextSkill();
            if (s != null)
            {
                mIcon.sprite = BattleResMgr.Instance.GetUISprite(s.Icon);
            }
        }
    }

    void AddAllListeners()
    {
        EventTriggerListener.Get(mTouch.gameObject).onDown = this.OnPressed;
        EventTriggerListener.Get(mTouch.gameObject).onUp = this.OnUp;
        // Leaving the button counts as a release, so dragging off it ends the held state.
        EventTriggerListener.Get(mTouch.gameObject).onExit = this.OnUp;
        EventTriggerListener.Get(mTouch.gameObject).onClick = this.OnClick;
    }

    void RemoveAllListeners()
    {
    }

    void OnEnable()
    {
        AddAllListeners();
    }

    void OnDisable()
    {
        RemoveAllListeners();
    }

    void OnPressed(GameObject go)
    {
        mIsPress = true;
        mPressEllaps = 0f;
        if (mBtnClickAni != null)
        {
            mBtnClickAni.Play();
        }
    }

    void OnUp(GameObject go)
    {
        mIsPress = false;
    }

    void OnClick(GameObject go)
    {
        isClick = true;

        if (mBtnClickAni != null)
        {
            mBtnClickAni.Play();
        }
    }

    void Update()
    {
        if (mSkillChain != null)
        {
            Partner curPartner = RoleUtility.GetCurControlPartner();
            if (curPartner != null && curPartner.mSkillInput != null)
            {
                MainRoleSkillInput skillInput = curPartner.mSkillInput as MainRoleSkillInput;
                if (skillInput != null)
                {
                    // The key reads as down while pressed, for one Update after a click, and for
                    // 0.1 s after each press, because OnPressed zeroes mPressEllaps. For example,
                    // a tap released after 0.03 s still reports down until the elapsed time passes
                    // 0.1.
                    bool isDown = (mPressEllaps <= 0.1f) || mIsPress || isClick;
                    skillInput.SetAttackKeyDown(mIndex, isDown, mDir);
                }
            }
            else
            {
                Debug.Log("Control role is null");
            }
            mPressEllaps += Time.deltaTime;
        }
        isClick = false;
    }
}
