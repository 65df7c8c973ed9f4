/*
 * Mirrors a role's buffs onto a fixed row of icons. Slot i shows the sprite of the buff at index i
 * in the role's buff manager, and a slot with no buff at that index is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuffDisplay : MonoBehaviour
{

    public Image[] mBuffIcon;


    public void Display(Role target)
    {
        for (int i = 0; i < mBuffIcon.Length; i++)
        {
            Buff buff = target.mBuffManager.GetBuffByIndex(i);
            if(buff != null)
            {
                mBuffIcon[i].gameObject.SetActive(true);
				mBuffIcon[i].sprite = BattleResMgr.Instance.GetUISprite(buff.mIcon);
            }
            else
            {
                mBuffIcon[i].gameObject.SetActive(false);
            }
        }
    }
}
