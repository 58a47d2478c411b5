/// <summary>
/// 消息中心的模块键：UI 是界面发给网络模块的请求，Sever 是网络模块转给游戏场景的服务器回复。
/// </summary>
public enum ModuleID
{
    UI = 1,
    Sever = 2
}
