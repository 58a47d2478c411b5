/*
 * Listens for request messages, turns each SeverInfo.MsgData into a JSON object and passes it to
 * GameServer while the sender's SendMsg call is still running, then queues the result. Update
 * drains the queue, storing good replies through Keep before it broadcasts them, so listeners read
 * updated PlayerPrefs. One instance is made at startup and kept across scene loads.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace AFEngine
{
    /// <summary>
    /// 网络模块：接收界面发来的请求（键 ModuleID.UI 与 EVT_NET_SEND_JSON），转成 JSON 发给服务器，
    /// 下一帧把回复以 SeverData 分发（EVT_SERVICEDATA 与 ModuleID.Sever），连不上时分发 NetWorkAnomalyData。
    /// </summary>
    public class NetManager : MonoBehaviour
    {
        private static NetManager instance;
        private readonly Queue<object> replies = new Queue<object>();

        // 道具ID与本地保存的键
        public static readonly Dictionary<int, string> PropKeys = new Dictionary<int, string>
        {
            { 2101701, "King_num" }, { 2101703, "Bomb_num" }, { 2101704, "Color_num" }, { 2101705, "Bottled_num" },
            { 2101706, "addMove_num" }, { 2101707, "Exchange_num" }, { 2101708, "Brush_num" }
        };

        /// <summary>
        /// Unity calls this once at startup; the instance check stops a second object, and
        /// DontDestroyOnLoad keeps the listeners registered across scene changes.
        /// </summary>
        [RuntimeInitializeOnLoadMethod]
        static void Create()
        {
            if (instance != null)
            {
                return;
            }
            GameObject go = new GameObject("NetManager");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<NetManager>();
        }

        void Awake()
        {
            // Both keys route to Request, so a message on either key produces one server request.
            MsgDispatch.AddListener((int)ModuleID.UI, Request);
            MsgDispatch.AddListener(MsgDispatch.EventType.EVT_NET_SEND_JSON, Request);
            MsgDispatch.AddListener(MsgDispatch.EventType.EVT_SDK_LOGIN_SUCCESS, OnLogin);
        }

        void OnDestroy()
        {
            MsgDispatch.RemoveListener((int)ModuleID.UI, Request);
            MsgDispatch.RemoveListener(MsgDispatch.EventType.EVT_NET_SEND_JSON, Request);
            MsgDispatch.RemoveListener(MsgDispatch.EventType.EVT_SDK_LOGIN_SUCCESS, OnLogin);
            if (instance == this)
            {
                instance = null;
            }
        }

        // 登录后读取帐号的关卡成绩
        void OnLogin(object param)
        {
            SeverInfo.MsgData data = new SeverInfo.MsgData();
            data.type = SeverInfo.MsgType.READ_LEVEL;
            Request(data);
        }

        void Request(object param)
        {
            // Anything other than MsgData, including null, is dropped with no reply and no
            // anomaly.
            SeverInfo.MsgData data = param as SeverInfo.MsgData;
            if (data == null)
            {
                return;
            }
            // showLoading is read inside the sender's SendMsg call, so the three-argument
            // overload's temporary value applies, and the panel closes again before Request
            // returns.
            bool loading = MsgDispatch.showLoading && Recieve.Instance != null;
            if (loading)
            {
                Recieve.Instance.ShowLoading();
            }
            JsonData json = new JsonData();
            json["type"] = data.type.ToString();
            json["account"] = Recieve.account ?? string.Empty;
            json["props_id"] = data.props_id;
            json["num"] = data.num;
            json["customs"] = data.customs;
            json["score"] = data.score;
            json["msg"] = data.msg == null ? string.Empty : data.msg.ToString();
            json["life"] = lifeCtrl.getlife();
            // When the network is unreachable the server is not contacted and the request follows
            // the null-reply path.
            string reply = myglobal.isNetworkReachable() ? GameServer.Request(json.ToJson()) : null;
            if (reply == null)
            {
                SeverInfo.NetWorkAnomalyData anomaly = new SeverInfo.NetWorkAnomalyData();
                anomaly.panelType = 1;
                anomaly.text = "网络异常，请检查网络后重试";
                anomaly.btnText = "重试";
                anomaly.requestType = data.type;
                // Queuing moves the broadcast out of the sender's call into this component's
                // Update.
                replies.Enqueue(anomaly);
            }
            else
            {
                SeverInfo.SeverData severData = new SeverInfo.SeverData();
                severData.type = data.type;
                severData.msg = data.msg;
                severData.jd = JsonMapper.ToObject(reply);
                replies.Enqueue(severData);
            }
            if (loading)
            {
                Recieve.Instance.DestroyLoading();
            }
        }

        void Update()
        {
            // Looping on the live queue also dispatches, in the same Update, replies that
            // listeners enqueue while it runs.
            while (replies.Count > 0)
            {
                object reply = replies.Dequeue();
                SeverInfo.SeverData data = reply as SeverInfo.SeverData;
                if (data == null)
                {
                    MsgDispatch.SendMsg(MsgDispatch.EventType.EVT_NETWORK_ANOMALY, reply);
                    continue;
                }
                Keep(data);
                MsgDispatch.SendMsg(MsgDispatch.EventType.EVT_SERVICEDATA, data);
                MsgDispatch.SendMsg((int)ModuleID.Sever, data);
            }
        }

        // 初始化与读取关卡的回复由网络模块自己保存
        static void Keep(SeverInfo.SeverData data)
        {
            // Only replies whose code is 1 are stored; the others are still broadcast by Update.
            if (!myglobal.JsonDataContainsKey(data.jd, "code") || (int)data.jd["code"] != 1)
            {
                return;
            }
            JsonData d = data.jd["data"];
            if (data.type == SeverInfo.MsgType.INIT_DATA)
            {
                myglobal.SetSeverTime((int)d["time"]);
                PlayerPrefs.SetInt("coinNum", (int)d["gold"]);
                myglobal.OpenAdmobNum = (int)d["open_admob"];
                foreach (KeyValuePair<int, string> prop in PropKeys)
                {
                    string id = prop.Key.ToString();
                    // A prop missing from the reply's props object is set to 0. Example: props
                    // {"2101703": 2} gives Bomb_num 2 and the other six keys 0.
                    PlayerPrefs.SetInt(prop.Value, myglobal.JsonDataContainsKey(d["props"], id) ? (int)d["props"][id] : 0);
                }
                myglobal.isInitSuccess = true;
                myglobal.GLlogError("init data ok, " + (Time.realtimeSinceStartup - myglobal.debugTime) + "s");
            }
            else if (data.type == SeverInfo.MsgType.SHOW_ADMOB)
            {
                // 服务器同意展示广告：按请求带的名字转发（show_admob）
                MsgDispatch.SendMsg(data.msg.ToString(), data);
            }
            else if (data.type == SeverInfo.MsgType.READ_LEVEL)
            {
                foreach (string level in d.Keys)
                {
                    // Keeps the higher value, and PlayerPrefs.GetInt gives 0 for a missing key. A
                    // server value of 2 replaces a missing or 1 local value, while a local 3
                    // stays.
                    if ((int)d[level] > PlayerPrefs.GetInt(level))
                    {
                        PlayerPrefs.SetInt(level, (int)d[level]);
                    }
                }
            }
        }
    }
}
