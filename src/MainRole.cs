/// <summary>
/// 主角：由RoleManager.SpawnMainRole创建，只存在一个
/// </summary>
public class MainRole : Role
{
    /// <summary>
    /// Adds nothing to Role; all setup comes from the base constructor.
    /// </summary>
    public MainRole(RoleCreateData data) : base(data)
    {
    }
}
