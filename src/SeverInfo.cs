/*
 * Plain containers passed through the message dispatcher. MsgData goes out as a request tagged
 * with its MsgType, SeverData comes back with the same type and the server's LitJson JsonData, and
 * NetWorkAnomalyData describes a network error panel.
 */
using LitJson;

/// <summary>
/// 与服务器往来的数据：请求类型、请求、回复和网络异常提示。
/// </summary>
public class SeverInfo
{
    public enum MsgType
    {
        INIT_DATA,      // 初始化帐号数据（金币、道具）
        EVERYDAY_SIGN,  // 每日签到
        READ_LEVEL,     // 读取关卡成绩
        PROPS_CONVERT,  // 金币兑换道具
        PROPS_DEDUCT,   // 扣除道具
        PROPS_SHOWPROP, // 查询道具数量
        PASS_LEVEL,     // 过关
        LEVEL_RANK,     // 关卡排行榜
        SHOW_ADMOB      // 广告展示
    }

    public class MsgData
    {
        public MsgType type;
        public int props_id;
        public int num;
        /// <summary>
        /// Opaque payload. The reply's msg carries it back, so the requester can tell which request
        /// a reply answers.
        /// </summary>
        public object msg;
        public int customs;
        public int score;
    }

    /// <summary>服务器的回复：msg 是请求带的 msg 原样返回，jd 是服务器的 JSON。</summary>
    public class SeverData
    {
        public MsgType type;
        public object msg;
        public JsonData jd;
    }

    public class NetWorkAnomalyData
    {
        public int panelType;
        public string text;
        public string btnText;
        /// <summary>
        /// Records which request failed, so the error panel can be tied to it.
        /// </summary>
        public MsgType requestType;
    }
}
