using UnityEngine;
using UnityEngine.UI;

public class UICailiaoItem : MonoBehaviour
{

    public Image Imgicon;
    public Text Txtnum;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void init(int id, int num)
    {
        // Expects id to exist in the props table, since dp is read without a null check.
        DataProps dp = DataCache.GetPropsById(id);
        Imgicon.sprite = BattleResMgr.Instance.GetUISprite(dp.icon);
        Txtnum.text = num.ToString();
    }
}
