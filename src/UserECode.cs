using System.Collections.Generic;

/// <summary>
/// 已兑换的兑换码(礼包码表的id), kept in the archive.
/// </summary>
public class UserECode
{
    public List<int> mCodeIds = new List<int>();

    public void Add(int id)
    {
        if (!mCodeIds.Contains(id))
        {
            mCodeIds.Add(id);
        }
    }

    public void Clear()
    {
        mCodeIds.Clear();
    }
}
