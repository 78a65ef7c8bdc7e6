/*
 * Tallies every progress change in addedProgress, exposes the room left under the per-turn cap
 * through CanAddProgressMax, and zeroes the tally at each enemy turn end. The secondary title
 * shows tally/cap.
 */
using System.Threading.Tasks;

namespace IL
{
    public class EnemyEffect_见好就收 : EnemyEffect
    {
        private int num;

        private int addedProgress;

        public EnemyEffect_见好就收(Battle battle, Enemy enemy) : base(battle, enemy) { }

        protected override string GetSecondaryTitle() => $"{addedProgress}/{num}";

        public override string GetTipDesc()
        {
            return $"每个回合，学习进度最多只能增加{num}";
        }

        public override async Task OnProgressChanged(int changedNum)
        {
            addedProgress += changedNum;
            await NotifyApplying();
        }

        public int CanAddProgressMax()
        {
            // Room equals cap minus the tally plus the CountNum of the enemy's EnemyEffect_临时困难,
            // or 0 if that effect is absent. For example, num 10, added 7 and a count of 2 give 5;
            // it drops below zero once the tally passes cap plus that count.
            return num - addedProgress + (enemy.GetEnemyEffect<EnemyEffect_临时困难>()?.CountNum ?? 0);
        }

        public override async Task OnEnemyTurnEnd()
        {
            addedProgress = 0;
            await NotifyApplying();
        }
    }
}
