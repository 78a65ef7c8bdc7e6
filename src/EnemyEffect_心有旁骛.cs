/*
 * Enemy effect that, for each played card whose Category is not 学习, notifies its enemy and lowers
 * that enemy's progress by num, which defaults to 5.
 */
using System.Threading.Tasks;

namespace IL
{
    public class EnemyEffect_心有旁骛 : EnemyEffect
    {
        private int num = 5;

        public EnemyEffect_心有旁骛(Battle battle, Enemy enemy) : base(battle, enemy)
        {
        }

        public override string GetTipDesc()
        {
            return $"每打出一张非学习牌，学习进度-{num}";
        }

        public override async Task OnPlayCard(Card card)
        {
            if (card.Category != CardCategory.学习)
            {
                await NotifyApplying();
                await enemy.AddProgress(-num);
            }
        }
    }
}
