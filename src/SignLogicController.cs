/*
 * Shows the daily sign-in panel. checkShowPanel compares the stored LastSignDate with today's
 * server date: if they match, it loads scene 3; otherwise it opens the panel. signInOfPlayer sends
 * EVERYDAY_SIGN, and ParseMsg handles the reply by saving the date and coin total or showing the
 * server's error, then closes the panel.
 */
using System;
using UnityEngine;
using AFEngine;

/// <summary>
/// 每日签到：当天第一次开始游戏时显示签到面板，签到向服务器发送 EVERYDAY_SIGN，
/// 成功后按 "年,月,日" 记下 LastSignDate；面板关闭后继续进入地图。
/// </summary>
public class SignLogicController : MonoBehaviour
{
    public static bool hasShow = false;

    public UILabel goldLabel;

    void Awake()
    {
        // Paired with the removal in OnDestroy, so a destroyed panel stops receiving replies.
        MsgDispatch.AddListener(MsgDispatch.EventType.EVT_SERVICEDATA, ParseMsg);
    }

    void OnDestroy()
    {
        MsgDispatch.RemoveListener(MsgDispatch.EventType.EVT_SERVICEDATA, ParseMsg);
    }

    public static string Today()
    {
        DateTime now = myglobal.GetSeverTime;
        // Month and day are not zero-padded. Both the check and the save use this method, so the
        // stored string and the comparison always share one format.
        return now.Year.ToString() + "," + now.Month.ToString() + "," + now.Day.ToString();
    }

    public void checkShowPanel()
    {
        if (PlayerPrefs.GetString("LastSignDate") == Today())
        {
            hasShow = true;
            Application.LoadLevelAsync(3);
        }
        else
        {
            showPanel();
        }
    }

    public void showPanel()
    {
        hasShow = true;
        gameObject.SetActive(true);
        goldLabel.text = PlayerPrefs.GetInt("coinNum").ToString();
        Vector3 scale = transform.localScale;
        // The panel starts at a tenth of its size and grows back to its original scale with an
        // overshoot.
        transform.localScale = scale * 0.1f;
        gameObject.ScaleTo("scale", scale, "time", 0.4f, "EaseType", iTween.EaseType.easeOutBack);
    }

    public void signInOfPlayer()
    {
        // While canSign is false, a tap on the sign button does nothing.
        if (!ItemUIManager.canSign)
        {
            return;
        }
        SeverInfo.MsgData msgData = new SeverInfo.MsgData();
        msgData.type = SeverInfo.MsgType.EVERYDAY_SIGN;
        MsgDispatch.SendMsg((int)ModuleID.UI, msgData, true);
    }

    void ParseMsg(object param)
    {
        SeverInfo.SeverData data = param as SeverInfo.SeverData;
        // Every EVT_SERVICEDATA listener receives every reply, so replies of other types are
        // dropped here.
        if (data == null || data.type != SeverInfo.MsgType.EVERYDAY_SIGN)
        {
            return;
        }
        // Any code other than 1 is a failure. The date is not saved, so the panel appears again on
        // the next check.
        if ((int)data.jd["code"] != 1)
        {
            myglobal.Alert("[ff0000]" + data.jd["msg"], -185f, -145f, "zhadanNum");
            closePanel();
            return;
        }
        PlayerPrefs.SetString("LastSignDate", Today());
        PlayerPrefs.SetInt("coinNum", (int)data.jd["data"]["total_gold"]);
        goldLabel.text = PlayerPrefs.GetInt("coinNum").ToString();
        myglobal.Alert("签到成功，获得金币 " + data.jd["data"]["reward"], -185f, -145f, "zhadanNum");
        // The one-second delay leaves the success message visible before the panel closes.
        Invoke("closePanel", 1f);
    }

    public void closePanel()
    {
        gameObject.SetActive(false);
        // Scene 3 loads only when start_Scripts.isStart is set. Otherwise the panel just hides.
        if (start_Scripts.isStart)
        {
            Application.LoadLevelAsync(3);
        }
    }
}
