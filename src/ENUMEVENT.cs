/// <summary>
/// 游戏内消息键：道具数量变化时（EVT_PROPS_MESSAGE）刷新道具数字。
/// </summary>
public enum ENUMEVENT
{
    InitTools = AFEngine.MsgDispatch.EventType.EVT_PROPS_MESSAGE
}
