/*
 * Three battle outcomes: won, lost, or still being played.
 */
namespace IL
{
    public enum BattleResult
    {
        Win,
        Lose,
        Playing
    }
}
