/// <summary>
/// 转盘概率表 rouletteProbability 的一行, id 为幸运值
/// </summary>
public class DataRouletteProbability
{
    public int id;
    /// <summary>
    /// probabilityN pairs with the DataRoulette cell whose rouletteIndex is N (1-14), so the
    /// fourteen columns cover every wheel position for this luck value.
    /// </summary>
    public float probability1;
    public float probability2;
    public float probability3;
    public float probability4;
    public float probability5;
    public float probability6;
    public float probability7;
    public float probability8;
    public float probability9;
    public float probability10;
    public float probability11;
    public float probability12;
    public float probability13;
    public float probability14;
}
