/*
 * One selectable item in a list. SetItem stores the id, index and owner, loads the model sprite
 * from the hero data, and picks the flag sprite by whether the player has that partner. A click is
 * forwarded to the owner as an OnSelectAction message carrying this item. UpdateItem re-checks
 * ownership only for a matching id.
 */
using UnityEngine;
using UnityEngine.UI;

public class JiuGuanItem : MonoBehaviour
{
    /// <summary>
    /// Index 0 is used when the partner is not owned and index 1 when it is, so at least two
    /// sprites are needed.
    /// </summary>
    public Sprite[] flagSprites;

    public Image mTouch;
    public Image mModel;
    public Image mFlag;

    public GameObject mSelectFlag;

    GameObject mBelongTo;
    int mIndex;
    int mEId;
    bool mHas;

    void Awake()
    {
        EventTriggerListener.Get(mTouch.gameObject).onClick = OnTouchClick;
    }

    public void SetItem(int id, int index, GameObject belong)
    {
        mEId = id;
        mIndex = index;
        mBelongTo = belong;

        DataHero dataHero = DataCache.GetHeroById(id);
        // An unknown id still stores id, index and owner, but leaves both images and mHas as they
        // were.
        if (dataHero != null)
        {
            mModel.sprite = BattleResMgr.Instance.GetUISprite(dataHero.modelIcon);
            mModel.SetNativeSize();

            mHas = PlayerSelf.Instance.HasTargetPartner(mEId);
            if (mHas)
            {
                mFlag.sprite = flagSprites[1];
            }
            else
            {
                mFlag.sprite = flagSprites[0];
            }
            mFlag.SetNativeSize();
        }
    }

    public void SetSelect(bool selected)
    {
        if (mSelectFlag != null)
        {
            mSelectFlag.SetActive(selected);
        }
    }

    public void UpdateItem(int eid)
    {
        // Ids of other items are ignored, so one update can be sent to every item in a list.
        if (eid != mEId)
        {
            return;
        }
        DataHero dataHero = DataCache.GetHeroById(eid);
        if (dataHero != null)
        {
            mHas = PlayerSelf.Instance.HasTargetPartner(mEId);
            if (mHas)
            {
                mFlag.sprite = flagSprites[1];
            }
            else
            {
                mFlag.sprite = flagSprites[0];
            }
            mFlag.SetNativeSize();
        }
    }

    public int GetEId()
    {
        return mEId;
    }

    public bool GetHas()
    {
        return mHas;
    }

    void OnTouchClick(GameObject go)
    {
        if (mBelongTo != null)
        {
            // SendMessage calls OnSelectAction on every MonoBehaviour of mBelongTo and, with
            // default options, logs an error when none defines it.
            mBelongTo.SendMessage("OnSelectAction", this);
        }
    }
}
