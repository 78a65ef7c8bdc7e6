namespace IL
{
    /// <summary>
    /// Stages of a battle; the player stages run pre-start, start, post-start, play, end, post-end.
    /// </summary>
    public enum BattleStatus
    {
        /// <summary>
        /// 战斗开始
        /// </summary>
        BattleStart,

        /// <summary>
        /// 战斗胜利
        /// </summary>
        BattleWin,

        /// <summary>
        /// 战斗失败
        /// </summary>
        BattleLose,

        /// <summary>
        /// 战斗结束
        /// </summary>
        BattleEnd,

        /// <summary>
        /// 玩家回合开始前
        /// </summary>
        PlayerPreStart,

        /// <summary>
        /// 玩家回合开始
        /// </summary>
        PlayerStart,

        /// <summary>
        /// 玩家回合开始之后
        /// </summary>
        PlayerPostStart,

        /// <summary>
        /// 玩家回合
        /// </summary>
        PlayerPlay,

        /// <summary>
        /// 玩家回合结束
        /// </summary>
        PlayerEnd,

        /// <summary>
        /// 玩家回合结束之后
        /// </summary>
        PlayerPostEnd,

        /// <summary>
        /// 敌人逻辑开始
        /// </summary>
        EnemyStart,

        /// <summary>
        /// 敌人回合
        /// </summary>
        EnemyPlay,

        /// <summary>
        /// 敌人逻辑结束
        /// </summary>
        EnemyEnd,
    }
}
