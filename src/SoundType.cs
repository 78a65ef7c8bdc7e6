/*
 * Names the sound effects passed to Sound.Ins.PlaySound, such as Button2 when a layer is skipped
 * and OpenDialog when a top bar button opens a dialog.
 */
namespace IL
{
    public enum SoundType
    {
        PickMenuCard,
        OpenDialog,
        Close,
        Button1,
        Button2,
        Button3,
        Button4,
        StartTurn,
        Attack,
        Injured,
        PickCard,
        FindCardTarget,
        WillUseCard,
        Tip,
        Effect,
        Defense,
        DrawCard,
        FoldCard,
        Heal,
        EnemyAction,
        DissolveCard,
        EnemyEffect,
        BattleWin,
        GameLose,
        GameWin,
        Money,
        CostMoney,
        GetNewCard,
        UnlockCard,
        UnlockAchievement,
        OpenChest,
        UpgradeCard
    }
}
