/*
 * Runs the game scene's buttons: pause, settings, sound, help pages, exit, end-of-level navigation
 * and the in-game tools. Tool buttons read counts kept in PlayerPrefs and open the buy panel when
 * a count is zero; otherwise OpenTool arms one tool and switches the board's state. Purchases and
 * the add-move deduction go to the server through MsgDispatch. Replies come back through ParseMsg,
 * which sends deduction replies to AddMoveMsg and applies conversion replies to the stored counts.
 * isStoreClick blocks a second purchase until a reply or a network error arrives. Every scene
 * change goes through scene 3.
 */
using System.Collections.Generic;
using AFEngine;
using LitJson;
using UnityEngine;

/// <summary>
/// 游戏场景的控制：暂停（stop）、设置面板（Set）、道具的开关和结算的输赢。
/// </summary>
public class GameController1 : MonoBehaviour
{
    /// <summary>
    /// These are static, so they keep their values across scene loads unless OpenTool resets them.
    /// </summary>
    public static bool BombOpen;       // 选了炸弹，点棋子就炸
    public static bool openBrush;      // 选了刷子
    public static bool openExchange;   // 选了交换

    public bool stop_Bool;             // 已暂停
    public bool SetClick = true;       // 设置面板收起
    public bool openTool;              // 有道具打开着
    public bool Win;
    public bool isStoreClick;
    public bool isAddMoveWithMoveOver; // 已经看广告加过步数
    public GameObject Brush_spr;
    public GameObject buy_label, stopPanel;
    public GameObject explainButton, exitButton, stopButton, soundButton;
    GameObject[] explainPages;         // 帮助的四页
    /// <summary>
    /// The count starts at 1, so explainPages[i_num - 1] is the page on screen.
    /// </summary>
    int i_num = 1;                     // 帮助翻到第几页
    public UIControllerGame UIController_Game;

    // 用“+5步”道具（2101706）的回复：成功加5步，没有道具时提示购买
    void AddMoveMsg(SeverInfo.SeverData data)
    {
        // Only replies whose msg reads 2101706, the add-move id, are handled; other deduction
        // replies are ignored.
        if (data.msg == null || data.msg.ToString() != "2101706")
        {
            return;
        }
        // Any code other than 1 is a failure. If the move-over panel is open, it shows its own
        // failure; otherwise the buy dialog opens.
        if ((int)data.jd["code"] != 1)
        {
            GameObject panel = GameObject.Find("MoveOverPanel");
            if (panel != null) panel.GetComponent<MoveOverPanel>().buyFailure();
            else UIController_Game.Show_Buy("addMove");
            return;
        }
        // The server's count replaces the local one, which is never decremented on the client.
        PlayerPrefs.SetInt("addMove_num", (int)data.jd["data"]["num"]);
        addMove();
    }

    /// <summary>暂停或继续：暂停时显示暂停面板，棋盘停下。</summary>
    public void stop_Click()
    {
        // After each call, stop_Bool and Board.GamePaused hold the same value.
        stop_Bool = !stop_Bool;
        Board.GamePaused = stop_Bool;
        if (stopPanel != null)
        {
            stopPanel.SetActive(stop_Bool);
        }
    }

    /// <summary>展开或收起设置面板。</summary>
    public void Set_Click()
    {
        // True means collapsed, so the first click opens the panel from the default. The fixed
        // position slides the panel away.
        SetClick = !SetClick;
        if (!SetClick)
        {
            UIController_Game.ShowSetPanel();
        }
        else
        {
            UIController_Game.setPanel.MoveTo("position", new Vector3(-798f, -813f, -1f), "time", 0.8f);
        }
    }

    /// <summary>道具用完，道具栏回到平时的样子（各道具的开关由用它的地方自己关）。</summary>
    public void _returnBar()
    {
        openTool = false;
    }

