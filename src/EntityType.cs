/// <summary>
/// 实体类型：决定角色模型的 tag 与层
/// </summary>
public enum EntityType
{
    None,
    Player,
    Enemy,
}
