/// <summary>
/// 新活动(礼包)弹窗. Offers pop up only while the build shows buy dialogs (Global.ShowBuyDlg) and
/// the player allows automatic pop-ups (PlayerSelf.CanAutoPopActivity), and never over the guide
/// window, as UILobby's delayed events.
/// </summary>
public class NewActivityAbout
{
    public static bool GetNewActPopAllowed()
    {
        return Global.ShowBuyDlg && PlayerSelf.Instance.CanAutoPopActivity
            && !UIWindowManager.Instance.CheckUIIsOpen(WindowID.WindowID_GuideNew);
    }

    static bool sSpecialGiftShown = false;

    /// <summary>
    /// 超值礼包: opens the value gifts while any of the three is still unbought, at most once per
    /// start, so that the window the player asked for is reached afterwards.
    /// </summary>
    public static void ShowSpecialGift()
    {
        PlayerSelf p = PlayerSelf.Instance;
        if (!sSpecialGiftShown && GetNewActPopAllowed() && !(p.mNewActivityChaoZhiBuy1 && p.mNewActivityChaoZhiBuy2 && p.mNewActivityChaoZhiBuy3))
        {
            sSpecialGiftShown = true;
            FunctionUtility.OpenUIChaoZhi();
        }
    }
}
