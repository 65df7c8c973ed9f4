/// <summary>
/// 角色创建完成通知
/// </summary>
public class RoleBuildNotify : NotifyBase<RoleBuildNotify, RoleBuildNotify.Listener>
{
    public interface Listener
    {
        void OnPlayerBuild(Role role);
    }

    public void NotifyPlayerBuild(Role role)
    {
        // Each registered listener receives the newly built role, iterated over a snapshot of the
        // list.
        Notify(l => l.OnPlayerBuild(role));
    }
}
