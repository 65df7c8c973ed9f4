/*
 * Two list-entry components for choosing a fighter. Each stores an id and an owner GameObject, and
 * on a tap it sends OnChuzhanClick with itself to that owner through SendMessage. The owner needs
 * a matching method and reads back GetId and GetSelected. Selection only changes when the owner
 * calls SetSelected. ChuzhanItemNew also draws either an owned partner or, failing that, a hero
 * from the hero table that can be tried out.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChuzhanItem : MonoBehaviour
{
    public Image mTouch;
    public Image mSelFlag;
    public Text mName;

    GameObject mBelongTo;

    int mId;
    bool mSelected;

    void Awake()
    {
        EventTriggerListener.Get(mTouch.gameObject).onClick = OnClick;
    }

    /// <summary>
    /// Resets selection, so an entry reused for a new id always starts unselected.
    /// </summary>
    public void SetItem(int id, string name, GameObject belongTo)
    {
        mBelongTo = belongTo;
        mId = id;
        mName.text = name;

        SetSelected(false);
    }

    public void SetSelected(bool isSelect)
    {
        mSelFlag.gameObject.SetActive(isSelect);
        mSelected = isSelect;
    }

    public int GetId()
    {
        return mId;
    }

    public bool GetSelected()
    {
        return mSelected;
    }

    void OnClick(GameObject go)
    {
        // With no owner set, taps are ignored.
        if (mBelongTo != null)
        {
            mBelongTo.SendMessage("OnChuzhanClick", this);
        }
    }
}

public class ChuzhanItemNew : MonoBehaviour
{
    /// <summary>
    /// Index 0 is used for a hero that can be tried, 1 for an owned partner and 2 for a selected
    /// entry, so at least three sprites are needed.
    /// </summary>
    public Sprite[] mSprites;
    public Sprite mHasSelFlag;
    public Sprite mCanSWFlag;
    public Image mBg;
    public Text mName;
    public GameObject mLevelGo;
    public Text mLevel;
    public Image mIconSmall;
    public Image mFlag;
    public GameObject mShiWanAbout;
    public Text mPrice;
    public Image mTouch;

    GameObject mBelongTo;

    int mId;
    bool mSelected;
    bool mCanShiWan;

    void Awake()
    {
        EventTriggerListener.Get(mTouch.gameObject).onClick = OnClick;
    }

    public void SetItem(int id, GameObject belongTo)
    {
        mBelongTo = belongTo;
        mId = id;

        // An owned partner takes priority over the hero table. If neither lookup finds the id, the
        // visuals and mCanShiWan keep their earlier values.
        PartnerInfo partner = PlayerSelf.Instance.GetPartnerInfo(id);
        if (partner != null)
        {
            mCanShiWan = false;
            mBg.sprite = mSprites[1];
            mFlag.gameObject.SetActive(false);
            mName.text = partner.Name;
            mLevelGo.SetActive(true);
            mLevel.text = partner.Level.ToString();
            mIconSmall.sprite = BattleResMgr.Instance.GetUISprite(partner.SmallIcon);
            mShiWanAbout.SetActive(false);
        }
        else
        {
            DataHero h = DataCache.GetHeroById(id);
            if (h != null)
            {
                mCanShiWan = true;
                mBg.sprite = mSprites[0];
                mFlag.gameObject.SetActive(true);
                mFlag.sprite = mCanSWFlag;
                mName.text = h.HeroName;
                mLevelGo.SetActive(false);
                mIconSmall.sprite = BattleResMgr.Instance.GetUISprite(h.iconSmall);
                mShiWanAbout.SetActive(true);
                mPrice.text = h.price.ToString();
            }
        }

        // The price text is hidden in every case, even after it was filled for a trial hero.
        mPrice.gameObject.SetActive(false);
    }

    public void SetSelected(bool isSelect)
    {
        if(isSelect)
        {
            mBg.sprite = mSprites[2];
            mFlag.gameObject.SetActive(true);
            mFlag.sprite = mHasSelFlag;
        }else if(!mCanShiWan)
        {
            mBg.sprite = mSprites[1];
            mFlag.gameObject.SetActive(false);
        }else
        {
            mBg.sprite = mSprites[0];
            mFlag.sprite = mCanSWFlag;
        }
        mSelected = isSelect;
    }

    public int GetId()
    {
        return mId;
    }

    public bool GetSelected()
    {
        return mSelected;
    }

    public bool GetCanSW()
    {
        return mCanShiWan;
    }

    void OnClick(GameObject go)
    {
        if (mBelongTo != null)
        {
            mBelongTo.SendMessage("OnChuzhanClick", this);
        }
    }
}