    void Awake()
    {
        // The listeners are added here and removed in OnDestroy, so the dispatcher stops calling
        // this object once it is destroyed.
        MsgDispatch.AddListener(MsgDispatch.EventType.EVT_SERVICEDATA, ParseMsg);
        MsgDispatch.AddListener(MsgDispatch.EventType.EVT_NETWORK_ANOMALY, NetAnomaly);
    }

    void OnDestroy()
    {
        MsgDispatch.RemoveListener(MsgDispatch.EventType.EVT_SERVICEDATA, ParseMsg);
        MsgDispatch.RemoveListener(MsgDispatch.EventType.EVT_NETWORK_ANOMALY, NetAnomaly);
    }

    // 购买时连不上服务器：可以再买
    void NetAnomaly(object param)
    {
        SeverInfo.NetWorkAnomalyData a = param as SeverInfo.NetWorkAnomalyData;
        // Only a failed conversion that this controller started is handled. Clearing the flag lets
        // the player try again.
        if (a == null || a.requestType != SeverInfo.MsgType.PROPS_CONVERT || !isStoreClick) return;
        isStoreClick = false;
        buy_label.SetActive(false);
        UIController_Game.Alert(a.text);
    }

    /// <summary>道具栏的炸弹、刷子、交换：有就打开（再点收起），点一个棋子使用；没有就打开购买面板。</summary>
    public void Bomb_Click()
    {
        if (PlayerPrefs.GetInt("Bomb_num") <= 0) { UIController_Game.Show_Buy("Bomb"); return; }
        // Passing the negated flag makes a second click disarm the tool. The other two tools are
        // switched off, so at most one tool is armed.
        OpenTool(!BombOpen, false, false);
    }

    public void Brush_Click()
    {
        if (PlayerPrefs.GetInt("Brush_num") <= 0) { UIController_Game.Show_Buy("Brush"); return; }
        OpenTool(false, !openBrush, false);
        if (openBrush) Brush_spr = (GameObject)Instantiate(Resources.Load("Brush_spr"));
    }

    public void Exchange_Click()
    {
        if (PlayerPrefs.GetInt("Exchange_num") <= 0) { UIController_Game.Show_Buy("Exchange"); return; }
        OpenTool(false, false, !openExchange);
    }

    void OpenTool(bool bomb, bool brush, bool exchange)
    {
        // Board gets its own copy of the bomb flag; the brush and exchange flags exist only here.
        BombOpen = Board.BombOpen = bomb;
        openBrush = brush;
        openExchange = exchange;
        openTool = bomb || brush || exchange;
        if (openTool) UIController_Game.board.board_true(); else UIController_Game.board.board_false();
    }

    /// <summary>加步数：有就用一个加 5 步，没有就打开购买面板。</summary>
    public void addMove_Click()
    {
        // The count is not lowered here; AddMoveMsg stores the server's number when the reply
        // arrives.
        if (PlayerPrefs.GetInt("addMove_num") <= 0) { UIController_Game.Show_Buy("addMove"); return; }
        SeverInfo.MsgData msg = new SeverInfo.MsgData();
        msg.type = SeverInfo.MsgType.PROPS_DEDUCT;
        msg.props_id = 2101706;
        msg.num = 1;
        // AddMoveMsg accepts a reply only if this msg value comes back as 2101706.
        msg.msg = 2101706;
        MsgDispatch.SendMsg((int)ModuleID.UI, msg, false);
    }

    /// <summary>刷子每关只能用一次。</summary>
    public void Brush_exp()
    {
        UIController_Game.Show_Buy("Brush_exp");
    }

    // 购买面板：用金币兑换道具（PROPS_CONVERT），关掉面板
    public void store_Bomb_buy() { Buy(2101703); }
    public void store_Brush_buy() { Buy(2101708); }
    public void store_Exchange_buy() { Buy(2101707); }
    public void store_addMove_buy() { Buy(2101706); }
    public void outBombPanel() { UIController_Game.out_BoyBomb(); }
    public void outAddMove2() { UIController_Game.out_BoyBomb(); }

