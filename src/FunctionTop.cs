/*
 * Binds the top-bar buttons to FunctionUtility open calls and refreshes badges on three
 * TopFuncEnter entries. Init runs all three checks, and each check can also be called alone to
 * refresh just its entry. m7MarkEnter flashes while PlayerSelf reports nothing gained today and
 * takes its tip from UILobby. mVIPEnter flashes unless the player is VIP and has already gained
 * today. mRouleeteEnter gets only a tip from UILobby.
 */
using UnityEngine;
using UnityEngine.UI;

public class FunctionTop : MonoBehaviour
{
    /// <summary>
    /// 运营活动
    /// </summary>
    public Button mActivityBtn;
    public TopFuncEnter mActivityEnter;
    /// <summary>
    /// 商城
    /// </summary>
    public Button mMallBtn;
    /// <summary>
    /// 充值
    /// </summary>
    public Button mRechargeBtn;
    /// <summary>
    /// 7日签到
    /// </summary>
    public Button m7MarkBtn;
    public TopFuncEnter m7MarkEnter;
    /// <summary>
    /// 占卜
    /// </summary>
    public TopFuncEnter mRouleeteEnter;
    public Button mRouleeteBtn;
    /// <summary>
    /// VIP
    /// </summary>
    public TopFuncEnter mVIPEnter;
    public Button mVipBtn;
    public Button mGiftBtn;

    void Awake()
    {
        EventTriggerListener.Get(mMallBtn.gameObject).onClick = OnMallClick;
        EventTriggerListener.Get(mRechargeBtn.gameObject).onClick = OnRechargeClick;
        EventTriggerListener.Get(m7MarkBtn.gameObject).onClick = On7MarkClick;
        EventTriggerListener.Get(mRouleeteBtn.gameObject).onClick = OnRouleeteClick;
        EventTriggerListener.Get(mVipBtn.gameObject).onClick = OnVipClick;
        EventTriggerListener.Get(mGiftBtn.gameObject).onClick = OnGiftClick;
    }

    public void Init()
    {
        Check7DMarkFlash();
        CheckVipFlash();
        CheckRouleete();
    }

    public void CheckActivityVisible()
    {

    }

    public void CheckXianshiVisible()
    {

    }

    public void Check7DMarkFlash()
    {
        // TodayHasGain false gives SetFlashVisible(true). The tip comes from a separate UILobby
        // check, so flash and tip can differ.
        m7MarkEnter.SetFlashVisible(!PlayerSelf.Instance.TodayHasGain);

        bool visible = UILobby.Instance.CheckMarkNeedEventTip();
        m7MarkEnter.SetTip(visible);
    }

    public void CheckVipFlash()
    {
        // A VIP who has gained today gives false, so there is no flash. A non-VIP, or a VIP who
        // has not gained today, gives true.
        mVIPEnter.SetFlashVisible(!(PlayerSelf.Instance.Vip.IsVip && PlayerSelf.Instance.Vip.GainToday));
    }

    public void CheckRouleete()
    {
        bool visible = UILobby.Instance.CheckRouleeteNeedEventTip();
        mRouleeteEnter.SetTip(visible);
    }

    void OnActivityClick(GameObject go)
    {
        AudioManager.Instance.PlayEffectAudio("click");
        FunctionUtility.OpenUIActivity();
    }

    void OnMallClick(GameObject go)
    {
        AudioManager.Instance.PlayEffectAudio("click");
        FunctionUtility.OpenUIMall();
    }

    void OnRechargeClick(GameObject go)
    {
        AudioManager.Instance.PlayEffectAudio("click");
        FunctionUtility.OpenUIRecharge();
    }

    void On7MarkClick(GameObject go)
    {
        AudioManager.Instance.PlayEffectAudio("click");
        FunctionUtility.OpenUI7DayMark();
    }

    void OnXianshiClick(GameObject go)
    {
        AudioManager.Instance.PlayEffectAudio("click");
        FunctionUtility.OpenUITimeGift();
    }

    void OnRouleeteClick(GameObject go)
    {
        AudioManager.Instance.PlayEffectAudio("click");
        FunctionUtility.OpenUIRouleete();
    }

    void OnVipClick(GameObject go)
    {
        AudioManager.Instance.PlayEffectAudio("click");
        FunctionUtility.OpenUIVip();
    }
    /// <summary>
    /// 专属礼包
    /// </summary>
    void OnGiftClick(GameObject go)
    {
        AudioManager.Instance.PlayEffectAudio("click");
        // Opens the notice UI with argument 0 and then shows the special gift.
        FunctionUtility.OpenNotice(0);
        NewActivityAbout.ShowSpecialGift();
    }
}
