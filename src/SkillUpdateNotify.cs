/// <summary>
/// 技能升级通知
/// </summary>
public class SkillUpdateNotify : NotifyBase<SkillUpdateNotify, SkillUpdateNotify.Listener>
{
    public interface Listener
    {
        void OnSkillUpgrade(int scId, PartnerInfo pInfo);
    }

    public void NotifySkillUpdate(int scId, PartnerInfo pInfo)
    {
        // Hands NotifyBase a lambda that calls OnSkillUpgrade with both arguments, leaving the
        // choice of listeners to the base.
        Notify(l => l.OnSkillUpgrade(scId, pInfo));
    }
}
