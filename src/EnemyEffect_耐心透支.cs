/*
 * Whenever a progress change is positive, lowers patience by the amount returned from
 * NumberChecker.CheckMinusPatience, applied through the temporary-patience path.
 */
using System.Threading.Tasks;

namespace IL
{
    public class EnemyEffect_耐心透支 : EnemyEffect
    {
        public EnemyEffect_耐心透支(Battle battle, Enemy enemy) : base(battle, enemy) { }

        public override string GetTipDesc()
        {
            return $"每当学习进度有所增加，你的耐心减少相同数值";
        }

        public override async Task OnProgressChanged(int changedNum)
        {
            if (changedNum > 0)
            {
                // Zero or negative changes do nothing. The checked amount is negated so it becomes
                // a decrease, and it runs alongside the notification.
                await Task.WhenAll(NotifyApplying(), battle.NumberManager.AddPatienceThroughTempPatience(-battle.NumberChecker.CheckMinusPatience(enemy, changedNum), enemy));
            }
        }
    }
}
