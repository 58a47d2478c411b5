/// <summary>
/// 关卡文件 movefrom 的一格："type,x,y"，type 是 MoveType，x、y 是指定的来源格子。
/// </summary>
public struct SlideType
{
    public int type;
    public int x;
    public int y;
}