    void Buy(int propsId)
    {
        // While isStoreClick is set, further purchases are ignored and buy_label stays visible.
        // ParseMsg or NetAnomaly clears the flag.
        if (isStoreClick) return;
        isStoreClick = true;
        buy_label.SetActive(true);
        SeverInfo.MsgData msg = new SeverInfo.MsgData();
        msg.type = SeverInfo.MsgType.PROPS_CONVERT;
        msg.props_id = propsId;
        MsgDispatch.SendMsg(MsgDispatch.EventType.EVT_NET_SEND_JSON, msg);
    }

    void ParseMsg(object param)
    {
        SeverInfo.SeverData a = param as SeverInfo.SeverData;
        // Deduction replies are handled before the purchase guard, so they do not depend on
        // isStoreClick.
        if (a != null && a.type == SeverInfo.MsgType.PROPS_DEDUCT) AddMoveMsg(a);
        if (a == null || a.type != SeverInfo.MsgType.PROPS_CONVERT || !isStoreClick) return;
        isStoreClick = false;
        buy_label.SetActive(false);
        // Code 0 shows the server's message. Any other code is treated as success.
        if ((int)a.jd["code"] == 0)
        {
            UIController_Game.Alert((string)a.jd["msg"]);
            return;
        }
        JsonData data = a.jd["data"];
        PlayerPrefs.SetInt("coinNum", (int)data["total_gold"]);
        // For example, if PropKeys gives "Bomb_num", the count is stored under that key and
        // ShowNum updates the objects named BombLabel and BombNum.
        string key = NetManager.PropKeys[(int)data["props_id"]];
        int num = (int)data["num"];
        PlayerPrefs.SetInt(key, num);
        ShowNum(key.Replace("_num", ""), num);
        UIController_Game.out_BoyBomb();
    }

    // 道具按钮上的数量：NAMELabel 写数量，NAMENum 是数字底图
    static void ShowNum(string name, int num)
    {
        GameObject label = GameObject.Find(name + "Label"), bg = GameObject.Find(name + "Num");
        if (label != null) label.GetComponent<UILabel>().text = num.ToString();
        if (bg != null) bg.GetComponent<UISprite>().spriteName = "shuzi0";
    }

    /// <summary>声音开关。</summary>
    public void sound_Click()
    {
        // Any nonzero volume counts as on. Toggling always lands on 0 or 1, so a partial volume is
        // not kept.
        AudioListener.volume = AudioListener.volume != 0 ? 0 : 1;
        soundButton.GetComponent<UISprite>().spriteName = AudioListener.volume != 0 ? "soundOn" : "soundOff";
    }

    /// <summary>帮助：四页说明从右边移进来，点一下翻到下一页，翻过最后一页就关掉。</summary>
    public void explain_Click()
    {
        UIController_Game.button_set_false();
        GameObject explain = (GameObject)Instantiate(Resources.Load("explainPanel"));
        explain.transform.parent = GameObject.Find("MainPanel").transform;
        explain.transform.localPosition = new Vector3(2491.486f, 0f, -300f);
        explain.transform.localScale = Vector3.one;
        explainPages = explain.GetComponent<explainPanel>().pages;
        // Exactly four pages are placed. Page 0 starts at a different spot from the others, and
        // only page 0 slides in now.
        for (int i = 0; i < 4; i++)
        {
            explainPages[i].transform.localPosition = i == 0 ? new Vector3(22.5f, -46.5f, -99f) : new Vector3(-13.5f, -2.5f, -99f);
        }
        explainPages[0].MoveTo("position", new Vector3(-2491.47f, -2.5f, -100), "time", 0.5f, "EaseType", iTween.EaseType.linear);
    }

