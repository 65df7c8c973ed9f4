/*
 * Hands out increasing integer ids from one lazily created shared instance; Reset zeroes the
 * counter so numbering restarts.
 */
using UnityEngine;
public class IdGenerate
{
    public IdGenerate()
    {
    }
    static IdGenerate instance = null;

    public static IdGenerate Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new IdGenerate();
            }
            return instance;
        }
    }

    private int curId;

    public int MakeNewId()
    {
        // The counter starts at zero, so the first id after creation or Reset is 1.
        curId += 1;
        return curId;
    }

    public void Reset()
    {
        curId = 0;
    }
}
