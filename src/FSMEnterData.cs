/// <summary>
/// 进入状态时携带的数据的基类（各状态的 EnterData 继承它）
/// </summary>
public class FSMEnterData
{
}
