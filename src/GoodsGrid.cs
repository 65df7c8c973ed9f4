/*
 * One item slot that shows an item's icon and stack count and reports clicks, presses and long
 * presses to its owning object through SendMessage. SetItem binds the slot to an item, an index
 * and an owner, and clears the selection mark. UpdateCounts later refreshes only the count, and
 * only when the edit id matches. Owners read the item and index back through GetItem and GetIndex.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoodsGrid : MonoBehaviour
{
	public Image mIcon;
	public Text mNumText;
	public Image mQuality;

	public Image mTouch;
	public Image mSelect;

	public bool mSelected { get; private set; }

	GameObject mBelongTo;
	int mIndex;
	Item mItem;

	bool mCanTouch;

	void Awake()
	{
        EventTriggerListener.Get(mTouch.gameObject).onClick = OnClick;
        EventTriggerListener.Get(mTouch.gameObject).onDown = OnPressed;
        EventTriggerListener.Get(mTouch.gameObject).onLongPressed = OnLongPress;
	}

	public void SetItem(Item item,int index,GameObject belongTo,bool showWithZeor = false, float longPressJudge = 1f, float longPressInterval = 0.2f)
	{
        // The long-press timing is set again on every bind, so the defaults of 1 and 0.2 apply
        // whenever a caller leaves them out.
        EventTriggerListener.Get(mTouch.gameObject).SetLongPressData(longPressJudge, longPressInterval);

		mIndex = index;
		mItem = item;
		mBelongTo = belongTo;

		SetSelected(false);

		if(item != null)
		{
            mIcon.sprite = BattleResMgr.Instance.GetUISprite(item.Icon);

			mIcon.color = new Color(1,1,1,1);
            mIcon.SetNativeSize();

			// 堆叠数量
			if(item.Number > 1)
			{
				mNumText.text = item.Number + "";
			}
			else if(item.Number <= 0)
			{
				// Example: Number 0 with showWithZeor false makes the icon fully transparent and
				// clears the text; with true the icon stays visible and "0" is shown.
				if(!showWithZeor)
				{
					mIcon.color = new Color(1,1,1,0);
					mNumText.text = "";
				}
				else
				{
					mNumText.text = item.Number + "";
				}

			}
			else 
			{
				// A single item shows no number unless showWithZeor is set, in which case "1"
				// appears.
				if(!showWithZeor)
				{
					mNumText.text = "";
				}
				else
				{
					mNumText.text = item.Number + "";
				}
			}
			// 道具品质

            mQuality.gameObject.SetActive(false);
           
		}
		else
		{
			mIcon.color = new Color(1,1,1,0);
			mNumText.text = "";

            mQuality.gameObject.SetActive(false);
		}
	}

	public void UpdateCounts(int eid,int num,bool showWithZeor = false)
	{
		if(mItem == null)
			return;
		
		if(eid != mItem.EditId)
			return;
		
		mItem.Number = num;
		// Alpha is restored first, so a slot that was hidden at zero becomes visible again when
		// its count rises above zero.
		mIcon.color = new Color(1,1,1,1);

		// 堆叠数量
		if(mItem.Number > 1)
		{
			mNumText.text = mItem.Number + "";
		}
		else if(mItem.Number <= 0)
		{
			if(!showWithZeor)
			{
				mIcon.color = new Color(1,1,1,0);
				mNumText.text = "";
			}
			else
			{
				mNumText.text = num + "";
			}

		}
		else 
		{
			if(!showWithZeor)
			{
				mNumText.text = "";
			}
			else
			{
				mNumText.text = num + "";
			}
		}
	}

	public void SetSelected(bool isSelect)
	{
		mSelected = isSelect;
		mSelect.gameObject.SetActive(isSelect);
	}

	public Item GetItem()
	{
		return mItem;
	}

	public bool CheckInGrid(int id)
	{
		if(mItem == null)
			return false;

		// Id 0 never counts as a match, even when the slot's item has edit id 0.
		if(mItem.EditId == id && id != 0)
			return true;
		else 
			return false;
	}

	public int GetIndex()
	{
		return mIndex;
	}

	void OnClick(GameObject go)
	{
		if(mBelongTo != null)
		{
			// DontRequireReceiver lets an owner leave out a handler for any of the three grid
			// events without an error.
			mBelongTo.SendMessage("OnGoodsGridClick",this,SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnPressed(GameObject go)
	{
		if(mBelongTo == null)
			return;
		
		mBelongTo.SendMessage("OnGoodsGridPressed",this,SendMessageOptions.DontRequireReceiver);
	}

	void OnLongPress(GameObject go)
	{
		if(mBelongTo != null)
		{
			mBelongTo.SendMessage("OnGoodsGridLongPress",this,SendMessageOptions.DontRequireReceiver);
		}
	}
}
