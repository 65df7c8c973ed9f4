/*
 * One roulette slot. init shows the prize name and count and clears both overlays; highLight and
 * flash each switch on one overlay, and unLight clears both.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 转盘上的一格奖品
/// </summary>
public class UILotteryItem : MonoBehaviour
{
    public Text mName;
    public Text mNum;
    public GameObject mHighLight;
    public GameObject mFlash;

    public DataRoulette mData;

    public void init(DataRoulette data)
    {
        mData = data;
        mName.text = data.name;
        mNum.text = data.num.ToString();
        unLight();
    }

    public void highLight()
    {
        mHighLight.SetActive(true);
    }

    public void unLight()
    {
        mHighLight.SetActive(false);
        mFlash.SetActive(false);
    }

    //抽中时闪光，直到下次熄灭
    public void flash()
    {
        mFlash.SetActive(true);
    }
}
