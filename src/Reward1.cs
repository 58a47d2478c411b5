/*
 * Tracks the end-of-level reward. getCanReWard decides whether it can start, ShowReward hands the
 * banner to Board, and AddShowReward moves state to ReWarding.
 */
using UnityEngine;

/// <summary>
/// 过关奖励：过关时剩下的步数（MoveNumber，-1 表示还没开始）先显示 ShowTime 横幅，
/// 横幅结束后 state 变为 ReWarding，棋盘把每一步变成一个条纹球并引爆。
/// </summary>
public class Reward1 : MonoBehaviour
{
    public int state = RewardState.NoReWard;
    public int MoveNumber = -1;

    /// <summary>还没开始奖励，并且棋盘上有可以变成特殊球的普通球。</summary>
    public bool getCanReWard(int columns, int rows)
    {
        // A reward that has already started cannot start again.
        if (MoveNumber != -1)
        {
            return false;
        }
        for (int i = 0; i < columns; i++)
        {
            for (int j = 0; j < rows; j++)
            {
                PlayingPiece p = Board.PlayingPieces[i, j];
                // Only pieces of type below 6 that are plain and uncaged qualify, so a board with
                // none gives false.
                if (p != null && (int)p.Type < 6 && p.pieceScript.spcl_type == spclType.spTypeNormal && !p.pieceScript.isCage)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void ShowReward()
    {
        // Board must sit on the same GameObject.
        GetComponent<Board>().ShowTimeInReWard();
    }

    public void AddShowReward()
    {
        state = RewardState.ReWarding;
    }
}
