/*
 * Controls the row of top-left activity entries in the lobby. Each entry is shown or hidden from
 * purchase and recharge flags read from PlayerSelf.Instance, and each button opens its own window.
 * Awake sends all nine buttons to one click handler, which picks the action from the clicked
 * GameObject's name. Init re-evaluates every entry with layout refresh turned off, then asks an
 * EnterLocate component on the same object to re-lay them out once. UILobby calls Init again after
 * purchase and recharge events, so entries that have been bought drop out of the row.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;


public class FunctionTopLeft : MonoBehaviour
{
	public Button m_ShishiEquipBtn;
	public TopFuncEnter m_ShishiEquipEnter;

	public Button m_BianNvBtn;
	public TopFuncEnter m_BianNvEnter;

    public Button m_ZhaoXinBtn;
    public TopFuncEnter m_ZhaoXinEnter;

    public Button m_OneYuanBtn;
    public TopFuncEnter m_OneYuanEnter;

    public Button m_BuffBtn;
    public TopFuncEnter m_BuffEnter;

    public Button m_XianshiBtn;
    public TopFuncEnter m_XianshiEnter;

    public Button m_ChaoZhiBtn;
    public TopFuncEnter m_ChaoZhiEnter;

    public Button m_OnlineBtn;
    public TopFuncEnter m_OnlineEnter;

    public Button m_FirstRechargeBtn;
    public TopFuncEnter m_FirstRechargeEnter;

	void Awake()
    {
        // Every button shares OnButtonClick, so what a click does depends only on the button
        // GameObject's name matching a case there. Each serialized button must be assigned, or
        // this line throws.
        EventTriggerListener.Get( m_ShishiEquipBtn.gameObject ).onClick = OnButtonClick;
		EventTriggerListener.Get( m_BianNvBtn.gameObject ).onClick = OnButtonClick;
        EventTriggerListener.Get( m_ZhaoXinBtn.gameObject ).onClick = OnButtonClick;
        EventTriggerListener.Get(m_OneYuanBtn.gameObject).onClick = OnButtonClick;
        EventTriggerListener.Get(m_BuffBtn.gameObject).onClick = OnButtonClick;
        EventTriggerListener.Get(m_XianshiBtn.gameObject).onClick = OnButtonClick;
        EventTriggerListener.Get(m_ChaoZhiBtn.gameObject).onClick = OnButtonClick;
        EventTriggerListener.Get(m_OnlineBtn.gameObject).onClick = OnButtonClick;
        EventTriggerListener.Get(m_FirstRechargeBtn.gameObject).onClick = OnButtonClick;
    }

    public void Init()
    {
		// Each check is passed false so that none of them re-lays out the row. The single
		// RefreshPosition at the end does it once, after all visibility changes are made.
		CheckJSEquip(false);
		CheckBianNv(false);
        CheckZhaoXin(false);
        CheckOneYuan(false);
        CheckBuffBuy(false);
        CheckXianShiBuy(false);
        CheckChaozhiBuy(false);
        CheckOnlineGift(false);
        CheckFirstRecharge(false);
        RefreshPosition();
    }

    private void RefreshPosition()
    {
        // EnterLocate is optional. Without it on this GameObject, visibility still changes but the
        // remaining entries are not repositioned.
        EnterLocate enterLocate = GetComponent<EnterLocate>();
        if (enterLocate != null)
        {
            enterLocate.ReFresh();
        }
    }

	private void CheckJSEquip(bool refreshPos)
	{
		m_ShishiEquipEnter.gameObject.SetActive( !PlayerSelf.Instance.mNewActivityJSEBuy );
		if (refreshPos)
		{
			RefreshPosition();
		}
	}

	private void CheckBianNv(bool refreshPos)
	{
		// Stays visible while either purchase flag is still false, and hides only when both
		// mNewActivityBNvBuy2 and mNewActivityBNvBuy3 are true. CheckZhaoXin follows the same rule
		// with its own two flags.
		m_BianNvEnter.gameObject.SetActive( !PlayerSelf.Instance.mNewActivityBNvBuy2 || !PlayerSelf.Instance.mNewActivityBNvBuy3 );
		if (refreshPos)
		{
			RefreshPosition();
		}
	}

    private void CheckZhaoXin(bool refreshPos)
    {
        m_ZhaoXinEnter.gameObject.SetActive(!PlayerSelf.Instance.mNewActivityZhaoXBuy2 || !PlayerSelf.Instance.mNewActivityZhaoXBuy3);
        if (refreshPos)
        {
            RefreshPosition();
        }
    }

    private void CheckOneYuan(bool refreshPos)
    {
        if (!PlayerSelf.Instance.mNewActivityOneYuan)
        {
            m_OneYuanEnter.gameObject.SetActive(true);
        }
        else
        {
            m_OneYuanEnter.gameObject.SetActive(false);
        }
        if (refreshPos)
        {
            RefreshPosition();
        }
    }

    void CheckOnlineGift(bool refreshPos)
    {
        if (refreshPos)
        {
            RefreshPosition();
        }
    }

    private void CheckBuffBuy(bool refreshPos)
    {
        m_BuffEnter.gameObject.SetActive(!PlayerSelf.Instance.mNewActivityBuffBuy);
        if (refreshPos)
        {
            RefreshPosition();
        }
    }
    private void CheckXianShiBuy(bool refreshPos)
    {
        m_XianshiEnter.gameObject.SetActive(!PlayerSelf.Instance.mNewActivityXianSBuy);
        if (refreshPos)
        {
            RefreshPosition();
        }
    }
    private void CheckChaozhiBuy(bool refreshPos)
    {
        if (refreshPos)
        {
            RefreshPosition();
        }
    }


    void CheckFirstRecharge(bool refreshPos)
    {
        // The entry stays visible until the reward has been claimed twice, that is, while
        // FirstRechargeRewardGainCount is 0 or 1.
        m_FirstRechargeEnter.gameObject.SetActive(PlayerSelf.Instance.FirstRechargeRewardGainCount < 2);
        bool showTip = false;
        // && binds tighter than ||, so the flash shows when there are more recharges than rewards
        // claimed. With 1 recharge and 0 claims it flashes. With 1 recharge and 1 claim it does
        // not. With 2 recharges and 1 claim it flashes again.
        if (PlayerSelf.Instance.RechargeSuccCount > 0 && PlayerSelf.Instance.FirstRechargeRewardGainCount < 1
            || PlayerSelf.Instance.RechargeSuccCount > 1 && PlayerSelf.Instance.FirstRechargeRewardGainCount < 2)
        {
            showTip = true;
        }
        m_FirstRechargeEnter.SetFlashVisible(showTip);
        if (refreshPos)
        {
            RefreshPosition();
        }
    }

    void OnButtonClick(GameObject go)
    {
        // Names must match exactly. A button whose GameObject name has no case here does nothing,
        // because the switch has no default.
        switch (go.name)
        {
			case "JSEquipBtn":
				FunctionUtility.OpenUIJSEquip();
				break;
			case "BianNvBtn":
				FunctionUtility.OpenUIBianNv2();
                break;
            case "ZhaoXinBtn":
                FunctionUtility.OpenUIZhaoXin2();
                break;
            case "OneBtn":
                FunctionUtility.OpenUIOneYuan();
                break;
            case "BuffBtn":
                FunctionUtility.OpenUIBuff();
                break;
            case "XianShiBtn":
                FunctionUtility.OpenUIXianShi();
                break;
            case "ChaoZhiBtn":
                FunctionUtility.OpenUIChaoZhi();
                break;
            case "onlineGiftBtn":
                FunctionUtility.OpenUITimeGift();
                break;
            case "FirstRecharge":
                FunctionUtility.OpenUIRechargeAward();
                break;
        }
    }
}
