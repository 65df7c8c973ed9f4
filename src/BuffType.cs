/// <summary>
/// buff 类型，取 buff 表的 buffType；同类型的 buff 在一个角色身上只保留一个
/// </summary>
public enum BuffType
{
}
