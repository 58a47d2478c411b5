namespace AF
{
    /// <summary>
    /// 两个特殊球交换后要放的组合效果，棋盘下一次检查时放出并清零：1 彩球加普通球，2、3 彩球加
    /// 横、竖条纹球，4 彩球加包装球，5 两个条纹球，6 两个包装球，7 条纹球加包装球，8 两个彩球。
    /// </summary>
    public static class specialEffect
    {
        public static int type;

        public static int getEffect()
        {
            return type;
        }
    }
}
