/*
 * Keeps a table from event key to a list of callbacks and calls them synchronously, in
 * registration order, when a message is sent on that key. Int and EventType keys share one
 * boxed-int key space, while string keys are separate, so the string "12289" never reaches
 * listeners of 12289.
 */
using System;
using System.Collections.Generic;

namespace AFEngine
{
    /// <summary>
    /// 消息中心：按整数或字符串键登记回调，发送时依次调用。
    /// EventType 的值就是整数键，所以 EVT_NETWORK_ANOMALY 与 12289 是同一个键。
    /// </summary>
    public static class MsgDispatch
    {
        public enum EventType
        {
            EVT_NET_SEND_JSON = 4097,     // 发送给服务器的请求
            EVT_SERVICEDATA = 4098,       // 服务器返回的数据
            EVT_CONVERT_COIN = 8193,      // 用金币兑换道具
            EVT_PROPS_MESSAGE = 8194,     // 道具数量变化
            EVT_NETWORK_ANOMALY = 12289,  // 网络异常
            EVT_SDK_LOGIN_SUCCESS = 16385 // SDK登录成功
        }

        /// <summary>
        /// Keys are boxed ints or strings compared by value through Equals; a key's list is created
        /// on its first Add and stays in the table, possibly empty, after its callbacks are
        /// removed.
        /// </summary>
        private static readonly Dictionary<object, List<Action<object>>> listeners = new Dictionary<object, List<Action<object>>>();

        /// <summary>发送时第三个参数为 true：网络模块在等待回复时显示加载提示。</summary>
        public static bool showLoading;

        public static void AddListener(int id, Action<object> callback) { Add(id, callback); }
        public static void AddListener(string id, Action<object> callback) { Add(id, callback); }
        public static void AddListener(EventType id, Action<object> callback) { Add((int)id, callback); }
        public static void RemoveListener(int id, Action<object> callback) { Remove(id, callback); }
        public static void RemoveListener(string id, Action<object> callback) { Remove(id, callback); }
        public static void RemoveListener(EventType id, Action<object> callback) { Remove((int)id, callback); }

        public static void SendMsg(int id, object data) { Send(id, data); }
        public static void SendMsg(string id, object data) { Send(id, data); }
        public static void SendMsg(EventType id, object data) { Send((int)id, data); }
        /// <summary>
        /// The flag holds only for this send and is put back in finally even if a callback throws,
        /// so a nested send through a plain overload sees the value this call set.
        /// </summary>
        public static void SendMsg(int id, object data, bool isShowLoading)
        {
            bool old = showLoading;
            showLoading = isShowLoading;
            try { Send(id, data); }
            finally { showLoading = old; }
        }

        private static void Add(object id, Action<object> callback)
        {
            List<Action<object>> list;
            if (!listeners.TryGetValue(id, out list))
            {
                list = new List<Action<object>>();
                listeners[id] = list;
            }
            // Duplicates are kept: adding one callback twice makes each send call it twice, and
            // one Remove takes out only the first copy.
            list.Add(callback);
        }

        // 委托按目标和方法比较，所以 new Action<object>(F) 能移除先前登记的 F
        private static void Remove(object id, Action<object> callback)
        {
            List<Action<object>> list;
            if (listeners.TryGetValue(id, out list))
            {
                list.Remove(callback);
            }
        }

        private static void Send(object id, object data)
        {
            List<Action<object>> list;
            if (!listeners.TryGetValue(id, out list))
            {
                return;
            }
            // Iterating a copy lets callbacks add or remove listeners during the send; callbacks
            // added now wait for the next send, and the Contains check skips one that an earlier
            // callback in this send removed.
            foreach (Action<object> callback in list.ToArray())
            {
                if (list.Contains(callback))
                {
                    callback(data);
                }
            }
        }
    }
}
