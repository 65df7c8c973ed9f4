/*
 * Drives the defeat panel. Awake wires the three buttons, and the revive result is heard only
 * while the panel is active. Revive asks GameBrain and then waits for
 * DelegateEventHandle.OnReviveResult, which hides the panel on success. Retry reloads the same
 * scene after checking the daily attempts left, and exit loads the lobby.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗失败面板：花钻石复活、再来一次或回到大厅
/// </summary>
public class FightFailed : MonoBehaviour
{
    public Button mAgainBtn;
    public Button mExitBtn;
    public Button mReviveBtn;

    void Awake()
    {
        EventTriggerListener.Get(mAgainBtn.gameObject).onClick = OnAgainClick;
        EventTriggerListener.Get(mExitBtn.gameObject).onClick = OnExitClick;
        EventTriggerListener.Get(mReviveBtn.gameObject).onClick = OnReviveClick;
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable means a hidden panel ignores results and
        // the static event drops its reference to it.
        DelegateEventHandle.OnReviveResult += OnReviveResult;
    }

    void OnDisable()
    {
        DelegateEventHandle.OnReviveResult -= OnReviveResult;
    }

    public void Display()
    {
        Animation anim = GetComponent<Animation>();
        if (anim != null)
        {
            // Rewind first so the animation restarts from the beginning each time the panel is
            // shown.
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
        // Normal fubens skip this check; any other type needs at least one attempt left for that
        // type before the scene reloads.
        if (fb != null && fb.fbType != (int)FBType.Normal && PlayerSelf.Instance.fbManager.GetCountByType((FBType)fb.fbType) <= 0)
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

    void OnReviveClick(GameObject go)
    {
        GameBrain.Instance.Revive();
    }

    // 钻石不够时复活被拒, 面板留着; 复活成功则关掉面板, 战斗继续
    void OnReviveResult(bool success)
    {
        if (success)
        {
            gameObject.SetActive(false);
        }
    }
}
