/*
 * Handles touch swapping. Touch selects a piece as Board.ActivePiece (mouseState 1). A second
 * touch on an orthogonal neighbour calls Swap. Swap decides up front whether the swap stands and
 * tweens both pieces. Only the second tween's oncomplete calls SwapDone, or SwapBack and then
 * SwapBackDone. isMoveIng blocks input while the tweens run, and from/to carry the two cells
 * across these callbacks.
 */
using AF;
using UnityEngine;

/// <summary>
/// 触摸交换：手指先按住一个棋子（选中），再移到相邻的棋子上，两个棋子交换。交换后能连成三个
/// 以上，或者是两个特殊球，就留下并用掉一步；否则换回来，不算步数。挂在 board01 上。
/// </summary>
public class OnTouchPiece : MonoBehaviour
{
    /// <summary>
    /// Touch reads it and ignores input while it is set.
    /// </summary>
    public static bool isMoveIng;     // 正在交换（或大嘴怪在吃）
    public static bool chomperTime;   // 大嘴怪在吃，不能操作
    /// <summary>
    /// State 2 is cleared only in Update, once no finger is on the screen, so one drag can trigger
    /// at most one swap.
    /// </summary>
    public static int mouseState;     // 0 没选，1 选中了一个，2 这次触摸已经交换过
    public float swapTime = 0.2f;
    /// <summary>
    /// Set in Awake. Touch does nothing until it exists.
    /// </summary>
    private static OnTouchPiece instance;
    private GridPoint from, to;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        // Ending the touch ends the lock, and the next touch starts a fresh selection.
        if (Input.touchCount == 0 && mouseState == 2)
        {
            mouseState = 0;
        }
    }

    public static GridPoint Find(PieceScript piece)
    {
        GridPoint p = new GridPoint();
        // -1 marks a piece that was not found on the board, and Touch rejects it.
        p.x = p.y = -1;
        for (int i = 0; i < Board.columns; i++)
        {
            for (int j = 0; j < Board.rows; j++)
            {
                if (Board.PlayingPieces[i, j] != null && Board.PlayingPieces[i, j].pieceScript == piece)
                {
                    p.x = i;
                    p.y = j;
                }
            }
        }
        return p;
    }

    public static void Touch(GridPoint p)
    {
        Board board = Board.Instance;
        // Touches are also refused while pieces are still falling (slideDownFlag > 0), once the
        // end-of-level reward has started (MoveNumber no longer -1), and when no moves remain,
        // except on timed levels.
        if (instance == null || p.x == -1 || isMoveIng || chomperTime || mouseState == 2 || board.slideDownFlag > 0
            || board.reward.MoveNumber != -1 || (Board.MoveNum <= 0 && Board.levelStyle != LevelType.timepass))
        {
            return;
        }
        GridPoint a = Board.ActivePiece;
        // The Manhattan distance must be exactly 1. For example, (3,4) to (4,4) gives 1 and swaps,
        // while the diagonal (4,5) gives 2 and becomes the new selection instead.
        if (mouseState == 1 && a.x != -1 && Mathf.Abs(a.x - p.x) + Mathf.Abs(a.y - p.y) == 1)
        {
            // Both the selection and the drag are used up even if Swap later refuses to move the
            // pieces.
            Board.ActivePiece.x = -1;
            mouseState = 2;
            instance.Swap(a, p);
        }
        else if (a != p)
        {
            Board.ActivePiece = p;
            mouseState = 1;
        }
    }

    // 能被手指拖动的棋子：笼子、石头、大嘴怪和奶油不能动（和 CheckTileMatchX/Y 找可走的步时一样）
    static bool Movable(PlayingPiece p)
    {
        return p != null && !p.pieceScript.dragflag && !p.pieceScript.isCage && !Board.Instance.IsCreamPiece(p.Type)
            && p.Type != PieceColour.Shale && p.Type != PieceColour.Chomper;
    }

    // 两个特殊球交换时的组合效果（specialEffect.type），不是特殊组合为 0
    static int Combo(PlayingPiece one, PlayingPiece two)
    {
        // A bug piece never forms a combo, whatever its partner is.
        if (one.Type == PieceColour.hexapodPiece || two.Type == PieceColour.hexapodPiece)
        {
            return 0;
        }
        spclType a = one.pieceScript.spcl_type, b = two.pieceScript.spcl_type;
        // With a colour ball involved: colour+colour gives 8, colour+X-striped 2, colour+Y-striped
        // 3, colour+wrapped 4, and any other partner 1.
        if (a == spclType.spTypecolor || b == spclType.spTypecolor)
        {
            spclType other = a == spclType.spTypecolor ? b : a;
            switch (other)
            {
                case spclType.spTypecolor: return 8;
                case spclType.spTypeXstriped: return 2;
                case spclType.spTypeYstriped: return 3;
                case spclType.spTypewrapped: return 4;
            }
            return 1;
        }
        // Without a colour ball, a single plain piece rules out a combo.
        if (a == spclType.spTypeNormal || b == spclType.spTypeNormal)
        {
            return 0;
        }
        if (a == spclType.spTypewrapped && b == spclType.spTypewrapped)
        {
            return 6;
        }
        // Wrapped+wrapped gives 6, wrapped+striped gives 7, and striped+striped gives 5.
        return a == spclType.spTypewrapped || b == spclType.spTypewrapped ? 7 : 5;
    }

    void Swap(GridPoint a, GridPoint b)
    {
        PlayingPiece pa = Board.PlayingPieces[a.x, a.y], pb = Board.PlayingPieces[b.x, b.y];
        if (!Movable(pa) || !Movable(pb))
        {
            // The touch still counts as used, because mouseState is already 2.
            return;
        }
        Board board = Board.Instance;
        // Matches are tested before the board array changes, by checking each piece in the other's
        // cell along both axes.
        bool keep = Combo(pa, pb) != 0 || board.CheckTileMatchX(a.x, a.y, b.x, b.y, 1) || board.CheckTileMatchY(a.x, a.y, b.x, b.y, 1)
            || board.CheckTileMatchX(b.x, b.y, a.x, a.y, 1) || board.CheckTileMatchY(b.x, b.y, a.x, a.y, 1);
        from = a;
        to = b;
        isMoveIng = true;
        pa.pieceScript.Moving = pb.pieceScript.Moving = true;
        MovePiece(pa, b, null);
        // Only the second tween carries the callback. Both last swapTime, so the follow-up runs
        // once, after both pieces have arrived.
        MovePiece(pb, a, keep ? "SwapDone" : "SwapBack");
    }

    void MovePiece(PlayingPiece p, GridPoint cell, string done)
    {
        Vector2 v = GridPositions.GetVector(cell.x, cell.y);
        // iTween calls the oncomplete method by name on this object, so renaming SwapDone,
        // SwapBack or SwapBackDone breaks the chain.
        iTween.MoveTo(p.Piece, iTween.Hash("position", new Vector3(v.x, v.y, Board.Instance.zPiecePosition), "time", swapTime,
            "easetype", iTween.EaseType.linear, "oncomplete", done, "oncompletetarget", gameObject));
    }

    // 交换成立：棋盘上两格互换，记下被交换的棋子（生成特殊球的位置），用掉一步
    void SwapDone()
    {
        PlayingPiece pa = Board.PlayingPieces[from.x, from.y], pb = Board.PlayingPieces[to.x, to.y];
        // The board array is swapped only now, after the animation, so from/to still point at the
        // original occupants.
        Board.PlayingPieces[to.x, to.y] = pa;
        Board.PlayingPieces[from.x, from.y] = pb;
        pa.pieceScript.Moving = pb.pieceScript.Moving = false;
        int effect = Combo(pa, pb);
        if (effect != 0)
        {
            // The first effect cell is to, where the originally selected piece landed.
            Board.effect_one_x = to.x;
            Board.effect_one_y = to.y;
            Board.effect_two_x = from.x;
            Board.effect_two_y = from.y;
            specialEffect.type = effect;
        }
        else
        {
            // Marking both pieces as swapped lets later matching see which pieces were moved.
            pa.pieceScript.state = pb.pieceScript.state = spclSta.spStaswapped;
        }
        // Here a step is spent. A reverted swap never reaches this line.
        Board.MoveNum--;
        Board.addHexapodRound++;                   // 收集关：每走一步离下一只虫子出来近一步
        Board.FindBomb();
        Board.Instance.CanSetclear_Bool = true;   // 这一步的连消都结束后，棋盘做一次收尾检查
        isMoveIng = false;
    }

    // 没有连成：换回原处
    void SwapBack()
    {
        PlayingPiece pa = Board.PlayingPieces[from.x, from.y], pb = Board.PlayingPieces[to.x, to.y];
        // The pieces are flagged as returning while they tween back. The board array was never
        // changed, so from still holds pa.
        pa.pieceScript.backflag = pb.pieceScript.backflag = BackFlag.back;
        MovePiece(pa, from, null);
        MovePiece(pb, to, "SwapBackDone");
    }

    void SwapBackDone()
    {
        PlayingPiece pa = Board.PlayingPieces[from.x, from.y], pb = Board.PlayingPieces[to.x, to.y];
        pa.pieceScript.backflag = pb.pieceScript.backflag = BackFlag.ok;
        // Both pieces are released only after the return tween, so no new swap can start during
        // it.
        pa.pieceScript.Moving = pb.pieceScript.Moving = false;
        isMoveIng = false;
    }
}
