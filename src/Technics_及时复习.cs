/*
 * Counts CardCategory.技能 cards played each turn and gains one perception on every third. The count
 * resets at turn start and after each grant, so seven such cards give two grants and leave 1.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_及时复习 : Technics
    {
        private int count;

        public override string NumberText() => "" + count;

        public override async Task OnTurnStart()
        {
            count = 0;
            await base.OnTurnStart();
        }

        public override async Task OnPlayCard(Card card)
        {
            if (card.Category == CardCategory.技能)
            {
                count++;
                if (count == 3)
                {
                    count = 0;
                    await Task.WhenAll(NotifyApplying(), CurBattle.NumberManager.AddPerception(1));
                }
            }
        }
    }
}
