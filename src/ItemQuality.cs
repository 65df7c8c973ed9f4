/// <summary>
/// 品质, the props and equip tables' quality column (2 green, 3 blue, 4 purple).
/// </summary>
public enum ItemQuality
{
    White = 1,
    Green = 2,
    Blue = 3,
    Purple = 4,
}