    public void nextExplain()
    {
        // For i_num 1 to 3, page i_num-1 slides out and page i_num slides in. For example, at 1,
        // page 0 leaves, page 1 enters and i_num becomes 2.
        if (i_num < 4)
        {
            explainPages[i_num - 1].MoveTo("position", new Vector3(22.5f, -2.5f, -100), "time", 0.5f, "EaseType", iTween.EaseType.linear);
            explainPages[i_num].MoveTo("position", new Vector3(-2491.47f, -2.5f, -100), "time", 0.5f, "EaseType", iTween.EaseType.linear);
            i_num++;
        }
        else
        {
            // At 4, the last page slides out, and deExplain runs when the tween completes,
            // resetting the counter and destroying the panel.
            explainPages[3].MoveTo("position", new Vector3(22.5f, -2.5f, -100), "time", 0.5f, "EaseType", iTween.EaseType.linear, "oncomplete", "deExplain", "oncompletetarget", gameObject);
            UIController_Game.button_set_true();
        }
    }

    void deExplain()
    {
        i_num = 1;
        // The panel is found by the name Unity gives an instantiated clone of the prefab.
        Destroy(GameObject.Find("explainPanel(Clone)"));
    }

    /// <summary>退出：弹出确认面板（棋盘停下），继续游戏收起面板，确定回到地图。</summary>
    public void exit_Click()
    {
        UIController_Game.button_set_false();
        // The board is paused regardless of state; back_Game restores stop_Bool, so a game that
        // was paused before exit stays paused.
        Board.GamePaused = true;
        GameObject panel = (GameObject)Instantiate(Resources.Load("OutPanel"));
        panel.transform.parent = GameObject.Find("MainPanel").transform;
        panel.transform.localPosition = new Vector3(68.54f, 795f, -48f);
        panel.transform.localScale = Vector3.one;
    }

    public void back_Game()
    {
        OutPanel.Move_outPanel();
        UIController_Game.button_set_true();
        Board.GamePaused = stop_Bool;
    }

    public void OKout()
    {
        Board.GamePaused = false;
        // This takes the same route through scene 3 as LoadScene, but with waitSecond 0 instead of
        // 1.
        myglobal.loadScenes = 1;
        Map_loading.waitSecond = 0;
        Application.LoadLevelAsync(3);
    }

    /// <summary>步数用完的面板上选择结束：关掉面板，显示失败的结算。</summary>
    public void stopGame()
    {
        Destroy(GameObject.Find("MoveOverPanel"));
        UIController_Game.ShowOverPanel(myglobal.loadBoardNum, ScoresManager.CurrentPoints, false);
    }

    /// <summary>看完广告，加 5 步继续。</summary>
    public void addMoveToAdvert()
    {
        // Records that moves were already granted once through an advert.
        isAddMoveWithMoveOver = true;
        addMove();
    }

    // 加5步：关掉步数用完的面板，棋盘继续
    void addMove()
    {
        // Clearing TimeOut after adding 5 moves lets the board run again.
        Board.MoveNum += 5;
        Board.TimeOut = false;
        UIController_Game.board.reward.MoveNumber = -1;
        Destroy(GameObject.Find("MoveOverPanel"));
        UIController_Game.Dark_bg_str = "out";
        UIController_Game.button_set_true();
        UIController_Game.board.board_false();
    }

    /// <summary>结算面板的“下一关”：回到地图，飞到新开的关卡并打开它。</summary>
    public void Next_Click()
    {
        LoadScene(1, true);
    }

    /// <summary>回到地图。</summary>
    public void level_Click()
    {
        LoadScene(1, false);
    }

    /// <summary>再玩一次本关：要用一点体力，没有体力时回到地图。</summary>
    public void again_Click()
    {
        // The retry goes ahead only if getlife is still positive after lifeexit. Otherwise the
        // player returns to the map.
        lifeCtrl.lifeexit();
        if (lifeCtrl.getlife() <= 0)
        {
            level_Click();
            return;
        }
        lifeCtrl.lifeenter();
        LoadScene(2, false);
    }

    void LoadScene(int scene, bool openNext)
    {
        // Scene 3 is always loaded. loadScenes carries the destination (1 or 2 here), and openNext
        // says whether to open the next level.
        myglobal.openNext = openNext;
        myglobal.loadScenes = scene;
        Map_loading.waitSecond = 1;
        Application.LoadLevelAsync(3);
    }
}
