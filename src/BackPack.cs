using System.Collections.Generic;

/// <summary>
/// 背包: one Item per props id, kept in the archive (PlayerSelf.mBackPack).
/// </summary>
public class BackPack
{
    public List<Item> mItems = new List<Item>();

    public void ClearItem()
    {
        mItems.Clear();
    }

    /// <summary>
    /// After loading the archive: fills each item's table data again, and drops ids the tables no
    /// longer hold.
    /// </summary>
    public void InitById()
    {
        mItems.RemoveAll(s => DataCache.GetPropsById(s.EditId) == null);
        foreach (Item item in mItems)
        {
            item.InitById();
        }
    }

    public void ItemAddById(int eid, int num)
    {
        if (num <= 0 || DataCache.GetPropsById(eid) == null)
        {
            return;
        }
        Item item = mItems.Find(s => s.EditId == eid);
        if (item != null)
        {
            item.Add(num);
        }
        else
        {
            mItems.Add(new Item(eid, num));
        }
    }

    /// <summary>
    /// Removes num of the prop; false (and nothing removed) when fewer are held. An item used up is
    /// taken out of the bag.
    /// </summary>
    public bool DeleteProp(int eid, int num)
    {
        Item item = mItems.Find(s => s.EditId == eid);
        if (item == null || num <= 0 || item.Number < num)
        {
            return false;
        }
        item.Number -= num;
        if (item.Number <= 0)
        {
            mItems.Remove(item);
        }
        return true;
    }

    public int GetTotalNumById(int eid)
    {
        Item item = mItems.Find(s => s.EditId == eid);
        return item != null ? item.Number : 0;
    }

    /// <summary>
    /// The held items of one big type, and of one small type unless subType is -1.
    /// </summary>
    public List<Item> GetAllPropsByType(ItemBigType type, int subType = -1)
    {
        return mItems.FindAll(s => s.BigType == type && (subType == -1 || s.SmallType == subType));
    }
}
