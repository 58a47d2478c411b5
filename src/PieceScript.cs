/*
 * Holds the per-piece data that the board and OnTouchPiece read and write: colour, special kind
 * and state, fall path, bomb countdown and various flags. Clicked routes a tap either to an active
 * tool or to normal selection.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 每个棋子预制体上的脚本：棋子的颜色、特殊种类和状态、下落路径，以及被点到时的处理。
/// </summary>
public class PieceScript : MonoBehaviour
{
    public bool Moving;                       // 正在交换
    public bool dragflag;                     // 锁住，不能拖动
    public bool _PiecesMoveing;
    public spclType spcl_type = spclType.spTypeNormal;
    public spclSta state = spclSta.spStaNormal;
    public PieceColour _color;
    public TileType currentStrenght = TileType.TodoNormal;
    public BackFlag backflag;
    public List<Vector3> movepath = new List<Vector3>();
    public Vector3 movefrom;
    public float slidestartTime, slidelastTime;
    public int scoreType;
    public int BombMove = 9;                  // 炸弹还剩几步爆炸
    public bool isBombPiece, isCage, isAddTime, isKing, isWenhao, isColor, isWrapped;
    public int isWrapped_range;
    public bool isReDestroy, isChangeEffectColor, ExChange;
    public bool hascollect, isCollect, addScore;
    private GameObject hint;

    /// <summary>提示：没有操作时在可以交换的棋子上显示一会儿提示特效。</summary>
    public void hinEffect()
    {
        // Only one hint exists at a time. Destroy after 3 seconds makes the reference compare as
        // null again, so Hinted turns false and a new hint can appear.
        if (hint == null)
        {
            hint = (GameObject)Instantiate(Board.Instance.hintEffect);
            hint.transform.parent = transform;
            hint.transform.localPosition = Vector3.zero;
            Destroy(hint, 3f);
        }
    }

    public bool Hinted
    {
        get { return hint != null; }
    }

    /// <summary>炸弹少走一步。</summary>
    public void cutBombMove()
    {
        BombMove--;
        // Only the first UILabel found beneath the piece shows the countdown.
        UILabel label = GetComponentInChildren<UILabel>();
        if (label != null)
        {
            label.text = BombMove.ToString();
        }
    }

    /// <summary>手指按在这个棋子上：打开着道具就对它用道具，否则交给 OnTouchPiece 选中或交换。</summary>
    public void Clicked()
    {
        // A piece not on the board yields (-1,-1).
        GridPoint p = OnTouchPiece.Find(this);
        // The tools are checked in a fixed priority: bomb, then brush, then exchange.
        if (GameController1.BombOpen)
        {
            Board.Instance.BombTool(p.x, p.y);
        }
        else if (GameController1.openBrush)
        {
            Board.Instance.brushTool(p.x, p.y);
        }
        else if (GameController1.openExchange)
        {
            Board.Instance.ExchangeTool(p.x, p.y);
            Board.Instance.start_Exchange();
        }
        else if (!dragflag)
        {
            OnTouchPiece.Touch(p);
        }
    }
}
