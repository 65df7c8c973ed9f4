/*
 * A clickable skill cell that shows a SkillChain's icon and, optionally, its name and level. A
 * click is forwarded to the owning RoleAttrAndSkill only when both the owner and a skill are set.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillGrid : MonoBehaviour
{
    public Image mTouch;
    public Image mIcon;
    public Text mName;
    public Text mLevel;

    private RoleAttrAndSkill mBelongTo;

    private SkillChain mSkillChain;

    void Awake()
    {
        EventTriggerListener.Get(mTouch.gameObject).onClick = OnSkillGridClick;
    }

    public void Init(RoleAttrAndSkill owner)
    {
        mBelongTo = owner;
    }

    public void SetSkill(SkillChain sc, bool showInfo = true)
    {
        mSkillChain = sc;
        // showInfo false keeps the icon but hides the name and level labels.
        Display(showInfo);
    }

    private void Display(bool showInfo)
    {
        if (mSkillChain != null)
        {
            mIcon.sprite = BattleResMgr.Instance.GetUISprite(mSkillChain.mIcon);
    
            // Alpha is restored to 1 because the empty state below sets it to 0 to hide the icon.
            mIcon.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            // 设置名字和等级
            if (showInfo == false)
            {
                mName.enabled = false;
                mLevel.enabled = false;
            }
            else
            {
                // 设置名字
                mName.text = mSkillChain.mName;
                mName.enabled = true;
                mLevel.enabled = true;
                // Rich-text markup colours only the level number.
                mLevel.text = string.Format("LV:<color=#720000ff>{0}</color>", mSkillChain.mLevel);
            }
        }
        else
        {
            mIcon.sprite = null;
            mIcon.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            mName.enabled = false;
            mLevel.enabled = false;
        }
    }

    private void OnSkillGridClick(GameObject go)
    {
        if (mBelongTo != null && mSkillChain != null)
        {
            mBelongTo.OnSkillGridClick(mSkillChain);
        }
    }

    void Update()
    {

    }
}
