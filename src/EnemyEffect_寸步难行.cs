/*
 * Enemy effect that, after notifying its enemy, adds num stacks of EnemyEffect_临时困难 to it for
 * every card played, whatever the card's category.
 */
using System.Threading.Tasks;

namespace IL
{
    public class EnemyEffect_寸步难行 : EnemyEffect
    {
        /// <summary>
        /// The field is private, but EnemyEffect.Create can still fill it from data because it
        /// searches non-public fields.
        /// </summary>
        private int num;

        public EnemyEffect_寸步难行(Battle battle, Enemy enemy) : base(battle, enemy)
        {
        }

        protected override string GetSecondaryTitle()
        {
            return num.ToString();
        }

        public override string GetTipDesc()
        {
            return $"每出一张牌，临时困难+{num}";
        }

        public override async Task OnPlayCard(Card card)
        {
            await NotifyApplying();
            await enemy.AddCountableEnemyEffect<EnemyEffect_临时困难>(num);
        }
            
        
    }
}
