/*
 * Holds shared static state: UI scale, level count and map positions, the scene and level to load
 * next, star score thresholds and the chosen boosters. It also keeps a server clock. SetSeverTime
 * records a server Unix time together with Time.realtimeSinceStartup, and GetSeverTime adds the
 * real time passed since then, which does not depend on Time.timeScale. Before SetSeverTime is
 * called, the clock starts from the device time taken when the class is first used. The remaining
 * methods wrap logging, reachability, JSON key checks, account-name checks and a floating alert.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 全局数据与公用方法。
/// </summary>
public class myglobal
{
    public static float mUIFactor = 1f;          // 界面缩放（不超过1）
    public static float mUIFactorOriginal = 1f;  // 未限制的界面缩放
    public static int maxLevel;                  // 关卡总数（planePos）
    public static List<Vector3> posList = new List<Vector3>(); // 地图上每关的位置
    public static int loadScenes = 1;            // 加载界面之后进入的场景
    public static int loadBoardNum = 1;          // 要进入的关卡
    public static bool openNext;
    public static bool openNext_2;
    public static bool openTest;
    public static bool isOpenAll;
    public static bool isSwitchAccount;
    public static bool isInitSuccess;
    public static float debugTime;
    public static Dictionary<int, int[]> targetScore = new Dictionary<int, int[]>(); // 每关三颗星的分数
    public static int[] Tool_arr = new int[3];   // 进入关卡时选择的道具：调色球、组合球、炸弹糖

    private static DateTime severTime = DateTime.Now;
    /// <summary>
    /// This is realtimeSinceStartup at the last SetSeverTime. It stays 0 until then, so the first
    /// readings add all the time since startup to the device time taken at class load.
    /// </summary>
    private static float severTimeAt;

    /// <summary>服务器时间：初始化时服务器给的时间，加上之后经过的时间。</summary>
    public static DateTime GetSeverTime
    {
        // If the server gave 10:00:00 when realtimeSinceStartup was 30, then at 95 this returns
        // 10:01:05.
        get { return severTime.AddSeconds(Time.realtimeSinceStartup - severTimeAt); }
    }

    public static void SetSeverTime(long unixSeconds)
    {
        // Stored as local time; lifeCtrl.Now turns it back into Unix seconds through
        // DateTimeOffset.
        severTime = DateTimeOffset.FromUnixTimeSeconds(unixSeconds).LocalDateTime;
        severTimeAt = Time.realtimeSinceStartup;
    }

    public static void GLlog(object str)
    {
        Debug.Log(str);
    }

    public static void GLlogError(object str)
    {
        Debug.LogError(str);
    }

    public static bool isNetworkReachable()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public static bool JsonDataContainsKey(JsonData data, string key)
    {
        // Returns false for null or non-object data before ContainsKey is asked.
        return data != null && data.IsObject && data.ContainsKey(key);
    }

    /// <summary>帐号只能由文字、数字和下划线组成，含有其他字符时返回 true。</summary>
    public static bool ComperaWord(string str)
    {
        // An empty string gives false. char.IsLetterOrDigit accepts any Unicode letter, so Chinese
        // characters count as allowed.
        foreach (char c in str)
        {
            if (!char.IsLetterOrDigit(c) && c != '_')
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 在 MainPanel 的 (x, y) 处显示一条提示，2秒后消失；同名的旧提示先移除。
    /// </summary>
    public static void Alert(string text, float x, float y, string name)
    {
        // Finding and destroying by name keeps at most one alert of each name on screen.
        GameObject old = GameObject.Find(name);
        if (old != null)
        {
            UnityEngine.Object.Destroy(old);
        }
        GameObject alert = UnityEngine.Object.Instantiate(Resources.Load("Alert")) as GameObject;
        alert.name = name;
        GameObject parent = GameObject.Find("MainPanel");
        if (parent != null)
        {
            alert.transform.parent = parent.transform;
        }
        alert.transform.localPosition = new Vector3(x, y, -500f);
        // Scaled by mUIFactor so the alert matches the rest of the UI.
        alert.transform.localScale = Vector3.one * mUIFactor;
        alert.GetComponent<UILabel>().text = text;
        // Drifts up 60 units over 1.5 s. It is destroyed at 2 s, so it rests at the top for 0.5 s.
        GSTweenExtends.MoveTo(alert, "position", alert.transform.position + new Vector3(0, 60f, 0), "time", 1.5f, "EaseType", iTween.EaseType.linear);
        UnityEngine.Object.Destroy(alert, 2f);
        GLlog("Alert: " + text);
    }

    public static int OpenAdmobNum;              // 为 2 时结算面板弹出插屏广告
    public static int AdButton;                  // 结算面板是否有看广告按钮

    /// <summary>iPhone X 刘海屏的界面偏移，其他机型为 0。</summary>
    public static float GetIphoneXOffect(int type)
    {
        return 0f;
    }
}
