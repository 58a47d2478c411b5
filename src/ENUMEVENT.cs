// 消息中心里游戏场景用的键
public enum CONST_EVENT
{
    CONST_GAMEPOWER = 20481 // 道具数量变了，刷新棋盘上的道具按钮
}
