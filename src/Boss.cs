/// <summary>
/// Boss：由RoleManager.SpawnBoss创建，AI由AIBossControl驱动，血条由BossHp显示
/// </summary>
public class Boss : Role
{
    /// <summary>
    /// Adds nothing of its own; the creation data goes straight to Role.
    /// </summary>
    public Boss(RoleCreateData data) : base(data)
    {
    }
}
