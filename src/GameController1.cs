using UnityEngine;
using AFEngine;

/// <summary>
/// 游戏场景的控制：暂停（stop）、设置面板（Set）、道具的开关和结算的输赢。
/// </summary>
public class GameController1 : MonoBehaviour
{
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
    public UIControllerGame UIController_Game;

    void Awake()
    {
        MsgDispatch.AddListener((int)ModuleID.Sever, ParseMsg);
    }

    void OnDestroy()
    {
        MsgDispatch.RemoveListener((int)ModuleID.Sever, ParseMsg);
    }

    // 步数用完的面板用“+5步”道具（2101706）：成功加5步，没有道具时面板提示购买
    void ParseMsg(object param)
    {
        SeverInfo.SeverData data = param as SeverInfo.SeverData;
        if (data == null || data.type != SeverInfo.MsgType.PROPS_DEDUCT || data.msg == null || data.msg.ToString() != "2101706")
        {
            return;
        }
        if ((int)data.jd["code"] != 1)
        {
            GameObject.Find("MoveOverPanel").GetComponent<MoveOverPanel>().buyFailure();
            return;
        }
        PlayerPrefs.SetInt("addMove_num", (int)data.jd["data"]["num"]);
        addMove();
    }

    /// <summary>暂停或继续：暂停时显示暂停面板，棋盘停下。</summary>
    public void stop_Click()
    {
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
        SetClick = !SetClick;
        if (!SetClick)
        {
            UIController_Game.ShowSetPanel();
        }
    }

    /// <summary>道具用完，道具栏回到平时的样子。</summary>
    public void _returnBar()
    {
        openTool = false;
        BombOpen = openBrush = openExchange = false;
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
        isAddMoveWithMoveOver = true;
        addMove();
    }

    // 加5步：关掉步数用完的面板，棋盘继续
    void addMove()
    {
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
        myglobal.openNext = openNext;
        myglobal.loadScenes = scene;
        Map_loading.waitSecond = 1;
        Application.LoadLevelAsync(3);
    }
}
