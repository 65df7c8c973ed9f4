/// <summary>
/// Picks a gold or diamond pay code from how much currency the player lacks, and starts real-money
/// payments through the SDK, logging the request and any success to TalkingData. The instance is
/// created on first access to Instance and then reused. Payments started without a callback end in
/// payCallback, which looks up the charged item's reward type.
/// </summary>
public class PayController
{
    private static PayController _instance;
    public PayController() { }

    public static PayController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PayController();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 购买游戏币，根据能够增加的游戏币数量计算支付代码
    /// </summary>
    /// <param name="shortGold">up限制的游戏币差值</param>
    /// <returns>支付代码</returns>
    public PayCode getPayCodeGold(int shortGold) 
	{
		// Anything above 400000 keeps this default, so 500000 also gives Gold40w.
		PayCode payCode = PayCode.Gold40w;
		// Zero or negative shortfalls also land here and give Gold2w; 60000 passes the first two
		// tests and gives Gold9w.
		if (shortGold <= 20000)
		{
			payCode = PayCode.Gold2w;
		}
		else if (shortGold > 20000 && shortGold <= 50000)
		{
			payCode = PayCode.Gold4w;
		}
		else if (shortGold > 50000 && shortGold <= 110000)
		{
			payCode = PayCode.Gold9w;
		}
		else if (shortGold > 110000 && shortGold <= 180000)
		{
			payCode = PayCode.Gold15w;
		}
		else if (shortGold > 180000 && shortGold <= 400000)
		{
			payCode = PayCode.Gold40w;
		}
		return payCode;
    }

    /// <summary>
    /// 购买钻石，根据能够增加的钻石数量计算支付代码
    /// </summary>
    /// <param name="shortDiamond">up限制的钻石差值</param>
    /// <returns>支付代码</returns>
	public PayCode getPayCodeDiamond(int shortDiamond)
	{
		// Anything above 160, including anything over 350, ends as Diamond450; 30 gives Diamond45.
		PayCode payCode = PayCode.Diamond450;
		if (shortDiamond <= 20)
		{
			payCode = PayCode.Diamond20;
		}
		else if (shortDiamond > 20 && shortDiamond <= 45)
		{
			payCode = PayCode.Diamond45;
		}
		else if (shortDiamond > 45 && shortDiamond <= 96)
		{
			payCode = PayCode.Diamond96;
		}
		else if (shortDiamond > 96 && shortDiamond <= 160)
		{
			payCode = PayCode.Diamond160;
		}
		else if (shortDiamond > 160 && shortDiamond <= 350)
		{
			payCode = PayCode.Diamond450;
		}
		return payCode;
    }
	
	public void payRMB(PayCode payCode, PayCallbackDelegate _callback, bool is360 = false)
	{
		PayCallbackDelegate callbackD;
		// With no caller callback, success handling falls to payCallback, which logs with is360 as
		// false and sends no recharge notification.
		if (_callback == null)
		{
			callbackD = new PayCallbackDelegate(this.payCallback);
		}
		else
		{
			callbackD = delegate(PayCode code, bool isSuccess)
			{
				// The caller's callback runs first; success logging and the notification follow
				// it.
				_callback(code, isSuccess);
				if (isSuccess)
				{
					// TalkingData 监测、统计
					TDController.Instance.payRMBSuccess(code, is360);
                    GameBrain.Instance.RechargeSuccNotify();
                }
			};
		}

        // The request is logged before the SDK call, whether or not payment succeeds.
        TDController.Instance.payRMBRequest(payCode, is360);
        ObvaVikSDK.Instance.payRMB(payCode, callbackD,is360);
	}

	public void payCallback(PayCode payCode, bool isSuccess)
	{
		if (isSuccess)
		{
			// TalkingData 监测、统计
			TDController.Instance.payRMBSuccess(payCode, false);
			// 发放充值回调
			this.getRewardWithPaycode(payCode);
		}
	}
	
	public void getRewardWithPaycode(PayCode payCode)
	{
		// The pay code's integer value is the charge item id.
		DataCharging itemData = DataCache.getChargeItemById((int)payCode);
		switch (itemData.rewardType)
		{
		// 金币
		case 1:
			break;
		// 钻石
		case 2:
			break;
		// 体力值
		case 3:
			break;
		// 少女礼包
		case 4:
			break;
		}
	}

}
