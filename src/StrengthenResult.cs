/*
 * Shows the before-and-after panel for an equipment enhancement: level over max level for the old
 * and new item, plus the one stat tied to the part type. It hides itself on confirm, or at once if
 * either item is null.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 强化成功
/// </summary>
public class StrengthenResult : MonoBehaviour {

	public Button mConfirm;
	public Text mLevel1;
	public Text mLevel2;
	public Text mAttrName;
	public Text mAttrValue1;
	public Text mAttrValue2;

	void Awake(){
		EventTriggerListener.Get(mConfirm.gameObject).onClick = OnConfirmClick;
	}

	public void Display(Equipment oldEquip, Equipment newEquip){
		if(oldEquip == null || newEquip == null){
			this.gameObject.SetActive(false);
			return ;
		}
		mLevel1.text = oldEquip.Level + "/" + oldEquip.LevelMax;
		mLevel2.text = newEquip.Level + "/" + newEquip.LevelMax;
		// Part types other than these four leave the stat texts from the previous display
		// unchanged.
		switch(oldEquip.SType){
		case EPartType.Toukui:
			mAttrName.text = Global.HPName;
			mAttrValue1.text = oldEquip.Hp.ToString();
			mAttrValue2.text = newEquip.Hp.ToString();
			break;
		case EPartType.Wuqi:
			mAttrName.text = Global.AttackName;
			mAttrValue1.text = oldEquip.Attack.ToString();
			mAttrValue2.text = newEquip.Attack.ToString();
			break;
		case EPartType.Kaijia:
			mAttrName.text = Global.DefenseName;
			mAttrValue1.text = oldEquip.Defense.ToString();
			mAttrValue2.text = newEquip.Defense.ToString();
			break;
		case EPartType.Jiezhi:
			mAttrName.text = Global.CritName;
			// Crit is stored as a fraction and shown multiplied by 100 with a percent sign.
			mAttrValue1.text = (oldEquip.Crit*100f).ToString() + "%";
			mAttrValue2.text = (newEquip.Crit*100f).ToString() + "%";
			break;
		}
	}

	private void OnConfirmClick(GameObject go)
	{
		this.gameObject.SetActive (false);
	}
}
