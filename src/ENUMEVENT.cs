/// <summary>
/// 游戏内消息键：道具数量变化时（EVT_PROPS_MESSAGE）刷新道具数字。
/// </summary>
public enum ENUMEVENT
{
    InitTools = AFEngine.MsgDispatch.EventType.EVT_PROPS_MESSAGE
}

// 消息中心里游戏场景用的键
public enum CONST_EVENT
{
    CONST_GAMEPOWER = 20481 // 道具数量变了，刷新棋盘上的道具按钮
}
