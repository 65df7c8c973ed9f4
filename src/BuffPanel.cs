/*
 * Holds the battle item buttons, gives each one of three fixed props ids in order, and hides any
 * extra buttons. While enabled, it listens to backpack changes and passes each one to every button
 * so counts stay current. It forwards a used props id to the matching buttons to start their
 * cooldowns. The static Instance is the panel that woke last.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class BuffPanel : MonoBehaviour, BackPackUpdateNotify.Listener
{
    public static BuffPanel Instance
    {
        get;
        private set;
    }

    public BuffItem[]      mBuffItems;

    int[]   mIds = new int[]{ 10006,
                        10007,
                        10008}; 

    void Awake()
    {
        Instance = this;
    }

    public void Init(Role mainRole)
    {
        for (int i = 0; i < mBuffItems.Length; i++)
        {
            // Buttons beyond the three ids are hidden. With fewer buttons than ids, the later ids
            // get no button.
            if (i < mIds.Length)
            {
                mBuffItems[i].gameObject.SetActive(true);
                mBuffItems[i].SetItem(mIds[i]);
            }
            else
            {
                mBuffItems[i].gameObject.SetActive(false);
            }
        }
    }

    public GameObject   GetBuffItemObj(int eid)
    {
        for (int i = 0; i < mBuffItems.Length; i++)
        {
            if(mBuffItems[i].GetEId() == eid)
            {
                return mBuffItems[i].gameObject;
            }
        }

        // Null when no button holds the id.
        return null;
    }


    void    OnEnable()
    {
        BackPackUpdateNotify.Instance.AddListener(this);
    }

    void    OnDisable()
    {
        BackPackUpdateNotify.Instance.RemoveListener(this);
    }

    public void OnPropsUsed(int eid)
    {
        foreach (var buff in mBuffItems)
        {
            if(buff.GetEId() == eid)
            {
                buff.OnUsed();
            }
        }
    }

    //------------------------------------------------------------------------
    // 背包道具数量更改通知
    public void OnBackPackUpdate()
    {
        for (int i = 0; i < mBuffItems.Length; i++)
        {
            mBuffItems[i].UpdateItem();
        }
    }

    public void OnPropsGainNotify(List<Item> itemList, int gold, int diamond)
    {
        
    }
}
