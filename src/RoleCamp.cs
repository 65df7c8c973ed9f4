/// <summary>
/// 角色阵营：CampOne 为玩家一方（英雄），CampTwo 为怪物一方；未设置（0）即中立，见 Camp.Neutral
/// </summary>
public enum RoleCamp
{
    CampOne = 1,
    CampTwo = 2,
}
