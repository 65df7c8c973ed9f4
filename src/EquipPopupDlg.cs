/*
 * A popup with one equipment's icon, name, level out of top level and its main attribute, plus a
 * strengthen button. SetItem fills it and hides the popup when given null. The strengthen button
 * hands the equipment to UIRole and closes, while a click on the block behind it just closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipPopupDlg : MonoBehaviour {

    public Image mBlock;
    public Button mStrengthenBtn;

    public Image mIcon;
    public Text mName;
    public Text mLevel;
    public Text mAttrName;
    public Text mAttrValue;

	Equipment mEquip;

    void Awake()
    {
        EventTriggerListener.Get(mBlock.gameObject).onClick = OnCloseClick;
        EventTriggerListener.Get(mStrengthenBtn.gameObject).onClick = OnStrengthenClick;
    }

	public void SetItem(Equipment equip)
	{
		mEquip = equip;
		if (equip == null) {
			gameObject.SetActive(false);
			return;
		}

        mIcon.sprite = BattleResMgr.Instance.GetUISprite(mEquip.Icon);
        mIcon.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        mIcon.SetNativeSize();
		mName.text = mEquip.Name;
		// Shows the level over the top level, e.g. 3/10.
		mLevel.text = string.Format("{0}/{1}", mEquip.Level, mEquip.LevelMax);
		// Each part type shows one stat; for any other type the attribute texts keep what the
		// previous item set.
		switch(equip.SType)
		{
        case EPartType.Toukui :
            {
                mAttrName.text = Global.HPName;
                mAttrValue.text = equip.Hp.ToString();
            }
            break;
        case EPartType.Wuqi :
            {
                mAttrName.text = Global.AttackName;
                mAttrValue.text = equip.Attack.ToString();
            }
            break;
        case EPartType.Kaijia :
            {
                mAttrName.text = Global.DefenseName;
                mAttrValue.text = equip.Defense.ToString();
            }
            break;
        case EPartType.Jiezhi :
            {
                mAttrName.text = Global.CritName;
                // Crit is a fraction shown as a percent with two decimals, e.g. 0.125 becomes
                // 12.50%.
                mAttrValue.text = string.Format("{0:0.00}%", equip.Crit * 100);
            }
            break;
		}
		mStrengthenBtn.gameObject.SetActive(true);
	}

	void OnStrengthenClick(GameObject go)
	{
		UIRole.Instance.CheckToEquipStrengthen(mEquip);
        gameObject.SetActive(false);
	}

	void OnCloseClick(GameObject go)
	{
		gameObject.SetActive(false);
	}
}
