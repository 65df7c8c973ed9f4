/*
 * A hidden panel that show makes visible. Either button hides it, and the recharge button then
 * opens the recharge screen.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 钻石不足提示：去充值或关闭
/// </summary>
public class UILotteryNoMoneyTips : MonoBehaviour
{
    public Button mRechargeBtn;
    public Button mCloseBtn;

    void Awake()
    {
        EventTriggerListener.Get(mRechargeBtn.gameObject).onClick = OnRechargeClick;
        EventTriggerListener.Get(mCloseBtn.gameObject).onClick = OnCloseClick;
    }

    public void show()
    {
        gameObject.SetActive(true);
    }

    void OnRechargeClick(GameObject go)
    {
        // Hiding first means the panel is already closed when the recharge screen opens.
        gameObject.SetActive(false);
        FunctionUtility.OpenUIRecharge();
    }

    void OnCloseClick(GameObject go)
    {
        gameObject.SetActive(false);
    }
}
