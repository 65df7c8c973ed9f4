/*
 * Dialog for choosing how many of an item to use. SetGridItem loads the item and starts the count
 * at 1. The minus, plus and max buttons change the count, and the use button passes the item and
 * count to GameBrain, then hides the dialog. The close button and the background panel hide it
 * without using anything.
 */
using UnityEngine;
using UnityEngine.UI;

public class UseDialog : MonoBehaviour
{

    public Image    mClosePanel;
    public Button   mCloseBtn;
    public Image    mIcon;
    public Text     mName;
    public Text     mNumber;
    public Button   mMinus;
    public Button   mAdd;
    public Text     mUseNum;
    public Button   mMaxBtn;
    public Button   mUseBtn;

    Item            mItem;
    int             mCurUseNum;

    void Awake()
    {
        EventTriggerListener.Get(mCloseBtn.gameObject).onClick = OnCloseClick;
        EventTriggerListener.Get(mClosePanel.gameObject).onClick = OnCloseClick;
        EventTriggerListener.Get(mMinus.gameObject).onClick = OnMinusClick;
        EventTriggerListener.Get(mAdd.gameObject).onClick = OnAddClick;
        EventTriggerListener.Get(mMaxBtn.gameObject).onClick = OnMaxNumberClick;
        EventTriggerListener.Get(mUseBtn.gameObject).onClick = OnUseClick;
    }

    public void SetGridItem(Item item, int index)
    {
        mItem = item;

        mIcon.sprite = BattleResMgr.Instance.GetUISprite(mItem.Icon);
        mIcon.color = new Color(1, 1, 1, 1);
        mName.text = mItem.Name;
        mNumber.text = mItem.Number.ToString();

        // Each new item starts at one unit, whatever count was chosen before.
        mCurUseNum = 1;
        SetUseNumber();
    }

    void ChangeNum(bool add)
    {
        if (add)
        {
            mCurUseNum++;
        }
        else
        {
            mCurUseNum--;
        }

        SetUseNumber();
    }

    void SetUseNumber()
    {
        // Keeps the count between 1 and the number held, and disables minus at 1 and plus at the
        // top. For example, with 5 held, plus at 5 stays at 5 and is greyed out.
        mCurUseNum = Mathf.Clamp(mCurUseNum, 1, mItem.Number);
        mUseNum.text = mCurUseNum.ToString();
        this.mMinus.interactable = mCurUseNum > 1;
        this.mAdd.interactable = mCurUseNum < mItem.Number;
    }

    void OnMaxNumberClick(GameObject go)
    {
        // Max jumps straight to the full number held; SetUseNumber then refreshes the buttons.
        mCurUseNum = mItem.Number;
        SetUseNumber();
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
        this.gameObject.SetActive(false);
    }

    void OnUseClick(GameObject go)
    {
        // The dialog hides right after the request, whatever GameBrain does with it.
        GameBrain.Instance.UseProps(mItem, mCurUseNum);
        this.gameObject.SetActive(false);
    }
}
