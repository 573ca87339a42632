namespace Entity.Game
{
    /// <summary>
    /// 金额类型
    /// </summary>
    public enum CurrencyType
    {
        /// <summary>
        /// Values follow declaration order from 0, so reordering changes each member's number.
        /// </summary>
        Diamond,//钻石
        Free,//免费金
        Dollar,//美刀
        Coin//游戏币
    }
}
