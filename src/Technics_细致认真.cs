/*
 * Counts CardCategory.技能 cards played each turn and grants one carefulness on every third,
 * alongside the notification. The count resets at turn start and after each grant, so five such
 * cards give one grant and leave 2.
 */
using System.Threading.Tasks;

namespace IL
{
    public class Technics_细致认真 : Technics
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
                    await Task.WhenAll(NotifyApplying(), CurBattle.NumberManager.AddCarefulness(1));
                }
            }
        }
    }
}
