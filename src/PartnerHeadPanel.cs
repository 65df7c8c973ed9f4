/*
 * Fills the battle head panel from a Partner and from values that battle code pushes in. The hp
 * and energy bars need their range set before their values. The hp text reuses the maximum stored
 * by SetHpRange.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗中当前操控英雄的头像、等级、血条、能量条和buff
/// </summary>
public class PartnerHeadPanel : MonoBehaviour
{
    public Image mHeadIcon;
    public Text mName;
    public Text mLevel;
    public ProgressWithGradient mHpProgress;
    public Text mHpText;
    public ProgressWithGradient mEnergyProgress;
    public BuffDisplay mBuffDisplay;
    public GameObject mVipTip;

    int mHpMax;

    public void SetBaseInfo(Partner p)
    {
        DataHero data = DataCache.GetHeroById(p.EId);
        if (data != null)
        {
            // Without a hero table row the icon keeps its previous sprite, while the name and
            // level still update.
            mHeadIcon.sprite = BattleResMgr.Instance.GetUISprite(data.iconSmall);
        }
        mName.text = p.mRoleBase.Name;
        mLevel.text = p.mRoleBase.Level.ToString();
    }

    //范围按 (max, min) 传入
    public void SetHpRange(int max, int min)
    {
        // Kept for the text in SetHpValue, so this must be called before hp values are shown.
        mHpMax = max;
        // Passed on to the progress bar in (min, max) order.
        mHpProgress.SetRange(min, max);
    }

    public void SetHpValue(int value)
    {
        mHpProgress.SetValue(value);
        mHpText.text = string.Format("{0}/{1}", value, mHpMax);
    }

    public void SetEnergyRange(int max, int min)
    {
        mEnergyProgress.SetRange(min, max);
    }

    public void SetEnergy(int value)
    {
        mEnergyProgress.SetValue(value);
    }

    public void DisplayBuff(Role target)
    {
        mBuffDisplay.Display(target);
    }

    public void ShowVipTip(bool isVip)
    {
        mVipTip.SetActive(isVip);
    }
}
