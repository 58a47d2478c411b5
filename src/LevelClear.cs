/*
 * Decides whether a level is won. The score must first reach Board.targetScore[0], and then each
 * level type adds its own test on moves, collected bugs, remaining ice or worms.
 */
using UnityEngine;

/// <summary>
/// 各种玩法的过关条件：分数达到第一个目标，再加上这种玩法自己的目标。
/// </summary>
public static class LevelClear
{
    public static bool CheckOver(LevelType levelType, int rows, int columns, int hexapodNum)
    {
        // With 900 points against a target of 1000, the result is false before the level type is
        // even checked.
        if (ScoresManager.CurrentPoints < Board.targetScore[0])
        {
            return false;
        }
        switch (levelType)
        {
            case LevelType.steppass:
                return Board.MoveNum <= 0;                 // 步数用完
            case LevelType.collectpass:
                return hexapodNum <= 0;                    // 虫子都收集了
            case LevelType.deletepass:
            case LevelType.occupationpass:
                // x walks columns and y walks rows, which matches the gdesc[x, y] indexing. Any
                // one of the three ice grades left on the board blocks the win.
                for (int y = 0; y < rows; y++)             // 冰块都消除了
                {
                    for (int x = 0; x < columns; x++)
                    {
                        int g = Board.gdesc[x, y];
                        if (g == GemDesc.ICE || g == GemDesc.ICE2 || g == GemDesc.ICE3)
                        {
                            return false;
                        }
                    }
                }
                return true;
            case LevelType.getworm:
                return Board.wormList.Count == 0;          // 长虫都拉出来了
            case LevelType.timepass:
                return false;                              // 限时关由时间结束
        }
        // Score levels, moveOrder levels and any other value reach this line, so enough points
        // alone wins them.
        return true;                                       // 分数关、炸弹关：分数够了
    }
}
