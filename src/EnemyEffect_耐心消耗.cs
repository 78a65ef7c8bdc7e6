/*
 * Enemy effect that, on every positive progress change, notifies its enemy and lowers patience by
 * NumberChecker.CheckMinusPatience(enemy, num), running both at once.
 */
using System.Threading.Tasks;

namespace IL
{
    /// <summary>
    /// 该效果在抑制状态下依然有效
    /// </summary>
    public class EnemyEffect_耐心消耗 : EnemyEffect
    {
        private int num;

        public EnemyEffect_耐心消耗(Battle battle, Enemy enemy) : base(battle, enemy)
        {
        }

        protected override string GetSecondaryTitle()
        {
            // The title, the tip and OnProgressChanged all recompute the checked amount on each
            // call, so each shows whatever NumberChecker returns at that moment.
            return ActualNum().ToString();
        }

        public override string GetTipDesc()
        {
            return $"每当学习进度有所增加，耐心-{ActualNum()}";
        }

        private int ActualNum()
        {
            return battle.NumberChecker.CheckMinusPatience(enemy, num);
        }

        public override async Task OnProgressChanged(int changedNum)
        {
            if (changedNum > 0)
            {
                await Task.WhenAll(
                    NotifyApplying(),
                    battle.NumberManager.AddPatienceThroughTempPatience(-ActualNum(), enemy)
                );
            }
        }
    }
}
