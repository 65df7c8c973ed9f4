// Stand-in for TalkingData, the analytics service (not part of the game): each call, once the
// game has turned Global.TDSwitch on, writes one log line; nothing is sent.
using UnityEngine;

public class TDController
{
    public static readonly TDController Instance = new TDController();

    private void Log(string line)
    {
        if (Global.TDSwitch)
        {
            Debug.Log("[TD] " + line);
        }
    }

    public void useItem(string item, int count) { Log("useItem " + item + " x" + count); }

    public void purchaseItem(string item, int count, float price) { Log("purchaseItem " + item + " x" + count + " " + price); }

    public void payRMBRequest(PayCode payCode, bool is360) { Log("payRMBRequest " + payCode); }

    public void payRMBSuccess(PayCode payCode, bool is360) { Log("payRMBSuccess " + payCode); }

    public void onRewardVirtualCurrency(int amount, string reason) { Log("reward " + amount + " " + reason); }

    public void updateLevel(int level) { Log("updateLevel " + level); }

    public void missionBegin(string mission) { Log("missionBegin " + mission); }

    public void missionFail(string mission, string cause) { Log("missionFail " + mission + " " + cause); }

    public void missionSuccess(string mission, BattleStatistic statistic) { Log("missionSuccess " + mission); }

    public void guideStatistic(int chainId, int guideId) { Log("guide " + chainId + " " + guideId); }
}
