/*
 * Keeps a percentage that grows by 10 for each card played and returns to 0 at the enemy turn end,
 * and exposes it as a multiplier through GetAddition.
 */
using System.Threading.Tasks;

namespace IL
{
    public class EnemyEffect_越学越烦 : EnemyEffect
    {
        private int num;

        public EnemyEffect_越学越烦(Battle battle, Enemy enemy) : base(battle, enemy) { }

        protected override string GetSecondaryTitle() => $"{num}%";

        public override string GetTipDesc()
        {
            return $"在这个回合，你每打一张牌，该知识点造成的耐心下降值增加10%(已增加{num}%)";
        }

        public override async Task OnEnemyTurnEnd()
        {
            num = 0;
        }

        public override async Task OnPlayCard(Card card)
        {
            num += 10;
            await NotifyApplying();
        }

        public float GetAddition()
        {
            // Converts the percentage into a factor. For example, num 30 gives (30 + 100) / 100 =
            // 1.3, and 0 gives 1.0.
            return (num + 100) / 100f;
        }
    }
}
