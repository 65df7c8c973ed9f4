/*
 * Dialog for selling part of a stack. SetGridItem shows the item and starts the amount at one. The
 * minus, plus and max buttons change the amount, and SetSellNumber keeps it within 1..Number and
 * refreshes the total. Selling passes the item and amount to GameBrain and closes the dialog, as
 * do the close button and the background panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SellDialog : MonoBehaviour 
{
    public Image mClosePanel;
    public Button mCloseBtn;

    public Image mIcon;
    public Text mName;
    public Text mNumber;
    public Text mSellPrice;
    public Button mMinus;
    public Button mAdd;
    public Text mSellNum;
    public Button mMaxBtn;
    public Text mTotalGain;
    public Button mSellBtn;

    Item mItem;
    int mCurSellNum;

    void Awake()
    {
        EventTriggerListener.Get(mCloseBtn.gameObject).onClick = OnCloseClick;
        EventTriggerListener.Get(mClosePanel.gameObject).onClick = OnCloseClick;

        EventTriggerListener.Get(mMinus.gameObject).onClick = OnMinusClick;
        EventTriggerListener.Get(mAdd.gameObject).onClick = OnAddClick;
        EventTriggerListener.Get(mMaxBtn.gameObject).onClick = OnMaxNumberClick;

        EventTriggerListener.Get(mSellBtn.gameObject).onClick = OnSellClick;

    }

    public void SetGridItem(Item item,int index)
    {
        mItem = item;
        mIcon.sprite = BattleResMgr.Instance.GetUISprite(mItem.Icon);
        mIcon.color = new Color(1,1,1,1);
        mName.text = mItem.Name;
        mNumber.text = mItem.Number + "";
        mSellPrice.text = mItem.Price + "";

        mCurSellNum = 1;

        // SetSellNumber reads mItem, so the item must be assigned before this call and before any
        // button handler runs.
        SetSellNumber();
    }

    void ChangeNum(bool add)
    {
        if(add)
        {
            mCurSellNum ++; 
        }
        else 
        {
            mCurSellNum --;
        }

        SetSellNumber();
    }

    void SetSellNumber()
    {
        // Example: with Number 5 and Price 30, pressing plus at 5 gives 6, which is clamped back
        // to 5 for a total gain of 150; pressing minus at 1 gives 0, which is clamped to 1.
        mCurSellNum = Mathf.Clamp(mCurSellNum,1,mItem.Number);
        mSellNum.text = mCurSellNum + "";

        mMinus.interactable = mCurSellNum > 1;
        mAdd.interactable = mCurSellNum < mItem.Number;

        mTotalGain.text = (mCurSellNum * mItem.Price) + "";
    }

    void OnMaxNumberClick(GameObject go)
    {
        mCurSellNum = mItem.Number;
        SetSellNumber();
    }

    void OnAddClick(GameObject go)
    {
        ChangeNum(true);
    }

    void OnMinusClick(GameObject go)
    {
        ChangeNum(false);
    }

    void OnCloseClick(GameObject go)
    {
        // Closing only deactivates the object, so mItem and the amount stay until the next
        // SetGridItem.
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void OnSellClick(GameObject go)
    {
        GameBrain.Instance.SellProps(mItem,mCurSellNum);

        gameObject.SetActive(false);
    }
}
