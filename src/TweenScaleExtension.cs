/// <summary>
/// TweenScale 扩展: 回到起始状态, 以便再次 PlayForward
/// </summary>
public static class TweenScaleExtension
{
    public static void ResetToBeginningExtension(this TweenScale tween)
    {
        tween.ResetToBeginning();
    }
}
