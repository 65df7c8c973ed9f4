/// <summary>
/// 超时失败面板，按钮与战斗失败面板相同，只是没有复活
/// </summary>
public class FailedWithoutTime : FightFailed
{
    void Start()
    {
        // Hides the revive button inherited from FightFailed when the panel starts.
        mReviveBtn.gameObject.SetActive(false);
    }
}
