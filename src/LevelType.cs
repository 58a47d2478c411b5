/// <summary>
/// 关卡类型，关卡文件 level 的 type 属性就是它的值。
/// </summary>
public enum LevelType
{
    number = 0,         // 分数关
    steppass = 1,       // 步数关
    collectpass = 2,    // 收集关（虫子）
    deletepass = 3,     // 消除冰块
    timepass = 4,       // 限时关
    occupationpass = 5, // 占领关
    getworm = 6,        // 收集长虫
    moveOrder = 7       // 按序移动（炸弹）
}
