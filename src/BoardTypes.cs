// 棋盘用到的枚举、常量和委托。
global using spclType = spclSta;

// 棋子种类：前六个是颜色（0..5，预制体列表按它取），其余是特殊元素；关卡文件 candy 的 data 就是它的值。
public enum PieceColour
{
    Blue, Green, Orange, Purple, Red, Yellow,
    Normal, Null, Special, Vines, Shale, Chomper, Cage, BombPiece, hexapodPiece,
    CreamOne, CreamTwo, CreamThree, CreamFour, Marmalade, Popcorn
}

// 格子种类：关卡文件 map 的 data 就是它的值，-1 是空地。
public enum TileType
{
    NoTile = -1, TodoNormal = 1, TodoStrong = 2, TodoExtraStrong = 3, TodoSuperStrong = 4, Ice = 6, Ice2 = 7, Stone = 8
}

public enum StoType
{
    TodoNormal = 1, Ice = 6, Ice2 = 7, Stone = 8
}

// gdesc 里冰块的三层
public static class GemDesc
{
    public const int ICE = 6, ICE2 = 7, ICE3 = 8;
}

// 特殊棋子：spcl_type 是它的种类，state 是它在消除中的状态；两者同一套值，1..4 是四种特殊棋子，
// 0 是普通（spTypeNormal、none、null_ 都是它）。
public enum spclSta
{
    spStaNormal = 0, spStaXstriped = 1, spStaYstriped = 2, spStawrapped = 3, spStacolor = 4, spStaswapped = 5,
    null_ = 0, none = 0, spTypeNormal = 0, spTypeXstriped = 1, spTypeYstriped = 2, spTypewrapped = 3, spTypecolor = 4
}

// slideDownsta 的值：2 是下落结束、棋盘静止
public static class slideSta
{
    public const int slideNormal = 2;
}

// 关卡文件 movefrom 的 type：格子空了从哪里补
public enum MoveType
{
    Begin, Up, Leftup, Rightup, UpOrleftup, UpOrrightup, Appoint, Jump, BeginorAppoint, UpOrluOrru, Stay
}

// 下落的各个阶段：count 开始下落，down1 落地反弹，down2 回落，ok 静止；back 交换后退回
public enum BackFlag
{
    count, down1, down2, ok, back
}

// 关卡文件 movefrom 的 param：虫子每一节的样子
public enum WormBodyStyle
{
    headUP = 1, headDOWN, headLEFT, headRIGHT, body_LEFT_UP, body_LEFT_DOWN, body_RIGHT_UP, body_RIGHT_DOWN
}

// Marinas：选中的棋子可以和任意格子交换；Classic：只和相邻的交换
public enum GameStyle
{
    Marinas, Classic
}

// Reward1.state 的值
public static class RewardState
{
    public const int NoReWard = 0, ReWarding = 1;
}

public enum gameState
{
}

public delegate void TimedOutDelegate();
public delegate void LevelClearedDelegate();
public delegate void GamePausedDelegate();
