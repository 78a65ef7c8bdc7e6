/*
 * Enemy effect that reacts to each played card of Category 技能 by notifying its enemy and adding
 * one EnemyEffect_缺乏耐心 stack, running both concurrently; other card categories do nothing.
 */
using System.Threading.Tasks;

namespace IL
{
    public class EnemyEffect_容易分心 : EnemyEffect
    {
        public EnemyEffect_容易分心(Battle battle, Enemy enemy) : base(battle, enemy)
        {
        }

        public override string GetTipDesc()
        {
            return "每打一张技能牌，缺乏耐心+1";
        }

        public override async Task OnPlayCard(Card card)
        {
            if (card.Category == CardCategory.技能)
            {
                await Task.WhenAll(
                    NotifyApplying(),
                    enemy.AddCountableEnemyEffect<EnemyEffect_缺乏耐心>(1)
                );
            }
        }
    }
}
