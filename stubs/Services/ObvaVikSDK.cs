// Stand-in for the ObvaVik SDK, the phone's billing and sign-in service (not part of the game).
// It talks to no one: payments answer unpaid unless a test has set PayForTests, and sign-in and
// the operator queries answer as a phone without a SIM card would.
using UnityEngine;

public class ObvaVikSDK
{
    public static readonly ObvaVikSDK Instance = new ObvaVikSDK();

    // Only tests set this; nothing in the game or the host may.
    public static bool PayForTests = false;

    public void payRMB(PayCode payCode, PayCallbackDelegate callback, bool is360)
    {
        Debug.Log(string.Format("ObvaVikSDK.payRMB {0} -> {1}", payCode, PayForTests ? "paid" : "unpaid"));
        if (callback != null)
        {
            callback(payCode, PayForTests);
        }
    }

    // No SIM: no operator.
    public void getMobileOperator()
    {
        Global.operatorType = OperatorType.Default;
    }

    // No SIM: no service number to show.
    public string getTelShow()
    {
        return string.Empty;
    }

    // No SIM: no operator's pay tip.
    public int getTipType()
    {
        return 0;
    }

    // No SIM: sign-in fails.
    public void login()
    {
        Global.isLogin = false;
        Debug.Log("ObvaVikSDK.login -> not signed in");
    }
}
