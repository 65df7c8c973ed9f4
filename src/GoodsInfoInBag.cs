/*
 * Detail panel of the bag. ShowInfo copies the item and index from a GoodsGrid and switches
 * between an empty state (mState0) and a filled state (mState1). The filled state shows the name,
 * count, description, price and the buttons the item allows. The buttons act on the stored item
 * and index: sell opens the bag's sell dialog, use first compares the highest partner level with
 * the item's use level, and detail opens a detail dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoodsInfoInBag : MonoBehaviour
{
	public GameObject mState0;
	public GameObject mState1;

	public Image mItemIcon;
	public Image mQualityIcon;
	public Text mNameText;
	public Text mNumberText;
	public Text mDescribe;
	public Text mPrice;
    public Button mSellBtn;
    public Button mUseBtn;
    public Button mDetailBtn;

	Item mItem;
	int mIndex;

	void Awake()
	{
		EventTriggerListener.Get(mSellBtn.gameObject).onClick = OnSellClick;
		EventTriggerListener.Get(mUseBtn.gameObject).onClick = OnUseClick;
        EventTriggerListener.Get(mDetailBtn.gameObject).onClick = OnDetailClick;
	}

    public void OnShow()
    {
    }

    public void OnHide()
    {
    }

	public void ShowInfo(GoodsGrid grid)
	{
		// A null grid leaves the previously shown item and state unchanged.
		if(grid == null)
			return;
		
		mItem = grid.GetItem();
		mIndex = grid.GetIndex();

		if(mItem == null)
		{
			mState0.SetActive(true);
			mState1.SetActive(false);
			return;
		}
		else
		{
			mState0.SetActive(false);
			mState1.SetActive(true);

            mItemIcon.sprite = BattleResMgr.Instance.GetUISprite(mItem.Icon);
			mItemIcon.color = new Color(1,1,1,1);

			mItemIcon.SetNativeSize();

			mQualityIcon.gameObject.SetActive(false);

            mNameText.text = mItem.Name;
            mNumberText.text = mItem.Number.ToString();
            mDescribe.text = mItem.Des;
            mPrice.text = mItem.Price.ToString();

            mUseBtn.gameObject.SetActive(mItem.CanUse);
            mSellBtn.gameObject.SetActive(mItem.CanSell);
            mDetailBtn.gameObject.SetActive(mItem.HasDetail);
		}
	}

	void OnSellClick(GameObject go)
	{
		if(mItem == null)
			return;

        if(mItem.CanSell)
        {
            UIBag.Instance.ShowSellDialog(mItem,mIndex);
        }
	}

	void OnUseClick(GameObject go)
	{
        int maxLevel = RoleUtility.GetPartnersMaxLevel();
        // Example: a highest partner level of 20 against a use level of 25 shows the
        // not-enough-level tip, while 25 against 25 opens the use dialog.
        if(maxLevel >= mItem.UseLevel)
        {
            UIBag.Instance.ShowUseDialog(mItem,mIndex);
        }
        else 
        {
            SystemTip.Instance.Display(Global.LevelNotEnoughToUse);
        }
	}

	void OnDetailClick(GameObject go)
	{
        FunctionUtility.ShowDetailDlg(mItem);
	}
}
