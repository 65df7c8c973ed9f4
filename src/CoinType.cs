/// <summary>
/// The two currencies, gold and diamonds, with Gold as 0 and Diamond as 1.
/// </summary>
public enum CoinType
{
    Gold,
    Diamond,
}
