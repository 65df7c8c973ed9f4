/*
 * Shows one stage entry in a selection list. SetItem reads the stage data and the player's
 * progress to draw the icon, difficulty, lock, passed mark and stars. A click is forwarded to the
 * owner with SendMessage("OnSelectClick", this) unless the entry is locked, so the owner needs a
 * method of that name.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectItem : MonoBehaviour
{
    public Sprite[] mDegreeSprites;
    public Image mIcon;
    public Image mDegree;
    public Image mLock;
    public Image mFrame;
    public Image mOkIcon;
    public Image[] mStars;
    public Sprite[] mStarSprites;
    public Image mTouch;
    /// <summary>
    /// This mirrors whether mFrame is shown, and only SetSelected writes it.
    /// </summary>
    public bool mSelected { get; private set; }

    private GameObject mBelongTo;
    private int mFbId;
    private int mIndex;
    /// <summary>
    /// Set only when the stage data exists. OnClick reads it to block clicks.
    /// </summary>
    private bool m_Locked;

    void Awake()
    {
        EventTriggerListener.Get(mTouch.gameObject).onClick = OnClick;
    }

    /// <summary>
    /// 设置Item信息
    /// </summary>
    /// <param name="id">副本Id</param>
    /// <param name="index">序号</param>
    /// <param name="belongTo">所属</param>
    public void SetItem(int id, int index, GameObject belongTo)
    {
        // Owner, index and id are stored before the data lookup, so GetIndex and GetFbId work even
        // for a missing stage.
        mBelongTo = belongTo;
        mIndex = index;
        mFbId = id;
        DataFuben fb = DataCache.GetFubenById(id);
        if (fb != null)
        {
            SetSelected(false);
            mIcon.sprite = BattleResMgr.Instance.GetUISprite(fb.icon);
            if (mIcon.sprite == null)
                mIcon.enabled = false;
            else
                mIcon.enabled = true;
            mIcon.SetNativeSize();
            // fb.degree is used as an index, so it must lie within mDegreeSprites.
            mDegree.sprite = mDegreeSprites[fb.degree];
            //不存在
            if (mDegree.sprite == null)
                mDegree.enabled = false;
            else
                mDegree.enabled = true;

            mIcon.color = Color.white;
            FubenManagerNew.FubenItem fi = PlayerSelf.Instance.GetFbManager().GetFubenItem(id);
            if (fi != null)
            {
                // Locked shows the lock and Passed shows the OK mark. Any other state shows
                // neither.
                m_Locked = (fi.state == FubenManagerNew.FBState.Locked);
                mLock.gameObject.SetActive(fi.state == FubenManagerNew.FBState.Locked);
                mOkIcon.gameObject.SetActive(fi.state == FubenManagerNew.FBState.Passed);

                SetStars(fi.stars);
            }
            else
            {
                // A stage with no progress record is treated as locked: its lock shows and its icon
                // is grayed out.
                m_Locked = true;
                mLock.gameObject.SetActive(true);
                mOkIcon.gameObject.SetActive(false);
                mIcon.color = Color.gray;
                SetStars(0);
            }
        }
        else
        {
            // With no stage data the icon is made fully transparent and the OK mark and frame are
            // hidden, while m_Locked keeps its earlier value.
            mIcon.color = new Color(1.0f, 1.0f, 1.0f, 0);
            mOkIcon.gameObject.SetActive(false);
            mFrame.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The first count stars get mStarSprites[0] and the rest get mStarSprites[1]. Example: 3 star
    /// images with count 2 gives 0,0,1. A count of 0 or below uses sprite 1 for all of them.
    /// </summary>
    private void SetStars(int count)
    {
        for (int i = 0; i < mStars.Length; ++i)
        {
            mStars[i].sprite = (i < count)
                ? (mStarSprites[0])
                : (mStarSprites[1]);
        }
    }

    /// <summary>
    /// 设置选中
    /// </summary>
    /// <param name="isSelect"></param>
    public void SetSelected(bool isSelect)
    {
        mSelected = isSelect;
        mFrame.gameObject.SetActive(isSelect);
    }

    /// <summary>
    /// 序号
    /// </summary>
    /// <returns></returns>
    public int GetIndex()
    {
        return mIndex;
    }

    /// <summary>
    /// fbId
    /// </summary>
    /// <returns></returns>
    public int GetFbId()
    {
        return mFbId;
    }

    /// <summary>
    /// 点击回调
    /// </summary>
    /// <param name="go"></param>
    private void OnClick(GameObject go)
    {
        // Locked entries, and entries with no owner, swallow the click.
        if (m_Locked)
        {
            return;
        }
        if (mBelongTo != null)
        {
            mBelongTo.SendMessage("OnSelectClick", this);
        }
    }
}
