using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗失败面板：再来一次或回到大厅
/// </summary>
public class FightFailed : MonoBehaviour
{
    public Button mAgainBtn;
    public Button mExitBtn;

    void Awake()
    {
        EventTriggerListener.Get(mAgainBtn.gameObject).onClick = OnAgainClick;
        EventTriggerListener.Get(mExitBtn.gameObject).onClick = OnExitClick;
    }

    public void Display()
    {
        Animation anim = GetComponent<Animation>();
        if (anim != null)
        {
            anim.Rewind();
            anim.Play();
        }
    }

    void OnAgainClick(GameObject go)
    {
        BattleMode battle = ToolUtility.GetBattleMode();
        if (battle == null)
        {
            return;
        }
        // 活动副本有每日次数
        DataFuben fb = DataCache.GetFubenById(battle.mSceneId);
        if (fb != null && fb.fbType != 0 && PlayerSelf.Instance.fbManager.GetCountByType((FBType)fb.fbType) <= 0)
        {
            SystemTip.Instance.Display("今天次数已用完", 2);
            return;
        }
        ToolUtility.ChangeScene(battle.mSceneId, Global.FightScene, "Loading");
    }

    void OnExitClick(GameObject go)
    {
        ToolUtility.ChangeScene(-1, Global.LobbyScene, "Loading");
    }
}
