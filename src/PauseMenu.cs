/*
 * Pause menu that is also used when a trial ends, with its buttons wired in Awake. Continue
 * restores time and music and hides the menu. Exit restores them too, gives up a running fight,
 * and loads the lobby scene through the loading scene.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗暂停菜单：继续或退出到大厅；试玩结束时也用它，只是没有继续按钮
/// </summary>
public class PauseMenu : MonoBehaviour
{
    public Button mContinueBtn;
    public Button mExitBtn;

    void Awake()
    {
        EventTriggerListener.Get(mContinueBtn.gameObject).onClick = OnContinueClick;
        EventTriggerListener.Get(mExitBtn.gameObject).onClick = OnExitClick;
    }

    public void HideContinueBtn()
    {
        mContinueBtn.gameObject.SetActive(false);
    }

    void OnContinueClick(GameObject go)
    {
        Resume();
        gameObject.SetActive(false);
    }

    void OnExitClick(GameObject go)
    {
        // 有继续按钮时战斗还未结束，退出即放弃
        BattleMode battle = ToolUtility.GetBattleMode();
        if (battle != null && mContinueBtn.gameObject.activeSelf)
        {
            battle.FightFailedGiveUp();
        }
        // Global.TimeScale and Time.timeScale persist across scene loads, so they are reset before
        // leaving.
        Resume();
        ToolUtility.ChangeScene(-1, Global.LobbyScene, "Loading");
    }

    // 恢复暂停前的时间与音乐
    void Resume()
    {
        // Global.TimeScale is set first and then copied to Time.timeScale, keeping both at 1.
        Global.TimeScale = 1f;
        Time.timeScale = Global.TimeScale;
        AudioManager.Instance.ResumeBGM();
    }
}
