using UnityEngine;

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
        Board.MoveNum += 5;
    }
}
