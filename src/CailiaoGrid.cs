/*
 * A material slot that shows an item's icon, or a transparent icon when the item is null, and
 * reports clicks to its owning RoleEquipStrength by slot index. Init has to set the owner first;
 * until then clicks are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class CailiaoGrid : MonoBehaviour {

	public Image mIcon;
	public Image mAddIcon;
	public Image mTouch;

	RoleEquipStrength mBelongTo;
	int mIndex;

	Item mItem;

	void Awake()
	{
		EventTriggerListener.Get(mTouch.gameObject).onClick = OnCailiaoGridClick;
	}

	public void Init(RoleEquipStrength owner, int index)
	{
		mBelongTo = owner;
		mIndex = index;
	}

	public void SetItem(Item item)
	{
		mItem = item;
		if (mItem != null) {
			mIcon.sprite = BattleResMgr.Instance.GetUISprite(mItem.Icon);
			mIcon.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			mIcon.SetNativeSize();
		}
		else {
			// Only the alpha changes, so the previous sprite stays assigned but invisible.
			mIcon.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		}
	}

	public Item GetItem()
	{
		return mItem;
	}

	void OnCailiaoGridClick(GameObject go)
	{
		if (mBelongTo != null) {
			mBelongTo.OnCailiaoGridClick(mIndex);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
