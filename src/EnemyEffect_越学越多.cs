/*
 * At each enemy turn end, raises the enemy's ProgressMax by CountNum, so the increase accumulates
 * turn after turn.
 */
using System.Threading.Tasks;

namespace IL
{
    public class EnemyEffect_越学越多 : EnemyEffectCountable
    {
        public EnemyEffect_越学越多(Battle battle, Enemy enemy) : base(battle, enemy) { }

        protected override string GetSecondaryTitle() => $"{CountNum}";

        public override string GetTipDesc()
        {
            return $"每回合结束后，学习进度上限+{CountNum}";
        }

        public override async Task OnEnemyTurnEnd()
        {
            // With CountNum 5, a cap of 50 becomes 55 and then 60 over two turns.
            enemy.ProgressMax += CountNum;
            await NotifyApplying();
        }
    }
}
