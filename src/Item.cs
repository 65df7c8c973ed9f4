/*
 * Holds one kind of bag item, and the archive keeps only its id and count. Either constructor
 * copies the props row into the remaining fields through SetData. The JSON constructor stores the
 * id and count and then lets InitById look the row up in DataCache. When the id is unknown, the
 * table fields stay at their defaults.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// 背包里的一种道具: the props table's row and how many are held. Only EditId and Number go into
/// the archive; InitById fills the rest from DataCache.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class Item
{
    [JsonProperty]
    public int EditId;
    [JsonProperty]
    public int Number;

    public string Name;
    public string Icon;
    public string Des;
    public ItemBigType BigType;
    public int SmallType;
    public int Price;
    public bool CanSell;
    public bool CanUse;
    public int UseLevel;
    //使用获得 "id,num;id,num"
    public string Gain;
    public int GainGold;
    public int GainDiamond;
    //经验值(英雄经验药或装备强化材料)
    public int Exp;
    //获取途径(副本id)
    public List<int> SourceIds = new List<int>();

    public Item(DataProps data)
    {
        // An item built from a table row starts as a single piece, and Add raises the count from
        // there.
        Number = 1;
        SetData(data);
    }

    [JsonConstructor]
    public Item(int editId, int number)
    {
        EditId = editId;
        Number = number;
        InitById();
    }

    public bool HasDetail
    {
        get { return SourceIds.Count > 0; }
    }

    public void InitById()
    {
        DataProps data = DataCache.GetPropsById(EditId);
        if (data != null)
        {
            SetData(data);
        }
    }

    public void Add(int num)
    {
        Number += num;
    }

    private void SetData(DataProps data)
    {
        EditId = data.id;
        Name = data.name;
        Icon = data.icon;
        Des = data.des;
        BigType = (ItemBigType)data.type;
        SmallType = data.subType;
        Price = data.price;
        CanSell = data.canSell;
        CanUse = data.canUse;
        UseLevel = data.useLevel;
        // A missing gain column becomes an empty string, so Gain is never left null.
        Gain = data.gain ?? string.Empty;
        GainGold = data.gainGold;
        GainDiamond = data.gainDiamond;
        Exp = data.gainExp;
        // Cleared first so that a repeated SetData replaces the source list instead of appending
        // to it. Entries that are not integers are skipped: "3,x,5" gives 3 and 5.
        SourceIds.Clear();
        if (!string.IsNullOrEmpty(data.source))
        {
            foreach (string s in data.source.Split(','))
            {
                int id;
                if (int.TryParse(s, out id))
                {
                    SourceIds.Add(id);
                }
            }
        }
    }
}
