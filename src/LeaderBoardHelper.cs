/// <summary>
/// 排行榜：结算的星星动画播完后 finishEffect 为 true。
/// </summary>
public static class LeaderBoardHelper
{
    public static bool finishEffect;
}
