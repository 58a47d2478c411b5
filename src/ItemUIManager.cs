/// <summary>
/// 界面状态：帮助界面打开时不能签到。
/// </summary>
public class ItemUIManager
{
    public static bool canSign = true;
}
