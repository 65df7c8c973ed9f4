/*
 * One equipment slot: it shows the equipment's icon (transparent when empty), a selection mark and
 * a level-up flash, and passes clicks to its owning RoleEquipBase together with itself. Clicks on
 * an empty slot, or with no owner set, do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipGrid : MonoBehaviour
{
    public RoleEquipBase mBelongTo;
    public Image mTouchPanel;

    public Image mIcon;
    public Image mQuality;
    public Image mSelect;
    public Animator mFlashAnim;

    Equipment mEquipItem;

    void Awake()
    {
        EventTriggerListener.Get(mTouchPanel.gameObject).onClick = OnClick;
    }

    public void Init(RoleEquipBase owner)
    {
        mBelongTo = owner;
    }

    public Equipment GetEquipment()
    {
        return mEquipItem;
    }

	public void SetEquipment(Equipment equip)
	{
		mEquipItem = equip;
		Display();
    }

    public void SetSelect(bool select)
    {
        mSelect.gameObject.SetActive(select);
    }

    public void flash()
    {
        // The effect object is switched on so the animator can run; nothing here turns it off
        // again.
        mFlashAnim.gameObject.SetActive(true);
        mFlashAnim.Play("fx_LevelUp");
    }

	void Display()
	{
		if (mEquipItem != null) {
			mIcon.sprite = BattleResMgr.Instance.GetUISprite(mEquipItem.Icon);
			mIcon.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			mIcon.SetNativeSize();
			// The quality frame is hidden whether or not equipment is set.
			mQuality.gameObject.SetActive(false);
		}
		else {
			mIcon.sprite = null;
			mIcon.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			mQuality.gameObject.SetActive(false);
		}
	}

    void OnClick(GameObject go)
    {
        if (mBelongTo != null && mEquipItem != null) {
            mBelongTo.OnEquipGridClick(mEquipItem, this);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
