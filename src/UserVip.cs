/// <summary>
/// Holds whether the user is a VIP and whether today's gain has been taken; OnDailyUpdate clears
/// the latter so it can be taken again.
/// </summary>
public class UserVip
{
    private bool isVip = false;
    //今天是否已经领取了
    private bool gainToday = false;
    public UserVip()
	{
	}
	public void OnDailyUpdate()
	{
		gainToday= false;
	}
    public bool IsVip
    {
        set
        {
            isVip = value;
        }
        get
        {
            return isVip;
        }
    }
    public bool GainToday
    {
        set
        {
            gainToday = value;
        }
        get
        {
            return gainToday;
        }
    }
}
