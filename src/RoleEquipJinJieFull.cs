/*
 * Fills a read-only card for one equipment piece: its icon, its name, its level over its cap, and
 * the single stat that matches its slot type. The advance panel shows this card once a piece
 * reaches purple quality. A null argument leaves every field unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoleEquipJinJieFull : MonoBehaviour {
    public Image mEquipIcon;
    public Text mEquipName;
    public Text mEquipLevel;
    public Text mEquipAttrName;
    public Text mEquipAttrValue;

    public void SetCurEquip(Equipment equip)
    {
        if (equip != null)
        {
            mEquipIcon.sprite = BattleResMgr.Instance.GetUISprite(equip.Icon);
            mEquipName.text = equip.Name;
            mEquipLevel.text = string.Format("{0}/{1}", equip.Level, equip.LevelMax);
            // A slot type outside the four cases keeps the stat name and value left by the
            // previous call.
            switch (equip.SType)
            {
                case EPartType.Toukui:
                    mEquipAttrName.text = Global.HPName;
                    mEquipAttrValue.text = equip.Hp.ToString();
                    break;
                case EPartType.Wuqi:
                    mEquipAttrName.text = Global.AttackName;
                    mEquipAttrValue.text = equip.Attack.ToString();
                    break;
                case EPartType.Kaijia:
                    mEquipAttrName.text = Global.DefenseName;
                    mEquipAttrValue.text = equip.Defense.ToString();
                    break;
                case EPartType.Jiezhi:
                    mEquipAttrName.text = Global.CritName;
                    // Crit is a fraction, so 0.25 is shown as 25%.
                    mEquipAttrValue.text = string.Format("{0}%", equip.Crit * 100);
                    break;
                default:
                    break;
            }
        }
    }
}
